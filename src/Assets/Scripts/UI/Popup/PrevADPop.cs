/*
 * Popup that hides the icon ad while open. GoNetwork opens an external page and records rewardKey
 * as "true" the first time.
 */
using UnityEngine;

public class PrevADPop : RPopupController
{
    public string rewardKey = string.Empty;

    public string rewardValue = string.Empty;
    public override void OnOpenPopup()
    {
        base.OnOpenPopup();
        Singleton<GameBase>.Instance.SDKManager.iconAdView(false);
    }

    public override void OnClosePopup()
    {
        base.OnClosePopup();
        Singleton<GameBase>.Instance.SDKManager.iconAdView(true);
    }

	public void GoNetwork()
	{
		Application.OpenURL("https://ref.ad-brix.com/v1/referrallink?ak=YOUR_APP_KEY&ck=YOUR_CAMPAIGN_KEY");

		// bool.Parse throws unless the stored value is true or false, and the cloud save runs only
		// when the flag changes.
		if(!bool.Parse(Singleton<GameBase>.Instance.dataManager.GetData(rewardKey, "false")))
		{
			Singleton<GameBase>.Instance.dataManager.SaveCurData(rewardKey, "true");
			Singleton<GameBase>.Instance.dataManager.SaveCloud();
		}
	}
}
