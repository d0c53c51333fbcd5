using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using UnityEngine;
using System.Xml.Serialization;

/// <summary>
/// Drives the story scene: advances pages, applies characters, background and BGM, handles skip,
/// back and story end, and resets saved progress when a story finishes.
/// </summary>
public class StorySceneManager : RSceneController
{
    private static StorySceneManager _instance;

    [SerializeField]
    private string m_RewardGotyaTicket = "1";
    private List<ScriptData> m_ScriptDataList = new List<ScriptData>();

    public StoryBGManager             bgMng;
    public StoryCharacterManager      characterMng;
    public StoryObjectManager         objectMng;
    public StoryScriptManager         scriptMng;
    public StorySelectionManager      selectionMng;
    public StorySoundManager          soundMng;
    public StoryMessageManager        messageMng;
    public StoryPhoneUIController     phoneStateCtrl;
    public StoryCoverManager          coverMng;
    public StoryDataManager           storyDataMng;
    public StoryEndObjectManager      storyEndObjMng;
    public StoryTopBarManager         topBarMng;
    public SkipBtnManager             skipBtnMng;

    public CommonDefine.eScriptType[] End_StoryResetType;
    public CommonDefine.eStoryObjectType[] dontUseSkipBtnObj;
    public CommonDefine.eScriptType[] dontUseSkipBtnScript;
    

    public LikePointUpObject likePointUpObj;

    public GameObject topGroup; //상단 게이지, / 이벤트 포인터수 / 골드, 선물 아이콘 / 호감도 & 위치

    public bool isOnCoverPage = true;

    private ScriptData m_CurScriptData;

    private const char SPLIT_CHAR = ',';

    private bool isUseNextCollider = true;

    public StoryEndingSelectPop endingSelectPop;

    private bool isCheckDoingBack = true;

    private int m_ConnectingStoryIndex = 1;

    public CommonDefine.eScriptType[] showFirstIndexStory;

    public BoxCollider2D nextBtnCollider;

    public bool isAllStoryObjEnd;

    /// <summary>
    /// When the current page has no BGM, the getter falls back to the value saved for the script
    /// type and story key.
    /// </summary>
    public string BGMFile
    {
        get
        {
            if (string.IsNullOrEmpty(storyDataMng.CurScriptData.BGMFileName))
            {
                return Singleton<GameBase>.Instance.dataManager.storyData.GetStoryBGMData(GetCurScriptType(), storyDataMng.CurStoryInfo.StoryKey);
            }
            else
            {
                return storyDataMng.CurScriptData.BGMFileName;
            }
        }
        set
        {
            if (!string.IsNullOrEmpty(storyDataMng.CurScriptData.BGMFileName))
            {
                storyDataMng.CurScriptData.BGMFileName = value;
                Singleton<GameBase>.Instance.dataManager.storyData.SaveStoryBGMData(GetCurScriptType(), storyDataMng.CurStoryInfo.StoryKey, storyDataMng.CurScriptData.BGMFileName);
            }
        }
    }

    public StoryInfo GetCurStoryInfo()
    {
        return storyDataMng.CurStoryInfo;
    }

    /// <summary>
    /// Same fallback as BGMFile. The setter ignores empty values, so a page without a background
    /// keeps the saved one.
    /// </summary>
    public string BGFile
    {
        get
        {
            if (string.IsNullOrEmpty(storyDataMng.CurScriptData.BGFileName))
            {
                return Singleton<GameBase>.Instance.dataManager.storyData.GetStoryBGData(GetCurScriptType(), storyDataMng.CurStoryInfo.StoryKey);
            }
            else
            {
                return storyDataMng.CurScriptData.BGFileName;
            }
        }
        set
        {
            if (!string.IsNullOrEmpty(value))
            {
                storyDataMng.CurScriptData.BGFileName = value;
                Singleton<GameBase>.Instance.dataManager.storyData.SaveStoryBGData(GetCurScriptType(), storyDataMng.CurStoryInfo.StoryKey, value);
            }
        }
    }

    /// <summary>
    /// Looks first for any instance in the scene, then for a GameObject named after the type,
    /// creating one if none exists, and adds the component. After the instance is destroyed,
    /// Unity's null check makes the lookup run again.
    /// </summary>
    public static StorySceneManager Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = (StorySceneManager)FindObjectOfType(typeof(StorySceneManager));

