/*
 * Builds the special-reward mission list when the popup opens and asks for a special-mission check
 * when it closes. On open it reads the SpecialReward array from a JSON data file and creates one
 * mission unit for each entry under a root object. The units use two bar sprite names in turn by
 * index, and the grid is then asked to lay them out.
 */
using UnityEngine;
using CommonDefine;
using BecomeSDK;

public class SpecialRewardPop : RPopupController
{
	private const string BAR_1 = "popup_p8_2_1";
	private const string BAR_2 = "popup_p8_2_2";
	public SpecialRewardMissionUnit missionUnit;
	public GameObject specialRewardRoot;
	public GameObject dailyRewardRoot;
	public UIGrid specialRewardGrid;
	public UIGrid dailyRewardGrid;

	public override void OnOpenPopup()
	{
		base.OnOpenPopup();

		CreateMissionList();
	}

	public override void OnClosePopup()
	{
		base.OnClosePopup();

		// The null-conditional call skips the check when nothing is subscribed to the event.
		EventManager.EVENT_DO_CHECK_SPECIAL_MISSION?.Invoke();//검사하고 완료되면 표시
	}

	private void CreateMissionList()
	{
		JSONObject jsonData = Singleton<GameBase>.Instance.dataManager.GetJsonData("JsonDatas/SpecialRewardData");
		// Only the SpecialReward group is built here, with _checkDailyReset passed as false.
		CreateUnitGroup(jsonData["SpecialReward"], specialRewardRoot, specialRewardGrid, false);
	}

	private void CreateUnitGroup(JSONObject _jsonData, GameObject _unitRootObj, UIGrid _grid, bool _checkDailyReset=false)
	{
		// A single info instance is created before the loop and its fields are overwritten on each
		// pass, so every unit is handed the same object.
		SpecialRewardInfo specialRewardInfo = new SpecialRewardInfo();

		for(int i = 0; i<_jsonData.Count; i++)
		{
			// MissionType is stored as quoted JSON text, so the quotes are trimmed before
			// Enum.Parse, which throws if the name is not an eSpecialRewardType member.
			specialRewardInfo.rewardType = (eSpecialRewardType)System.Enum.Parse(typeof(eSpecialRewardType), _jsonData[i]["MissionType"].ToString().Trim('"'));
			specialRewardInfo.rewardValue = _jsonData[i]["RewardPrizeValue"].ToString();
			specialRewardInfo.missionCountList = _jsonData[i]["MissionCount"].list;

			SpecialRewardMissionUnit missionUnitObj = Instantiate(missionUnit);
			missionUnitObj.name = string.Format("{0}_{1} (Clone)", (i+1), specialRewardInfo.rewardType);
			missionUnitObj.transform.parent = _unitRootObj.transform;
			missionUnitObj.transform.localScale = Vector3.one;
			missionUnitObj.transform.localPosition = Vector3.zero;

			// Even indices get BAR_1 and odd ones BAR_2, so rows alternate: i=0 gives BAR_1, i=1
			// gives BAR_2, i=2 gives BAR_1 again.
			if(i%2 == 0)
			{
				missionUnitObj.SetMissionUnit(specialRewardInfo, BAR_1, _checkDailyReset);
			}
			else
			{
				missionUnitObj.SetMissionUnit(specialRewardInfo, BAR_2, _checkDailyReset);
			}
		}

		// Every unit was placed at local zero, so the grid's reposition is what spreads them out.
		_grid.repositionNow = true;
	}
}
