/*
 * Rewards gold once for visiting a linked page. The saved flag under rewardKey controls the
 * completion mark. Tapping sets the flag and opens landingURL, then after 0.2 seconds adds
 * rewardValue gold and shows a notice.
 */
using UnityEngine;
using System.Collections;
using CommonDefine;
using BecomeSDK;

public class PageLandingUnit : MonoBehaviour
{
	public GameObject completeObj;
	public string rewardKey = string.Empty;
	public string landingURL = string.Empty;
	public string rewardValue = string.Empty;
	
	void OnEnable()
	{
		SetCompleteObj();
	}

	void SetCompleteObj()
	{
		string data = Singleton<GameBase>.Instance.dataManager.GetData(rewardKey, string.Empty);
		
		bool isComplete = false;
		
		if(!string.IsNullOrEmpty(data))
		{
			// bool.Parse accepts only "True" or "False" in any case, so the stored "true" parses.
			isComplete = bool.Parse(data);
		}
		
		completeObj.SetActive(isComplete);
	}

	public void OnLandingPage()
	{
		// Saved before the URL opens, so the completion mark already reads true when GetReward
		// refreshes it.
		Singleton<GameBase>.Instance.dataManager.SaveCurData(rewardKey, "true");

		Application.OpenURL(landingURL);
		
		EventManager.EVENT_DOING_IN_CHARGE_POP?.Invoke();

		StartCoroutine(GetReward());

		return;
	}

	IEnumerator GetReward()
	{
		yield return StartCoroutine(WaitTimer());

		Singleton<GameBase>.Instance.goodsManager.SetGoodsValue(eGoodsType.Gold, rewardValue);
		
		SetCompleteObj();
		
		string alertString = string.Format(Localization.Get("GET_GOLD"), rewardValue.ToString());
		
		Singleton<GameBase>.Instance.popupManager.CreateCommonPopup(gameObject, string.Empty, string.Empty,
		                                                            Localization.Get("COMMON_ALERT"), alertString, Localization.Get("COMMON_OK"), string.Empty,
		                                                            false, false);
	}

	IEnumerator WaitTimer()
	{
		yield return new WaitForSeconds(0.2f);
	}
}
