using System.Collections.Generic;
using UnityEngine;

// 조공상 출석 팝업: 대기실 시작 팝업. 서버 기준 하루 한 번, Datas/SpecialAttendanceData 줄이 남아 있는 동안 하루를 세고 그날의 선물을 준다
public class SpecialAttendancePop : RPopupController
{
	private const string ATTEND_DATA_FILE_PATH = "Datas/SpecialAttendanceData";
	private const string CAN_GET_DATA_FILE_PATH = "Datas/CanGetData";
	private const string REWARD_CHECK_KEY = "SpecialAttendDay";

	/// <summary>
	/// 하루 유닛 프리팹
	/// </summary>
	public SpecialAttendanceUnit attendanceUnit;

	/// <summary>
	/// 유닛 그리드
	/// </summary>
	public UIGrid unitGrid;

	public override void OnOpenPopup()
	{
		base.OnOpenPopup();

		List<AttendanceUnit> attendData = XmlParser.Read<AttendanceUnit>(ATTEND_DATA_FILE_PATH);
		int today = GameBase.Instance.dataManager.UIdata.SaveSpecialAttendancePlus();
		GameBase.Instance.timeCheckManager.SaveLimitedDay(REWARD_CHECK_KEY, TimeCheckManager.eTimerType.Day, 1, true);

		// 오늘까지 공개, 오늘이 마지막 공개 유닛
		for (int i = 0; i < attendData.Count; i++)
		{
			SpecialAttendanceUnit unit = Instantiate(attendanceUnit);
			unit.transform.parent = unitGrid.transform;
			unit.transform.localPosition = Vector3.zero;
			unit.transform.localScale = Vector3.one;
			unit.SetUnit(attendData[i], i + 1, i <= today, i == today);
		}
		unitGrid.repositionNow = true;

		// 오늘의 선물: 아이콘 이름으로 CanGetData의 재화 종류를 찾는다
		foreach (CanGetDataInfo info in XmlParser.Read<CanGetDataInfo>(CAN_GET_DATA_FILE_PATH))
		{
			if (info.IconName == attendData[today].PrizeType)
			{
				CommonDefine.eGoodsType goodsType = (CommonDefine.eGoodsType)System.Enum.Parse(typeof(CommonDefine.eGoodsType), info.CanGetType);
				GameBase.Instance.goodsManager.SetGoodsValue(goodsType, attendData[today].PrizeValue);
				break;
			}
		}

		GameBase.Instance.dataManager.SaveCloud();
	}

	public override bool CheckMenuallyConditionCheck()
	{
		base.CheckMenuallyConditionCheck();
		int openCount = GameBase.Instance.dataManager.UIdata.GetSpecialAttendanceRewardCount() + 1;
		if (openCount < XmlParser.Read<AttendanceUnit>(ATTEND_DATA_FILE_PATH).Count)
		{
			var savetime = GameBase.Instance.timeCheckManager.GetSaveTime(REWARD_CHECK_KEY);
			return GameBase.Instance.timeCheckManager.IsPastLimitedDay(savetime, true);
		}

		return false;
	}
}
