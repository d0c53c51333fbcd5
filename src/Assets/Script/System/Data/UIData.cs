/*
 * Holds UI-side state that screens share and read back later. String constants name the keys
 * stored through Singleton<GameBase>.Instance.dataManager. Properties and small methods write
 * values there as text and parse them on the way back, falling back to a default when nothing is
 * saved. Private fields keep album, my room and wait place choices in memory only, exposed through
 * plain get/set properties. The reward pack keys are kept as one comma-joined string that is
 * appended to, rebuilt on removal and split on read.
 */
using UnityEngine;
using System.Collections.Generic;

public class UIData : MonoBehaviour
{
    //my room
    public const string MYROOM_DECO_INTERIOR = "MyroomDecoInterior";

    public const string MYROOM_SELECT_ITEM = "MyRoomSelectItem";

    public const string DECO_ITEM_HAVE_LIST = "DecoItemHaveList";
    public const string INTERIOR_HAVE_ITEM_LIST = "InteriorHaveItemList";

    //출석
    public const string SPECIAL_ATTEND_DAY_CHECK = "SpecialAttendDayCheck";

    //album
    public const string ISBUY_ALBUMSTORY_HEADER = "ISBuyAlbumStory_{0}_{1}_{2}";
    public const string NEXT_ALBUM_OPEN_INDEX = "NextAlbumOpenIndex";

    //sound
    public const string BGM_VOLUME = "BgmVolume"; 
    public const string SFX_VOLUME = "SfxVolume";

    public const string VIBRATE_STATE = "VibrateState";
    public const string DAILY_BONUS_GOTYA = "DailyBonusGotya";
    public const string BONUS_GOTYA_TIMER = "BonusGotyaTimer";

    public const string SPECIAL_ATTEND_REWARD_INDEX = "specialAttendIndex";
    public bool isOpenCloth = false;
    public const string BONUS_GOTYA_VALUE = "3";


    //새로운 앨범 첫 오픈(여러묶음 챕터를 오픈할 경우)
    //{0} = album index {1} = open chapter index;
    public const string ALBUM_OPEN_CHAPTER = "open_{0}_{1}";

    public bool isShowMidAD = false;

    #region BATTLE_ENTER_UI_DATA
    public AlbumSceneManager.eGroupType albumPageType = AlbumSceneManager.eGroupType.Undefine;
    /// <summary>
    /// Starts at -1, meaning not yet set, until albumInduceIndex is assigned. Like the other
    /// backing fields here, its property passes values through without any check.
    /// </summary>
    private int m_AlbumInduceIndex = -1;
    private CommonDefine.eCharacterType m_SelectRecordTapBoy = CommonDefine.eCharacterType.Undefine;
    #endregion


    /// <summary>
    /// REWARD_PACK_ITEM holds a single comma-joined string of keys that is maintained only by the
    /// reward pack methods below.
    /// </summary>
    public const string REWARD_PACK_ITEM = "rewardPack";
    public const string NEW_ALBUM_STORY = "newAlbumStory";
    public const string IS_DO_REVIEW = "isReview";
    #region ALBUM_PAGE_VIEW_DATA
    /// <summary>
    /// These album page values are never written to the data manager. They return to their initial
    /// values whenever a new component is created.
    /// </summary>
    private AlbumChapterInfo m_PrevAlbumInfo = null;
    private int m_PrevAlbumIndex = 0;
    private bool m_IsEndingStoryOpenForce = false;
    private float m_CurDecoScore = 0f;
    private float m_nextChapterOpenRate = 0f;
    #endregion


    //마이룸 강제오픈 탭 타입
    private WaitPlaceManager.eWaitPlaceType m_LastWaitRoomType = WaitPlaceManager.eWaitPlaceType.Undefine;
    private MyRoomContents.eOpenTapType m_openForceTapType = MyRoomContents.eOpenTapType.Undefine;
    private CommonDefine.eAlbumType m_CurAlbumType = CommonDefine.eAlbumType.Undefine;

    public int albumInduceIndex
    {
        get
        {
            return m_AlbumInduceIndex;
        }
        set
        {
            this.m_AlbumInduceIndex = value;
        }
    }

    public CommonDefine.eCharacterType selectRecordTapBoy
    {
        get
        {
            return m_SelectRecordTapBoy;
        }
        set
        {
            this.m_SelectRecordTapBoy = value;
        }
    }

    /// <summary>
    /// The string "GoGotyaPage" matches the name of this class's method below, and this component's
    /// gameObject is passed along with it.
    /// </summary>
    public void ShowMyRoomFirstAlert()
    {
        //마이룸 입장 알림 팝업
        Singleton<GameBase>.Instance.popupManager.CreateCommonPopup(gameObject, "GoGotyaPage", string.Empty, Localization.Get("TIP_ALERT"), Localization.Get("MY_ROOM_DESC_POP"), Localization.Get("GO_GOTYA"), Localization.Get("COMMON_CANCEL"), false, false);
    }

