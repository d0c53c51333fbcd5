/*
 * Shows a popup that offers gold for watching video ads, up to MAX_VIDEO_COUNT views tracked as a
 * mission count. Opening refreshes the count label. In the main scene, opening hides the icon ad
 * and closing shows it again. OnVideoAD refuses with an alert once the count reaches the limit.
 * Otherwise it starts the video with complete and cancel callbacks, and completion grants gold,
 * shows an alert, saves progress and refreshes the label.
 */
using UnityEngine;
using System.Collections;

public class ChargeInducePop : RPopupController {
    // Const
    const   string  REWARD_VIDEO_AD     = "60";
    const   string  CHARGE_VIDEO_COUNT  = "chargeVideoCount";
    /// <summary>
    /// At this count OnVideoAD refuses to play another video.
    /// </summary>
    const   int     MAX_VIDEO_COUNT     = 5;

    #region Anonymouse
    /// <summary>
    /// Hold the callbacks handed to DoShowVideo. Each handler removes both, which leaves them null
    /// after one result.
    /// </summary>
    System.Action   videoCompleteEvent;
    System.Action   videoCancelEvent;
    #endregion

    // Field
    public  UILabel videoCountLabel;
    #region Method
    public override void OnOpenPopup()
    {
        base.OnOpenPopup();

        // CurSceneType 이 Main일 경우 IconAd를 끈다.
        SetMovAdInfo();

        // The icon ad is hidden only in the main scene, and OnClosePopup checks the same scene
        // before showing it again.
        if (Singleton<GameBase>.Instance.sceneManager.curScene.curSceneType.Equals(CommonDefine.eScene.Scene_Main))
        {
            Singleton<GameBase>.Instance.SDKManager.iconAdView(false);
        }
    }

    public override void OnClosePopup()
    {
        base.OnClosePopup();

        if(Singleton<GameBase>.Instance.sceneManager.curScene.curSceneType.Equals(CommonDefine.eScene.Scene_Main))
            Singleton<GameBase>.Instance.SDKManager.iconAdView(true);
    }

    public  void    OnTNK()
    {
        Singleton<GameBase>.Instance.topBarManager.OnTNK();
    }

    public void OnVideoAD()
    {
        int curMissionCount = Singleton<GameBase>.Instance.dataManager.characterData.GetMissionCount(CommonDefine.eSpecialRewardType.ChargePopMovAds);

        // For example, a count of 5 shows the FREE_AD_ALERT popup and no video.
        if (curMissionCount >= MAX_VIDEO_COUNT)
        {
            // 오늘은 더이상 볼 수 없습니다. 팝업
            Singleton<GameBase>.Instance.popupManager.CreateCommonPopup(gameObject, string.Empty, string.Empty, Localization.Get("COMMON_ALERT"), Localization.Get("FREE_AD_ALERT"), Localization.Get("COMMON_OK"), string.Empty);
            return;
        }

        videoCompleteEvent  = VideoCompleteEvent;
        videoCancelEvent    = VideoCancelEvent;

        Singleton<GameBase>.Instance.SDKManager.DoShowVideo(videoCompleteEvent, videoCancelEvent);
    }

    // 비디오 영상 광고 갯수를 설정하고 UI를 갱신한다.
    void    SetMovAdInfo()
    {
        int curMissionCount = Singleton<GameBase>.Instance.dataManager.characterData.GetMissionCount(CommonDefine.eSpecialRewardType.ChargePopMovAds);
        // INDUCE_FREE_AD receives the current count as {0} and the limit as {1}.
        string resultString = string.Format(Localization.Get("INDUCE_FREE_AD"), curMissionCount, MAX_VIDEO_COUNT);
        videoCountLabel.text = resultString;
    }

    void    VideoCompleteEvent()
    {
        videoCompleteEvent  -= VideoCompleteEvent;
        videoCancelEvent    -= VideoCancelEvent;

        // The reward runs as a coroutine on this popup, so the popup must still be active when the
        // video completes.
        StartCoroutine(GetReward());
    }

    void    VideoCancelEvent()
    {
        videoCompleteEvent  -= VideoCompleteEvent;
        videoCancelEvent    -= VideoCancelEvent;
    }
    #endregion

    // 리워드 수령
    IEnumerator     GetReward()
    {
        // Waits one frame before granting the reward.
        yield return 0;

        // 골드 증가
        Singleton<GameBase>.Instance.goodsManager.SetGoodsValue(CommonDefine.eGoodsType.Gold, REWARD_VIDEO_AD);
        
        string  alertString = string.Format(Localization.Get("GET_GOLD"), REWARD_VIDEO_AD);
        Singleton<GameBase>.Instance.popupManager.CreateCommonPopup(gameObject, string.Empty, string.Empty, Localization.Get("COMMON_ALERT"), alertString, Localization.Get("COMMON_OK"), string.Empty);

        // 저장
        Singleton<GameBase>.Instance.dataManager.characterData.SaveSpecialRewardMissionCount(CommonDefine.eSpecialRewardType.ChargePopMovAds, 1);

        // 텍스트 갱신
        SetMovAdInfo();
    }
}
