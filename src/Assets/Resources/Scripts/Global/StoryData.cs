/*
 * Keeps the story progress for the game. The MonoBehaviour holds in-memory state for the story
 * being played: script type, info type, load path, current boy, back scene and resource data. It
 * also reads and writes persistent values through the data manager on GameBase, keyed by the
 * format strings declared below. Most values are stored as text and parsed back with bool.Parse,
 * int.Parse or Enum.Parse, so a stored value of the wrong shape makes the getter throw. Lists are
 * stored as comma-joined strings and split on read. Like points build up in boyLikePointDic and
 * carry over into later saves until ResetStoryLikePoint clears it.
 */
using System;
using System.Collections.Generic;
using System.Text;
using UnityEngine;

public class StoryData : MonoBehaviour
{
    /// <summary>
    /// Storage keys. Keys with {0}, {1} or {2} placeholders are filled by string.Format, and enum
    /// arguments format as their names. For example, CUR_SCRIPT_GOLD with Episode and "3" becomes
    /// "CurScriptGold_Episode_3".
    /// </summary>
    public const string CUR_EPISODE_STORY_NUM_HEADER = "EpisodeCurStoryNum";
    public const string LAST_EPISODE_SELECTION_INDEX_HEADER = "LastEpisodeSelectionIndex_{0}";
    public const string STORY_INDEX_HEADER = "StoryIndex_{0}_{1}_{2}";
    public const string STORY_BGMFILE = "Episode_BGMFile_{0}_{1}";
    public const string STORY_BGFILE = "Episode_BGFile_{0}_{1}";
    public const string SELECTION_AD_COUNT = "SelectionAdCount_{0}";
    public const string CURSTORYTYPEANDINDEX = "CurStoryType";
    public const string ISBUYSELECTIONHINT = "BuySelectionHint_";
    public const string ISBUYSELECTIONGOLD = "BuySelectionGold";
    public const string ISOPEN_MINISTORY_HEADER = "IsOpenMiniStory_{0}";
    public const string CONNECTING_STORY = "connectStory_{0}_{1}";
    public const string IS_BUY_GOLD_SELECTION = "IsBuyGoldSelection_{0}_{1}";
    public const string GET_STORY_GOLD = "GetStoryGold";
    public const string CUR_SCRIPT_GOLD = "CurScriptGold_{0}_{1}";
    public const string CUR_SCRIPT_ALBUM_KEY = "CurScriptAlbum_{0}_{1}";
    public const string CUR_SCRIPT_GOTYA_TICKET = "CurScriptGotyaTicket_{0}_{1}";
    public const string GET_STORY_LIKE_POINT = "GetStoryLikePoint_{0}_{1}";
    public const string GET_STORY_LIKE_POINT_BOY = "GetStoryLikePointBoy_{0}_{1}";
    public const string GET_STORY_LIKE_POINT_SCRIPT = "GetStoryLikeScript{0}_{1}";
    public const string CONNECTING_ENDING_STORY_PATH = "ConnectingEndStory_{0}";
    public const string ENDING_STORY_TYPE = "EndingStoryType";
    public const string HAPPY_ENDING_BOY_ARR = "HappyEndingBoyArr";
    public const string RECORD_MINICUT_ARR = "RecordMinicutArr";
    public const string IS_COMPLETE_EPISODE = "IsCompleteEpisode";
    public const string IS_COMPLETE_PROLOGUE = "isCompletePrologue";
    public const string IS_COMPLETE_ENDING = "isCompleteEnding";
    public const string IS_GET_STORY_REWARD = "Reward_{0}_{1}_{2}";
    public const string IS_ALREADY_SHOW_STORY = "alreadyShow_{0}";
    public const string IS_COMPLETE_ALL_EPISODE = "completeEpi";
    public const string SELECT_ENDING_BOY = "SelectEndingBoy";
    public const string OPEN_ILLUST = "OpenIllust_{0}_{1}";
    /// <summary>
    /// Private key behind closeAlbumStoryCount.
    /// </summary>
    private const string CLOSE_ALBUM_COUNT = "closeAlbum";
    /// <summary>
    /// Backing flag for isShowEndingToast. It is only reported while isShowEndingStoryForce is
    /// false.
    /// </summary>
    private bool m_isShowEndingToast = false;
    private bool m_isShowEndingStoryForce = false;
    private CommonDefine.eScene m_BackScene;
    private CommonDefine.eStoryInfoType m_CurStoryInfoType;
    private string m_LoadFileName;
    private string m_CurKeyStoryInfo;
    private CommonDefine.eScriptType m_ScriptType = CommonDefine.eScriptType.Undefine;
    /// <summary>
    /// Starts true, and ResetBatchUseState puts it back to true.
    /// </summary>
    private bool m_IsUseBatchLikePoint = true;
    private CommonDefine.eCharacterType m_CurStoryBoy = CommonDefine.eCharacterType.Undefine;
    /// <summary>
    /// Running like-point total per boy. SaveStoryLikePoint adds to it and then rewrites the whole
    /// dictionary to storage. Only ResetStoryLikePoint empties it.
    /// </summary>
    public Dictionary<CommonDefine.eCharacterType, int> boyLikePointDic = new Dictionary<CommonDefine.eCharacterType, int>();
    private StoryResourceData m_StoryResourceData = new StoryResourceData();

