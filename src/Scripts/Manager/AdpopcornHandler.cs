using UnityEngine;
 
/// <summary>
/// Connects the Adpopcorn offerwall of the IGAWorks plugin to BecomeOfferwallAds. Each closing of
/// the wall asks for pending rewards, which are paid out as points.
/// </summary>
public class AdpopcornHandler : MonoBehaviour {

	/// <summary>
	/// Only the key of the last paid reward is kept. A callback that repeats it is skipped, but an
	/// older key would be handled again.
	/// </summary>
	string oldRewardKey;
	
	public void InitOfferwall(string userId)
	{
		IgaworksUnityAOS.IgaworksUnityPluginAOS.InitPlugin();
		// start
		IgaworksUnityAOS.IgaworksUnityPluginAOS.Common.startApplication();
		IgaworksUnityAOS.IgaworksUnityPluginAOS.Common.startSession();
		IgaworksUnityAOS.IgaworksUnityPluginAOS.Common.setUserId(userId);
		
		IgaworksUnityAOS.IgaworksUnityPluginAOS.Adpopcorn.setSensorLandscapeEnable(false);
		
		// set Rewards
		IgaworksUnityAOS.IgaworksUnityPluginAOS.OnClosedOfferwallPage = mOnClosedOfferwallPage;
		
		// call function if SDK should give an reward item to user
		IgaworksUnityAOS.IgaworksUnityPluginAOS.Adpopcorn.setClientRewardEventListener();
		
		// call function if SDK could not give an reward item to user
		IgaworksUnityAOS.IgaworksUnityPluginAOS.Adpopcorn.setAdpopcornOfferwallEventListener();
		
		// call function to proccessing reward item information.
		IgaworksUnityAOS.IgaworksUnityPluginAOS.OnGetRewardInfo = mOnGetRewardInfo;

		// LiveOps is set up only when this setting is on. OnApplicationPause checks the same
		// setting before calling LiveOps.resume.
		if (BecomeSettings.Instance.OfferwallAdpopcornLiveOps)
		{
			IgaworksUnityAOS.IgaworksUnityPluginAOS.LiveOps.initialize();
			IgaworksUnityAOS.IgaworksUnityPluginAOS.LiveOps.requestPopupResource();
		}
	}

	public void ShowPopup(string popupKey)
	{
		IgaworksUnityAOS.IgaworksUnityPluginAOS.LiveOps.showPopUp(popupKey);
	}

	public void ShowOfferwall()
	{
		IgaworksUnityAOS.IgaworksUnityPluginAOS.Adpopcorn.openOfferwall();
	}
 
	/*
	 * Application is shut down: end the session
	 */
	public virtual void OnApplicationQuit() {
		IgaworksUnityAOS.IgaworksUnityPluginAOS.Common.endSession();
	}
 
	/*
	 * state of application pause and resume
	 * Suspend : end the session
	 * Resume : start the session again
	 */
	void OnApplicationPause(bool pauseStatus) {
		// The session is ended on every pause and started again on resume, so it stays open only
		// while the app is in front.
		if (pauseStatus) { // pause
			IgaworksUnityAOS.IgaworksUnityPluginAOS.Common.endSession();
		}
		else { // resume
			IgaworksUnityAOS.IgaworksUnityPluginAOS.Common.startSession();
			if (BecomeSettings.Instance.OfferwallAdpopcornLiveOps)
			{
				IgaworksUnityAOS.IgaworksUnityPluginAOS.LiveOps.resume();
			}
		}
	}
	
	/****************************
	 * Adpopcorn Offewall Start
	 * *************************/
	// Default callback listener
	void mOnClosedOfferwallPage () {
		IgaworksUnityAOS.IgaworksUnityPluginAOS.Adpopcorn.getClientPendingRewardItems();
	}
	
	// Client callback listener
	// It will call if client should give reward item to user
	void mOnGetRewardInfo(string campaignkey, string campaignname,
		string quantity, string cv, string rewardkey) {
		
		// int.Parse throws on an empty or non-numeric quantity, and it runs before the
		// duplicate-key check.
		int rewardQuantity = int.Parse(quantity);

		// check same reward key
		if(rewardkey.Equals(oldRewardKey))
		{
			return;
		}
		
		// Reward
		if(rewardQuantity > 0)
		{
			// The key is saved and the reward confirmed only when the points were given. Otherwise
			// the reward stays unconfirmed, and a later callback with the same key is handled
			// again.
			if (BecomeOfferwallAds.Instance.GivePointForUser(rewardQuantity))
			{
				// save last reward key
				oldRewardKey = rewardkey;
				BecomeOfferwallAds.Instance.SendRetention("Adpopcorn");
				//requests will set reward item
				IgaworksUnityAOS.IgaworksUnityPluginAOS.Adpopcorn.didGiveRewardItem(cv, rewardkey);
			}
		}
	}
	/**************************
	 * Adpopcorn Offewall End
	 * *************************/
}