                if (_instance == null)
                {
                    var objName = typeof(StorySceneManager).ToString();
                    var obj = GameObject.Find(objName);

                    if (obj == null)
                    {
                        obj = new GameObject();
                        obj.name = objName;
                    }
                    
                    _instance = obj.AddComponent<StorySceneManager>();
                }
            }
            return _instance;
        }
    }

    public override void SceneDisable()
    {
        base.SceneDisable();

        if (Singleton<GameBase>.Instance.topBarManager != null)
        {
            Singleton<GameBase>.Instance.topBarManager.SetTopBarGroup(true);
        }
    }

    public override void SceneEnable()
    {
        base.SceneEnable();

        // Like-point tallies from a previous visit are cleared before the story data is
        // initialised.
        Singleton<GameBase>.Instance.dataManager.storyData.boyLikePointDic.Clear();

        Singleton<GameBase>.Instance.topBarManager.SetTopBarGroup();

        if (storyDataMng == null)
        {
            Debug.Log("storyDataMng is NULL!");
        }
        else
        {
            storyDataMng.InitStorySceneInfo(IsShowStoryFirstPage());
        }

        // The cover comes first with skip off; SetStoryStart later decides whether skip is
        // offered.
        SetStoryCover();
    }

    public void OnSkipStory()
    {
        StoryResourceData resourceData = Singleton<GameBase>.Instance.dataManager.storyData.storyResourceData;
        CommonDefine.eScriptType storyType = resourceData.scriptType;
        OnSkipStoryOK();
    }

    public void OnSkipStoryOK()
    {
        skipBtnMng.UseSkipBtn(false);
        int index = GetSkipStopPointIndex();
        SetNextPageColliderEnable(true);
    }

    /// <summary>
    /// The scene is chosen before the flag is set, so the first completion goes to the wait room
    /// and later ones to the record scene.
    /// </summary>
    public void OnPrologueSkipOK()
    {
        if (Singleton<GameBase>.Instance.dataManager.storyData.isCompletePrologue)
        {
            Singleton<GameBase>.Instance.sceneManager.OnChangeScene(CommonDefine.eScene.Scene_Record, false);
        }
        else
        {
            Singleton<GameBase>.Instance.sceneManager.OnChangeScene(CommonDefine.eScene.Scene_WaitRoom, false);
        }

        Singleton<GameBase>.Instance.dataManager.storyData.isCompletePrologue = true;
    }

    private void OnEscape()
    {
        isCheckDoingBack = true;
        StoryResourceData resourceData = Singleton<GameBase>.Instance.dataManager.storyData.storyResourceData;
        CommonDefine.eScriptType scriptType = resourceData.scriptType;
        string message = string.Empty;
        // Types in End_StoryResetType warn that leaving resets progress; the others warn that it
        // only stops.
        if (isEndResetStory(scriptType))
        { 
            message = Localization.Get("STORY_END_RESET_ALERT");
        }
        else
        { 
            message = Localization.Get("STORY_END_STOP_ALERT"); 
        }
        
        ShowEndStoryAlertPop(message);
    }

    public void ShowEndStoryAlertPop(string _alertMsg)
    {
        Singleton<GameBase>.Instance.popupManager.CreateCommonPopup(
            gameObject
            , "OnEndStoryOK"
            , "OnEndStoryCancel"
            , Localization.Get("COMMON_ALERT")
            , _alertMsg
            , Localization.Get("COMMON_OK")
            , Localization.Get("COMMON_CANCEL"));
    }

    /// <summary>
    /// OK and Cancel both clear isCheckDoingBack, which releases the wait loop in DoMenuallyBack;
    /// isBackOK tells the scene manager whether to leave.
    /// </summary>
    public void OnEndStoryOK()
    {
        if (!string.IsNullOrEmpty(storyDataMng.CurStoryInfo.AdjustKey))
        {
            string retentionMsg = string.Format("storyType : {0}/ StoryNum : {1}", storyDataMng.CurStoryInfo.StoryType, storyDataMng.CurStoryInfo.StoryNum);
            BecomeOfferwallAds.Instance.SendRetention(retentionMsg);
        }
        
        Singleton<GameBase>.Instance.sceneManager.isBackOK = true;
        isCheckDoingBack = false;
    }

    public void OnEndStoryCancel()
    {
        Singleton<GameBase>.Instance.sceneManager.isBackOK = false;
        isCheckDoingBack = false;
    }

    /// <summary>
    /// Once the end objects are shown, back goes ahead without asking. Otherwise it waits frame by
    /// frame for the popup's answer.
    /// </summary>
    public override IEnumerator DoMenuallyBack()
    {
        base.DoMenuallyBack();
        if (!isAllStoryObjEnd)
        {
            OnEscape();
            while (isCheckDoingBack)
            {
                yield return null;
            }
        }
    }

    private bool isEndResetStory(CommonDefine.eScriptType _checkType)
    {
        for (int i = 0; i < End_StoryResetType.Length; i++)
        {
            if (End_StoryResetType[i].Equals(_checkType))
                return true;
        }

        return false;
    }

    public CommonDefine.eScriptType GetCurScriptType()
    {
        return Singleton<GameBase>.Instance.dataManager.storyData.storyResourceData.scriptType;
    }

    public string GetRewardGotyaTicketCount()
    {
        return m_RewardGotyaTicket;
    }

    /// <summary>
    /// Saves background and BGM through the setters, which skip empty names, then the page index,
    /// so resuming restores the page with its last known background and music.
    /// </summary>
    public void SaveCurIndexData()
    {
        BGMFile = storyDataMng.CurScriptData.BGMFileName;
        BGFile = storyDataMng.CurScriptData.BGFileName;
        storyDataMng.SaveCurStoryPageIndex(storyDataMng.curPageIndex);
    }

    public void SetNextPageColliderEnable(bool _isEnable)
    {
        nextBtnCollider.enabled = _isEnable;
    }

    private bool IsShowStoryFirstPage()
    {
        if (showFirstIndexStory == null)
        {
            return false;
        }

        for (int i = 0; i < showFirstIndexStory.Length; i++)
        {
            if (showFirstIndexStory[i].Equals(Singleton<GameBase>.Instance.dataManager.storyData.storyResourceData.scriptType))
            {
                return true;
            }
        }

        return  false;
    }

    public void SetTopGroupVisible(bool _isVisible)
    {
        topGroup.SetActive(_isVisible);
    }

    public void SetStoryStart()
    {
        SetCurIndex();
        CheckSkipBtnUse();
    }

    private void SetStoryCover()
    {
        skipBtnMng.UseSkipBtn(false);
        coverMng.SetCover(storyDataMng.CurStoryInfo);
    }

    public List<string> GetCurScriptList()
    {
        List<string> scriptList = new List<string>();
        if (!string.IsNullOrEmpty(m_CurScriptData.Script_1))
        {
            scriptList.Add(m_CurScriptData.Script_1);
        }

        if (!string.IsNullOrEmpty(m_CurScriptData.Script_2))
        {
            scriptList.Add(m_CurScriptData.Script_2);
        }

        if (!string.IsNullOrEmpty(m_CurScriptData.Script_3))
        {
            scriptList.Add(m_CurScriptData.Script_3);
        }

        return scriptList;
    }

    /// <summary>
    /// Saving happens before m_CurScriptData is refreshed; storyDataMng decides whether this page
    /// is a save point.
    /// </summary>
    private void SetCurIndex(bool _isSkip = false)
    {
        if (storyDataMng.CheckAndSaveCurIndexData())
        {
            SaveCurIndexData();
        }
        
        SetTopBar();

        m_CurScriptData = storyDataMng.CurScriptData;

        SetCurIndexPage(m_CurScriptData, _isSkip);
    }

    /// <summary>
    /// Skip stays off when the current page or the next one blocks it, so skipping cannot land on a
    /// blocking page.
    /// </summary>
    private void CheckSkipBtnUse()
    {
        int index = storyDataMng.GetCurPageIndex();
        bool  isDontUseSkip = IsDontUseSkip(index);
        skipBtnMng.UseSkipBtn(!IsDontUseSkip(index));

        if (IsDontUseSkip(index + 1))
        {
            skipBtnMng.UseSkipBtn(false);
        }
    }

    /// <summary>
    /// Returns true (no skip) for the last page or beyond, an end page, a story file never finished
    /// before, a page whose object types contain any dontUseSkipBtnObj name, or a script type in
    /// dontUseSkipBtnScript. The first check also keeps the list index below in range. The object
    /// type test is a substring match on the comma-separated list.
    /// </summary>
    private bool IsDontUseSkip(int _index)
    {
        CommonDefine.eScriptType type = GetCurScriptType();
        StoryInfo storyInfo = GetCurStoryInfo();
        int curIndex = storyDataMng.curPageIndex;
        if (_index >= (storyDataMng.GetScriptDataList().Count-1))
        {
            return true;
        }

        if (storyDataMng.IsEndStory(curIndex))
        {
            return true;
        }

        if (!Singleton<GameBase>.Instance.dataManager.storyData.GetStoryEndState(Singleton<GameBase>.Instance.dataManager.storyData.storyResourceData.fileName))
        {
            return true;
        }
        
        for (int i = 0; i < dontUseSkipBtnObj.Length; i++)
        {
            if (storyDataMng.GetScriptDataList()[_index].CurStoryObjType.Contains(dontUseSkipBtnObj[i].ToString()))
            {
                return true;
            }
        }

        for (int k = 0; k < dontUseSkipBtnScript.Length; k++)
        {
            if (dontUseSkipBtnScript[k].Equals(GetCurScriptType()))
            {
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// Steps through pages with skip on until the page after the current one blocks skipping. It
    /// shows that page fully and returns its index, or returns -1 if skipping is blocked at once.
    /// Example: at index 3 with page 6 blocking, pages 3 and 4 are set in skip mode, page 5 is
    /// shown normally, and 5 is returned.
    /// </summary>
    private int GetSkipStopPointIndex()
    {
        int index = storyDataMng.GetCurPageIndex();
        if (IsDontUseSkip(index))
        {
            return -1;
        }
        
        for (int i = index; i < (storyDataMng.GetScriptDataList().Count-1); i ++)
        {
            if (IsDontUseSkip(i + 1))
            {
                skipBtnMng.UseSkipBtn(false);
                OnNextEpisodePageBtn(false, i);
                return i;
            }

            OnNextEpisodePageBtn(true, i);
        }

        skipBtnMng.UseSkipBtn(false);
        OnNextEpisodePageBtn(false, storyDataMng.GetScriptDataList().Count-1);
        return (storyDataMng.GetScriptDataList().Count - 1);
    }   

    /// <summary>
    /// The title key is "STORY_" plus the story type; a non-empty story number is formatted into
    /// the localized text.
    /// </summary>
    private void SetTopBar()
    {
        CommonDefine.eScriptType scriptType = Singleton<GameBase>.Instance.dataManager.storyData.storyResourceData.scriptType;
        topBarMng.gameObject.SetActive(IsUseTopBarScript(scriptType));
        if (IsUseTopBarScript(scriptType))
        {
            string content = string.Format("STORY_{0}", storyDataMng.CurStoryInfo.StoryType);
            if (!string.IsNullOrEmpty(storyDataMng.CurStoryInfo.StoryNum))
            {
                topBarMng.SetTopBar(string.Format(Localization.Get(content), storyDataMng.CurStoryInfo.StoryNum));
            }
            else
            {
                topBarMng.SetTopBar(Localization.Get(content));
            }
        }
    }

    public CommonDefine.eScriptType[] DontUseTopBarScriptType;
    private bool IsUseTopBarScript(CommonDefine.eScriptType _curScriptType)
    {
        for (int i = 0; i < DontUseTopBarScriptType.Length; i++)
        {
            if (DontUseTopBarScriptType[i].Equals(_curScriptType))
            {
                return false;
            }
        }

        return true;
    }

    public ScriptData GetPrevScriptData()
    {
        if (storyDataMng.curPageIndex > 0)
        {
            return storyDataMng.GetScriptDataByIndex(storyDataMng.curPageIndex - 1);
        }

        return null;
    }

    /// <summary>
    /// In skip mode only the background and BGM are applied, with the skip flag passed on; objects,
    /// characters, sound effects and the object-type event are left out.
    /// </summary>
    private void SetCurIndexPage(ScriptData _curScriptData, bool _isSkipData)
    {
        if (!_isSkipData)
        {
            bool isSetChar = objectMng.SetObject(_curScriptData);
            if (string.IsNullOrEmpty(_curScriptData.CharacterType))
            {
                isSetChar = false;
            }
            characterMng.SetCharacterVisible(isSetChar);

            // Substring test on the comma-separated object type list.
            bool isForceLookBoy = _curScriptData.CurStoryObjType.Contains("ForceChangeLookBoy");

            if (isSetChar)
            {
                characterMng.SetCharacter(
                    _curScriptData.CharacterType, 
                    m_CurScriptData.ShowEffectType,
                    m_CurScriptData.EmotionType, 
                    m_CurScriptData.LookType,
                    m_CurScriptData.PoseType, 
                    m_CurScriptData.DefaultAcc,
                    isForceLookBoy);
            }
            
            soundMng.SetFX(_curScriptData.FxSoundType);

            EventManager.EVENT_CHANGE_OBJTYPE.Invoke(GetObjectTypeArr(_curScriptData.CurStoryObjType));
        }

        bgMng.SetStoryBG(_curScriptData.BGFileName, _isSkipData);
        soundMng.SetBGM(_curScriptData.BGMFileName, _isSkipData);
    }

    private string[] GetObjectTypeArr(string _objType)
    {
        return _objType.Split(SPLIT_CHAR);
    }

    /// <summary>
    /// Marks the current file finished, then points the resource data at the next file under
    /// Datas/ConnectingStoryData/ and restarts it from page 0.
    /// </summary>
    public void SaveConnectingStory(string _filePath)
    {
        StoryResourceData resourceData =  Singleton<GameBase>.Instance.dataManager.storyData.storyResourceData;
        Singleton<GameBase>.Instance.dataManager.storyData.SaveStoryEndState(resourceData.fileName);
        isAllStoryObjEnd = false;
        storyDataMng.SaveCurStoryPageIndex(0);
        string filePath = string.Format("Datas/ConnectingStoryData/{0}", _filePath);
        Singleton<GameBase>.Instance.dataManager.storyData.storyResourceData.fileName = _filePath;
        Debug.LogFormat("=========================================filePath : {0}    /   scriptType : {1}    /   storyKey : {2}", filePath, resourceData.scriptType, GetCurStoryInfo().StoryKey);
        Singleton<GameBase>.Instance.dataManager.storyData.SaveConnectingStory(filePath, resourceData.scriptType, GetCurStoryInfo().StoryKey);
        Singleton<GameBase>.Instance.dataManager.storyData.SetStoryResourceData(resourceData.scriptType, filePath, resourceData.storyInfoType, resourceData.storyInfo);
        storyDataMng.InitStorySceneInfo(IsShowStoryFirstPage());
        SetCurIndex();
    }

    /// <summary>
    /// _nextIndexForce counts only above 0; both 0 and -1 mean "advance one page from
    /// curPageIndex". On an end page the index does not move. The end object is created once, and
    /// later calls do nothing until SaveConnectingStory clears isAllStoryObjEnd.
    /// </summary>
    public void OnNextEpisodePageBtn(bool isSkipStory = false, int _nextIndexForce = -1)
    {
        int curIndex = 0;

        if (_nextIndexForce > 0)
        {
            curIndex = _nextIndexForce;
        }
        else
        {
            curIndex= storyDataMng.curPageIndex;
        }
        
        if (!isAllStoryObjEnd)
        {
            if (storyDataMng.IsEndStory(curIndex))
            {
                isAllStoryObjEnd = true;

                storyEndObjMng.CheckAndCreateLastObject();

                return;
            }

            if (_nextIndexForce > 0)
            {
                storyDataMng.curPageIndex = curIndex;
            }
            else
            { 
                storyDataMng.curPageIndex += 1;
            }
            SetCurIndex(isSkipStory);

            CheckSkipBtnUse();
        }
    }

    /// <summary>
    /// Runs when a story is finished: clears the page index, applies type-specific completion, then
    /// clears this story's connecting file, gold, tickets and like points before saving to the
    /// cloud. bool.Parse throws unless IsShowMidAD reads "True" or "False" in any letter case.
    /// </summary>
    public void InitForNexStory()
    {
        CommonDefine.eScriptType scriptType = Singleton<GameBase>.Instance.dataManager.storyData.storyResourceData.scriptType;
        storyDataMng.SaveCurStoryPageIndex(0);
        SetEndTimeMenuallyByType(scriptType, GetCurStoryInfo().StoryKey);
        Singleton<GameBase>.Instance.dataManager.storyData.ResetConnectingStory(scriptType, GetCurStoryInfo().StoryKey);
        Singleton<GameBase>.Instance.dataManager.storyData.ResetScriptGold(scriptType, GetCurStoryInfo().StoryKey);
        Singleton<GameBase>.Instance.dataManager.storyData.ResetScriptGotyaTicket(scriptType, GetCurStoryInfo().StoryKey);
        Singleton<GameBase>.Instance.dataManager.storyData.ResetStoryLikePoint(scriptType, GetCurStoryInfo().StoryKey);
        Singleton<GameBase>.Instance.dataManager.UIdata.isShowMidAD = bool.Parse(GetCurStoryInfo().IsShowMidAD);
        Singleton<GameBase>.Instance.dataManager.SaveCloud();
    }

    /// <summary>
    /// Drops a trailing "_gold" segment, so "a_b_gold" becomes "a_b"; other keys are left
    /// unchanged.
    /// </summary>
    private void ResetStoryKey()
    {
        string[] storyKeyArr = GetCurStoryInfo().StoryKey.Split('_');

        StringBuilder sb = new StringBuilder();

        if (storyKeyArr[storyKeyArr.Length-1].Equals("gold"))
        {
            for (int i = 0; i < storyKeyArr.Length - 1; i++)
            {
                if (i > 0)
                {
                    sb.Append("_");
                }
                sb.Append(storyKeyArr[i]);
            }
            GetCurStoryInfo().StoryKey = sb.ToString();
        }
    }

    public void DoUpdateStoryPoint()
    {
        UpdateStoryPoint();
    }

    /// <summary>
    /// Album types have no completion step, and types not listed here do nothing.
    /// </summary>
    private void SetEndTimeMenuallyByType(CommonDefine.eScriptType _scriptType, string _key)
    {
        switch (_scriptType)
        {
            case CommonDefine.eScriptType.Album_Nineteen:
            case CommonDefine.eScriptType.Album_Twenty:
                SetAlbumStory();
                break;
            case CommonDefine.eScriptType.Competition:
                SetEpisode(false);
                break;
            case CommonDefine.eScriptType.Episode:
                SetEpisode(true);
                break;
            case CommonDefine.eScriptType.NormalEnding:
            case CommonDefine.eScriptType.HappyEnding:
                SetEnding(_scriptType, _key);
                break;
            case CommonDefine.eScriptType.NormalDate_1:
            case CommonDefine.eScriptType.NormalDate_2:
                SetDate(_scriptType, _key, CommonDefine.eSpecialRewardType.NormalDate);
                break;    
            case CommonDefine.eScriptType.SpecialDate_1:
            case CommonDefine.eScriptType.SpecialDate_2:
                SetDate(_scriptType, _key, CommonDefine.eSpecialRewardType.SpecialDate);
                break;
            case CommonDefine.eScriptType.Ending:
                ResetCommonEndingStory();
                break;
            case CommonDefine.eScriptType.Prologue:
                ResetPrologueStory();
                break;
        }
    }

    private void ResetPrologueStory()
    {
        if (Singleton<GameBase>.Instance.dataManager.storyData.isCompletePrologue)
        {
            EventManager.EVENT_STORY_END_OBJECT_CLOSE.Invoke(CommonDefine.eScene.Scene_Record);
        }
        else
        {
            EventManager.EVENT_STORY_END_OBJECT_CLOSE.Invoke(CommonDefine.eScene.Scene_WaitRoom);
        }
		
		Singleton<GameBase>.Instance.dataManager.storyData.isCompletePrologue = true;
    }

    private void ResetCommonEndingStory()
    { 
        if (CheckIsEndStory())
        {
            Singleton<GameBase>.Instance.popupManager.OpenPopupForce(endingSelectPop, false);
        }
    }

    /// <summary>
    /// Moves on to the next episode number. Competition shares this step but does not count toward
    /// the Episode mission. int.Parse throws if the saved number is not numeric.
    /// </summary>
    private void SetEpisode(bool _isSaveMission)
    {
        int curEpiNum = int.Parse(Singleton<GameBase>.Instance.dataManager.storyData.GetCurEpisodeNum());
        Singleton<GameBase>.Instance.dataManager.storyData.ResetCurEpiIndex();
        Singleton<GameBase>.Instance.dataManager.storyData.SetCurEpisodeNum(curEpiNum + 1);

        if (_isSaveMission)
        {
            Singleton<GameBase>.Instance.dataManager.characterData.SaveSpecialRewardMissionCount(CommonDefine.eSpecialRewardType.Episode, 1);
        }
    }

    private void SetAlbumStory()
    {
    }

    /// <summary>
    /// endingBoy is cleared even when isShowEndingStoryForce skips the mission count and full
    /// reset.
    /// </summary>
    private void SetEnding(CommonDefine.eScriptType _scriptType, string _key)
    {
        Singleton<GameBase>.Instance.dataManager.storyData.endingBoy = CommonDefine.eCharacterType.Undefine;

        if (Singleton<GameBase>.Instance.dataManager.storyData.isShowEndingStoryForce)
        {
            return;
        }

        Singleton<GameBase>.Instance.dataManager.characterData.SaveSpecialRewardMissionCount(CommonDefine.eSpecialRewardType.Ending, 1);
        Singleton<GameBase>.Instance.dataManager.storyData.isShowEndingToast = true;
        Singleton<GameBase>.Instance.dataManager.storyData.isCompleteEnding = true;
        Singleton<GameBase>.Instance.dataManager.storyData.ResetEndingStoryType();
        Singleton<GameBase>.Instance.dataManager.storyData.ResetConnectingStoryFile(CommonDefine.eScriptType.Ending);
        Singleton<GameBase>.Instance.dataManager.storyData.ResetEpisodeData();
        Singleton<GameBase>.Instance.dataManager.storyData.ResetHappyEndingBoy();
        Singleton<GameBase>.Instance.dataManager.storyData.SetCompleteEpisode();
        InitAllStory();
    }

    /// <summary>
    /// After an ending, date and episode progress and all character attraction values return to
    /// their starting state.
    /// </summary>
    private void InitAllStory()
    {
        ResetDateStory();
        ResetEpisode();
        ResetBoyLikePoint();
    }

    private void ResetDateStory()
    {
        List<StoryInfo> dateStoryList = new List<StoryInfo>();
        dateStoryList = XmlParser.Read<StoryInfo>("Datas/DateEpisodeStoryInfo");

        for (int i = 0; i < dateStoryList.Count; i++)
        {
            CommonDefine.eScriptType scriptType = (CommonDefine.eScriptType)Enum.Parse(typeof(CommonDefine.eScriptType), dateStoryList[i].StoryType);

            Singleton<GameBase>.Instance.dataManager.storyData.SetStoryRewardItem(scriptType, dateStoryList[i].StoryKey, CommonDefine.eGoodsType.LikePoint, false);
            Singleton<GameBase>.Instance.dataManager.storyData.SetStoryIndex(0, dateStoryList[i].StoryType, dateStoryList[i].StoryNum, dateStoryList[i].StoryKey);
            Singleton<GameBase>.Instance.dataManager.storyData.ResetRewardStoryItem(scriptType, dateStoryList[i].StoryKey, CommonDefine.eGoodsType.LikePoint);
            // Rewards may also be stored under the key with "_gold" appended, so both keys are
            // cleared.
            string goldStoryKey = string.Format("{0}_{1}", dateStoryList[i].StoryKey, "gold");
            Singleton<GameBase>.Instance.dataManager.storyData.ResetRewardStoryItem(scriptType, goldStoryKey, CommonDefine.eGoodsType.LikePoint);
        }
    }

    private void ResetEpisode()
    {
        List<StoryInfo> epistoryList = new List<StoryInfo>();
        epistoryList = XmlParser.Read<StoryInfo>("Datas/EpisodeStoryInfo");

        for (int i = 0; i < epistoryList.Count; i++)
        {
            CommonDefine.eScriptType scriptType = (CommonDefine.eScriptType)Enum.Parse(typeof(CommonDefine.eScriptType), epistoryList[i].StoryType);
            Singleton<GameBase>.Instance.dataManager.storyData.SetStoryRewardItem(scriptType, epistoryList[i].StoryKey, CommonDefine.eGoodsType.LikePoint, false);
            Singleton<GameBase>.Instance.dataManager.storyData.SetStoryIndex(0, epistoryList[i].StoryType, epistoryList[i].StoryNum, epistoryList[i].StoryKey);
        }

        // Covers character type values 0 to 5.
        for (int k = 0; k < 6; k++)
        {
            Singleton<GameBase>.Instance.dataManager.characterData.SaveSpinOffOpenStory((CommonDefine.eCharacterType)k, 1);
        }
    }

    private void ResetBoyLikePoint()
    {
        for (int i = 0; i < 6; i++)
        {
            Singleton<GameBase>.Instance.dataManager.characterData.SaveCharacterAttractiveForce((CommonDefine.eCharacterType)i, 0f);
        }
    }

    /// <summary>
    /// The mission counts only while this file has no saved end state, which EndStory writes later,
    /// so replays do not count again.
    /// </summary>
    private void SetDate(CommonDefine.eScriptType _dateType, string _key, CommonDefine.eSpecialRewardType _rewardType)
    {
        Singleton<GameBase>.Instance.dataManager.characterData.selectDateBoy = Singleton<GameBase>.Instance.dataManager.storyData.curStoryBoy;
        if (!Singleton<GameBase>.Instance.dataManager.storyData.GetStoryEndState(Singleton<GameBase>.Instance.dataManager.storyData.storyResourceData.fileName))
        {
            Singleton<GameBase>.Instance.dataManager.characterData.SaveSpecialRewardMissionCount(_rewardType, 1);
        }
    }

    /// <summary>
    /// m_ConnectingStoryIndex starts at 1, so entry 0 of the connecting list is taken as the file
    /// already playing. Each non-final call loads the next entry and then increments the index.
    /// Example: with 3 entries, entries 1 and 2 are loaded, and the third call ends the story.
    /// </summary>
    public void EndStory(bool _isGoDefaultScene = true)
    {
        CommonDefine.eScriptType scriptType = Singleton<GameBase>.Instance.dataManager.storyData.storyResourceData.scriptType;
        if (CheckIsEndStory())
        {
            Singleton<GameBase>.Instance.dataManager.storyData.SaveStoryEndState(Singleton<GameBase>.Instance.dataManager.storyData.storyResourceData.fileName);
            if (_isGoDefaultScene)
            {
                Singleton<GameBase>.Instance.sceneManager.GoPrevScene();
            }
        }
        else
        {
            List<string> connectingFileList = Singleton<GameBase>.Instance.dataManager.storyData.GetConnectingStoryFilePathList(scriptType);
            SaveConnectingStory(connectingFileList[m_ConnectingStoryIndex++]);
        }
    }

    /// <summary>
    /// True when no connecting file remains at m_ConnectingStoryIndex; an empty or one-entry list
    /// ends at once.
    /// </summary>
    private bool CheckIsEndStory()
    {
        CommonDefine.eScriptType scriptType = Singleton<GameBase>.Instance.dataManager.storyData.storyResourceData.scriptType;
        List<string> connectingFileList = Singleton<GameBase>.Instance.dataManager.storyData.GetConnectingStoryFilePathList(scriptType);
        if (connectingFileList.Count > m_ConnectingStoryIndex)
        {
            return false;
        }

        return true;
    }

    /// <summary>
    /// Gold and ticket totals are strings. Convert.ToInt32 treats null as 0 and throws on
    /// non-numeric text, and only positive totals are applied.
    /// </summary>
    private void UpdateStoryPoint()
    {
        string gold = Singleton<GameBase>.Instance.dataManager.storyData.GetScriptGold(Singleton<GameBase>.Instance.dataManager.storyData.storyResourceData.scriptType, GetCurStoryInfo().StoryKey);
        if (Convert.ToInt32(gold) > 0)
        {
            Singleton<GameBase>.Instance.goodsManager.SetGoodsValue(CommonDefine.eGoodsType.Gold, gold);
        }

        string gotyaTicket = Singleton<GameBase>.Instance.dataManager.storyData.GetScriptGotyaTicket(Singleton<GameBase>.Instance.dataManager.storyData.storyResourceData.scriptType, GetCurStoryInfo().StoryKey);
        if (Convert.ToInt32(gotyaTicket) > 0)
        {
            Singleton<GameBase>.Instance.goodsManager.SetGoodsValue(CommonDefine.eGoodsType.GotyaTicket, gotyaTicket);
        }

        UpdateLikePointValue();
    }

    /// <summary>
    /// Adds each character's like points, then flags the like-point reward as taken.
    /// LikePointUpObject reads that flag to choose its 20 or 30 cap, and ResetDateStory and
    /// ResetEpisode clear it.
    /// </summary>
    private void UpdateLikePointValue()
    {
        CommonDefine.eScriptType scriptType = Singleton<GameBase>.Instance.dataManager.storyData.storyResourceData.scriptType;
        List<LikePointInfo> likePointList = Singleton<GameBase>.Instance.dataManager.storyData.GetStoryLikePointList(scriptType, GetCurStoryInfo().StoryKey);
        for (int i = 0; i < likePointList.Count; i++)
        {
            int likePoint = likePointList[i].likePoint;
            Singleton<GameBase>.Instance.dataManager.characterData.SaveCharacterAttractive(likePointList[i].characterType, likePointList[i].likePoint);
        }

        Singleton<GameBase>.Instance.dataManager.storyData.ResetBatchUseState();
        Singleton<GameBase>.Instance.dataManager.storyData.SetStoryRewardItem(Singleton<GameBase>.Instance.dataManager.storyData.storyResourceData.scriptType, Instance.storyDataMng.CurStoryInfo.StoryKey, CommonDefine.eGoodsType.LikePoint, true);
    }

    public string[] scriptLikePointBonusValue;

    /// <summary>
    /// The array is indexed by the enum's integer value, so it needs an entry for every script type
    /// passed in.
    /// </summary>
    public int GetCurScriptBatchLikePoint(CommonDefine.eScriptType _scriptType)
    {
        return Convert.ToInt32(scriptLikePointBonusValue[(int)_scriptType]);
    }

    private T GetStringToEnum<T>(string _enumString) where T : struct
    {
        return (T)System.Enum.Parse(typeof(T), _enumString);
    }

    public string[] GetSplitString(string _originString)
    {
        return _originString.Split(',');
    }
}