    public CommonDefine.eCharacterType curStoryBoy { get { return m_CurStoryBoy; } }

    /********************************************************
     *          스토리 리로드 횟수 저장 : 배치운영팀만 해당           *
     *******************************************************/
    public int closeAlbumStoryCount
    {
        // Reads with "40" as the default value. int.Parse throws if the stored text is not an
        // integer.
        get { return int.Parse(Singleton<GameBase>.Instance.dataManager.GetData(CLOSE_ALBUM_COUNT, "40")); }
        set { Singleton<GameBase>.Instance.dataManager.SaveCurData(CLOSE_ALBUM_COUNT, value.ToString()); }
    }

    public bool isUseBatchLikePoint { get { return m_IsUseBatchLikePoint; } set { m_IsUseBatchLikePoint = value; } }

    /********************************************************
     *              선택한 엔딩의 남자 타입 저장              *
     *******************************************************/
    public CommonDefine.eCharacterType endingBoy
    {
        get
        {
            // The boy is stored as its enum name, with "Undefine" as the default. Enum.Parse
            // throws if the stored name is not a member of eCharacterType.
            return (CommonDefine.eCharacterType)Enum.Parse(typeof(CommonDefine.eCharacterType), Singleton<GameBase>.Instance.dataManager.GetData(SELECT_ENDING_BOY, "Undefine"));
        }
        set
        {
            Singleton<GameBase>.Instance.dataManager.SaveCurData(SELECT_ENDING_BOY, value.ToString());
        }
    }

    public void ResetBatchUseState()
    {
        // Restores the initial value of the batch like-point flag.
        isUseBatchLikePoint = true;
    }

    /********************************************************
     *        현재 Story Type (prologue, episode, ending)       *
     *******************************************************/
    public CommonDefine.eScriptType curStoryType
    {
        get
        {
            return m_ScriptType;
        }
        set { m_ScriptType = value; }
    }

    public bool isCompletePrologue
    {
        get
        {
            // The setter writes bool.ToString ("True"/"False"), which bool.Parse reads back in any
            // letter case. Any other stored text throws FormatException.
            string data = Singleton<GameBase>.Instance.dataManager.GetData(IS_COMPLETE_PROLOGUE, "false");
            return bool.Parse(data);
        }
        set { Singleton<GameBase>.Instance.dataManager.SaveCurData(IS_COMPLETE_PROLOGUE, value.ToString()); }
    }

    public bool isCompleteEnding
    {
        get
        {
            // Same round trip as isCompletePrologue, defaulting to "false".
            string data = Singleton<GameBase>.Instance.dataManager.GetData(IS_COMPLETE_ENDING, "false");
            return bool.Parse(data);
        }
        set { Singleton<GameBase>.Instance.dataManager.SaveCurData(IS_COMPLETE_ENDING, value.ToString()); }
    }

    /********************************************************
     *          Episode 미니컷 스토리 / 디테일 정보 스토리      *
     *   - 미니컷 스토리일때 화면 하단에 엔딩을 알려줌           *
     *******************************************************/
    public bool isShowEndingToast
    {
        get
        {
            // The force flag takes precedence: while it is true, the toast reads false whatever
            // m_isShowEndingToast holds.
            if (isShowEndingStoryForce)
                return false;
            else
                return m_isShowEndingToast;
        }
        set { m_isShowEndingToast = value; }
    }

    /********************************************************
     *          Episode SubCompleted UI 강제 출력            *
     *   - 미니컷 스토리일때 | 디테일 정보 스토리 일때 강제출력    *
     *   - isShowEndingToast 하단에 enable조건으로 사용         *
     *******************************************************/
    public bool isShowEndingStoryForce
    {
        get { return m_isShowEndingStoryForce; }
        set { m_isShowEndingStoryForce = value; }
    }

    /********************************************************
     *        Episode 도중 다른씬으로 이동시 돌아갈 씬 타입 설정     *
     * - StorySceneManager 에서 처리하지 않은 Back 을 처리하기위해  *
     *******************************************************/
    public CommonDefine.eScene backScene { get { return m_BackScene; } set { m_BackScene = value; } }

