/*
 * Row for one tiered special-reward mission. SetMissionUnit copies the type, reward and goal list
 * from a SpecialRewardInfo, optionally resets counts after a day, and shows the video-ad button
 * only for MovAds. SetUnitInfo then picks the current tier from how many rewards were already
 * claimed. OnGetCompleteReward adds gold, raises the claimed count and redraws, so the next tier
 * appears; after the last tier, that goal stays shown with the complete group visible. Video
 * callbacks are attached per show and detached on completion or cancel.
 */
using BecomeSDK;
using System;
using System.Collections.Generic;
using UnityEngine;

public class SpecialRewardMissionUnit : MonoBehaviour
{
	private enum eCompleteState
	{
		notComplete,
		complete,
		MAXCOUNT,
		Undefine
	}
	public UISprite missionStateSprite;
	public UISprite goldStateSprite;
	public UILabel missionTitleLabel;
	public UILabel missionCountLabel;
	public UIProgressBar missionRateProgress;
	public UILabel rewardPrizeLabel;
	public GameObject rewardCompleteGroup;
	public GameObject missionGroup;
	/// <summary>
	/// Both arrays are indexed by eCompleteState (notComplete 0, complete 1), so each needs two
	/// entries.
	/// </summary>
	public string[] completeStateSpriteName;
	public string[] goldStateSpriteName;
	private const string DAILY_REWARD_MISSION = "DailyReward_{0}";
	/// <summary>
	/// Set by SetUnitInfo; it gates OnGetCompleteReward.
	/// </summary>
	private bool m_IsCompleteMission;
	public UISprite backSprite;
	public GameObject showVideoAdBtn;
	private Action eventShowVideoComplete;
	private Action eventShowVideoCancel;
	private CommonDefine.eSpecialRewardType m_RewardType = CommonDefine.eSpecialRewardType.Undefine;
	private string m_RewardValue = "0";
	private List<JSONObject> m_MissionCountList = new List<JSONObject>();
	public void SetMissionUnit(SpecialRewardInfo _rewardInfo, string _backSprite, bool _checkDailyReset)
	{
		this.m_RewardType = _rewardInfo.rewardType;
		this.m_RewardValue = _rewardInfo.rewardValue.Trim(new char[]
		{
			'"'
		});
		this.m_MissionCountList = _rewardInfo.missionCountList;
		this.backSprite.spriteName = _backSprite;
		// Unlike DailyMissionPop, this reset clears only the counts and leaves the daily reward
		// flag as it is.
		if (_checkDailyReset)
		{
			if (!Singleton<GameBase>.Instance.timeCheckManager.IsSavedLimitedDay(string.Format("DailyReward_{0}", this.m_RewardType)))
			{
				Singleton<GameBase>.Instance.timeCheckManager.SaveLimitedDay(string.Format("DailyReward_{0}", this.m_RewardType), TimeCheckManager.eTimerType.Day, 1, true);
			}
			bool flag = Singleton<GameBase>.Instance.timeCheckManager.IsPastLimitedDay(string.Format("DailyReward_{0}", this.m_RewardType), true);
			if (flag)
			{
				Singleton<GameBase>.Instance.timeCheckManager.SaveLimitedDay(string.Format("DailyReward_{0}", this.m_RewardType), TimeCheckManager.eTimerType.Day, 1, true);
				Singleton<GameBase>.Instance.dataManager.characterData.ResetSpecialRewardMissionCount(this.m_RewardType);
				Singleton<GameBase>.Instance.dataManager.characterData.ResetRewardMissionCount(this.m_RewardType);
			}
		}
		this.showVideoAdBtn.SetActive(_rewardInfo.rewardType.Equals(CommonDefine.eSpecialRewardType.MovAds));
		this.SetUnitInfo();
	}
	private void SetUnitInfo()
	{
		int rewardedCount = Singleton<GameBase>.Instance.dataManager.characterData.GetSpecialRewardCompleteCount(this.m_RewardType);
		// Negative counts are clamped to 0, so the value is a valid first index.
		if (rewardedCount <= 0)
		{
			rewardedCount = 0;
		}
		// Example: with goals [5, 10, 20], three claims mean all are rewarded. An empty list also
		// yields true, and its [Count - 1] index then throws ArgumentOutOfRangeException.
		bool isAllRewarded = rewardedCount >= this.m_MissionCountList.Count;
		this.rewardCompleteGroup.SetActive(isAllRewarded);
		if (isAllRewarded)
		{
			int goalCount = Convert.ToInt32(this.m_MissionCountList[this.m_MissionCountList.Count - 1].ToString());
			float progress = (float)Singleton<GameBase>.Instance.dataManager.characterData.GetMissionCount(this.m_RewardType) / Convert.ToSingle(goalCount);
			string key = string.Format("SPECIAL_REWARD_{0}", this.m_RewardType);
			this.missionTitleLabel.text = string.Format(Localization.Get(key, true), this.m_MissionCountList[this.m_MissionCountList.Count - 1]);
			// The displayed count is clamped to the goal, e.g. 12 done of 10 shows 10/10.
			int doneCount = Math.Min(Singleton<GameBase>.Instance.dataManager.characterData.GetMissionCount(this.m_RewardType), goalCount);
			this.missionCountLabel.text = string.Format(Localization.Get("REWARD_COUNT", true), doneCount, this.m_MissionCountList[this.m_MissionCountList.Count - 1]);
			this.rewardPrizeLabel.text = this.m_RewardValue;
			this.m_IsCompleteMission = (Singleton<GameBase>.Instance.dataManager.characterData.GetMissionCount(this.m_RewardType) >= goalCount);
			SpecialRewardMissionUnit.eCompleteState completeState = (!this.m_IsCompleteMission) ? SpecialRewardMissionUnit.eCompleteState.notComplete : SpecialRewardMissionUnit.eCompleteState.complete;
			this.missionRateProgress.value = progress;
			this.missionStateSprite.spriteName = this.completeStateSpriteName[(int)completeState];
			this.goldStateSprite.spriteName = this.goldStateSpriteName[(int)completeState];
		}
		else
		{
			// Example: goals [5, 10, 20] with one claim select goal 10; 7 done gives 7/10,
			// progress 0.7 and notComplete.
			int goalCount = Convert.ToInt32(this.m_MissionCountList[rewardedCount].ToString());
			float progress = (float)Singleton<GameBase>.Instance.dataManager.characterData.GetMissionCount(this.m_RewardType) / Convert.ToSingle(goalCount);
			string key = string.Format("SPECIAL_REWARD_{0}", this.m_RewardType);
			this.missionTitleLabel.text = string.Format(Localization.Get(key, true), this.m_MissionCountList[rewardedCount]);
			int lastGoalCount = Convert.ToInt32(this.m_MissionCountList[this.m_MissionCountList.Count - 1].ToString());
			int doneCount = Math.Min(Singleton<GameBase>.Instance.dataManager.characterData.GetMissionCount(this.m_RewardType), goalCount);
			this.missionCountLabel.text = string.Format(Localization.Get("REWARD_COUNT", true), doneCount, this.m_MissionCountList[rewardedCount]);
			this.rewardPrizeLabel.text = this.m_RewardValue;
			this.m_IsCompleteMission = (Singleton<GameBase>.Instance.dataManager.characterData.GetMissionCount(this.m_RewardType) >= goalCount);
			SpecialRewardMissionUnit.eCompleteState completeState = (!this.m_IsCompleteMission) ? SpecialRewardMissionUnit.eCompleteState.notComplete : SpecialRewardMissionUnit.eCompleteState.complete;
			this.missionRateProgress.value = progress;
			this.missionStateSprite.spriteName = this.completeStateSpriteName[(int)completeState];
			this.goldStateSprite.spriteName = this.goldStateSpriteName[(int)completeState];
		}
	}
	/// <summary>
	/// Pays only when the current goal is reached. The claim count then rises, so SetUnitInfo moves
	/// on to the next tier.
	/// </summary>
	public void OnGetCompleteReward()
	{
		if (!this.m_IsCompleteMission)
		{
			return;
		}
		Singleton<GameBase>.Instance.goodsManager.SetGoodsValue(CommonDefine.eGoodsType.Gold, this.m_RewardValue);
		Singleton<GameBase>.Instance.dataManager.characterData.SaveSpecialRewardGetCount(this.m_RewardType);
		string message = string.Format(Localization.Get("GET_GOLD", true), this.m_RewardValue);
		Singleton<GameBase>.Instance.popupManager.CreateCommonPopup(base.gameObject, string.Empty, string.Empty, Localization.Get("COMMON_ALERT", true), message, Localization.Get("COMMON_OK", true), string.Empty, false, false);
		this.SetUnitInfo();
	}
	/// <summary>
	/// Adds this unit's handlers to the stored delegates and passes both to DoShowVideo; either
	/// callback removes both handlers again.
	/// </summary>
	public void OnShowVideoAds()
	{
		this.eventShowVideoComplete = (Action)Delegate.Combine(this.eventShowVideoComplete, new Action(this.EventShowVideoComplete));
		this.eventShowVideoCancel = (Action)Delegate.Combine(this.eventShowVideoCancel, new Action(this.EventShowVideoCancel));
		Singleton<GameBase>.Instance.SDKManager.DoShowVideo(this.eventShowVideoComplete, this.eventShowVideoCancel);
	}
	private void EventShowVideoCancel()
	{
		this.eventShowVideoComplete = (Action)Delegate.Remove(this.eventShowVideoComplete, new Action(this.EventShowVideoComplete));
		this.eventShowVideoCancel = (Action)Delegate.Remove(this.eventShowVideoCancel, new Action(this.EventShowVideoCancel));
	}
	/// <summary>
	/// After a finished video the row is only redrawn; counts are not changed here.
	/// </summary>
	private void EventShowVideoComplete()
	{
		this.eventShowVideoComplete = (Action)Delegate.Remove(this.eventShowVideoComplete, new Action(this.EventShowVideoComplete));
		this.eventShowVideoCancel = (Action)Delegate.Remove(this.eventShowVideoCancel, new Action(this.EventShowVideoCancel));
		this.SetUnitInfo();
	}
}
