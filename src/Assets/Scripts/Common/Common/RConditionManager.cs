/*
 * Keeps a clock synced to a server and tracks popup display conditions in the game's data store.
 * On start it fetches the server time, then raises the attendance count if a full day has passed
 * since the stored final date. Now is the server time plus the local time elapsed since the last
 * fetch, and every day comparison goes through it. Condition checks and updates build their store
 * key from the condition type name followed by a popup key, so CheckPopupCondition,
 * UpdateCondition and GetConditionKey all address the same records. Pausing clears the success
 * flag and resuming starts a new fetch.
 */
using UnityEngine;
using System.Collections;
using System.Text.RegularExpressions;
using BecomeSDK;
using System;
using System.Text;

/// <summary>
/// One popup rule: the condition to test, the count or day threshold it is compared against, and
/// for CurScene the scene the popup belongs to.
/// </summary>
[System.Serializable]
public class Conditions
{
    public CommonDefine.eCondition conditionType;
    public int count;
    public CommonDefine.eScene showSceneType;
}

public class RConditionManager : MonoBehaviour
{
    /// <summary>
    /// Becomes true when a server time response is parsed, and is cleared when the app is paused.
    /// </summary>
    private bool mIsSuccess = false;
    private const int SERVER_TRY_COUNT = 3;

    private bool mIsBackground = false;

    /// <summary>
    /// These hold the server time from the last successful fetch and the local clock at that
    /// moment. Both start at DateTime's zero value, so before any fetch Now equals the local clock.
    /// </summary>
    private DateTime mServerTime = new DateTime();
    private DateTime mLocalTime = new DateTime();

    public string curServerTime
    {
        get
        {
            return Now.ToString();
        }
    }

    public bool isSuccess
    {
        get
        {
            return mIsSuccess;
        }
    }

    /// <summary>
    /// Waits for the first server time request to finish before counting attendance, so the day
    /// difference uses the synced clock when the request succeeds.
    /// </summary>
    IEnumerator Start()
    {
        yield return StartCoroutine(GetServerTime());

        SetFirstCondition();
    }

    public void SetFirstCondition()
    {
        //게임 키면 방문횟수 저장
        SaveAttendCountData();
    }

    /// <summary>
    /// 게임 켰을때 최초 연속 접속 횟수를 가져옴
    /// </summary>
    public int attendCount
    {
        get
        {
            // Reads the stored AttendanceCount value, which is -1 when it was never saved.
            return Convert.ToInt32(Singleton<GameBase>.Instance.dataManager.GetData(CommonDefine.eCondition.AttendanceCount.ToString(), "-1"));
        }
    }


    /// <summary>
    /// Counts whole 24-hour periods, truncated: 23 hours gives 0 and 49 hours gives 2. So a visit
    /// at 23:00 followed by one at 08:00 the next day does not count as a new day.
    /// </summary>
    private int CheckDifferenceDay(DateTime _CompareDate)
    {
        return GetDifferenceTme(_CompareDate).Days;
    }

    public TimeSpan GetDifferenceTme(DateTime _compareDate)
    {
        // GetCurDateTime also starts a new server fetch, but the value it returns comes from the
        // previous sync. The round trip through the "F" pattern drops fractions of a second.
        DateTime cur = Convert.ToDateTime(GetCurDateTime());
        TimeSpan span = Convert.ToDateTime(cur).Subtract(Convert.ToDateTime(_compareDate));

        return span;
    }

    public TimeSpan GetDifferenceTme(string _compareDate)
    {
        // Both strings are parsed with the current culture, so _compareDate must be in a format
        // Convert.ToDateTime accepts.
        string cur = Now.ToString("F");
        TimeSpan span = Convert.ToDateTime(cur).Subtract(Convert.ToDateTime(_compareDate));

        return span;
    }


    public string GetCurDateTime()
    {
        // The coroutine runs only up to its first yield here and the fresh server time lands
        // later, so this call returns Now from the last sync.
        StartCoroutine(GetServerTime());
        return Now.ToString("F");
    }

    private int SaveAttendCountData()
    {
        // A missing final date falls back to year 1, which makes the day difference huge and
        // counts the launch as a new day.
        string finalDate = Singleton<GameBase>.Instance.dataManager.GetData(CommonDefine.eFinalSaveData.FinalDate.ToString(), "01/01/0001 00:00:00");

        int curAttendCount = Singleton<GameBase>.Instance.dataManager.conditionData.attendCount;

        // The count is saved only when at least one full day has passed; otherwise the value read
        // is returned unchanged.
        if (CheckDifferenceDay(Convert.ToDateTime(finalDate)) > 0)
        {
            //마지막 방문으로 부터 하루가 지났으면 저장
            curAttendCount += 1;
            Singleton<GameBase>.Instance.dataManager.SaveCurData(CommonDefine.eCondition.AttendanceCount.ToString(), curAttendCount.ToString());
        }

        return curAttendCount;
    }