    public void GoGotyaPage()
    {
        Singleton<GameBase>.Instance.sceneManager.OnChangeScene(CommonDefine.eScene.Scene_Gotya, true);
    }

    /// <summary>
    /// Unlike the other keys, this flag goes through SaveLocalData and GetLocalData, so reading it
    /// with GetData would not see it.
    /// </summary>
    public void SaveNewAlbumStory(bool _isNewStory)
    {
        Singleton<GameBase>.Instance.dataManager.SaveLocalData(NEW_ALBUM_STORY, _isNewStory.ToString());        
    }

    public bool GetNewAlbumStory()
    {
        // When nothing is saved, the default "False" applies. bool.Parse throws a FormatException
        // if the stored text is anything other than true or false, ignoring case.
        return bool.Parse(Singleton<GameBase>.Instance.dataManager.GetLocalData(NEW_ALBUM_STORY, false.ToString()));
    }

    /// <summary>
    /// Appends one key to the stored list. For example, with "a" already stored, saving "b" gives
    /// "a,b".
    /// </summary>
    public void SaveRewardPackItem(string _key)
    {
        var data = Singleton<GameBase>.Instance.dataManager.GetData(REWARD_PACK_ITEM, string.Empty);
        // The first key is stored on its own, so the string never starts with a comma.
        if(!string.IsNullOrEmpty(data))
        {
            data = string.Format("{0},{1}", data, _key);
        }
        else
        {
            data = _key;
        }
        Singleton<GameBase>.Instance.dataManager.SaveCurData(REWARD_PACK_ITEM, data);
    }

    /// <summary>
    /// Removes a key by reading the list, dropping the key and then rebuilding the stored string
    /// entry by entry. Nothing is written when the key is absent.
    /// </summary>
    public void RemoveRewardPackItem(string _key)
    {
        var list = GetRewardPack();

        if (!list.Contains(_key))
            return;

        // List.Remove drops only the first match, so a key saved twice keeps its second copy.
        list.Remove(_key);
        // The value must be cleared first, because SaveRewardPackItem appends to whatever is
        // stored. For example, "a,b,c" minus "b" is cleared, then rebuilt as "a" and then "a,c".
        Singleton<GameBase>.Instance.dataManager.SaveCurData(REWARD_PACK_ITEM, string.Empty);
        for (int i = 0; i < list.Count; ++i)
        {
            SaveRewardPackItem(list[i]);
        }
    }

    public void RemoveRewardAllPackItem()
    {
        Singleton<GameBase>.Instance.dataManager.SaveCurData(REWARD_PACK_ITEM, string.Empty);
    }

    /// <summary>
    /// A missing or empty value returns an empty list rather than a list holding one empty string.
    /// </summary>
    public List<string> GetRewardPack()
    {
        var list = new List<string>();

        var data = Singleton<GameBase>.Instance.dataManager.GetData(REWARD_PACK_ITEM, string.Empty);

        if (string.IsNullOrEmpty(data))
            return list;

        // This reads the key a second time and splits it on commas. A key that itself contains a
        // comma therefore comes back as separate entries.
        var dataStr = Singleton<GameBase>.Instance.dataManager.GetData(REWARD_PACK_ITEM, string.Empty).Split(',');

        for (int i = 0; i < dataStr.Length; ++i)
        {
            list.Add(dataStr[i]);
        }

        return list;
    }

    public WaitPlaceManager.eWaitPlaceType lastWaitRoomType
    {
        get
        {
            // When no room type has been set, the getter reports OutSide instead of Undefine.
            if(m_LastWaitRoomType.Equals(WaitPlaceManager.eWaitPlaceType.Undefine))
            {
                return WaitPlaceManager.eWaitPlaceType.OutSide;
            }
            else 
            {
                return m_LastWaitRoomType;
            }
        }
        set
        {
            this.m_LastWaitRoomType = value;
        }
    }

    public void SaveDoingReview(bool _isShow)
    {
        Singleton<GameBase>.Instance.dataManager.SaveCurData(IS_DO_REVIEW, _isShow.ToString());
    }

    public bool GetIsDoingReview()
    {
        return bool.Parse(Singleton<GameBase>.Instance.dataManager.GetData(IS_DO_REVIEW, false.ToString()));
    }

