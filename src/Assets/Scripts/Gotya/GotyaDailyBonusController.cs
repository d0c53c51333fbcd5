/*
 * Runs the free daily draw: up to three free draws a day, each followed by a countdown of
 * timerMinute minutes. The daily count and the time of the last free draw live in UIdata, and a
 * day key in TimeCheckManager zeroes them once its day has passed. DoCheckBonusTicket is the entry
 * point, and OnBonusGotya spends a draw and restarts the countdown. Pausing the app stops the
 * countdown, and resuming rebuilds it from the saved time.
 */
using System;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class GotyaDailyBonusController : MonoBehaviour
{
    private enum eStateType
    {
        enableBtn,
        disableBtn,
        MAXCOUNT,
        Undefine
    }

    private const int MAX_FREE_GOTYA_COUNT = 3;
    public UILabel bonusValueInfoLabel;
    private bool m_IsCanGotyaTime = false;
    private bool m_IsCheckTimer = true;
    public int timerMinute;
    public GameObject[] btnStateObjArr;
    public UILabel[] gotyaTicketCountLabel;
    private const string LIMITED_KEY = "gotyaBonus";
    
    private Coroutine timerCoroutine;

    private bool isPause = false;

    public void DoCheckBonusTicket()
    {
        // The daily reset must run before the timer and the buttons read the count and the last
        // draw time.
        SaveAndCheckDailyTicket();
        SetBonusGotya();
    }

    void OnApplicationPause(bool pauseStatus)
    {
        if (pauseStatus)
        {
            isPause = true;
            if (timerCoroutine != null) StopCoroutine(timerCoroutine);
        }
        else
        {
            if (isPause)
            {
                // isPause is cleared before CheckTimer, otherwise the new timer would end on its
                // first tick.
                isPause = false;
                CheckTimer();
            }
        }
    }

    /// <summary>
    /// A missing key or a passed day resets the count. If the server check failed,
    /// IsSavedLimitedDay returns false, so the reset still runs, but SaveLimitedDay writes no key.
    /// </summary>
    public void SaveAndCheckDailyTicket()
    {
        if (Singleton<GameBase>.Instance.timeCheckManager.IsSavedLimitedDay(LIMITED_KEY))
        {
            if (Singleton<GameBase>.Instance.timeCheckManager.IsPastLimitedDay(LIMITED_KEY, true))
            {
                ResetDailyGotya();
            }
        }
        else
        {
            ResetDailyGotya();
        }
    }

    private void ResetDailyGotya()
    {
        // Day with 1 stores today at midnight, so the key counts as past from the next calendar
        // day.
        Singleton<GameBase>.Instance.timeCheckManager.SaveLimitedDay(LIMITED_KEY, TimeCheckManager.eTimerType.Day, 1, true);
        Singleton<GameBase>.Instance.dataManager.UIdata.dailyBonusGotya = 0;
        Singleton<GameBase>.Instance.dataManager.UIdata.SaveBonusGotyaTime(string.Empty);
    }

    private void ResetStateBtn(eStateType _visibleBtnType)
    {
        for(int i= 0; i < btnStateObjArr.Length; i++)
        {
            // Only the object at the state's index stays active: index 0 for enableBtn and 1 for
            // disableBtn.
            btnStateObjArr[i].SetActive(i.Equals((int)_visibleBtnType));
        }
    }

    /// <summary>
    /// 타이머 체크!
    /// </summary>
    private void CheckTimer()
    {
        string lastGotyaDate = Singleton<GameBase>.Instance.dataManager.UIdata.GetLastBonusGotyaTime();
        Debug.Log("lastGotyaDate : " + lastGotyaDate);
        if (!string.IsNullOrEmpty(lastGotyaDate) && IsHaveDailyBonusTicket())
        {
            TimeSpan elapsedTime = Singleton<GameBase>.Instance.dataManager.conditionData.GetDifferenceTme(lastGotyaDate);
            // With timerMinute 30 and 5 min 20 s elapsed, the timer starts at 24 and 40, so the
            // first tick shows 24:39. If the cooldown is already over, minute comes out negative
            // and the timer ends on its first tick.
            timerCoroutine = StartCoroutine(StartTimer(timerMinute - 1 - (int)elapsedTime.TotalMinutes, 60 - elapsedTime.Seconds));
        }
        else
        {
            // With no saved time the draw is open even if no tickets remain; SetStateUI still
            // keeps the button disabled then.
            if(string.IsNullOrEmpty(lastGotyaDate))
            { 
                bonusValueInfoLabel.text = Localization.Get("GOTYA_FREE_ALERT");
                m_IsCanGotyaTime = true;
            }
            else
            {
                if (!IsHaveDailyBonusTicket())
                {
                    bonusValueInfoLabel.text = Localization.Get("GOTYA_BONUS_END_ALERT");
                }
            }
        }
    }

    private IEnumerator StartTimer(int _minute, int _second)
    {
        string timeFormat = "{0}:{1}";
        int minute = _minute;
        int second = _second;

        // Ticks once before the first display, then once a second; "0#" pads 5 to 05.
        while (true)
        {
            if (second <= 0)
            {
                second = 59;
                minute--;
            }
            else
            {
                second--;
            }

            if (minute < 0 || isPause)
            {
                // Clearing the saved time means a later CheckTimer takes the free-alert branch.
                Singleton<GameBase>.Instance.dataManager.UIdata.SaveBonusGotyaTime(string.Empty);
                bonusValueInfoLabel.text = Localization.Get("GOTYA_FREE_ALERT");
                m_IsCanGotyaTime = true;
                SetStateUI();
                break;
            }

            bonusValueInfoLabel.text = string.Format(timeFormat, minute.ToString("0#"), second.ToString("0#"));

            yield return new WaitForSeconds(1.0f);
        }
    }

    private void SetBonusGotya()
    {
        CheckTimer();
        SetStateUI();
    }

    private void SetStateUI()
    {
        if (IsHaveDailyBonusTicket() && m_IsCanGotyaTime)
        {
            ResetStateBtn(eStateType.enableBtn);
        }
        else
        {
            ResetStateBtn(eStateType.disableBtn);
        }

        int dailyCount = Singleton<GameBase>.Instance.dataManager.UIdata.dailyBonusGotya;
        for (int i = 0; i < gotyaTicketCountLabel.Length; i++)
        {
            gotyaTicketCountLabel[i].text = string.Format(Localization.Get("GOTYA_ONCE_FREE"), dailyCount, MAX_FREE_GOTYA_COUNT);
        }
    }

    public void OnBonusGotya()
    {
        if (GotyaSceneManager.Instance.IsUseGotyaBtn() == false)
        {
            return;
        }

        if (IsHaveDailyBonusTicket() && m_IsCanGotyaTime)
        {
            m_IsCanGotyaTime = false;
            Singleton<GameBase>.Instance.dataManager.UIdata.dailyBonusGotya += 1;
            string curDay = Singleton<GameBase>.Instance.dataManager.conditionData.GetCurDateTime();
            DateTime date = Convert.ToDateTime(curDay);
            Singleton<GameBase>.Instance.dataManager.UIdata.SaveBonusGotyaTime(date.ToString("F"));

            GotyaSceneManager.Instance.OnGotyaOnceFreeBtn();
            SetStateUI();
            // After the third draw no ticket remains, so no timer starts and the end alert is
            // shown.
            CheckTimer();
        }
    }

    private bool IsHaveDailyBonusTicket()
    {
        // True for counts 0, 1 and 2.
        return Singleton<GameBase>.Instance.dataManager.UIdata.dailyBonusGotya < MAX_FREE_GOTYA_COUNT;
    }

}