    /********************************************************
     *    스토리 로드 타입 저장 => (미니컷, 디테일 정보, 스토리)    *
     *******************************************************/
    public CommonDefine.eStoryInfoType curStoryInfoType { get { return m_CurStoryInfoType; } set { m_CurStoryInfoType = value; } }
    /********************************************************
     *                     로드할 파일 경로                  *
     *******************************************************/
    public string loadFileName { get { return m_LoadFileName; } set { m_LoadFileName = value; } }

    /// <summary>
    /// Joins the paths with commas and no trailing separator, so ["a","b"] becomes "a,b".
    /// GetConnectingStoryFilePathList splits on ',', so a path containing a comma would come back
    /// as two entries.
    /// </summary>
    public void SaveConnectingStory(List<string> _filePathList, CommonDefine.eScriptType _scriptType, string _scriptKey)
    {
        StringBuilder fileSB = new StringBuilder();
        for (int i = 0; i < _filePathList.Count; i++)
        {
            fileSB.Append(_filePathList[i]);
            if (i != _filePathList.Count - 1)
                fileSB.Append(',');
        }

        // CONNECTING_ENDING_STORY_PATH has only a {0} slot, so the second argument has no effect.
        // For Ending the key is "ConnectingEndStory_Ending", the same key the reader and
        // ResetConnectingStoryFile build from the script type alone.
        string header = string.Format(CONNECTING_ENDING_STORY_PATH, _scriptType, _scriptType);

        Singleton<GameBase>.Instance.dataManager.SaveCurData(header, fileSB.ToString());
    }

    public void SaveStoryEndState(string _filePath)
    {
        // Marks the file path as already shown under "alreadyShow_<path>". Once set, nothing in
        // this class sets it back to false.
        Singleton<GameBase>.Instance.dataManager.SaveCurData(string.Format(IS_ALREADY_SHOW_STORY, _filePath), "true");
    }

    public bool GetStoryEndState(string _filePath)
    {
        // Returns false for a path that was never saved.
        string data = Singleton<GameBase>.Instance.dataManager.GetData(string.Format(IS_ALREADY_SHOW_STORY, _filePath), "false");
        return bool.Parse(data);
    }

    public void SaveOpenIllust(CommonDefine.eScriptType _scriptType, string _scriptKey)
    {
        // Writes "True" under a key made from the script type and script key. IsOpenIllust reads
        // it with "False" as the default.
        Singleton<GameBase>.Instance.dataManager.SaveCurData(string.Format(OPEN_ILLUST, _scriptType, _scriptKey), true.ToString());
    }

    public bool IsOpenIllust(CommonDefine.eScriptType _scriptType, string _scriptKey)
    {
        return bool.Parse(Singleton<GameBase>.Instance.dataManager.GetData(string.Format(OPEN_ILLUST, _scriptType, _scriptKey), false.ToString()));
    }

    public void AddHappyEndingBoy(CommonDefine.eCharacterType _boyType)
    {
        // The happy-ending boys are kept as one comma-separated string of enum names.
        string boyData = Singleton<GameBase>.Instance.dataManager.GetData(HAPPY_ENDING_BOY_ARR, string.Empty);

        // The first entry is written bare, so the string never starts with a comma. Later entries
        // are appended without a duplicate check, so the same boy can appear twice.
        if (string.IsNullOrEmpty(boyData))
        {
            Singleton<GameBase>.Instance.dataManager.SaveCurData(HAPPY_ENDING_BOY_ARR, _boyType.ToString());
        }
        else
        {
            Singleton<GameBase>.Instance.dataManager.SaveCurData(HAPPY_ENDING_BOY_ARR, string.Format("{0},{1}", boyData, _boyType));
        }
    }

    public void SetCompleteEpisode()
    {
        // This flag is only ever written as "true" here. Nothing in this class clears it.
        Singleton<GameBase>.Instance.dataManager.SaveCurData(IS_COMPLETE_EPISODE, "true");
    }

    /// <summary>
    /// 인연쌓기를 완료했는지 확인
    /// </summary>
    public bool IsCompleteEpisode()
    {
        // Convert.ToBoolean on a string parses it like bool.Parse, with "false" as the default.
        string data = Singleton<GameBase>.Instance.dataManager.GetData(IS_COMPLETE_EPISODE, "false");
        return Convert.ToBoolean(data);
    }

    public void AddRecordMinicutIndex(string _index)
    {
        // The reader returns null when nothing is recorded, hence the null check before Contains.
        // An index already in the list is skipped, so this method never adds a duplicate.
        if (GetRecordMinicutIndexList() != null && GetRecordMinicutIndexList().Contains(_index.ToString()))
            return;

        // Read again to get the raw comma string to append to.
        string minicutIndex = Singleton<GameBase>.Instance.dataManager.GetData(RECORD_MINICUT_ARR, string.Empty);

        if (string.IsNullOrEmpty(minicutIndex))
            Singleton<GameBase>.Instance.dataManager.SaveCurData(RECORD_MINICUT_ARR, _index);
        else
            Singleton<GameBase>.Instance.dataManager.SaveCurData(RECORD_MINICUT_ARR, string.Format("{0},{1}", minicutIndex, _index));
    }

