/*
 * Gives a one-time gold reward for posting to Twitter. While enabled it listens for
 * TwitterManager's post-success event, and OnShareTwitter posts a localized message with a bundled
 * image. A successful post saves the completion flag, adds rewardValue gold, shows a notice,
 * refreshes the completion mark and uploads the save to the cloud.
 */
using UnityEngine;
using CommonDefine;
using BecomeSDK;

public class TwitterShareUnit : MonoBehaviour
{
	public int rewardValue;
	public GameObject shareCompleteObj;
	const string SHARE_COMPLETE_KEY = "twitShareComplete"; 

	void OnEnable()
	{
		// Removed again in OnDisable, so only enabled units receive the success event.
		Singleton<TwitterManager>.Instance.OnTwitterPostSuccess += this.OnShareSuccess;	

		SetCompleteBtn();
	}

	void SetCompleteBtn()
	{
		bool isComplete = false;

		string value = Singleton<GameBase>.Instance.dataManager.GetData(SHARE_COMPLETE_KEY, "false");
		isComplete = bool.Parse(value);
		
		shareCompleteObj.SetActive(isComplete);
	}

	void OnDisable()
	{
		Singleton<TwitterManager>.Instance.OnTwitterPostSuccess -= this.OnShareSuccess;	
	}

	public void OnShareTwitter()
	{
		Texture2D tex = Resources.Load<Sprite>("Texture/Main/share_00").texture;
		
		Singleton<TwitterManager>.Instance.OnTwitterScreenShotPosting(Localization.Get("TWITTER_EVENT_SHARE"), tex);
		
		EventManager.EVENT_DOING_IN_CHARGE_POP?.Invoke();
	}

	void OnShareSuccess()
	{
		Singleton<GameBase>.Instance.dataManager.SaveCurData(SHARE_COMPLETE_KEY, "true");
		Singleton<GameBase>.Instance.goodsManager.SetGoodsValue(eGoodsType.Gold, rewardValue.ToString());
		
		string alertString = string.Format(Localization.Get("GET_GOLD"), rewardValue);
		Singleton<GameBase>.Instance.popupManager.CreateCommonPopup(gameObject, string.Empty, string.Empty,
                                                                    Localization.Get("COMMON_ALERT"), alertString, Localization.Get("COMMON_OK"), string.Empty,
		                                                            false, false);

		SetCompleteBtn();

		// Runs last so the uploaded save includes the completion flag.
		Singleton<GameBase>.Instance.dataManager.SaveCloud();
	}
}
