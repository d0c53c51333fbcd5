/*
 * Saves deadlines as date strings in dataManager under a key and checks them against the current
 * time, which is the server time from conditionManager or testDateTime in test mode. A deadline
 * can be exact or cut to midnight. The string overloads parse the stored text and pass it to the
 * DateTime overload of IsPastLimitedDay. When conditionManager.isSuccess is false, the save
 * methods write nothing and every Is check returns false.
 */
using System;
using UnityEngine;

public class TimeCheckManager : MonoBehaviour
{
	public enum eTimerType
	{
		Day = 0,
		Hour,
		Minutes,
		MAXCOUNT,
		Undefine
	}
	/// <summary>
	/// Set from the date test screen and read only when GameBase.isTestMode is on.
	/// </summary>
	public DateTime testDateTime;

	/// <summary>
	/// 한정 기간 저장
	/// </summary>
	/// <param name="_key">저장키</param>
	/// <param name="_type">기준 타입</param>
	/// <param name="_addDate">더할 기간</param>
	/// <param name="_isMidnightBase">자정기준? true=자정기준, false=시간분초까지 정확하게</param>
	public void SaveLimitedDay(string _key, eTimerType _type, int _addDate, bool _isMidnightBase)
	{
		//서버통신에 실패할경우 저장하지 않는다.
		if (!Singleton<GameBase>.Instance.conditionManager.isSuccess)
		{
			return;
		}

		DateTime curTime = GetCurDate();
		DateTime saveTime = curTime;
		switch (_type)
		{
			case eTimerType.Day:
				// Day counts today as the first day, so 1 keeps today and 3 gives today plus two
				// days; Hour and Minutes add the full amount.
				saveTime = curTime.AddDays(_addDate - 1);
				break;

			case eTimerType.Hour:
				saveTime = curTime.AddHours(_addDate);
				break;
			
			case eTimerType.Minutes:
				saveTime = curTime.AddMinutes(_addDate);
				break;
		}

		DateTime time;
		if (_isMidnightBase)
		{
			// For example, 14:30 on the 10th with Day and 1 is saved as the 10th at 00:00, which
			// the midnight-based check reports as past from the 11th.
			time = new DateTime(saveTime.Year, saveTime.Month, saveTime.Day);
		}
		else
		{
			time = saveTime;
		}

		// Saved with the default DateTime.ToString; the readers parse it back with DateTime.Parse
		// or Convert.ToDateTime.
		Singleton<GameBase>.Instance.dataManager.SaveCurData(_key, time.ToString());
	}
	/// <summary>
	/// 한정수량이 지났는가 ?
	/// </summary>
	/// <param name="_isMidnightBase">자정기준? true=자정기준, false=시간분초까지 정확하게</param>
	public bool IsPastLimitedDay(string _saveKey, bool _isMidnightBase)
	{
		//서버통신에 실패할경우 체크하지 않는다.
		if (!Singleton<GameBase>.Instance.conditionManager.isSuccess)
		{
			return false;
		}

		// A missing key falls back to now, so with the midnight base it reads as not past, and
		// only a stored empty string gives true. IsPastLimitedDayCheck below treats a missing key
		// as past.
		string limitedTime = Singleton<GameBase>.Instance.dataManager.GetData(_saveKey, GetCurDate().ToString());
		if (string.IsNullOrEmpty(limitedTime))
		{
			return true;
		}

		DateTime date = DateTime.Parse(limitedTime);

		DateTime time;
		if(_isMidnightBase)
		{
			time = new DateTime(date.Year, date.Month, date.Day);
		}
		else
		{
			time = date;
		}

		return IsPastLimitedDay(time, _isMidnightBase);
	}
	/// <summary>
	/// 한정수량이 지났는가 ?
	/// <para> 없는경우 true 반환 </para>
	/// </summary>
	/// <param name="_isMidnightBase">자정기준? true=자정기준, false=시간분초까지 정확하게</param>
	public bool IsPastLimitedDayCheck(string _saveKey, bool _isMidnightBase)
	{
		//서버통신에 실패할경우 체크하지 않는다.
		if (!Singleton<GameBase>.Instance.conditionManager.isSuccess)
		{
			return false;
		}

		string limitedTime = Singleton<GameBase>.Instance.dataManager.GetData(_saveKey, string.Empty);
		if (string.IsNullOrEmpty(limitedTime))
		{
			return true;
		}
		
		DateTime date = DateTime.Parse(limitedTime);
		
		DateTime time;
		if(_isMidnightBase)
		{
			time = new DateTime(date.Year, date.Month, date.Day);
		}
		else
		{
			time = date;
		}
		
		return IsPastLimitedDay(time, _isMidnightBase);
	}