    /// <summary>
    /// Returns true when at least one full 24-hour period has passed since the stored final date,
    /// using the same fallback of year 1 when none is stored.
    /// </summary>
    public bool isPastOneDayMore(int _checkDay)
    {
        string finalDate = Singleton<GameBase>.Instance.dataManager.GetData(CommonDefine.eFinalSaveData.FinalDate.ToString(), "01/01/0001 00:00:00");

        //마지막 방문으로 부터 하루가 지났는지 확인
        if (CheckDifferenceDay(Convert.ToDateTime(finalDate)) > 0)
        {
            return true;
        }

        return false;
    }

    void OnDisable()
    {
    }

    private void SaveFinalDatas()
    {
    }

    public bool CheckPopupCondition(Conditions _condition, string _prefKey)
    {
        // Key example: ShowCount with _prefKey "EventPopup" gives "ShowCountEventPopup", the same
        // key UpdateCondition and GetConditionKey build. Condition types not listed in the switch
        // leave the result false.
        bool bCondition = false;
        StringBuilder builder = new StringBuilder();
        builder.Append(_condition.conditionType);
        builder.Append(_prefKey);

        switch (_condition.conditionType)
        {
            case CommonDefine.eCondition.AttendanceCount:
                //팝업이 뜨는 조건인  연속 접속 횟수의 초과횟수 조건에 부합하는지 확인
                bCondition = CheckUpCountCondition(builder.ToString(), _condition.count);
                break;
            case CommonDefine.eCondition.ShowCount:
                //팝업이 뜨는 조건인 해당 팝업이 뜬 횟수가 미만 횟수 조건에 부합하는지 확인
                bCondition = CheckDownCountCondition(builder.ToString(), _condition.count);
                break;
            case CommonDefine.eCondition.Day:
                //팝업이 뜨는 조건인 마지막으로 팝업이 뜬 날이 조건인 일 보다 크거나 같은지 확인
                bCondition = CheckContainDayCondition(builder.ToString(), _condition.count);
                break;
            case CommonDefine.eCondition.OpenCount:
                //팝업이 뜨는 조건인 앱 실행 수
                bCondition = CheckOpenCountCondition(builder.ToString(), _condition.count);
                break;
            case CommonDefine.eCondition.CurScene:
                //팝업이 뜨는 조건 현재씬 조건
                bCondition = CheckOpenScnene(_condition.showSceneType);
                break;
        }

        return bCondition;
    }

    public bool CheckOpenScnene(CommonDefine.eScene _sceneType)
    {
        Debug.LogFormat("==========curScene : {0}\t/\tcheckScene : {1}", Singleton<GameBase>.Instance.sceneManager.curScene, _sceneType);
        // Compares the scene type of the current scene object with the rule's showSceneType.
        return Singleton<GameBase>.Instance.sceneManager.curScene.curSceneType.Equals(_sceneType);
    }

    /// <summary>
    /// 조건 업데이트
    /// </summary>
    /// <param name="_condition"> 업데이트 할 조건 </param>
    /// <param name="_prefKey"> 팝업 이름 </param>
    public void  UpdateCondition(Conditions _condition, string _prefKey)
    {
        StringBuilder builder = new StringBuilder();
        builder.Append(_condition.conditionType);
        builder.Append(_prefKey);

        // AttendanceCount and ShowCount both increment the per-popup counter under the same key. A
        // missing value starts from 0, so the first update stores 1.
        switch (_condition.conditionType)
        {
            case CommonDefine.eCondition.AttendanceCount:
            case CommonDefine.eCondition.ShowCount:
                //팝업을 본 횟수를 1씩 증가
                int popCount = int.Parse(Singleton<GameBase>.Instance.dataManager.GetData(builder.ToString(), "0"));
                popCount++;
                Singleton<GameBase>.Instance.dataManager.SaveCurData(builder.ToString(), popCount.ToString());
                break;
            case CommonDefine.eCondition.Day:
                // The fetch finishes later, so the stored time is Now from the previous sync. It
                // is written with Now.ToString() and read back by CheckContainDayCondition through
                // Convert.ToDateTime.
                StartCoroutine(GetServerTime());
                Singleton<GameBase>.Instance.dataManager.SaveCurData(builder.ToString(), Now.ToString());
                break;
            case CommonDefine.eCondition.OpenCount:
                //팝업을 본 횟수를 1씩 증가
                int runCount = int.Parse(Singleton<GameBase>.Instance.dataManager.GetData(builder.ToString(), "0"));
                runCount++;
                Singleton<GameBase>.Instance.dataManager.SaveCurData(string.Format(builder.ToString(), builder), runCount.ToString());
                break;
        }
    }

