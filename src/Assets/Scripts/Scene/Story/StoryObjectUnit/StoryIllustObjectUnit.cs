/*
 * Shows a story illustration loaded from an asset bundle and plays its UI tweeners. The player can
 * then advance, or on an ending illustration toggle the overlay and share to Twitter once for a
 * gold reward. SetIllust loads the sprite and either starts the tweens or skips them, and
 * OnEndTweener unlocks the taps that OnIllustSelect handles. OnShareTwitteBtn stores the reward
 * amount that OnShareSuccess later grants. A per-story saved flag, read by CheckTwitterBtn, hides
 * the share button after a successful share.
 */
using UnityEngine;
using CommonDefine;

public class StoryIllustObjectUnit : StoryObjectUnit
{
    /// <summary>
    /// Key of the per-story shared flag, filled with the script type and the story key, so type A
    /// with key 3 gives ShareSave_A_3. The read in CheckTwitterBtn and the write in OnShareSuccess
    /// must build the key the same way.
    /// </summary>
    private const string SHARE_SAVE_HEAD = "ShareSave_{0}_{1}";
    private const string ILLUST_FILE_HEADER = "illust_{0}";

    public UI2DSprite illustSprite;

    public GameObject endIllustObj;
    private bool m_IsEndIllust;

    public UITweener tweener;

    public GameObject twitterBtn;
    public UIGrid btnGrid;

    public UITweener[] illustUITweener;

    /// <summary>
    /// Gold granted on share success. OnShareTwitteBtn sets it from the SharePoint entry before
    /// posting, so it holds the right amount by the time OnShareSuccess reads it.
    /// </summary>
    public string shareRewardValue;

    public Collider2D illustCollider;
    
    /// <summary>
    /// Gate for OnIllustSelect. It stays false until OnEndTweener runs, so taps during the opening
    /// tween are ignored.
    /// </summary>
    bool isCanNext;

    /// <summary>
    /// Overlay visibility toggled by VisibleUI. It starts true, so the first tap on an ending
    /// illustration hides the UI.
    /// </summary>
    private bool m_IsUIShow = true;

    private void OnEnable()
    {
        // The handler is subscribed only while enabled and removed in OnDisable, so a disabled
        // unit grants no reward for a post.
        Singleton<global::TwitterManager>.Instance.OnTwitterPostSuccess += OnShareSuccess;
        CheckTwitterBtn();
    }

    private void OnDisable()
    {
        Singleton<global::TwitterManager>.Instance.OnTwitterPostSuccess -= OnShareSuccess;
    }

    private void CheckTwitterBtn()
    {
        if (twitterBtn == null)
        {
            return;
        }

        if (btnGrid != null)
        {
            btnGrid.repositionNow = true;
        }

        // The "false" argument is passed as the value for a story with no saved share. bool.Parse
        // throws on any stored text other than true or false, case-insensitively.
        string shareData = Singleton<GameBase>.Instance.dataManager.GetData(string.Format(SHARE_SAVE_HEAD, StorySceneManager.Instance.GetCurScriptType(), StorySceneManager.Instance.GetCurStoryInfo().StoryKey), "false");

        bool isShared = bool.Parse(shareData);

        twitterBtn.SetActive(!isShared);
        // The grid is re-laid out after the toggle so the remaining buttons close the gap left by
        // a hidden share button.
        if (btnGrid != null)
        {
            btnGrid.repositionNow = true;
        }
    }

    public void OnEndTweener()
    {
        isCanNext = true;
    }