	/// <summary>
	/// 데이터가 저장되있는가?
	/// </summary>
	public bool IsSavedLimitedDay(string _saveKey)
	{
		//서버통신에 실패할경우 체크하지 않는다.
		if (!Singleton<GameBase>.Instance.conditionManager.isSuccess)
		{
			return false;
		}
		
		string limitedTime = Singleton<GameBase>.Instance.dataManager.GetData(_saveKey, string.Empty);
		if (string.IsNullOrEmpty(limitedTime))
		{
			return false;
		}

		return true;
	}

	/// <summary>
	/// 한정수량이 지났는가 ?
	/// </summary>
	/// <param name="_limitedDay">한정날짜</param>
	/// <param name="_isMidnightBase">자정기준? true=자정기준, false=시간분초까지 정확하게</param>
	public bool IsPastLimitedDay(DateTime _limitedDay, bool _isMidnightBase)
	{
		//서버통신에 실패할경우 체크하지 않는다.
		if (!Singleton<GameBase>.Instance.conditionManager.isSuccess)
		{
			return false;
		}

		// With the midnight base both sides are cut to the date, so only a later calendar day
		// counts.
		DateTime curTime = _isMidnightBase ? new DateTime(GetCurDate().Year, GetCurDate().Month, GetCurDate().Day) : GetCurDate();

		DateTime time;
		if(_isMidnightBase)
		{
			time = new DateTime(_limitedDay.Year, _limitedDay.Month, _limitedDay.Day);
		}
		else
		{
			time = _limitedDay;
		}

		// Must be strictly later: the same instant, or the same day with the midnight base, is not
		// past.
		if (DateTime.Compare(curTime, time) > 0)
		{
			return true;
		}

		return false;
	}

	public void SaveCurTime(string _key)
	{
		//서버통신에 실패할경우 저장하지 않는다.
		if (!Singleton<GameBase>.Instance.conditionManager.isSuccess)
		{
			return;
		}

		Singleton<GameBase>.Instance.dataManager.SaveCurData(_key, GetCurDate().ToString());
	}

	public DateTime GetSaveTime(string _key)
	{
		// A missing key reads as one day before now.
		DateTime optionDate = GetCurDate().AddDays(-1);
		return Convert.ToDateTime(Singleton<GameBase>.Instance.dataManager.GetData(_key, optionDate.ToString()));
	}

	/// <summary>
	/// 해당 이벤트의 남은 시간!
	/// </summary>
	public TimeSpan GetRemainEventTime(string _key)
	{
		DateTime curTime = GetCurDate();
		// A missing key reads as the current time.
		string time = Singleton<GameBase>.Instance.dataManager.GetData(_key, curTime.ToString());
		DateTime optionDate = DateTime.Parse(time);

		return Singleton<GameBase>.Instance.SDKManager.inAppManager.GetRemainLimitedTimeSpan(optionDate);
	}

	/// <summary>
	/// 해당날짜가 오늘과 하루 차이가 나는가?
	/// </summary>
	public TimeSpan GetDifferenceToToday(DateTime _checkDate)
	{
		return Singleton<GameBase>.Instance.SDKManager.inAppManager.GetRemainDailyTime(_checkDate);
	}

	public TimeSpan GetRemainLastDayTime(string _key)
	{
		DateTime curTime = GetCurDate();
		string time = Singleton<GameBase>.Instance.dataManager.GetData(_key, curTime.ToString());
		DateTime optionDate = DateTime.Parse(time);
		
		return Singleton<GameBase>.Instance.SDKManager.inAppManager.GetRemainDailyTime(optionDate);
	}


	/// <summary>
	/// 값저장이 되있는가?
	/// </summary>
	public bool IsAlreadySaveDate(string _key)
	{
		//서버통신에 실패할경우 체크하지 않는다.
		if (!Singleton<GameBase>.Instance.conditionManager.isSuccess)
		{
			return false;
		}

		string saveTime = Singleton<GameBase>.Instance.dataManager.GetData(_key, string.Empty);
		if (string.IsNullOrEmpty(saveTime))
		{
			return false;
		}
		
		return true;
	}
	
	/// <summary>
	/// All time checks here go through this method, so test mode moves them to testDateTime
	/// together.
	/// </summary>
	public DateTime GetCurDate()
	{
		if (Singleton<GameBase>.Instance.isTestMode)
		{
			return testDateTime;
		}
	
		return Singleton<GameBase>.Instance.conditionManager.Now;
	}
}
