/*
 * Connects the game to its advertising plugins, offerwall and rewarded video. Start initializes
 * two ad libraries. When the plugin reports that ad setup has finished, initAdComplete either
 * moves to the next scene if permission is already granted or shows the permission screen, whose
 * agreement button also changes the scene. Offerwall and video callbacks record special reward
 * mission progress, grant rewards and save to the cloud. DoShowVideo routes the video manager's
 * finished callback into the same handler the plugin event uses.
 */
using SA.Common.Pattern;
using System;

using UnityEngine;

public class RSDKManager : MonoBehaviour
{
    #region ********** [Public] Memeber Variable ********** 
    public AdjustScript adjust;
    public BecomeVideoAds videoAds;
    public RInappManager inAppManager;

    public GameObject accessAgreementPop;
    #endregion

    #region ********** [Private] Memeber Variable ********** 

    /// <summary>
    /// A one-shot callback set by DoShowVideo; it is run and then cleared when a video finishes, so
    /// a later finish event without a new request does not run it again.
    /// </summary>
    public Action m_VideoCompleteEvent;

    /// <summary>
    /// Set from the init callback and cleared by libaryCheck, so the front ad is requested at most
    /// once per successful init report.
    /// </summary>
    bool isAdInitSuccess = false;

    public GameObject accessPermissionObj;

    #endregion

    //============================================================================================================================ 

    #region ********** [Public] Memeber Variable ********** 
    #endregion

    #region ********** [Private] Memeber Variable ********** 
    #endregion

    #region ********** Event ********** 
    private void Start()
    {
        SetSDK();   // 광고 플러그인에 반응하는건 , initAdComplete(bool _isInitSuccess) 호출되면 온체인지씬...이야함
        
    }

    public void SetSDK()
    {
        BC21ADLib.Init(BC21ADLib.Domain._7DAY, BC21ADLib.Orientation.portrait, new Vector2(720f, 1280f), true, true, SystemLanguage.Korean);

        PelraRaPlugin.Instance.initAd(PelraRaPlugin.DOMAIN_7DAY, SystemLanguage.Korean);
    }


    private void OnEnable()
    {
        // Plugin events are subscribed in OnEnable and removed in OnDisable, so callbacks that
        // arrive while this object is inactive are not handled here.
        PelraRaPlugin.InitAdComplete += initAdComplete;
        BecomeOfferwallAds.Event_OfferwallSuccess += OfferwallSuccess;
        BecomeVideoAds.BecomeVideoAdsFinished += BecomeVideoAdsFinished;
    }

    private void OnDisable()
    {
        PelraRaPlugin.InitAdComplete -= initAdComplete;
        BecomeOfferwallAds.Event_OfferwallSuccess -= OfferwallSuccess;
        BecomeVideoAds.BecomeVideoAdsFinished -= BecomeVideoAdsFinished;
    }

    private void BecomeVideoAdsFinished()
    {
        Debug.Log("BecomeVideoAdsFinished");
        GameBase.Instance.dataManager.characterData.SaveSpecialRewardMissionCount(CommonDefine.eSpecialRewardType.MovAds, 1);

        if(m_VideoCompleteEvent != null)
        {
            m_VideoCompleteEvent();
            m_VideoCompleteEvent = null;
        }

        GameBase.Instance.dataManager.SaveCloud();
    }

    private void OfferwallSuccess(int point)
    {
        GameBase.Instance.dataManager.characterData.SaveSpecialRewardMissionCount(CommonDefine.eSpecialRewardType.OfferWall, 1);
        // The localized text is used as a format pattern, with the earned point count as argument
        // {0}.
        string popup_ment = string.Format(Localization.Get("GET_GOLD", true), point);
        GameBase.Instance.popupManager.CreateCommonPopup(gameObject, string.Empty, string.Empty, Localization.Get("COMMON_ALERT",true), 
                                                        popup_ment, Localization.Get("COMMON_OK",true), 
                                                        string.Empty,false,false);
        // The points are added to the existing gold, because the Gold case of SetGoodsValue adds
        // the passed value to the stored amount.
        GameBase.Instance.goodsManager.SetGoodsValue(CommonDefine.eGoodsType.Gold, point.ToString());
        GameBase.Instance.dataManager.SaveCloud();
    }


