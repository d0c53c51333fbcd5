/*
 * Reads the time-event table and keeps rows whose date range holds the server clock's current time
 * and whose event was not received yet. It groups their rewards by event name, marks each event
 * received and hands it to OnHasEvent. CheckEvent starts this work, and a handler must be set by
 * the following frame.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class TimeEventManager : MonoBehaviour
{
	private const string EVENT_DATA_PATH = "Datas/TimeEventData";
	private const string RECEIVED_KEY = "TimeEvent_{0}";

	// Datas/TimeEventData 한 줄: 같은 evtName의 줄들이 한 이벤트의 보상 목록
	public class TimeEventInfo
	{
		public string evtName = string.Empty;
		public string StartDate = string.Empty;
		public string EndDate = string.Empty;
		public int compIdx;
		public int compCnt;
		public string compDesc = string.Empty;
	}

	public Action<DataServerEvent> OnHasEvent;

	public void CheckEvent()
	{
		StartCoroutine(DoCheckEvent());
	}

	// 씬의 수신자가 켜진 다음 프레임에, 서버 시간 기준 기간 안의 받지 않은 이벤트를 보냄
	private IEnumerator DoCheckEvent()
	{
		yield return null;

		// Nothing is read or marked when the condition check failed or no one listens, so those
		// events stay pending for a later check.
		if (!Singleton<GameBase>.Instance.conditionManager.isSuccess || OnHasEvent == null)
		{
			yield break;
		}

		DateTime now = Singleton<GameBase>.Instance.timeCheckManager.GetCurDate();
		Dictionary<string, List<DataServerEvent.Reward>> eventDic = new Dictionary<string, List<DataServerEvent.Reward>>();
		foreach (TimeEventInfo info in XmlParser.Read<TimeEventInfo>(EVENT_DATA_PATH))
		{
			string key = string.Format(RECEIVED_KEY, info.evtName);
			// Dates parse with the current culture. The range includes its start and excludes its
			// end, so an event ending at midnight is already gone at midnight.
			if (Singleton<GameBase>.Instance.dataManager.GetData(key, "0") != "0" || now < DateTime.Parse(info.StartDate) || now >= DateTime.Parse(info.EndDate))
			{
				continue;
			}
			if (!eventDic.ContainsKey(info.evtName))
			{
				eventDic.Add(info.evtName, new List<DataServerEvent.Reward>());
			}
			eventDic[info.evtName].Add(new DataServerEvent.Reward { compIdx = info.compIdx, compCnt = info.compCnt, compDesc = info.compDesc });
		}

		foreach (KeyValuePair<string, List<DataServerEvent.Reward>> evt in eventDic)
		{
			// Marked received before the handler runs, once per event, so it is not sent again
			// even if the handler throws.
			Singleton<GameBase>.Instance.dataManager.SaveCurData(string.Format(RECEIVED_KEY, evt.Key), "1");
			OnHasEvent(new DataServerEvent(evt.Key, evt.Value.ToArray()));
		}
	}
}