    /// <summary>
    /// Returns null, not an empty list, when nothing is recorded. Otherwise it returns each
    /// comma-separated piece in stored order.
    /// </summary>
    public List<string> GetRecordMinicutIndexList()
    {
        string recordMinicutArr = Singleton<GameBase>.Instance.dataManager.GetData(RECORD_MINICUT_ARR, string.Empty);

        if (string.IsNullOrEmpty(recordMinicutArr))
            return null;

        List<string> recordMinicutList = new List<string>();
        string[] recordMinicutSplits = recordMinicutArr.Split(',');

        // Both branches add every piece. A single stored "5" yields ["5"], and "5,7" yields
        // ["5","7"].
        if (recordMinicutSplits.Length > 1)
        {
            for (int i = 0; i < recordMinicutSplits.Length; i++)
            {
                recordMinicutList.Add(recordMinicutSplits[i]);
            }
        }
        else
            recordMinicutList.Add(recordMinicutSplits[0]);

        return recordMinicutList;
    }

    public void ResetHappyEndingBoy()
    {
        // Storing an empty string makes GetHappyEndingBoyList return null afterwards.
        Singleton<GameBase>.Instance.dataManager.SaveCurData(HAPPY_ENDING_BOY_ARR, string.Empty);
    }

    public List<CommonDefine.eCharacterType> GetHappyEndingBoyList()
    {
        string serializedEndingBoyArr = Singleton<GameBase>.Instance.dataManager.GetData(HAPPY_ENDING_BOY_ARR, string.Empty);
        // Returns null when no boy is stored. Callers must check for null before iterating.
        if (string.IsNullOrEmpty(serializedEndingBoyArr))
            return null;

        string[] strEndingBoys = serializedEndingBoyArr.Split(',');
        List<CommonDefine.eCharacterType> endingBoyList = new List<CommonDefine.eCharacterType>();
        for (int i = 0; i < strEndingBoys.Length; i++)
        {
            // Each piece must be an exact eCharacterType name. Otherwise Enum.Parse throws, and no
            // partial list is returned.
            CommonDefine.eCharacterType endingBoy = (CommonDefine.eCharacterType)Enum.Parse(typeof(CommonDefine.eCharacterType), strEndingBoys[i]);
            endingBoyList.Add(endingBoy);
        }

        return endingBoyList;
    }

    /********************************************************
     *                     스토리 배경 파일 정보                 *
     *******************************************************/
    public void SaveStoryBGData(CommonDefine.eScriptType _scriptType, string _storyKey, string _filePath)
    {
        // The key combines the script type and story key, e.g. "Episode_BGFile_Episode_3".
        string header = string.Format(STORY_BGFILE, _scriptType, _storyKey);
        Singleton<GameBase>.Instance.dataManager.SaveCurData(header, _filePath);
    }

    public string GetStoryBGData(CommonDefine.eScriptType _scriptType, string _storyKey)
    {
        string header = string.Format(STORY_BGFILE, _scriptType, _storyKey);
        // Returns "bg_1" as the default background when none has been saved for this story.
        return Singleton<GameBase>.Instance.dataManager.GetData(header, "bg_1");
    }

    /********************************************************
     *                    스토리 배경 BGM 파일 정보               *
     *******************************************************/
    public void SaveStoryBGMData(CommonDefine.eScriptType _scriptType, string _storyKey, string _filePath)
    {
        string header = string.Format(STORY_BGMFILE, _scriptType, _storyKey);
        Singleton<GameBase>.Instance.dataManager.SaveCurData(header, _filePath);
    }

    public string GetStoryBGMData(CommonDefine.eScriptType _scriptType, string _storyKey)
    {
        string header = string.Format(STORY_BGMFILE, _scriptType, _storyKey);
        // An empty string means no BGM has been saved for this story.
        return Singleton<GameBase>.Instance.dataManager.GetData(header, string.Empty);
    }

    public List<string> GetConnectingStoryFilePathList(CommonDefine.eScriptType _scriptType)
    {
        // Unlike the happy-ending and minicut readers, this one returns an empty list rather than
        // null when nothing is saved.
        List<string> filePathList = new List<string>();

        string header = string.Format(CONNECTING_ENDING_STORY_PATH, _scriptType);
        string pathData = Singleton<GameBase>.Instance.dataManager.GetData(header, string.Empty);

        if (string.IsNullOrEmpty(pathData))
            return filePathList;

        string[] strSplits = pathData.Split(',');

        for (int i = 0; i < strSplits.Length; i++)
        {
            filePathList.Add(strSplits[i]);
        }

        return filePathList;
    }

