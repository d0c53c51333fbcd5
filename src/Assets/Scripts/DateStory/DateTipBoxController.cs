/*
 * Drives the date info panel for the current boy and date type, both learned from EventManager
 * broadcasts. It shows a background per boy, an illustration and type label per date type, and a
 * title from JSON keyed by boy name and date index. OnGoDateBtn checks couple-look ownership and
 * wear for date types above 1, records a gotya ticket once, hands story resource data to storyData
 * and switches to the story scene. The preview button plays a rewarded video, then opens
 * DatePreviewController with the current boy, type, illustration and title.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using BecomeSDK;
using UnityEngine;

public class DateTipBoxController : MonoBehaviour
{
    /// <summary>
    /// These format patterns get a one-based index or a boy name. For example, a boy whose enum
    /// value is 2 gets "tipbox_p19_3".
    /// </summary>
    private const string TIP_BG_NAME_HEADER = "tipbox_p19_{0}";
    private const string DATE_TYPE_SPRITE_NAME_HEADER = "txt_p19_{0}";
    private const string DATE_ILLUST_FOLDER_NAME_HEADER = "illust_{0}";

    private const string DATE_TITLE_FILEPATH = "JsonDatas/DateStoryTitledata";

    /// <summary>
    /// Passed as the value string to SaveScriptGotyaTicket.
    /// </summary>
    private const string REWARD_GOTYA_TICKET_VALUE = "1";

    public UI2DSprite tipBGSprite;
    public UI2DSprite illustSprite;
    public UISprite dateTypeSprite;

    public UILabel dateTitle;

    public GameObject previewRoot;
    public Animator previewAni;

    /// <summary>
    /// Updated only by EventSelectDateBoy, and kept across disable and enable, so InitObject reuses
    /// the last boy.
    /// </summary>
    private CommonDefine.eCharacterType m_CurBoyType = CommonDefine.eCharacterType.Undefine;
    /// <summary>
    /// Updated only by EventSelectDateType. While it is Undefine, no title is written.
    /// </summary>
    private CommonDefine.eDateType m_CurDateType = CommonDefine.eDateType.Undefine;

    /// <summary>
    /// The date types for which dateBtnGroup is shown.
    /// </summary>
    public List<CommonDefine.eDateType> showBtnTypeList = new List<CommonDefine.eDateType>();
    public GameObject dateBtnGroup;
    public UIGrid dateBtnGrid;

    private JSONObject m_StoryTitleJson = new JSONObject();

    [SerializeField]
    private DatePreviewController m_DatePreviewCtrl;

    /// <summary>
    /// Format patterns indexed by date type value, each filled with the boy index plus one. Only
    /// indices 0 to 3 are read.
    /// </summary>
    public string[] illustFileNameHeaderArr;

    void OnEnable()
    {
        EventManager.EVENT_SELECT_DATE_TYPE += EventSelectDateType;
        EventManager.EVENT_SELECT_DATE_BOY += EventSelectDateBoy;

        // Subscribing happens first, then panel setup. InitObject reloads the title JSON on every
        // enable.
        this.InitObject();
    }

    void OnDisable()
    {
        EventManager.EVENT_SELECT_DATE_TYPE -= EventSelectDateType;
        EventManager.EVENT_SELECT_DATE_BOY -= EventSelectDateBoy;
    }

    void InitObject()
    {
        this.previewRoot.SetActive(false);
        this.LoadAndSetStoryTitle();
        this.SetTipBGSprite(m_CurBoyType);
    }

    private void LoadAndSetStoryTitle()
    {
        this.m_StoryTitleJson = Singleton<GameBase>.Instance.dataManager.GetJsonData(DATE_TITLE_FILEPATH);
        this.SetStoryTitle();
    }
    private void SetStoryTitle()
    {
        // With no date type, dateTitle keeps whatever text it already had.
        if (this.m_CurDateType.Equals(CommonDefine.eDateType.Undefine))
        {
            return;
        }

        // The JSON is an object keyed by the boy's enum name, holding an array indexed by the date
        // type value. Surrounding double quotes are trimmed from the stored string.
        var title = this.m_StoryTitleJson[this.m_CurBoyType.ToString()][((int)this.m_CurDateType)].str.Trim(new[] { '\"' });
        this.dateTitle.text = title;
    }

    private void EventSelectDateType(CommonDefine.eDateType _selectDateType)
    {
        // Undefine also produces a sprite name here, using its numeric value plus one.
        this.dateTypeSprite.spriteName = string.Format(DATE_TYPE_SPRITE_NAME_HEADER, ((int)_selectDateType + 1));

        if (!_selectDateType.Equals(CommonDefine.eDateType.Undefine))
        {
            // The preview animation plays only for a real date type, not when the choice is
            // cleared.
            this.PlayPrevieEffect();
        }
        // Uses m_CurBoyType, so a boy broadcast must arrive before the date type for the right
        // illustration. m_CurDateType is stored only after this step.
        this.SetDateIllustSprite(this.m_CurBoyType, _selectDateType);
        this.m_CurDateType = _selectDateType;

        // CheckDateBtn and SetStoryTitle both read m_CurDateType, so they must run after the
        // assignment above.
        this.CheckDateBtn();
        this.SetStoryTitle();
    }

    public void EventSelectDateBoy(CommonDefine.eCharacterType _selectBoyType)
    {
        // Changing boy hides any open preview.
        this.previewRoot.SetActive(false);
        this.SetTipBGSprite(_selectBoyType);
        this.m_CurBoyType = _selectBoyType;
    }

    private void PlayPrevieEffect()
    {
        this.previewRoot.SetActive(true);
        this.previewAni.PlayInFixedTime("IllustAni");
    }

    private void SetTipBGSprite(CommonDefine.eCharacterType _boyType)
    {
        // For example, boy value 0 becomes "tipbox_p19_1" in the select_date_boy_illust bundle.
        var spriteName = string.Format(TIP_BG_NAME_HEADER, ((int)_boyType + 1));
        Singleton<GameBase>.Instance.bundleManager.SetSpriteAsset(this.tipBGSprite, spriteName,
                                                                  BundleManager.BundleName.select_date_boy_illust);
    }

    private void SetDateIllustSprite(CommonDefine.eCharacterType _boyType, CommonDefine.eDateType _selectDateType)
    {
        // Date types 4 and above keep the previously shown illustration.
        if((int)_selectDateType >= 4)
        {
            return;
        }

        var bundleFolderName = string.Format(DATE_ILLUST_FOLDER_NAME_HEADER, _boyType.ToString());
        // The bundle is the BundleName member named "illust_" plus the boy's enum name. Enum.Parse
        // throws when no such member exists.
        var bundleName = (BundleManager.BundleName)Enum.Parse(typeof(BundleManager.BundleName), bundleFolderName);

        Debug.Log("///////////(int)_selectDateType : " + (int)_selectDateType);
        // For example, date type 1 with boy value 3 formats illustFileNameHeaderArr[1] with 4.
        var spriteName = string.Format(this.illustFileNameHeaderArr[(int)_selectDateType], ((int)_boyType + 1));
        Singleton<GameBase>.Instance.bundleManager.SetSpriteAsset(this.illustSprite, spriteName,
                                                                  bundleName);
    }

    public void CheckDateBtn()
    {
        // The button group shows only for types listed in showBtnTypeList. Repositioning the grid
        // is requested either way.
        this.dateBtnGroup.SetActive(this.showBtnTypeList.Contains(this.m_CurDateType));
        this.dateBtnGrid.repositionNow = true;
    }

    public void OnGoDateBtn()
    {
        this.GoStoryPage();
    }

    public void GoStoryPage()
    {
        // The script type is the eScriptType member with the same name as the date type.
        // Enum.Parse throws if no member matches.
        var scriptType = (CommonDefine.eScriptType)Enum.Parse(typeof(CommonDefine.eScriptType), this.m_CurDateType.ToString());

        // Only date types with value 2 or more require the matching couple look to be owned and
        // worn. Either check failing shows an alert popup and stops.
        if (1 < (int)this.m_CurDateType)
        {
            if (!this.IsHaveCurSelectSpecialDateLook())
            {
                // The look index comes from the date type name's suffix. The popup names it
                // through the "INDEX_n" localization key.
                var checkInex = this.GetCoupleLookIndex(this.m_CurDateType);
                var spcailLookName = Localization.Get(string.Format("INDEX_{0}", checkInex));
                var alertText = string.Format(Localization.Get("BUY_COUPLE_LOOK_ALERT"), spcailLookName);
                Singleton<GameBase>.Instance.popupManager.CreateCommonPopup(this.gameObject, string.Empty, string.Empty,
                Localization.Get("COMMON_ALERT"), alertText, Localization.Get("COMMON_OK"), string.Empty, false);
                return;
            }

            if (!this.IsWearCurSelectSpecialCoupleLook())
            {
                var checkInex = this.GetCoupleLookIndex(this.m_CurDateType);
                var spcailLookName = Localization.Get(string.Format("INDEX_{0}", checkInex));
                var alertText = string.Format(Localization.Get("WEAR_COUPLE_LOOK_ALERT"), spcailLookName);
                Singleton<GameBase>.Instance.popupManager.CreateCommonPopup(this.gameObject, string.Empty, string.Empty,
                Localization.Get("COMMON_ALERT"), alertText, Localization.Get("COMMON_OK"), string.Empty, false);
                return;
            }

            // The gotya ticket is saved only if storyData has no ticket reward yet for this script
            // type and story key.
            var isAlreadyGetTicket = Singleton<GameBase>.Instance.dataManager.storyData.IsAlreadyGetRewardItem(scriptType, this.GetCurDateStoryInfo().StoryKey, CommonDefine.eGoodsType.GotyaTicket);
            Debug.Log("+++++++++++++++++++++ isAlreadyGetTicket: " + isAlreadyGetTicket);
            if (!isAlreadyGetTicket)
            {
                Singleton<GameBase>.Instance.dataManager.storyData.SaveScriptGotyaTicket(scriptType, this.GetCurDateStoryInfo().StoryKey, REWARD_GOTYA_TICKET_VALUE);
            }
        }

        // This is the fallback path, for example "Datas/DateData/DateStory/{dateType}_{boy}",
        // using the enum names.
        const string PLAY_DATE_STORY_PATH = "Datas/DateData/DateStory/{0}_{1}";
        string playStroyPath = string.Format(PLAY_DATE_STORY_PATH, this.m_CurDateType, this.m_CurBoyType);

        Debug.Log("===========================dateboy : " + this.m_CurBoyType);
        Singleton<GameBase>.Instance.dataManager.storyData.SetStoryBoy(this.m_CurBoyType);

        // A connecting story key from storyData takes precedence over the default path. Both
        // branches tag the data as SpecialEpisodeStoryInfo.
        var newScriptKey = Singleton<GameBase>.Instance.dataManager.storyData.GetConnectingStory(scriptType, this.GetCurDateStoryInfo().StoryKey);
        if (!string.IsNullOrEmpty(newScriptKey))
        {
            Singleton<GameBase>.Instance.dataManager.storyData.SetStoryResourceData(scriptType,
                                                                                    newScriptKey,
                                                                                    CommonDefine.eStoryInfoType.SpecialEpisodeStoryInfo,
                                                                                    this.GetCurDateStoryInfo());
        }
        else
        {
            Singleton<GameBase>.Instance.dataManager.storyData.SetStoryResourceData(scriptType,
                                                                                    playStroyPath,
                                                                                    CommonDefine.eStoryInfoType.SpecialEpisodeStoryInfo,
                                                                                    this.GetCurDateStoryInfo());
        }

        Singleton<GameBase>.Instance.sceneManager.OnChangeScene(CommonDefine.eScene.Scene_Story);
    }

    private bool IsWearCurSelectSpecialCoupleLook()
    {
        var wearLookType = CommonDefine.eGirlLookType.CoupleLook;
        if (!wearLookType.Equals(Singleton<GameBase>.Instance.dataManager.characterData.GetSavedGirlLookType()))
        {
            return false;
        }
        var saveCoupleLookType = Singleton<GameBase>.Instance.dataManager.characterData.GetSavedGirlCoupleLookType();

        var curSelectLookIndex = this.GetCoupleLookIndex(this.m_CurDateType);
        var curCoupleKey = string.Format("{0}_{1}", this.m_CurBoyType, curSelectLookIndex);

        if (curCoupleKey.Equals(saveCoupleLookType.ToString()))
        {
            return true;
        }

        return false;
    }

    private bool IsHaveCurSelectSpecialDateLook()
    {
        var curSelectLookIndex = this.GetCoupleLookIndex(this.m_CurDateType);
        var haveLookKey = string.Format("HaveBoyLook_{0}_{1}_{2}", this.m_CurBoyType, CommonDefine.eBoyLookType.CoupleLook, curSelectLookIndex);

        var isHaveSpecialLook = Singleton<GameBase>.Instance.dataManager.GetData(haveLookKey, "false");
        return System.Convert.ToBoolean(isHaveSpecialLook);
    }

    private int GetCoupleLookIndex(CommonDefine.eDateType _selectDateType)
    {
        Debug.Log("========================_selectDateType : " + _selectDateType);
        var resultString = _selectDateType.ToString().Split(new char[]{'_'});
        return int.Parse(resultString[1]) - 1;
    }

    private StoryInfo GetCurDateStoryInfo()
    {
        const string DATE_STORYINFO_XML_PATH = "Datas/DateEpisodeStoryInfo";

        List<StoryInfo> storyInfoList = new List<StoryInfo>();
        storyInfoList = XmlParser.Read<StoryInfo>(DATE_STORYINFO_XML_PATH);

        for (int i = 0; i < storyInfoList.Count; i++)
        {
            if (storyInfoList[i].StoryType.Equals(this.m_CurDateType.ToString()) &&
                storyInfoList[i].StoryKey.Equals(this.m_CurBoyType.ToString()))
            {
                return storyInfoList[i];
            }
        }

        return null;
    }

    #region show preview

    /// <summary>
    /// Both handlers detach themselves on either outcome, so each ad shown runs at most one
    /// handler.
    /// </summary>
    private Action ActionMovAdComplete;
    private Action ActionMovAdCancel;

    public void OnShowPreviewBtn()
    {
        this.ActionMovAdComplete = this.EventMovAdComplete;
        this.ActionMovAdCancel = this.EventMovAdCancel;
        Singleton<GameBase>.Instance.SDKManager.DoShowVideo(this.ActionMovAdComplete, this.ActionMovAdCancel);
    }
    private void EventMovAdComplete()
    {
        this.ActionMovAdComplete -= this.EventMovAdComplete;
        this.ActionMovAdCancel -= this.EventMovAdCancel;
        // Only a completed video leads to the preview; a cancel just detaches the handlers.
        this.StartCoroutine(this.GetReward());
    }
    private void EventMovAdCancel()
    {
        this.ActionMovAdComplete -= this.EventMovAdComplete;
        this.ActionMovAdCancel -= this.EventMovAdCancel;
    }
    private IEnumerator GetReward()
    {
        // Waits one frame before activating the preview controller.
        yield return 0;

        this.m_DatePreviewCtrl.gameObject.SetActive(true);
        this.m_DatePreviewCtrl.InitObject(this.m_CurBoyType, this.m_CurDateType, this.illustSprite, this.dateTitle.text);
    }

    #endregion
}
