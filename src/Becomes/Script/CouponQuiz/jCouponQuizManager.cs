/*
 * Runs a separate form-POST version of the coupon flow that chains callbacks and has no retries. A
 * check reply of NUC or CTBU leads to a use request with certFlag, and a use reply of Y leads to a
 * confirm request. checkAnswerAndReward normalises an entered code into currentAnswer, which the
 * use and confirm requests send. A failure at any step stops the chain, with at most a log.
 */
using UnityEngine;
using System;
using System.Security.Cryptography;
using System.Collections;
using UnityEngine.UI;
using System.Collections.Generic;
using BecomeSDK;

public class jCouponQuizManager : SA.Common.Pattern.Singleton<jCouponQuizManager>
{
    /// <summary>
    /// These are the endpoints CouponManager also calls: ServerURL_Cert is the check step,
    /// ServerURL_Check the use step and ServerURL_Confirm the confirm step.
    /// </summary>
    public static string ServerURL_Cert = "https://coupon.example/couponApi/couponUs/excuteChkCoupon.ctv";
    public static string ServerURL_Check = "https://coupon.example/couponApi/couponUs/excuteUseCoupon.ctv";
    public static string ServerURL_Confirm = "https://coupon.example/couponApi/couponUs/excuteUseCouponConf.ctv";
    public static string ServerURL_Reg = "https://coupon.example/couponApi/init/excuteGenerateUser.ctv";

    public UIInput input_Coupon;
    private string currentAnswer = string.Empty;
    private string currentCode = string.Empty;


    /// <summary>
    /// Receives the response text after Regex.Unescape; it is not called when the request reports
    /// an error.
    /// </summary>
    public delegate void CouponCallBack(string packet);

    public void couponEnter(string couponCode)
    {
        checkAnswerAndReward(couponCode);        
    }

    /// <summary>
    /// 유저 아이디를 발급하는 함수
    /// </summary>
    public IEnumerator regVerification(bool couponId)
    {
        WWWForm form = new WWWForm();
        form.AddField("packageNm", "com.gggg.tierglobal");

        WWW www = new WWW(ServerURL_Reg, form);
        yield return www;

        Debug.Log("www.error : " + www.error);

        // A request error ends the coroutine after the log above.
        if (www.error != null)
            yield break;


        string packet = www.text;
        packet = System.Text.RegularExpressions.Regex.Unescape(packet);

        JSONObject json = new JSONObject(packet);
        if (json == null)
        {
            Debug.LogError("Failed Result:" + packet);
            yield break;
        }

        // A Y reply only logs the description; nothing here saves it as a user ID.
        string code_ = json.GetField("code").str;

        if (code_.Equals("Y"))
        {
            string desc_ = json.GetField("desc").str;

            Debug.Log(desc_);
        }
    }

    private void checkAnswerAndReward(string answer)
    {
        string plainCode = answer.Replace("-", string.Empty);
        // Codes with fewer than 10 characters after dashes are removed are ignored, and
        // currentAnswer keeps its old value.
        if (plainCode.Length < 10)
        {
            return;
        }

        string dashedCode = string.Empty;
        if (plainCode.Length > 8)
        {
            // Re-dashes as 4-4-rest: entering AB-CD-12345678 gives ABCD12345678 and then
            // ABCD-1234-5678.
            dashedCode = plainCode.Substring(0, 4) + "-" + plainCode.Substring(4, 4) + "-" + plainCode.Substring(8, plainCode.Length - 8);
        }
        else if (plainCode.Length > 4)
        {
            dashedCode = plainCode.Substring(0, 4) + "-" + plainCode.Substring(4, plainCode.Length - 4);
        }
        else
        {
            dashedCode = plainCode;
        }

        currentAnswer = dashedCode;

        Debug.LogError("사코 : " + currentAnswer);
    }

    public void CouponIDCreate()
    {
    }

    public IEnumerator PurchaseVerification(string url, string answer, CouponCallBack callback, bool isUsed = false)
    {
        WWWForm form = new WWWForm();
        form.AddField("packageNm", "com.gggg.tierglobal");
        form.AddField("couponNum", answer);
        if (isUsed)
        {
            // certFlag=Y marks the request as the use step; the confirm request is sent without
            // it.
            form.AddField("certFlag", "Y");
        }
        // Supplying a form makes WWW send a POST request.
        WWW www = new WWW(url, form);
        yield return www;

        Debug.Log("www.error : " + www.error);

        if (www.error != null)
            yield break;


        string packet = www.text;
        packet = System.Text.RegularExpressions.Regex.Unescape(packet);

        callback(packet);
    }

    private void PurchaseCallback(string packet)
    {
        Debug.LogError("Failed Result:" + packet);
        JSONObject json = new JSONObject(packet);
        if (json == null)
        {
            Debug.LogError("Failed Result:" + packet);
            return;
        }

        string desc_ = json.GetField("desc").str;
        string code_ = json.GetField("code").str;
        // NUC and CTBU both lead to the use request; any other code ends the chain with no notice.
        if (code_.Equals("NUC"))
        {
            StartCoroutine(PurchaseVerification(ServerURL_Check, currentAnswer, new CouponCallBack(CheckCallback), true));
        }
        else if (code_.Equals("CTBU"))
        {
            StartCoroutine(PurchaseVerification(ServerURL_Check, currentAnswer, new CouponCallBack(CheckCallback), true)); 
        }

    }

    private void CheckCallback(string packet)
    {
        Debug.LogError("Failed Result:" + packet);
        JSONObject json = new JSONObject(packet);
        if (json == null)
        {
            Debug.LogError("Failed Result:" + packet);
            return;
        }

        string desc_ = json.GetField("desc").str;
        string code_ = json.GetField("code").str;
        // Only a Y reply moves on to confirmation, which is sent without certFlag.
        if (code_.Equals("Y"))
        {
            StartCoroutine(PurchaseVerification(ServerURL_Confirm, currentAnswer, new CouponCallBack(ConfirmCallback), false));
        }
    }

    private void ConfirmCallback(string packet)
    {
        Debug.LogError("Failed Result:" + packet);
        JSONObject json = new JSONObject(packet);
        if (json == null)
        {
            Debug.LogError("Failed Result:" + packet);
            return;
        }

        string code_ = json.GetField("code").str;
        // A Y reply here ends the chain, and the only action is a log.
        if (code_.Equals("Y"))
        {
            Debug.Log("쿠본 지급 보상");
        }
    }
}