    public void ResetConnectingStoryFile(CommonDefine.eScriptType _scriptType)
    {
        string header = string.Format(CONNECTING_ENDING_STORY_PATH, _scriptType);
        // After this reset, GetConnectingStoryFilePathList returns an empty list for the type.
        Singleton<GameBase>.Instance.dataManager.SaveCurData(header, string.Empty);
    }

    public void SaveEndingStoryType(CommonDefine.eEndingType _endingType)
    {
        Singleton<GameBase>.Instance.dataManager.SaveCurData(ENDING_STORY_TYPE, _endingType.ToString());
    }

    public CommonDefine.eEndingType GetEndingStoryType()
    {
        // An empty or missing value maps to Undefine. Anything else must be an eEndingType name,
        // or Enum.Parse throws.
        string result = Singleton<GameBase>.Instance.dataManager.GetData(ENDING_STORY_TYPE, string.Empty);
        if (string.IsNullOrEmpty(result))
            return CommonDefine.eEndingType.Undefine;
        return (CommonDefine.eEndingType)Enum.Parse(typeof(CommonDefine.eEndingType), result);
    }

    public void ResetEndingStoryType()
    {
        // Writes the name "Undefine" rather than an empty string. GetEndingStoryType yields
        // Undefine either way.
        SaveEndingStoryType(CommonDefine.eEndingType.Undefine);
    }

    /********************************************************
     *             Episode 파일 이름 : EpisodeCurStoryNum      *
     *      Episode 스토리 번호 저장 데이터 : 스토리 번호 저장용   *
     *    - FROM EpisodeStoryInfo.xml / EpisodeDetailText.xml *
     *******************************************************/
    public string GetCurEpisodeNum()
    {
        // Returned as text with "0" as the default. Callers int.Parse it and use it as an index
        // into the EpisodeStoryInfo list.
        return Singleton<GameBase>.Instance.dataManager.GetData(CUR_EPISODE_STORY_NUM_HEADER, "0");
    }

    public void SetCurEpisodeNum(int _index)
    {
        Singleton<GameBase>.Instance.dataManager.SaveCurData(CUR_EPISODE_STORY_NUM_HEADER, _index.ToString());
    }

    /********************************************************
     *                    Story Index 저장 데이터            *
     *   CommonDefine.eStoryInfoType/CommonDefine.eScriptType  *
     *               + 스토리 번호 키 저장                    *
     *                  /호환 스토리사용                       *
     *******************************************************/
    public void SetStoryIndex(int _index, string _storyType, string _storyNum, string _storyKey)
    {
        // Three-part key: ("Episode", "1", "ep01") becomes "StoryIndex_Episode_1_ep01". The index
        // is stored as decimal text.
        string header = string.Format(STORY_INDEX_HEADER, _storyType, _storyNum, _storyKey);
        Singleton<GameBase>.Instance.dataManager.SaveCurData(header, _index.ToString());
    }

    /********************************************************
     *                    Story Index 데이터 가져옴           *
     *   CommonDefine.eStoryInfoType/CommonDefine.eScriptType  *
     *               + 스토리 번호 키 저장                    *
     *                  /호환 스토리사용                       *
     *******************************************************/
    public string GetStoryIndex(string _storyType, string _storyNum, string _storyKey)
    {
        string header = string.Format(STORY_INDEX_HEADER, _storyType, _storyNum, _storyKey);
        // A story with no saved index reads as "0".
        return Singleton<GameBase>.Instance.dataManager.GetData(header, "0");
    }

    /********************************************************
     *                  Episode 데이터 리셋                   *
     *******************************************************/
    public void ResetCurEpiIndex()
    {
        List<StoryInfo> storyInfoList = new List<StoryInfo>();

        // The episode list is re-read from the XML on every call.
        storyInfoList = XmlParser.Read<StoryInfo>("Datas/EpisodeStoryInfo", false, false, false);

        // The saved episode number must lie within the list, or the indexing below throws
        // ArgumentOutOfRangeException.
        int curIndex = int.Parse(GetCurEpisodeNum());

        // Only the current episode's saved story index is reset to 0. Other episodes keep theirs.
        SetStoryIndex(0, CommonDefine.eScriptType.Episode.ToString(), storyInfoList[curIndex].StoryNum, storyInfoList[curIndex].StoryKey);
    }

    public void ResetEpisodeData()
    {
        // Only the current episode number goes back to 0. Saved story indices are left unchanged.
        SetCurEpisodeNum(0);
    }

    /********************************************************
     *                    StoryReward 데이터 저장             *
     *******************************************************/
    public string GetStoryGold()
    {
        // Gold is kept as text, defaulting to "0". Nothing here checks that it is numeric.
        return Singleton<GameBase>.Instance.dataManager.GetData(GET_STORY_GOLD, "0");
    }