    #region SAVED_DATA
    /// <summary>
    /// Both volumes are stored as text and read back as 1 when nothing is saved. A non-numeric
    /// stored string makes Convert.ToSingle throw.
    /// </summary>
    public float BgmVolume
    {
        get
        {
            string bgmVolume = Singleton<GameBase>.Instance.dataManager.GetData(BGM_VOLUME, "1");
            return System.Convert.ToSingle(bgmVolume);
        }
        set
        {
            Singleton<GameBase>.Instance.dataManager.SaveCurData(BGM_VOLUME, value.ToString());
        }
    }
    public float SfxVolume
    {
        get
        {
            string sfxVolume = Singleton<GameBase>.Instance.dataManager.GetData(SFX_VOLUME, "1");
            return System.Convert.ToSingle(sfxVolume);
        }
        set
        {
            Singleton<GameBase>.Instance.dataManager.SaveCurData(SFX_VOLUME, value.ToString());
        }
    }

    public void SaveBonusGotyaTime(string _date)
    {
        Singleton<GameBase>.Instance.dataManager.SaveCurData(BONUS_GOTYA_TIMER, _date);
    }

    public string GetLastBonusGotyaTime()
    {
        return Singleton<GameBase>.Instance.dataManager.GetData(BONUS_GOTYA_TIMER, string.Empty);
    }

    /// <summary>
    /// The default is 0 when nothing is saved. int.Parse throws if the stored text is not an
    /// integer.
    /// </summary>
    public int dailyBonusGotya
    {
        get
        {
            string bonusGotya = Singleton<GameBase>.Instance.dataManager.GetData(DAILY_BONUS_GOTYA, "0");
            return int.Parse(bonusGotya);
        }
        set
        {
            Singleton<GameBase>.Instance.dataManager.SaveCurData(DAILY_BONUS_GOTYA, value.ToString());
        }
    }

    /// <summary>
    /// Vibration counts as on until a value is saved.
    /// </summary>
    public bool vibrateState
    {
        get
        {
            string vibrate = Singleton<GameBase>.Instance.dataManager.GetData(VIBRATE_STATE, "true");
            return System.Convert.ToBoolean(vibrate);
        }
        set
        {
            Singleton<GameBase>.Instance.dataManager.SaveCurData(VIBRATE_STATE, value.ToString());
        }
    }

    #endregion

    public MyRoomContents.eOpenTapType openForceTapType
    {
        get
        {
            return m_openForceTapType;
        }
        set
        {
            this.m_openForceTapType = value;
        }
    }

    public CommonDefine.eAlbumType curAlbumType
    {
        get
        {
            return this.m_CurAlbumType;
        }

        set
        {
            this.m_CurAlbumType = value;
        }
    }

    public AlbumChapterInfo prevAlbumInfo
    {
        get
        {
            return this.m_PrevAlbumInfo;
        }
        set
        {
            this.m_PrevAlbumInfo = value;
        }
    }

    public int prevAlbumIndex
    {
        get
        {
            return this.m_PrevAlbumIndex;
        }
        set
        {
            this.m_PrevAlbumIndex = value;
        }
    }

    public bool isEndingStoryOpenForce
    {
        get
        {
            return this.m_IsEndingStoryOpenForce;
        }
        set
        {
            this.m_IsEndingStoryOpenForce = value;
        }
    }

    public float curDecoScore
    {
        get
        {
            return this.m_CurDecoScore;
        }
        set
        {
            this.m_CurDecoScore = value;
        }
    }

    public float nextChapterOpenRate
    {
        get
        {
            return this.m_nextChapterOpenRate;
        }
        set
        {
            this.m_nextChapterOpenRate = value;
        }
    }

    #region 출석



    public int GetSpecialAttendanceRewardCount()
    {
        int noAttendCount = -1;
        // A value of -1 means the count has never been saved.
        return int.Parse(Singleton<GameBase>.Instance.dataManager.GetData(SPECIAL_ATTEND_DAY_CHECK, noAttendCount.ToString()));
    }

    public void SaveSpecialAttenanceRewardIndex(int _index)
    {
        Singleton<GameBase>.Instance.dataManager.SaveCurData(SPECIAL_ATTEND_REWARD_INDEX, _index.ToString());
    }

    public int GetSpecialAttendanceRewardIndex()
    {
        // The index is 0 when nothing has been saved.
        return int.Parse(Singleton<GameBase>.Instance.dataManager.GetData(SPECIAL_ATTEND_REWARD_INDEX, 0.ToString()));
    }

    /// <summary>
    /// Increments the stored count and returns the new value. With nothing saved, it reads -1, then
    /// stores and returns 0; the next call returns 1.
    /// </summary>
    public int SaveSpecialAttendancePlus()
    {
        int rewardCount = GetSpecialAttendanceRewardCount();
        Singleton<GameBase>.Instance.dataManager.SaveCurData(SPECIAL_ATTEND_DAY_CHECK, (rewardCount + 1).ToString());
        return rewardCount + 1;
    }

    #endregion


}
