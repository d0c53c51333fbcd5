/*
 * Shows the new mark when the first daily mission's target count is reached and its reward has not
 * been taken. The check runs on enable, on the daily-mission event and after an offerwall success,
 * and the subscriptions exist only between enable and disable.
 */
using UnityEngine;

public class WaitRoomDailyMissionChecker : MonoBehaviour
{
	public GameObject newMark;
	private const string MISSION_FILE_PATH = "JsonDatas/DailyMissionData";

	void OnEnable()
	{
		EventManager.EVENT_DO_CHECK_DAILY_MISSION += EventMissionCheck;
		BecomeOfferwallAds.Event_OfferwallSuccess += OfferwallSuccess;

		CheckMissionComplete();
	}

	void OnDisable()
	{
		EventManager.EVENT_DO_CHECK_DAILY_MISSION -= EventMissionCheck;
		BecomeOfferwallAds.Event_OfferwallSuccess -= OfferwallSuccess;
	}

	private void OfferwallSuccess(int _point)
	{
		CheckMissionComplete();
	}

	private void EventMissionCheck()
	{
		CheckMissionComplete();
	}

	private void CheckMissionComplete()
	{
		// The mark is cleared first so that it stays hidden whenever the condition fails.
		newMark.SetActive(false);
		BecomeSDK.JSONObject jsonData = Singleton<GameBase>.Instance.dataManager.GetJsonData(MISSION_FILE_PATH);
		BecomeSDK.JSONObject missionInfo = jsonData["DailyReward"]["Mission_0"];
		string missionType = missionInfo["MissionType"].ToString().Trim('"');
		string missionCount = missionInfo["MissionCount"].ToString().Trim('"');

		CommonDefine.eSpecialRewardType curMissionType = (CommonDefine.eSpecialRewardType)System.Enum.Parse(typeof(CommonDefine.eSpecialRewardType), missionType);

		// Progress is always read from the OfferWall counter, while the reward flag uses the type
		// parsed from the data. For example, a count of 3 against a MissionCount of "3" shows the
		// mark if the reward has not been taken. int.Parse throws on text that is not a number.
		int curMissionCount = Singleton<GameBase>.Instance.dataManager.characterData.GetMissionCount(CommonDefine.eSpecialRewardType.OfferWall);
		if(curMissionCount >= int.Parse(missionCount) && !Singleton<GameBase>.Instance.dataManager.characterData.IsGetDailyReward(curMissionType))
		{
			newMark.SetActive(true);
		}
	}
}
