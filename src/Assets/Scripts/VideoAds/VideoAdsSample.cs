/*
 * Test panel that logs the ad-finished event and draws three buttons calling ShowVideo,
 * ShowUnityAd and ShowVungle.
 */
using UnityEngine;

public class VideoAdsSample : MonoBehaviour
{
    void OnEnable()
    {
        Debug.Log("OnEnable");
        // The event is static, so the handler is removed in OnDisable; otherwise the subscription
        // would outlive this component.
        BecomeVideoAds.BecomeVideoAdsFinished += BecomeVideoAdsFinished;
    }

    void OnDisable()
    {
        Debug.Log("OnDisable");
        BecomeVideoAds.BecomeVideoAdsFinished -= BecomeVideoAdsFinished;   
    }

    void BecomeVideoAdsFinished()
    {
        Debug.Log("BecomeVideoAdsFinished");
    }

    void OnGUI()
    {

        // Integer division runs before conversion to float: a 1080x1920 screen gives 540x192
        // buttons at x 270 and y 0, 192, 384.
        float buttonSizeW = Screen.width / 2;
        float buttonSizeH = Screen.height / 10;

        if (GUI.Button(new Rect(buttonSizeW / 2, 0, buttonSizeW, buttonSizeH), "Show VideoAds"))
        {
            BecomeVideoAds.Instance.ShowVideo();
        }
        if (GUI.Button(new Rect(buttonSizeW / 2, buttonSizeH, buttonSizeW, buttonSizeH), "Show UnityAds"))
        {
            BecomeVideoAds.Instance.ShowUnityAd();
        }
        if (GUI.Button(new Rect(buttonSizeW / 2, buttonSizeH * 2, buttonSizeW, buttonSizeH), "Show Vungle"))
        {
            BecomeVideoAds.Instance.ShowVungle();
        }
    }
}
