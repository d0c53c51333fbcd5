/*
 * Redeems a coupon code in three server stages run as chained coroutines: check the code, use it
 * and pass its rewards to OnReward, then confirm the use. Each stage has its own success flag,
 * last parsed response and retry counter. A stage resets them when it starts and retries from its
 * finally block until retryTime is used up. It then reports through OnFailed, with the server's
 * code and description or a fixed connection-error pair. Every stage sends the user ID and package
 * name held by CouponID, so a missing ID is fetched first.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Text.RegularExpressions;
using System.Collections.Generic;
using BecomeSDK;

public class CouponManager : Singleton<CouponManager>
{
    /// <summary>
    /// Receives the reward list once the use stage answers Y and the list is non-empty.
    /// </summary>
    public Action<CouponServerData.Reward[]> OnReward;
    /// <summary>
    /// Called with a result code and a description: the last server response's pair, or a fixed
    /// ConnectionError pair when no parseable response arrived.
    /// </summary>
    public Action<string, string> OnFailed;
    
    // CouponCheck Begin
    public void CouponCheck(string code)
    {
        // The code is escaped once here; the retry after fetching an ID passes the raw code, so it
        // is not escaped twice.
        string escapeCode = WWW.EscapeURL(code);

        if(Singleton<CouponID>.Instance.packageName != string.Empty)
        {
            if (Singleton<CouponID>.Instance.UserID != string.Empty)
            {
                Singleton<CouponManager>.Instance.CouponCheckSuccess = false;
                Singleton<CouponManager>.Instance.CouponCheckJson = null;
                Singleton<CouponManager>.Instance.CouponCheckRetry = 0;

                // Stops any check, use or confirm coroutine still running on this component, so a
                // new code abandons the previous redemption.
                StopAllCoroutines();
                StartCoroutine(CouponCheck_process(escapeCode));
            }
            else
            {
                // With no user ID yet, fetch one and rerun CouponCheck on success; a failed fetch
                // is reported as a connection error.
                Singleton<CouponID>.Instance.getUserID(delegate()
                {
                    CouponCheck(code);
                }, delegate()
                {
                    if (Singleton<CouponManager>.Instance.OnFailed != null)
                        Singleton<CouponManager>.Instance.OnFailed("ConnectionError", "통신 중 오류가 발생했습니다.");
                });
            }
        }
        else
        {
            // Without a package name nothing is sent and no callback fires.
            Debug.LogError(string.Format("CouponManager CouponCheck error. Empty package name."));
        }
    }

    private IEnumerator CouponCheck_process(string code)
    {
        string userId = Singleton<CouponID>.Instance.UserID;
        string packageName = Singleton<CouponID>.Instance.packageName;
        // The escaped code goes straight into the query string, and this escaped form is also
        // passed on to the use and confirm stages.
        string url = string.Format("https://coupon.example/couponApi/couponUs/excuteChkCoupon.ctv?userId={0}&packageNm={1}&couponNum={2}", userId, packageName, code);
        try
        {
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

            // Stored before the result is judged, so the final OnFailed can report the server's
            // own code and description.
            Singleton<CouponManager>.Instance.CouponCheckJson = json;

            string result = json["code"].str;
            string resultDesc = json["desc"].str;

            switch (result)
            {
                // NUC and CTBU both count as a valid code and lead to the use stage; any other
                // code counts as failure and is retried like a network error.
                case "NUC":
                {
                    Singleton<CouponManager>.Instance.CouponCheckSuccess = true;
                    useCoupon(code, new CouponServerData(json));
                        break;
                }
                case "CTBU":
                {
                    Singleton<CouponManager>.Instance.CouponCheckSuccess = true;
                    useCoupon(code, new CouponServerData(json));
                        break;
                }
                default:
                {
                    break;
                }
            }
        }
        finally
        {
            // Runs on every exit path, including the yield breaks above, so network errors, empty
            // text and unparsable replies all use up a retry. Fields are read here through both
            // this and the singleton, which agree only when this component is the singleton
            // instance.
            if(CouponCheckSuccess == false)
            {
                if(Singleton<CouponManager>.Instance.CouponCheckRetry < Singleton<CouponManager>.Instance.retryTime)
                {
                    Singleton<CouponManager>.Instance.CouponCheckRetry++;
                    // Retries start at once with no delay; with retryTime 3, one code gets four
                    // check requests before OnFailed.
                    StartCoroutine(Singleton<CouponManager>.Instance.CouponCheck_process(code));
                }
                else
                {
                    Debug.LogError("CouponManager CouponCheck. over retry");
                    if (Singleton<CouponManager>.Instance.OnFailed != null)
                    {
                        if(CouponCheckJson != null)
                        {
                            Singleton<CouponManager>.Instance.OnFailed(CouponCheckJson["code"].str, CouponCheckJson["desc"].str);
                        }
                        else
                        {
                            Singleton<CouponManager>.Instance.OnFailed("ConnectionError", "통신 중 오류가 발생했습니다.");
                        }
                    }
                }
            }
        }
    }
    // CouponCheck End

    // useCoupon Begin
    private void useCoupon(string code, CouponServerData rewardData)
    {
        // Resetting here gives the use stage a fresh retry budget each time a check succeeds.
        Singleton<CouponManager>.Instance.useCouponSuccess = false;
        Singleton<CouponManager>.Instance.useCouponJson = null;
        Singleton<CouponManager>.Instance.useCouponRetry = 0;

        if (rewardData.data != null)
        {
            StartCoroutine(useCoupon_process(code, rewardData));
        }
        else
        {
            // A reply with no data list stops the flow here with only a log; neither OnReward nor
            // OnFailed is called.
            Debug.LogError("CouponManager useCoupon. rewardData.data is null");
        }
    }

    private IEnumerator useCoupon_process(string code, CouponServerData rewardData)
    {
        string userId = Singleton<CouponID>.Instance.UserID;
        string packageName = Singleton<CouponID>.Instance.packageName;
        // certFlag=Y is the only query difference from the check request.
        string url = string.Format("https://coupon.example/couponApi/couponUs/excuteUseCoupon.ctv?userId={0}&packageNm={1}&couponNum={2}&certFlag=Y", userId, packageName, code);
        try
        {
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

            Singleton<CouponManager>.Instance.useCouponJson = json;

            string result = json["code"].str;

            switch (result)
            {
                case "Y":
                {
                    // An empty reward list is logged but still counts as success and still goes on
                    // to confirmation.
                    if (rewardData.data.Length > 0)
                    {
                        if (Singleton<CouponManager>.Instance.OnReward != null)
                        {
                            Singleton<CouponManager>.Instance.OnReward(rewardData.data);
                        }
                    }
                    else
                    {
                        Debug.LogError("CouponManager useCoupon_process. empty rewardData.data");
                    }

                    // OnReward has already run at this point, so if confirmation later fails,
                    // OnFailed is called after the rewards were handed out.
                    confirmCoupon(code);

                    // Must be set before leaving the try block, because the finally below retries
                    // whenever it is still false.
                    Singleton<CouponManager>.Instance.useCouponSuccess = true;
                    break;
                }
                default:
                {
                    break;
                }
            }
        }
        finally
        {
            // Same retry rule as the check stage: every exit other than Y, network errors
            // included, uses one retry with the same code and reward data.
            if(Singleton<CouponManager>.Instance.useCouponSuccess == false)
            {
                if(Singleton<CouponManager>.Instance.useCouponRetry < Singleton<CouponManager>.Instance.retryTime)
                {
                    Singleton<CouponManager>.Instance.useCouponRetry++;
                    StartCoroutine(useCoupon_process(code, rewardData));
                }
                else
                {
                    Debug.LogError("CouponManager useCoupon. over retry");
                    if (Singleton<CouponManager>.Instance.OnFailed != null)
                    {
                        if(useCouponJson != null)
                        {
                            Singleton<CouponManager>.Instance.OnFailed(useCouponJson["code"].str, useCouponJson["desc"].str);
                        }
                        else
                        {
                            Singleton<CouponManager>.Instance.OnFailed("ConnectionError", "통신 중 오류가 발생했습니다.");
                        }
                    }
                }
            }
        }


    }
    // useCoupon End

    // confirmCoupon Begin
    private void confirmCoupon(string code)
    {
        // Each confirmation starts with its own zeroed flag, stored reply and counter.
        Singleton<CouponManager>.Instance.confirmCouponSuccess = false;
        Singleton<CouponManager>.Instance.confirmCouponJson = null;
        Singleton<CouponManager>.Instance.confirmCouponRetry = 0;

        StartCoroutine(confirmCoupon_process(code));
    }

    private IEnumerator confirmCoupon_process(string code)
    {
        string userId = Singleton<CouponID>.Instance.UserID;
        string packageName = Singleton<CouponID>.Instance.packageName;
        string url = string.Format("https://coupon.example/couponApi/couponUs/excuteUseCouponConf.ctv?userId={0}&packageNm={1}&couponNum={2}", userId, packageName, code);
        try
        {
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

            Singleton<CouponManager>.Instance.confirmCouponJson = json;

            string result = json["code"].str;

            switch (result)
            {
                case "Y":
                {
                    Debug.Log("CouponManager confirmCoupon. Y : 성공 하였습니다.");

                    Singleton<CouponManager>.Instance.confirmCouponSuccess = true;
                    break;
                }
                default:
                {
                    break;
                }
            }
        }
        finally
        {
            // Running out of confirmation retries reports OnFailed even though OnReward has
            // already been called for this code.
            if(Singleton<CouponManager>.Instance.confirmCouponSuccess == false)
            {
                if(Singleton<CouponManager>.Instance.confirmCouponRetry < Singleton<CouponManager>.Instance.retryTime)
                {
                    Singleton<CouponManager>.Instance.confirmCouponRetry++;
                    StartCoroutine(confirmCoupon_process(code));
                }
                else
                {
                    Debug.LogError("CouponManager confirmCoupon. over retry");
                    if (Singleton<CouponManager>.Instance.OnFailed != null)
                    {
                        if(confirmCouponJson != null)
                        {
                            Singleton<CouponManager>.Instance.OnFailed(confirmCouponJson["code"].str, confirmCouponJson["desc"].str);
                        }
                        else
                        {
                            Singleton<CouponManager>.Instance.OnFailed("ConnectionError", "통신 중 오류가 발생했습니다.");
                        }
                    }
                }
            }
        }
    }
    // confirmCoupon End

    // Retry Logic Begin
    private bool CouponCheckSuccess = false;
    /// <summary>
    /// Per-stage state: the success flag drives the retry decision in finally, the stored JSON
    /// supplies OnFailed's code and description, and the counter caps retries; each set is reset by
    /// its stage's start method.
    /// </summary>
    private JSONObject CouponCheckJson = null;
    private int CouponCheckRetry = 0;

    private bool useCouponSuccess = false;
    private JSONObject useCouponJson = null;
    private int useCouponRetry = 0;

    private bool confirmCouponSuccess = false;
    private JSONObject confirmCouponJson = null;
    private int confirmCouponRetry = 0;

    /// <summary>
    /// One cap shared by all three stages but counted per stage: each stage may send up to
    /// retryTime plus one requests.
    /// </summary>
    public int retryTime = 3;
    // Retry Logic End
}
