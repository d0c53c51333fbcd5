/*
 * A ScriptableObject asset with banner ad keys, banner provider switches and offerwall
 * identifiers, read through BecomeSettings.Instance.
 */
using UnityEngine;

// 광고/오퍼월 설정값 (BecomeAOSSettings 에셋)
public class BecomeDataSettings : ScriptableObject
{
	public string BannerCaulyKey = string.Empty;
	public string BannerAdmobKey = string.Empty;
	public bool BannerAdmobAPI;
	public bool BannerCaulyAPI;

	public bool OfferwallAdpopcornLiveOps;
	public string OfferwallNasItemId = string.Empty;
	public string OfferwallTapjoyPlacementName = string.Empty;
}