    public void SaveStoryGold(string _gold)
    {
        Singleton<GameBase>.Instance.dataManager.SaveCurData(GET_STORY_GOLD, _gold);
    }

    public void ResetStoryGold()
    {
        Singleton<GameBase>.Instance.dataManager.SaveCurData(GET_STORY_GOLD, "0");
    }

    public void SetStoryBoy(CommonDefine.eCharacterType _dateBoyType)
    {
        // Kept in memory only. GetStoryLikePointList uses it in place of a stored boy named
        // Undefine.
        m_CurStoryBoy = _dateBoyType;
    }

    public void SetStoryRewardItem(CommonDefine.eScriptType _scriptType, string _key, CommonDefine.eGoodsType _goodsType, bool _isGetItem = false)
    {
        // The goods type is part of the key, so each reward kind is tracked separately per script
        // type and key.
        string header = string.Format(IS_GET_STORY_REWARD, _scriptType, _key, _goodsType);
        // _isGetItem defaults to false, so a call without it records the reward as not yet
        // received.
        Singleton<GameBase>.Instance.dataManager.SaveCurData(header, _isGetItem.ToString());
    }

    public bool IsAlreadyGetRewardItem(CommonDefine.eScriptType _scriptType, string _key, CommonDefine.eGoodsType _goodsType)
    {
        string header = string.Format(IS_GET_STORY_REWARD, _scriptType, _key, _goodsType);
        string output = Singleton<GameBase>.Instance.dataManager.GetData(header, "false");

        // bool.Parse reads the "True"/"False" text written by SetStoryRewardItem. A reward that
        // was never recorded reads as false.
        return bool.Parse(output);
    }

    public void ResetRewardStoryItem(CommonDefine.eScriptType _scriptType, string _key, CommonDefine.eGoodsType _goodsType)
    {
        string header = string.Format(IS_GET_STORY_REWARD, _scriptType, _key, _goodsType);
        Singleton<GameBase>.Instance.dataManager.SaveCurData(header, "false");
    }

    /********************************************************
     *                      스크립트별 데이터 저장              *
     *******************************************************/

    public string GetScriptGold(CommonDefine.eScriptType _scriptType, string _key)
    {
        // Per-script gold is kept as text under a key made from the script type and key,
        // defaulting to "0".
        return Singleton<GameBase>.Instance.dataManager.GetData(string.Format(CUR_SCRIPT_GOLD, _scriptType, _key), "0");
    }

    public void SaveScriptGold(CommonDefine.eScriptType _scriptType, string _key, string _gold)
    {
        Singleton<GameBase>.Instance.dataManager.SaveCurData(string.Format(CUR_SCRIPT_GOLD, _scriptType, _key), _gold);
    }

    public void ResetScriptGold(CommonDefine.eScriptType _scriptType, string _key)
    {
        Singleton<GameBase>.Instance.dataManager.SaveCurData(string.Format(CUR_SCRIPT_GOLD, _scriptType, _key), "0");
    }

    public string GetScriptGotyaTicket(CommonDefine.eScriptType _scriptType, string _key)
    {
        return Singleton<GameBase>.Instance.dataManager.GetData(string.Format(CUR_SCRIPT_GOTYA_TICKET, _scriptType, _key), "0");
    }

    public string GetScriptAlbumKey(CommonDefine.eScriptType _scriptType, string _key)
    {
        // Reads with "0" as the default when no album key is saved for the script.
        return Singleton<GameBase>.Instance.dataManager.GetData(string.Format(CUR_SCRIPT_ALBUM_KEY, _scriptType, _key), "0");
    }

    public void SaveScriptAlbumKey(CommonDefine.eScriptType _scriptType, string _key)
    {
        Singleton<GameBase>.Instance.dataManager.SaveCurData(string.Format(CUR_SCRIPT_ALBUM_KEY, _scriptType, _key), "0");
    }

    public void SaveScriptGotyaTicket(CommonDefine.eScriptType _scriptType, string _key, string _value)
    {
        // Logs the ticket value, script type and key before saving.
        Debug.LogFormat("=============saveScriptGotyaTicket : {0}\t/\t _scriptType  : {1}\t/\tkey :{2}", _value, _scriptType, _key);
        Singleton<GameBase>.Instance.dataManager.SaveCurData(string.Format(CUR_SCRIPT_GOTYA_TICKET, _scriptType, _key), _value);
    }

    public void ResetScriptGotyaTicket(CommonDefine.eScriptType _scriptType, string _key)
    {
        Singleton<GameBase>.Instance.dataManager.SaveCurData(string.Format(CUR_SCRIPT_GOTYA_TICKET, _scriptType, _key), "0");
    }