    #endregion

    #region ********** [Public] Memeber Method ********** 




    public void initAdComplete(bool _isInitSuccess)
    {
        isAdInitSuccess = _isInitSuccess;
        accessPermissionObj.SetActive(false);
                
        // With permission already granted, the scene changes right away; otherwise the permission
        // object stays visible until the player responds.
        if (PelraRaPlugin.Instance.checkPermission())
        {
            Debug.Log("=======OnChangeScene_2");
            GameBase.Instance.OnChangeScene();
            accessPermissionObj.SetActive(false);

        }else
        {
            accessPermissionObj.SetActive(true);
        }
    }

    #region ********** BECOME SDK ********** 
    public void libaryCheck()
    {
        if (!isAdInitSuccess) return;
        isAdInitSuccess = false;
        Debug.Log("libaryCheck CALL!! : " + PelraRaPlugin.Instance.isInitSuccess);
        if (PelraRaPlugin.Instance.isInitSuccess)
        {
            Debug.Log("PelraRaPlugin isInitSuccess !!");
            // When the front ad closes, ClosedAdFrontDel shows the main-screen banner, because it
            // passes inGame as false.
            BC21ADLib.ReqADFront(ClosedAdFrontDel, true);
            iconAdView(true);
        }
    }

    private void ClosedAdFrontDel()
    {
        adViewBanner(true, false);
    }

    /// <summary>
    /// inGame picks the in-game or the main banner; both pass the front ad's closed state and the
    /// mid ad's active state to the plugin.
    /// </summary>
    public void adViewBanner(bool visible, bool inGame = true)
    {
        if (visible == true)
        {
            if (inGame)
            {
                PelraRaPlugin.Instance.showBannerInGame(BC21ADLib.IsClosedADFront, BC21ADLib.IsActiveADMid);
            }
            else
            {
                PelraRaPlugin.Instance.showBannerMain(BC21ADLib.IsClosedADFront, BC21ADLib.IsActiveADMid);
            }
        }
        else
        {
            PelraRaPlugin.Instance.hideBanner();
        }
    }


    public void iconAdView(bool visible)
    {
        if (visible == true)
        {
            BC21ADLib.ReqADIcon(true);
        }
        else
        {
            BC21ADLib.HideADIcon();
        }
    }

    /// <summary>
    /// Requests permissions from the plugin and shows the agreement popup; OnAgreementOK then
    /// changes the scene and hides the permission screen.
    /// </summary>
    public void onClick_button_acess(GameObject _button)
    {
        PelraRaPlugin.Instance.requestPermission();
        accessAgreementPop.SetActive(true);
    }

    public void OnPersonalInfoLinkBtn()
    {
        Application.OpenURL("http://admin.pelrara.com/provision/provision.php?lang=ko");
    }

    public void OnOpenAgreementPop()
    {
    }

    public void OnAgreementOK()
    {
        GameBase.Instance.OnChangeScene();
        accessPermissionObj.SetActive(false);
    }

    #endregion

    /// <summary>
    /// Values 0 to 3 open the matching offerwall; any other value only logs.
    /// </summary>
    public void FreeCharge(int type)
    {
        Debug.LogError("FreeCharge : " + type);
        if (type == 0)
        { BecomeOfferwallAds.Instance.ShowOfferwall1(); }
        else if (type == 1)
        { BecomeOfferwallAds.Instance.ShowOfferwall2(); }
        else if (type == 2)
        { BecomeOfferwallAds.Instance.ShowOfferwall3(); }
        else if (type == 3)
        { BecomeOfferwallAds.Instance.ShowOfferwall4(); }
    }


    public void DoShowVideo(Action _showCompleteEvent, Action _closeEvent)
    {
        m_VideoCompleteEvent = _showCompleteEvent;
        // Sends the finish to the same handler as the plugin's video event, so the mission count,
        // the stored callback and the cloud save all happen there. The close callback goes
        // straight to the video manager.
        Day7GlobalVideoAdManager.Instance.Day7VideoAdFinished = BecomeVideoAdsFinished;
        Day7GlobalVideoAdManager.Instance.Day7VideoAdClosed= _closeEvent;
        Day7GlobalVideoAdManager.Instance.ShowVideoAd();
    }

    #endregion
}
