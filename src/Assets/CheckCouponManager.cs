/*
 * Turns coupon redemption results from CouponManager into in-game rewards or an error popup.
 * OnEnable subscribes to the manager's reward and failure events and loads the coupon table from
 * XML. Each reward's compIdx selects a table row, and that row's CanGetDataIndex becomes the
 * reward item's canGetDataIndex. Both paths clear the loading indicator first, and rewards are
 * saved to the cloud before the reward coroutine starts.
 */
using UnityEngine;
using System.Collections.Generic;
using BecomeSDK;

public class CouponRewardInfo
{
	public string CanGetDataIndex = string.Empty;
}

public class CheckCouponManager : MonoBehaviour
{
	List<CouponRewardInfo> rewardInfoList = new List<CouponRewardInfo>();

	void OnEnable()
	{
		Singleton<CouponManager>.Instance.OnReward += this.OnCouponReward;
		Singleton<CouponManager>.Instance.OnFailed += this.OnCouponFail;

		LoadCouponData();
	}

	void OnDisable()
	{
		// Skips unsubscribing while the application quits, so CouponManager.Instance is not
		// touched during shutdown.
		if(Singleton<CouponManager>.applicationIsQuitting)
		{
			return;
		}
		Singleton<CouponManager>.Instance.OnReward -= this.OnCouponReward;
		Singleton<CouponManager>.Instance.OnFailed -= this.OnCouponFail;
	}

	void LoadCouponData()
	{
		rewardInfoList = XmlParser.Read<CouponRewardInfo>("Datas/CouponData", false, false, false);
	}

	void OnCouponReward(CouponServerData.Reward[] _rewards)
	{
		Singleton<GameBase>.Instance.loadingObj.SetLoading(false);

		List<RewardItemInfo> itemList = new List<RewardItemInfo>();

		for (int i = 0; i < _rewards.Length; i++)
		{
			RewardItemInfo curReward = new RewardItemInfo();

			Debug.Log("=========_rewards[i].compIdx : " + _rewards[i].compIdx);
			// compIdx is a row index into the table, e.g. compIdx 2 reads the third row;
			// CanGetDataIndex must be an integer string.
			curReward.canGetDataIndex = int.Parse(rewardInfoList[_rewards[i].compIdx].CanGetDataIndex);
			curReward.getValue = _rewards[i].compCnt;
			curReward.itemDesc = Localization.Get("COUPON_REWARD_TITLE");

			itemList.Add(curReward);
		}

		Singleton<GameBase>.Instance.dataManager.SaveCloud();

		StartCoroutine(Singleton<GameBase>.Instance.dataManager.goodsData.SetRewardItem(itemList, true));
	}

	void OnCouponFail(string _code, string _des)
	{
		Singleton<GameBase>.Instance.loadingObj.SetLoading(false);

		string message = string.Format("{0}", _des);

		// Server code "IC" gets a localized message instead of the server's description.
		if(string.Equals(_code, "IC"))
		{
			message = Localization.Get("COUPON_NUM_FAIL");
		}

		Singleton<GameBase>.Instance.popupManager.CreateCommonPopup(gameObject, string.Empty, string.Empty,
                                                                    Localization.Get("COMMON_ALERT"), message, Localization.Get("COMMON_OK"), string.Empty,
		                                                            false, false);
	}
}
