/*
 * Popup for one daily mission read from JsonDatas/DailyMissionData under DailyReward → Mission_0.
 * On open it subscribes to offerwall success and, once the saved day mark has passed, resets the
 * mission's counts and claimed flag. It then shows the reward and the current progress. Progress
 * and the claimed flag pick one of three states; the state selects the visible button and either a
 * completion message or a once-per-second countdown that reloads the mission when it ends. Closing
 * unsubscribes and raises EVENT_DO_CHECK_DAILY_MISSION.
 */
using BecomeSDK;
using System;
using System.Collections;
using UnityEngine;

public class DailyMissionPop : RPopupController
{
	/// <summary>
	/// Values double as stateBtnArr indexes: DoMission 0, GetGold 1, Complete 2.
	/// </summary>
	private enum eStateType
	{
		DoMission,
		GetGold,
		Complete,
		MAXCOUNT,
		Undefine
	}
	/// <summary>
	/// Filled with the mission type name, e.g. "DailyReward_OfferWall".
	/// </summary>
	private const string DAILY_REWARD_MISSION = "DailyReward_{0}";
	public GameObject[] stateBtnArr;
	public UILabel goldInfoLabel;
	public UILabel missionCountLabel;
	public UILabel timerLabel;
	private Coroutine timerRoutine;
	private string m_RewardGold = string.Empty;
	private string m_MissionCompleteCount = string.Empty;
	private DailyMissionPop.eStateType m_CurStateType = DailyMissionPop.eStateType.Undefine;
	private CommonDefine.eSpecialRewardType m_RewardType = CommonDefine.eSpecialRewardType.Undefine;
	public override void OnOpenPopup()
	{
		base.OnOpenPopup();
		BecomeOfferwallAds.Event_OfferwallSuccess += new Action<int>(this.OfferwallSuccess);
		this.SetOfferWallMission();
	}
	public override void OnClosePopup()
	{
		base.OnClosePopup();
		BecomeOfferwallAds.Event_OfferwallSuccess -= new Action<int>(this.OfferwallSuccess);
		EventManager.EVENT_DO_CHECK_DAILY_MISSION();
	}
	/// <summary>
	/// Any offerwall success redraws the progress; the point value is not used.
	/// </summary>
	private void OfferwallSuccess(int _point)
	{
		this.SetDynamicUI();
	}
	private void SetOfferWallMission()
	{
		JSONObject jsonData = Singleton<GameBase>.Instance.dataManager.GetJsonData("JsonDatas/DailyMissionData");
		JSONObject missionJson = jsonData["DailyReward"]["Mission_0"];
		// Double quotes are trimmed from each value. MissionType must name an eSpecialRewardType
		// member, or Enum.Parse throws ArgumentException.
		string text = missionJson["MissionType"].ToString().Trim(new char[]
		{
			'"'
		});
		this.m_RewardGold = missionJson["RewardPrizeValue"].ToString().Trim(new char[]
		{
			'"'
		});
		this.m_MissionCompleteCount = missionJson["MissionCount"].ToString().Trim(new char[]
		{
			'"'
		});
		this.m_RewardType = (CommonDefine.eSpecialRewardType)Enum.Parse(typeof(CommonDefine.eSpecialRewardType), text);
		// The first open creates a one-day mark. Once it has passed, the mark is renewed and the
		// counts and claimed flag are reset.
		if (!Singleton<GameBase>.Instance.timeCheckManager.IsSavedLimitedDay(string.Format("DailyReward_{0}", text)))
		{
			Singleton<GameBase>.Instance.timeCheckManager.SaveLimitedDay(string.Format("DailyReward_{0}", text), TimeCheckManager.eTimerType.Day, 1, true);
		}
		bool flag = Singleton<GameBase>.Instance.timeCheckManager.IsPastLimitedDay(string.Format("DailyReward_{0}", text), true);
		if (flag)
		{
			Singleton<GameBase>.Instance.timeCheckManager.SaveLimitedDay(string.Format("DailyReward_{0}", text), TimeCheckManager.eTimerType.Day, 1, true);
			Singleton<GameBase>.Instance.dataManager.characterData.ResetSpecialRewardMissionCount(this.m_RewardType);
			Singleton<GameBase>.Instance.dataManager.characterData.ResetRewardMissionCount(this.m_RewardType);
			Singleton<GameBase>.Instance.dataManager.characterData.SetDailyRewrardState(this.m_RewardType, false);
		}
		this.SetStaticUI();
		this.SetDynamicUI();
	}
	private void SetStaticUI()
	{
		this.goldInfoLabel.text = string.Format(Localization.Get("GOLD_PLUS", true), this.m_RewardGold);
	}
	private void SetDynamicUI()
	{
		bool isRewardTaken = Singleton<GameBase>.Instance.dataManager.characterData.IsGetDailyReward(this.m_RewardType);
		// Progress is read from the OfferWall count. It is clamped for display, e.g. 7 done with
		// goal 5 shows 5/5; int.Parse throws if MissionCount is not numeric.
		int missionCount = Singleton<GameBase>.Instance.dataManager.characterData.GetMissionCount(CommonDefine.eSpecialRewardType.OfferWall);
		int goalCount = int.Parse(this.m_MissionCompleteCount);
		missionCount = Math.Min(missionCount, goalCount);
		this.missionCountLabel.text = string.Format(Localization.Get("DAILY_MISSION_SUB", true), missionCount, this.m_MissionCompleteCount);
		// Complete takes priority over GetGold, which takes priority over DoMission.
		if (isRewardTaken)
		{
			this.m_CurStateType = DailyMissionPop.eStateType.Complete;
		}
		else if (missionCount >= goalCount)
		{
			this.m_CurStateType = DailyMissionPop.eStateType.GetGold;
		}
		else
		{
			this.m_CurStateType = DailyMissionPop.eStateType.DoMission;
		}
		this.SetStateBtns();
		this.SetTimer();
	}
	private void SetStateBtns()
	{
		// Exactly one button is active, the one whose index equals the state; Undefine (4)
		// activates none.
		for (int i = 0; i < this.stateBtnArr.Length; i++)
		{
			this.stateBtnArr[i].SetActive(i.Equals((int)this.m_CurStateType));
		}
	}
	private void SetTimer()
	{
		// Any running countdown is stopped first, so repeated redraws never leave two timers
		// writing the label.
		if (this.timerRoutine != null)
		{
			base.StopCoroutine(this.timerRoutine);
		}
		if (!this.m_CurStateType.Equals(DailyMissionPop.eStateType.DoMission))
		{
			this.timerLabel.text = Localization.Get("MISSION_COMPLETE_ALERT", true);
		}
		else
		{
			this.timerRoutine = base.StartCoroutine(this.StartMissionTimer());
		}
	}
	private IEnumerator StartMissionTimer()
	{
		while (true)
		{
			TimeSpan remainTimer = Singleton<GameBase>.Instance.timeCheckManager.GetRemainLastDayTime(string.Format("DailyReward_{0}", this.m_RewardType.ToString()));
			// Shows 23−h, 59−m, 59−s of the returned span, e.g. 20:15:30 displays 3, 44, 29; the
			// loop ends when that reaches 0:0:0, and the mission is then reloaded.
			this.timerLabel.text = string.Format(Localization.Get("REMAIN_TIME", true), 23 - remainTimer.Hours, 59 - remainTimer.Minutes, 59 - remainTimer.Seconds);
			if (23 - remainTimer.Hours == 0 && 59 - remainTimer.Minutes == 0 && 59 - remainTimer.Seconds == 0)
			{
				break;
			}
			yield return new WaitForSeconds(1f);
		}
		this.SetOfferWallMission();
		yield break;
	}
	public void OnDoMission()
	{
		Singleton<GameBase>.Instance.topBarManager.OnTNK();
	}
	/// <summary>
	/// Progress is not checked here. It marks the reward claimed, adds m_RewardGold, saves to cloud
	/// and switches to the Complete button.
	/// </summary>
	public void OnRewardGold()
	{
		Singleton<GameBase>.Instance.dataManager.characterData.SetDailyRewrardState(this.m_RewardType, true);
		Singleton<GameBase>.Instance.goodsManager.SetGoodsValue(CommonDefine.eGoodsType.Gold, this.m_RewardGold);
		Singleton<GameBase>.Instance.dataManager.SaveCloud();
		string message = string.Format(Localization.Get("GET_GOLD_VALUE_ALERT", true), this.m_RewardGold);
		this.m_CurStateType = DailyMissionPop.eStateType.Complete;
		Singleton<GameBase>.Instance.popupManager.CreateCommonPopup(base.gameObject, string.Empty, string.Empty, Localization.Get("COMMON_ALERT", true), message, Localization.Get("COMMON_OK", true), string.Empty, false, true);
		this.SetStateBtns();
	}
}
