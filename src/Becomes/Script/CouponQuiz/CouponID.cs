/*
 * Obtains a user ID from the coupon server and stores it; CouponManager sends it with every coupon
 * request. The ID is kept in the GameBase data manager and pushed to cloud save when set. Awake
 * fetches it automatically when the device is online and no ID is stored, and getUserID restarts
 * the fetch with callbacks. Each failed attempt is retried immediately from the coroutine's
 * finally block until retryTime retries are used.
 */
using UnityEngine;
using BecomeSDK;
using System.Collections;
using System.Text.RegularExpressions;

public class CouponID : Singleton<CouponID>
{
    private const string BecomeUserIDKey = "BecomeUserID";

    public bool AutoGetID = true;
    public int retryTime = 3;
    public string packageName = string.Empty;

    public string UserID
    {
        get
        {
            // Reads through the GameBase data manager with string.Empty as the fallback argument;
            // Awake and CouponManager test the result for emptiness.
            return Singleton<GameBase>.Instance.dataManager.GetData(BecomeUserIDKey, string.Empty);
        }
        set
        {
            Singleton<GameBase>.Instance.dataManager.SaveCurData(BecomeUserIDKey, value);
            Singleton<GameBase>.Instance.dataManager.SaveCloud();
        }
    }

    // For Test Begin

    public void DeleteBecomeUserID()
    {
        // Deletes the PlayerPrefs entry directly instead of going through the data manager that
        // UserID uses.
        PlayerPrefs.DeleteKey(BecomeUserIDKey);
    }

    // For Test End

    void Awake()
    {
        if (AutoGetID)
        {
            if (Application.internetReachability == NetworkReachability.NotReachable)
            {
                Debug.LogError("CouponID Offline");
                return;
            }
            if (string.IsNullOrEmpty(UserID))
            {
                StartCoroutine(getUserID_process());
            }
        }
    }

    public void getUserID(UnityEngine.Events.UnityAction callback, UnityEngine.Events.UnityAction failCallback = null)
    {
        // Stopping running fetches and zeroing the shared flag and counter gives the new request a
        // full retry budget.
        StopAllCoroutines();
        getUserIDSuccess = false;
        getUserIDRetry = 0;
        StartCoroutine(getUserID_process(callback, failCallback));
    }

    private IEnumerator getUserID_process(UnityEngine.Events.UnityAction SuccessCallback = null, UnityEngine.Events.UnityAction FailCallback = null)
    {
        try
        {
            string url = "https://coupon.example/couponApi/init/excuteGenerateUser.ctv?packageNm=" + packageName;

            WWW www = new WWW(url);
            yield return www;

            if (www.error != null)
            {
                Debug.Log("www error:" + www.error);
                yield break;
            }

            if (www.text == null)
            {
                Debug.Log("null text");
                yield break;
            }

            string packet = www.text;
            packet = Regex.Unescape(packet);

            JSONObject json = new JSONObject(packet);

            if (json == null || json["code"] == null)
            {
                Debug.Log("Failed Result:" + packet);
                yield break;
            }

            string success = json["code"].str;
            // Only a code of Y counts as success; any other code leaves the flag false, as the
            // early yield breaks above do, so the finally block retries.
            getUserIDSuccess = success == "Y";
            if (getUserIDSuccess)
            {
                string userID = json["desc"].str;
                UserID = userID;
                if (SuccessCallback != null)
                    SuccessCallback();
            }
        }
        finally
        {
            if (getUserIDSuccess == false)
            {
                // The counter is shared across attempts: with retryTime 3, counts 0, 1 and 2 each
                // start one more request, so four requests are sent before FailCallback runs.
                if (getUserIDRetry < retryTime)
                {
                    getUserIDRetry++;
                    StartCoroutine(getUserID_process(SuccessCallback, FailCallback));
                }
                else
                {
                    Debug.LogError("CouponID getUserID. over retry");
                    if (FailCallback != null)
                        FailCallback();
                }
            }
        }
    }

    private bool getUserIDSuccess = false;
    private int getUserIDRetry = 0;
}
