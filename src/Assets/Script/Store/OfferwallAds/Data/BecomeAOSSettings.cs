using UnityEngine;

public class BecomeAOSSettings : BecomeDataSettings 
{
	public const string SettingsAssetName = "BecomeAOSSettings";
	public const string SettingsAssetExtension = ".asset";
	
	private static BecomeAOSSettings instance ;

	public static BecomeAOSSettings Instance
	{
		get 
		{
			if (instance == null) 
			{
				instance = Resources.Load (SettingsAssetName) as BecomeAOSSettings;

				if (instance != null) {

					Debug.Log (SettingsAssetName + " Resources Loaded!!");
					#if UNITY_EDITOR
					OfferwallLoadToMaster();
					IapLoadToMaster();
					#endif
				}

				if (instance == null) {

					instance = ScriptableObject.CreateInstance<BecomeAOSSettings>();

					#if UNITY_EDITOR
					OfferwallLoadToMaster();
					IapLoadToMaster();
					#endif
				}
			}
			return instance;
		}
	}
}
