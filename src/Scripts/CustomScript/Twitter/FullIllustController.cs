/*
 * Full-screen album illustration layer with a Twitter share that pays Gold once per album chapter.
 * InitObject shows the given sprite, records the album type and chapter, and uses saved data to
 * decide whether the share button still appears. While enabled, the layer listens for
 * TwitterManager's post-success event. OnShareSuccess pays shareValue as Gold, shows a notice,
 * stores the shared flag and hides the button. Leaving the layer restores the top bar.
 */
using UnityEngine;
using CommonDefine;

public class FullIllustController : RLayerController {

    /// <summary>
    /// Save key for the shared flag, filled with the album type's integer value and the chapter.
    /// For example, type value 2 and chapter 5 give "AlbumTW_2_5".
    /// </summary>
    private const string    SHARE_SAVE_HEAD = "AlbumTW_{0}_{1}";
        
    public UITweener[]      toggleTweener;

    private bool            m_IsShowToggleObj = false;

    public UI2DSprite       illustSprite;
    public UITweener        showIllustTweenAni;
    public GameObject       twitterBtn;
    public UIGrid           btnGrid;

    /// <summary>
    /// Gold amount as a string, passed unchanged to SetGoodsValue and into the GET_GOLD message.
    /// </summary>
    public string           shareValue;

    private eAlbumType      m_AlbumType = eAlbumType.None;
    private int             m_ChapterNum = 0;

    public override void DoEnable() {
        base.DoEnable();

        // Subscribed on enable and removed in DoDisable, so only a visible layer pays for a post;
        // the two must stay paired or duplicate handlers pay more than once.
        Singleton<TwitterManager>.Instance.OnTwitterPostSuccess += OnShareSuccess;

    }

    public override void DoDisable() {
        base.DoDisable();

        Singleton<TwitterManager>.Instance.OnTwitterPostSuccess -= OnShareSuccess;
    }

    private void CheckTwitterBtn() {
        string shareKey = string.Format(SHARE_SAVE_HEAD, (int)m_AlbumType, m_ChapterNum);
        // A missing key reads as "false", so the button shows until a share succeeds. A stored
        // value other than true or false makes bool.Parse throw.
        string checkValue = Singleton<GameBase>.Instance.dataManager.GetData(shareKey, "false");
        bool isShared = bool.Parse(checkValue);
        twitterBtn.SetActive(!isShared);
        // Asks the UIGrid to lay out its buttons again after the share button's visibility
        // changes.
        btnGrid.repositionNow = true;
    }

    private void OnShareSuccess() {
        Singleton<GameBase>.Instance.goodsManager.SetGoodsValue(CommonDefine.eGoodsType.Gold, shareValue);
        string msg = string.Format(Localization.Get("GET_GOLD",true),shareValue);
        Singleton<GameBase>.Instance.popupManager.CreateCommonPopup(gameObject, string.Empty, string.Empty,
                Localization.Get("COMMON_ALERT",true), msg,Localization.Get("COMMON_OK",true), string.Empty);

        // The key is rebuilt from the current album and chapter, so they must not change between
        // posting and success.
        string shareKey = string.Format(SHARE_SAVE_HEAD, (int)m_AlbumType, m_ChapterNum);
        Singleton<GameBase>.Instance.dataManager.SaveCurData(shareKey, "true");
        Singleton<GameBase>.Instance.dataManager.SaveCloud();
        CheckTwitterBtn();
        Singleton<GameBase>.Instance.dataManager.SaveCloud();
    }

    public void InitObject(UI2DSprite _illustSprite, eAlbumType _albumType, int _chapterNum) {
        gameObject.SetActive(true);
        // Set before CheckTwitterBtn because the save key is built from these two fields.
        m_ChapterNum = _chapterNum;
        m_AlbumType = _albumType;
        Singleton<GameBase>.Instance.topBarManager.SetTopBarGroup(false, true);
        illustSprite.sprite2D = _illustSprite.sprite2D;
        CheckTwitterBtn();
        // Rewound first so the reveal animation restarts on every open.
        showIllustTweenAni.ResetToBeginning();
        showIllustTweenAni.PlayForward();
    }


    public void OnToggleBtn() {
        // The flag flips on each press and picks the play direction for every toggle tweener.
        m_IsShowToggleObj = !m_IsShowToggleObj;
        SetToggleTweener();
    }

    private void SetToggleTweener() {
        if (m_IsShowToggleObj) {
            for (int i = 0; i < toggleTweener.Length; i++) {
                toggleTweener[i].PlayForward();
                toggleTweener[i].enabled = true;
            }
        }
        else {
            for (int i = 0; i < toggleTweener.Length; i++) {
                toggleTweener[i].PlayReverse();
                toggleTweener[i].enabled = true;
            }
        }
    }

    public void OnShareTwitter() {
        // The image name uses the enum member name, not its integer value as the save key does.
        string imgName = string.Format("share_{0}_{1}", m_AlbumType, m_ChapterNum);
        Texture2D shareImg = Singleton<GameBase>.Instance.bundleManager.GetTextureAsset(imgName, BundleManager.BundleName.twitter);
        string msg = Localization.Get(string.Format("Share_Common_{0}",m_AlbumType), true);
        Singleton<TwitterManager>.Instance.OnTwitterScreenShotPosting(msg, shareImg);
    }

    public void OnBack() {
        GoBackPrevLayer();
    }

    public override void GoBackPrevLayer()
    {
        base.GoBackPrevLayer();

        // Restores the top bar group that InitObject switched to (false, true).
        Singleton<GameBase>.Instance.topBarManager.SetTopBarGroup(true, false);
        
    }
}