    public List<LikePointInfo> GetStoryLikePointList(CommonDefine.eScriptType _scriptType, string _key)
    {
        List<LikePointInfo> infoList = new List<LikePointInfo>();

        // Points and boys are two parallel comma lists, and entry i of one matches entry i of the
        // other. Missing data reads as "0" and "Undefine", one entry each.
        string likePointData = Singleton<GameBase>.Instance.dataManager.GetData(string.Format(GET_STORY_LIKE_POINT, _scriptType, _key), "0");
        string likePointBoyData = Singleton<GameBase>.Instance.dataManager.GetData(string.Format(GET_STORY_LIKE_POINT_BOY, _scriptType, _key), "Undefine");

        Debug.Log("==============likePointData : " + likePointData);
        Debug.Log("==============likePointBoyData : " + likePointBoyData);

        string[] splitLikePoint = likePointData.Split(',');
        string[] splitLikePointBoy = likePointBoyData.Split(',');

        // Worked example: points "3,0" with boys "A,B". If the LikePoint reward is not yet
        // received and the batch bonus is 2, this yields A:5 and B:2. If the reward was received,
        // it yields only A:3, because the 0 is skipped.
        for (int i = 0; i < splitLikePoint.Length; i++)
        {
            int iLikePoint = int.Parse(splitLikePoint[i]);

            // The batch bonus is added to every entry until the LikePoint reward for this script
            // and key is marked as received.
            if (!Singleton<GameBase>.Instance.dataManager.storyData.IsAlreadyGetRewardItem(_scriptType, _key, CommonDefine.eGoodsType.LikePoint))
            {
                // curScriptType parses m_StoryResourceData.storyInfo, so SetStoryResourceData must
                // have run first.
                iLikePoint += StorySceneManager.Instance.GetCurScriptBatchLikePoint(Singleton<GameBase>.Instance.dataManager.storyData.curScriptType());
            }

            splitLikePoint[i] = iLikePoint.ToString();

            // Entries whose final total is zero are left out of the result.
            if (splitLikePoint[i].Equals("0")) continue;

            LikePointInfo t_LikePointInfo = new LikePointInfo();

            t_LikePointInfo.characterType = (CommonDefine.eCharacterType)Enum.Parse(typeof(CommonDefine.eCharacterType), splitLikePointBoy[i]);
            // A stored boy of Undefine is replaced by the boy set through SetStoryBoy.
            t_LikePointInfo.characterType = !t_LikePointInfo.characterType.Equals(CommonDefine.eCharacterType.Undefine) ? t_LikePointInfo.characterType : Singleton<GameBase>.Instance.dataManager.storyData.curStoryBoy;

            t_LikePointInfo.likePoint = Convert.ToInt32(splitLikePoint[i]);

            infoList.Add(t_LikePointInfo);
        }

        return infoList;
    }

    /// <summary>
    /// 인게임 호감도는 비추적용임. ( 배치 운영팀의 의해 비동기위험요소 )
    /// </summary>
    public void SaveStoryLikePoint(CommonDefine.eCharacterType _boyType, string _likePoint, CommonDefine.eScriptType _scriptType, string _storyKey, bool _isPlusForce)
    {
        Debug.Log("========SaveStoryLikePointSaveStoryLikePointSaveStoryLikePointSaveStoryLikePoint    _boyType : " + _boyType);
        // Once the LikePoint reward is recorded, further points are ignored unless _isPlusForce is
        // true.
        if (Singleton<GameBase>.Instance.dataManager.storyData.IsAlreadyGetRewardItem(_scriptType, _storyKey, CommonDefine.eGoodsType.LikePoint) && !_isPlusForce) return;

        // Adds to the running total. Convert.ToInt32 throws if _likePoint is not an integer
        // string.
        if (boyLikePointDic.ContainsKey(_boyType))
            boyLikePointDic[_boyType] = boyLikePointDic[_boyType] + Convert.ToInt32(_likePoint);
        else
            boyLikePointDic.Add(_boyType, Convert.ToInt32(_likePoint));

        StringBuilder pointSB = new StringBuilder();
        StringBuilder boySB = new StringBuilder();
        StringBuilder scriptSB = new StringBuilder();

        // Builds the two lists in the dictionary's enumeration order, so index i pairs a point
        // with its boy. {A:3, B:5} becomes "3,5" and "A,B".
        int i = 0;
        foreach (KeyValuePair<CommonDefine.eCharacterType, int> entry in boyLikePointDic)
        {
            pointSB.Append(entry.Value);
            boySB.Append(entry.Key);
            if (i != boyLikePointDic.Count - 1)
            {
                pointSB.Append(',');
                boySB.Append(',');
            }
            i++;
        }

        Debug.Log("==============================point : " + pointSB.ToString());
        Debug.Log("==============================boySB : " + boySB.ToString());

        Debug.LogFormat("_scriptType : {0} _storyKey :{1} ", _scriptType, _storyKey);

        // The whole running dictionary is written under this script type and key, including totals
        // added while earlier keys were in use.
        Singleton<GameBase>.Instance.dataManager.SaveCurData(string.Format(GET_STORY_LIKE_POINT, _scriptType, _storyKey), pointSB.ToString());
        Singleton<GameBase>.Instance.dataManager.SaveCurData(string.Format(GET_STORY_LIKE_POINT_BOY, _scriptType, _storyKey), boySB.ToString());
        Singleton<GameBase>.Instance.dataManager.SaveCurData(string.Format(GET_STORY_LIKE_POINT_SCRIPT, _scriptType, _storyKey), _scriptType.ToString());
    }