    /// <summary>
    /// 앱 실행 횟수가 몇보다 미만인지 확인
    /// </summary>
    /// <param name="_key"> 게임의 실행횟수를 저장할 키 </param>
    /// <param name="_conditionCount"> 미만인지 확인할 횟수 </param>
    /// <returns></returns>
    private bool CheckOpenCountCondition(string _key, int _conditionCount)
    {
        // Passes while the stored count is below the limit. With no record the count is 0, so any
        // limit above 0 passes and a limit of 0 never does.
        if (int.Parse(Singleton<GameBase>.Instance.dataManager.GetData(_key, "0")) < _conditionCount)
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// 해당 해당 팝업을 본 횟수가 설정한 횟수보다 낮은지 확인
    /// </summary>
    /// <param name="_key"> 값을 참조할 키 </param>
    /// <param name="_countCondition"> 확인할 횟수 </param>
    /// <returns></returns>
    private bool CheckDownCountCondition(string _key, int _countCondition)
    {
        if (int.Parse(Singleton<GameBase>.Instance.dataManager.GetData(_key, "0")) < _countCondition)
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// 출석 횟수가 몇보다 큰지 확
    /// </summary>
    /// <param name="_key"> 값을 참조할 키 </param>
    /// <param name="_countCondition"> 확인할 횟수 </param>
    /// <returns></returns>
    private bool CheckUpCountCondition(string _key, int _countCondition)
    {

        // Compares the saved attendance count, not a per-popup value, against the threshold. An
        // unsaved count reads as -1 and fails any threshold of 0 or more.
        if (attendCount >= _countCondition)
        {
            return true;
        }

        return false;
    }

    private bool CheckContainDayCondition(string _key, int _countCondition)
    {
        // With no stored date the fallback is year 1, so a popup never shown passes any threshold.
        string compareDate = Singleton<GameBase>.Instance.dataManager.GetData(_key, "01/01/0001 00:00:00");

        DateTime compareTime = Convert.ToDateTime(compareDate);

        int _curIntervalDay = CheckDifferenceDay(compareTime);

        // The comparison is strictly greater, so a count of 1 needs at least 2 full days (48
        // hours) since the popup last showed.
        if (_curIntervalDay > _countCondition)
        {
            return true;
        }

        return false;
    }


    /// <summary>
    /// Writes a raw value directly under the condition key, bypassing the increment and date logic
    /// in UpdateCondition.
    /// </summary>
    public void SetPopupCondition(CommonDefine.eCondition _condition, string _prefKey, string _value)
    {
        Singleton<GameBase>.Instance.dataManager.SaveCurData(GetConditionKey(_condition, _prefKey), _value);
    }

    public string GetConditionKey(CommonDefine.eCondition _condition, string _prefKey)
    {
        StringBuilder builder = new StringBuilder();
        builder.Append(_condition.ToString());
        builder.Append(_prefKey);

        return builder.ToString();
    }

    public DateTime Date {
        // Midnight at the start of the current day on the synced clock.
        get {
            DateTime now = Now;
            return new DateTime(now.Year, now.Month, now.Day);
        }
    }
    public DateTime Now
    {
        get
        {
            // Example: the server said 12:00:00 when the local clock read 09:00:00, so at local
            // 09:05:00 Now returns 12:05:00. A device clock change after the sync shifts Now by
            // the same amount until the next fetch.
            TimeSpan ts = DateTime.Now.Subtract(mLocalTime);
            return mServerTime.Add(ts);
        }
    }

    private void OnApplicationPause(bool pause)
    {
        // Going to the background marks the sync stale. On return a new fetch starts, and
        // isSuccess stays false until it succeeds.
        if (pause == true)
        {
            mIsBackground = true;
            mIsSuccess = false;
        }
        else
        {
            if (mIsBackground == true)
            {
                StartCoroutine(GetServerTime());
            }
            mIsBackground = false;
        }
    }

    private IEnumerator GetServerTime()
    {
        // Because the iterator uses try/finally, the finally block runs however the coroutine
        // ends: yield break after an error, an exception while parsing, or normal completion.
        try
        {
            WWW www = new WWW("http://billing.example/GetServerTimer");
            yield return www;
            if (www.error != null)
            {
                Debug.Log("www error:" + www.error);
                yield break;
            }

            // The response is expected to hold an Item array whose first element has a servertime
            // string that DateTime.Parse accepts.
            string result = Regex.Unescape(www.text);
            JSONObject json = new JSONObject(result);
            if (json == null)
            {
                Debug.Log("Failed Result:" + result);
                yield break;
            }

            JSONObject jsonFirst = json["Item"][0];
            string strServerTime = jsonFirst["servertime"].str;

            mServerTime = DateTime.Parse(strServerTime);
            // Recording the local clock at the same moment is what lets Now add the elapsed local
            // time to the server value.
            mLocalTime = DateTime.Now;

            mIsSuccess = true;
        }
        finally
        {
            // The network alert appears only when no fetch has succeeded since start or the last
            // pause. The alert is given this GameObject and the name OnNetworkOK, the retry method
            // below.
            if (!mIsSuccess)
            {
                Singleton<GameBase>.Instance.popupManager.CreateCommonPopup(this.gameObject, "OnNetworkOK", string.Empty, Localization.Get("COMMON_ALERT"), Localization.Get("NETWORK_CHECK_ALERT"), Localization.Get("COMMON_OK"), string.Empty, false, false);
            }
        }
    }

    /// <summary>
    /// Retry entry point for the network alert. It starts another fetch, which can show the alert
    /// again if that fetch fails too.
    /// </summary>
    public void OnNetworkOK()
    {
        StartCoroutine(GetServerTime());
    }
}
