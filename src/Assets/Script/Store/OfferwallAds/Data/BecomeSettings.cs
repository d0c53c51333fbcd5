// 현재 플랫폼 설정
public static class BecomeSettings
{
	public static BecomeDataSettings Instance
	{
		// Returns the BecomeAOSSettings instance whatever the build platform.
		get { return BecomeAOSSettings.Instance; }
	}
}