    private void OnShareSuccess()
    {
        Singleton<GameBase>.Instance.goodsManager.SetGoodsValue(eGoodsType.Gold, shareRewardValue);
        string alertStr = string.Format(Localization.Get("GET_GOLD", true), shareRewardValue);
        Singleton<GameBase>.Instance.popupManager.CreateCommonPopup(this.gameObject, string.Empty, string.Empty, Localization.Get("COMMON_ALERT", true), alertStr, Localization.Get("COMMON_OK", true), string.Empty, false, false);

        // Marks this story as shared before refreshing the button, then pushes the saved data to
        // the cloud.
        Singleton<GameBase>.Instance.dataManager.SaveCurData(string.Format(SHARE_SAVE_HEAD, StorySceneManager.Instance.GetCurScriptType(), StorySceneManager.Instance.GetCurStoryInfo().StoryKey), "true");
        CheckTwitterBtn();

        Singleton<GameBase>.Instance.dataManager.SaveCloud();
    }
    public void SetIllust(string _fileName, bool _isShowTweener, bool _isEndIllust= false)
    {
        m_IsEndIllust = _isEndIllust;
        if (endIllustObj != null)
        {
            endIllustObj.SetActive(m_IsEndIllust);
        }

        if (m_IsEndIllust)
        {
            Debug.LogFormat("==========~~~~~~~~~~~~ illust scriptType : {0}\t/ storyKey : {1} ", StorySceneManager.Instance.GetCurScriptType(), StorySceneManager.Instance.GetCurStoryInfo().StoryKey);

            // Ending illustrations are recorded as unlocked under the current script type and
            // story key.
            Singleton<GameBase>.Instance.dataManager.storyData.SaveOpenIllust(StorySceneManager.Instance.GetCurScriptType(), StorySceneManager.Instance.GetCurStoryInfo().StoryKey);
        }

        BundleManager.BundleName bundleName;
        eCharacterType boyType = Singleton<GameBase>.Instance.dataManager.storyData.curStoryBoy;

        // _fileName must have the form bundle,sprite. The first part must name a
        // BundleManager.BundleName member or Enum.Parse throws, and text without a comma fails at
        // illustValue[1].
        string[] illustValue = _fileName.Split(',');

        bundleName = (BundleManager.BundleName)System.Enum.Parse(typeof(BundleManager.BundleName), illustValue[0]);

        Singleton<GameBase>.Instance.bundleManager.SetSpriteAsset(illustSprite, illustValue[1], bundleName, true);

        // With tweens, each one is rewound and played forward, and input waits for OnEndTweener.
        // Without tweens, they are disabled and input unlocks at once.
        if (_isShowTweener == true)
        {
            for (int i = 0; i < illustUITweener.Length; i++)
            {
                illustUITweener[i].enabled = true;
                illustUITweener[i].ResetToBeginning();
                illustUITweener[i].PlayForward();
            }
        }
        else
        {
            OnEndTweener();
            for (int i = 0; i < illustUITweener.Length; i++)
            {
                illustUITweener[i].enabled = false;
            }
        }
    }

    public void OnGoWaitRoomBtn()
    {
        StorySceneManager.Instance.OnNextEpisodePageBtn(false, -1);
        this.gameObject.SetActive(false);
    }

    public void OnShareTwitteBtn()
    {
        // The share text and image come from ShareInfoData, looked up by boy type and then by
        // script type. That entry supplies BundleName (a texture in the twitter bundle),
        // MajorMentKey, CommonMentKey and SharePoint.
        BecomeSDK.JSONObject shareInfoData = Singleton<GameBase>.Instance.dataManager.GetJsonData("JsonDatas/ShareInfo/ShareInfoData");

        var boyType = Singleton<GameBase>.Instance.dataManager.storyData.curStoryBoy;

        Debug.LogFormat("=-=-=-=-=-=--=-= boyType : {0}\t/\tscriptType : {1}", boyType.ToString(), StorySceneManager.Instance.GetCurScriptType());

        BecomeSDK.JSONObject boyJsonData = shareInfoData[boyType.ToString()];

        BecomeSDK.JSONObject shareInfoJsonData = boyJsonData[StorySceneManager.Instance.GetCurScriptType().ToString()];

        Texture2D tex2D = Singleton<GameBase>.Instance.bundleManager.GetTextureAsset(ToString(shareInfoJsonData["BundleName"]), BundleManager.BundleName.twitter);
        string majorMentKey = ToString(shareInfoJsonData["MajorMentKey"]);
        string commonMentKey = ToString(shareInfoJsonData["CommonMentKey"]);

        string characterName = Singleton<GameBase>.Instance.dataManager.characterData.GetBoyName(boyType);

        shareRewardValue = ToString(shareInfoJsonData["SharePoint"]);

        // The common text is a format string in which {0} gets the boy's name and {1} gets the
        // localized major text.
        string sharMentStr = string.Format(Localization.Get(commonMentKey, true), characterName, Localization.Get(majorMentKey, true));

        Singleton<TwitterManager>.Instance.OnTwitterScreenShotPosting(sharMentStr, tex2D);
    }

    private string ToString(BecomeSDK.JSONObject _jsonData)
    {
        // Trims every leading and trailing double quote from the raw JSON string, so a quoted
        // value such as "500" yields 500.
        return _jsonData.str.Trim(new[] { '\"' });
    }

    public void OnIllustSelect()
    {
        if(isCanNext == false)
        {
            return; 
        }
        // Ending illustrations toggle the overlay instead of advancing, and leaving them goes
        // through OnGoWaitRoomBtn.
        if (m_IsEndIllust == true)
        {
            VisibleUI();
        }
        else
        {
            StorySceneManager.Instance.OnNextEpisodePageBtn(false, -1);
        }
    }

    private void VisibleUI()
    {
        // The flag is flipped first and then acted on: hiding plays the tweeners forward, and
        // showing plays them in reverse back to the start.
        m_IsUIShow = !m_IsUIShow;

        if (m_IsUIShow == true)
        {
            for (int i = 0; i < illustUITweener.Length; i++)
            {
                illustUITweener[i].PlayReverse();
            }
        }
        else
        {
            for (int i = 0; i < illustUITweener.Length; i++)
            {
                illustUITweener[i].enabled = true;
                illustUITweener[i].PlayForward();
            }
        }
    }
}
