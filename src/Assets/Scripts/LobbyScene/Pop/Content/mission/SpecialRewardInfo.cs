/*
 * Plain data for one special-reward mission: its type, reward amount text and ordered goal counts.
 */
using BecomeSDK;
using System.Collections.Generic;

public class SpecialRewardInfo
{
	public CommonDefine.eSpecialRewardType rewardType = CommonDefine.eSpecialRewardType.Undefine;
	public string rewardValue = "0";
	public List<JSONObject> missionCountList = new List<JSONObject>();
}