    public void ResetStoryLikePoint(CommonDefine.eScriptType _scriptType, string _key)
    {
        // Resets to one-entry lists "0" and "Undefine". If the reward is not yet received,
        // GetStoryLikePointList can still return the batch bonus, credited to curStoryBoy.
        Singleton<GameBase>.Instance.dataManager.SaveCurData(string.Format(GET_STORY_LIKE_POINT, _scriptType, _key), "0");
        Singleton<GameBase>.Instance.dataManager.SaveCurData(string.Format(GET_STORY_LIKE_POINT_BOY, _scriptType, _key), "Undefine");
        Singleton<GameBase>.Instance.dataManager.SaveCurData(string.Format(GET_STORY_LIKE_POINT_SCRIPT, _scriptType, _key), "Undefine");
        // Clearing the totals lets the next SaveStoryLikePoint start from zero.
        boyLikePointDic.Clear();
    }

    public StoryResourceData storyResourceData { get { return m_StoryResourceData; } }

    public void SaveBuyGoldSelectionInfo(CommonDefine.eScriptType _scriptType, string _storyNum)
    {
        string header = string.Format(IS_BUY_GOLD_SELECTION, _scriptType, _storyNum);
        // The purchase flag is written as "true" per script type and story number.
        // IsBuyGoldSelectionInfo reads it with "false" as the default.
        Singleton<GameBase>.Instance.dataManager.SaveCurData(header, "true");
    }

    public bool IsBuyGoldSelectionInfo(CommonDefine.eScriptType _scriptType, string _storyNum)
    {
        string header = string.Format(IS_BUY_GOLD_SELECTION, _scriptType, _storyNum);
        string result = Singleton<GameBase>.Instance.dataManager.GetData(header, "false");
        return Convert.ToBoolean(result);
    }

    /********************************************************
     *                  스토리 리소스 정보 저장               *
     *******************************************************/
    public void SetStoryResourceData(CommonDefine.eScriptType _scriptType, string _filePath, CommonDefine.eStoryInfoType _storyInfoType, StoryInfo _storyInfo)
    {
        // Fills the one shared resource record that curScriptType and storyResourceData read.
        m_StoryResourceData.scriptType = _scriptType;
        m_StoryResourceData.loadFilePath = _filePath;

        // The file name is the last '/' segment: "Story/Episode/ep01" gives "ep01". A path without
        // '/' is used whole.
        string[] filePathSplits = _filePath.Split('/');
        m_StoryResourceData.fileName = filePathSplits[filePathSplits.Length - 1];

        m_StoryResourceData.storyInfoType = _storyInfoType;
        m_StoryResourceData.storyInfo = _storyInfo;
    }

    public CommonDefine.eScriptType curScriptType()
    {
        // Throws if storyInfo is unset or its StoryType is not an eScriptType name.
        return (CommonDefine.eScriptType)Enum.Parse(typeof(CommonDefine.eScriptType), m_StoryResourceData.storyInfo.StoryType);
    }

    /********************************************************
     *                     이전 스토리 이름 저장               *
     *******************************************************/
    public string curKeyStoryInfo { get { return m_CurKeyStoryInfo; } set { m_CurKeyStoryInfo = value; } }

    /********************************************************
     *                     다음 라인 스토리 정보 저장         *
     *******************************************************/
    public void SaveConnectingStory(string _filePath, CommonDefine.eScriptType _scriptType, string _storyKey)
    {
        // Key "connectStory_<type>_<key>" holds the path of the next story file.
        string header = string.Format(CONNECTING_STORY, _scriptType, _storyKey);
        Singleton<GameBase>.Instance.dataManager.SaveCurData(header, _filePath);
    }

    public string GetConnectingStory(CommonDefine.eScriptType _scriptType, string _storyKey)
    {
        string header = string.Format(CONNECTING_STORY, _scriptType, _storyKey);
        // Returns an empty string when no next story is saved.
        return Singleton<GameBase>.Instance.dataManager.GetData(header, string.Empty);
    }

    public void ResetConnectingStory(CommonDefine.eScriptType _scriptType, string _storyKey)
    {
        // Saving an empty path reads back the same as a key that was never saved.
        SaveConnectingStory(string.Empty, _scriptType, _storyKey);
    }
}
