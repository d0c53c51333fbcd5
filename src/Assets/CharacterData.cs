/*
 * Stores and reads the heroine's and boys' per-user state through DataManager: names, attraction,
 * mission and reward counts, spin-off stories and accessories, and boy and girl looks. Each value
 * is a string under a key built by filling a format string with enum names or numbers. Every write
 * goes through SaveData as an invariant-culture string, and the typed getters parse it back.
 * Static tables (the character info JSON and the girl look XML) load on first use and stay cached.
 * Look changes arrive mostly through EventManager events subscribed while the component is
 * enabled, and some handlers raise further events.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Globalization;
using CommonDefine;
using BecomeSDK;

// Boys' and the heroine's info, looks, attraction and mission state; a component of the DataManager object.
public class CharacterData : MonoBehaviour
{
	// data
	private const string CHARACTER_INFO_PATH = "JsonDatas/CharacterInfoData";
	private const string GIRL_SPECIAL_LOOK_ITEM_PATH = "JsonDatas/GirlSpecialLookItemData";
	/// <summary>
	/// Filled with an eGirlLookType name, e.g. NormalLook gives Datas/ItemData/GirlNormalLookData,
	/// so each look type has its own XML file.
	/// </summary>
	private const string GIRL_LOOK_DATA_PATH = "Datas/ItemData/Girl{0}Data";
	/// <summary>
	/// A key inside the character info JSON, not a save key; its value is the denominator of the
	/// attraction percent.
	/// </summary>
	private const string GIRL_MAX_ATTRACTIVE_VALUE = "GirlMaxAttractiveValue";
	/// <summary>
	/// Filled with the enum name, e.g. boy_3 gives Prefabs/Character/Boy/boy_3; the NPC path works
	/// the same way.
	/// </summary>
	private const string BOY_PREFAB_PATH = "Prefabs/Character/Boy/{0}";
	private const string NPC_PREFAB_PATH = "Prefabs/Character/NPC/{0}";
	private const string GIRL_PREFAB_PATH = "Prefabs/Character/Girl/girl";
	/// <summary>
	/// Filled with the enum's int, so boy_3 looks up the localization key BOY_NAME_2.
	/// </summary>
	private const string BOY_NAME_HEADER = "BOY_NAME_{0}";
	/// <summary>
	/// A fixed value handed out by GetBuyHintValue; this class does not use it otherwise.
	/// </summary>
	private const int BUY_HINT_VALUE = 2000;

	// save keys
	public const string GIRL_FAMILY_NAME = "GirlFirstlName";
	public const string GIRL_NAME = "GirlLastlName";
	/// <summary>
	/// Keys with {n} placeholders give one save entry per character or reward type, e.g.
	/// CharacterAttractive_boy_2.
	/// </summary>
	public const string CHARACTER_ATTRACTIVE = "CharacterAttractive_{0}";
	public const string GIRL_ATTRACTION_VALUE = "GirlAttractionValue";
	public const string MISSION_COUNT = "MissionCount_{0}";
	public const string SPECIAL_REWARD_GET_COUNT = "SpecialRewardGetCount_{0}";
	public const string DAILY_REWARD_STATE = "DailyRewardState_{0}";
	public const string SPINOFF_OPEN_STORY = "SpinOffOpenStory_{0}_{1}";
	public const string CUR_INVITE_BOY = "CurInviteBoyType";
	public const string COUPLE_LOOK_BOY = "CoupleLookBoy";
	public const string BOY_LOOK_TYPE = "LookType_{0}";
	public const string BOY_LOOK_INDEX = "LookDataIndex_{0}";
	public const string PREV_BOY_LOOK_TYPE = "PrevLookType_{0}";
	public const string PREV_BOY_LOOK_INDEX = "PrevLookDataIndex_{0}";
	/// <summary>
	/// One flag per boy, look type and index, e.g. HaveBoyLook_boy_1_SpecialLook_2; special-look
	/// ownership reuses this key with SpecialLook.
	/// </summary>
	public const string HAVE_BOY_LOOK = "HaveBoyLook_{0}_{1}_{2}";
	public const string HAVE_SPINOFF_ACC = "HaveSpinOffAcc_{0}";
	public const string WEAR_SPINOFF_ACC = "WearSpinOffAcc_{0}";
	public const string BOYS_ITEM_COUNT = "BoysItemCount";
	public const string GIRL_ITEM_COUNT = "GirlItemCount";
	/// <summary>
	/// Filled with an eGirlNormalLookType name and a part name, e.g. HaveGirlLook_Fairy_Top.
	/// </summary>
	public const string HAVE_GIRL_LOOK = "HaveGirlLook_{0}_{1}";
	public const string HAVE_GIRL_SPECIAL_LOOK = "HaveGirlSpecialLook_{0}";
	public const string GIRL_LOOK_TYPE = "GirlLookType";
	public const string GIRL_COUPLE_LOOK_TYPE = "GirlCoupleLookType";
	public const string GIRL_SPECIAL_LOOK_TYPE = "GirlSpecialLookType";
	public const string PREV_GIRL_LOOK_TYPE = "PrevGirlLookType";
	public const string PREV_GIRL_SPECIAL_LOOK_TYPE = "PrevGirlSpecialLookType";
	public const string GIRL_NORMAL_LOOK_WEAR_DATA = "GirlNormalLookWearData";			// "{set},{acc},{hair},{top},{bottom}" = eGirlNormalLookType index per eNormalLookParts
	public const string WEAR_SPECIAL_LOOK = "WearSpecialLook_{0}";

	/// <summary>
	/// Lazy caches: each is filled on first use and not reloaded, except m_GirlWearData, which
	/// RefreshGirlNormalLookItem can re-read.
	/// </summary>
	private JSONObject m_CharacterInfoJson;
	private List<GirlNormalLookInfo> m_GirlNormalLookList;
	private Dictionary<eGirlLookType, List<GirlSetLookInfo>> m_GirlSetLookDic = new Dictionary<eGirlLookType, List<GirlSetLookInfo>>();
	/// <summary>
	/// The split GIRL_NORMAL_LOOK_WEAR_DATA string: slot 0 for the set, then slots 1..4 each hold
	/// one eGirlNormalLookType int for a part; the Acc slot may be empty.
	/// </summary>
	private string[] m_GirlWearData;

	/// <summary>
	/// These selections are runtime-only: they live in fields and are never written to save data.
	/// </summary>
	private eCharacterType m_SelectDateBoy = eCharacterType.Undefine;
	private eCharacterType m_HisRoomCharacter = eCharacterType.Undefine;
	private string m_SpinoffMent = string.Empty;

	public eCharacterType selectDateBoy { get { return m_SelectDateBoy; } set { m_SelectDateBoy = value; } }
	public eCharacterType hisRoomCharacter { get { return m_HisRoomCharacter; } set { m_HisRoomCharacter = value; } }
	public string spinoffMent { get { return m_SpinoffMent; } set { m_SpinoffMent = value; } }

	#region MonoFuncs

	/// <summary>
	/// Handlers are attached only while the component is enabled, so look events raised while it is
	/// disabled are not saved.
	/// </summary>
	void OnEnable()
	{
		EventManager.EVENT_SELECT_BOY_LOOK += EventSelectBoyLook;
		EventManager.EVENT_SELECT_COUPLE_BOY += EventSelectCoupleBoy;
		EventManager.EVENT_WEAR_SPINOFF_ACC += EventWearSpinOffAcc;
		EventManager.EVENT_BUY_SPINOFF_ACC += EventBuySpinOffAcc;
		EventManager.EVENT_SELECT_MY_LOOK_ITEM += EventSelectMyLookItem;
	}

	void OnDisable()
	{
		EventManager.EVENT_SELECT_BOY_LOOK -= EventSelectBoyLook;
		EventManager.EVENT_SELECT_COUPLE_BOY -= EventSelectCoupleBoy;
		EventManager.EVENT_WEAR_SPINOFF_ACC -= EventWearSpinOffAcc;
		EventManager.EVENT_BUY_SPINOFF_ACC -= EventBuySpinOffAcc;
		EventManager.EVENT_SELECT_MY_LOOK_ITEM -= EventSelectMyLookItem;
	}

	#endregion

	#region SaveData

	private DataManager dataManager { get { return Singleton<GameBase>.Instance.dataManager; } }

	private string GetData(string _key, string _default)
	{
		return dataManager.GetData(_key, _default);
	}

	private void SaveData(string _key, object _value)
	{
		// Bools are stored as lowercase true/false and everything else with invariant culture, so
		// a float such as 1.5 is saved as "1.5" in any locale and GetFloat parses it back the same
		// way.
		string value = _value is bool ? _value.ToString().ToLower() : Convert.ToString(_value, CultureInfo.InvariantCulture);
		dataManager.SaveCurData(_key, value);
	}

	private int GetInt(string _key)
	{
		// An absent key reads as 0; a stored value that is not an integer makes Convert throw.
		return Convert.ToInt32(GetData(_key, "0"));
	}

	private float GetFloat(string _key)
	{
		return Convert.ToSingle(GetData(_key, "0"), CultureInfo.InvariantCulture);
	}

	private bool GetBool(string _key, bool _default = false)
	{
		// Convert.ToBoolean ignores case, so both the saved "true" and the default's "False"
		// parse.
		return Convert.ToBoolean(GetData(_key, _default.ToString()));
	}

	private T GetEnum<T>(string _key, T _default) where T : struct
	{
		// The default is passed as its name; Enum.Parse throws on any stored name that is not in
		// T.
		return (T)Enum.Parse(typeof(T), GetData(_key, _default.ToString()));
	}

	#endregion

	#region Character Info

	public string GetUserName(bool _isFullName = false)
	{
		string name = GetData(GIRL_NAME, string.Empty);
		// The full name is the family name followed directly by the given name, with no separator.
		return _isFullName ? GetData(GIRL_FAMILY_NAME, string.Empty) + name : name;
	}

	public string GetBoyName(eCharacterType _boyType)
	{
		return Localization.Get(string.Format(BOY_NAME_HEADER, (int)_boyType));
	}

	public string GetBoyAge(eCharacterType _boyType)
	{
		return Localization.Get(GetCharacterInfo(_boyType).ageKey);
	}

	public string GetBoyBGM(eCharacterType _boyType)
	{
		return GetCharacterInfo(_boyType).BGM;
	}

	public int GetBuyHintValue()
	{
		return BUY_HINT_VALUE;
	}

	/// <summary>
	/// Loaded once per component and shared by the character info lookups and the attraction
	/// percent.
	/// </summary>
	private JSONObject GetCharacterInfoJson()
	{
		if (m_CharacterInfoJson == null)
		{
			m_CharacterInfoJson = dataManager.GetJsonData(CHARACTER_INFO_PATH);
		}

		return m_CharacterInfoJson;
	}

	private string GetJsonText(JSONObject _json, string _key)
	{
		JSONObject value = _json[_key];
		if (value == null)
		{
			return string.Empty;
		}

		// When str is null, the node's ToString text is used, so non-string values still come back
		// as text.
		return value.str ?? value.ToString();
	}

	/// <summary>
	/// Entries are keyed by the enum name; an unknown character gets a new info with its fields
	/// left at their defaults rather than null.
	/// </summary>
	public CharacterInfoData GetCharacterInfo(eCharacterType _characterType)
	{
		CharacterInfoData info = new CharacterInfoData();
		JSONObject infoJson = GetCharacterInfoJson()[_characterType.ToString()];
		if (infoJson == null)
		{
			return info;
		}

		info.nameKey = GetJsonText(infoJson, "nameKey");
		info.maxLikeValue = GetJsonText(infoJson, "maxLikeValue");
		info.ageKey = GetJsonText(infoJson, "ageKey");
		info.BGM = GetJsonText(infoJson, "BGM");
		info.HintAdjust = GetJsonText(infoJson, "HintAdjust");
		return info;
	}

	public BoyObjectUnit GetBoyObjectUnit(eCharacterType _boyType)
	{
		// Sets the type on the loaded prefab before returning it, so what the caller gets already
		// names its character.
		BoyObjectUnit unit = Resources.Load<BoyObjectUnit>(string.Format(BOY_PREFAB_PATH, _boyType));
		unit.thisCharacterType = _boyType;
		return unit;
	}

	public NPCObjectUnit GetNPCUnit(eCharacterType _npcType)
	{
		NPCObjectUnit unit = Resources.Load<NPCObjectUnit>(string.Format(NPC_PREFAB_PATH, _npcType));
		unit.thisCharacterType = _npcType;
		return unit;
	}

	public GirlObjectUnit GetGirlUnit()
	{
		GirlObjectUnit unit = Resources.Load<GirlObjectUnit>(GIRL_PREFAB_PATH);
		unit.thisCharacterType = eCharacterType.girl;
		return unit;
	}

	#endregion

	#region Attraction

	/// <summary>
	/// An absent key reads as 0, so a character whose attraction was never changed starts at 0.
	/// </summary>
	public float GetCharacterAttractive(eCharacterType _characterType)
	{
		return GetFloat(string.Format(CHARACTER_ATTRACTIVE, _characterType));
	}

	public void SaveCharacterAttractive(eCharacterType _characterType, int _addValue)
	{
		// Adds to the stored float, e.g. 12.5 plus 3 saves 15.5; a negative _addValue lowers it
		// with no lower bound.
		SaveCharacterAttractiveForce(_characterType, GetCharacterAttractive(_characterType) + _addValue);
	}

	public void SaveCharacterAttractiveForce(eCharacterType _characterType, float _value)
	{
		SaveData(string.Format(CHARACTER_ATTRACTIVE, _characterType), _value);
	}

	public float GetGirlAttractionValue()
	{
		return GetFloat(GIRL_ATTRACTION_VALUE);
	}

	public void SetGirlAttractionValue(float _value, bool _isAdd)
	{
		// With _isAdd the value is a delta (stored 40 plus 10 saves 50); otherwise it replaces the
		// total.
		float total = _isAdd ? GetGirlAttractionValue() + _value : _value;
		SaveData(GIRL_ATTRACTION_VALUE, total);

		if (EventManager.EVENT_CHANGE_ATTRACTION_VALUE != null)
		{
			// Listeners receive the value passed in (delta or absolute) and the new total, both as
			// invariant strings.
			EventManager.EVENT_CHANGE_ATTRACTION_VALUE(_value.ToString(CultureInfo.InvariantCulture), total.ToString(CultureInfo.InvariantCulture));
		}
	}

	public int GetCurGrilAttractionPercent()
	{
		// The maximum comes from the character info JSON. For example, attraction 150 with a max
		// of 300 gives 50, while 450 gives 150, which is capped to 100. Math.Round rounds halves
		// to even, so 12.5 gives 12.
		float maxValue = Convert.ToSingle(GetJsonText(GetCharacterInfoJson(), GIRL_MAX_ATTRACTIVE_VALUE), CultureInfo.InvariantCulture);
		return (int)Math.Min(Math.Round(GetGirlAttractionValue() / maxValue * 100f), 100);
	}

	#endregion

	#region Mission

	public int GetMissionCount(eSpecialRewardType _rewardType)
	{
		return GetInt(string.Format(MISSION_COUNT, _rewardType));
	}

	public void SaveSpecialRewardMissionCount(eSpecialRewardType _rewardType, int _addCount)
	{
		// Clamped at zero: a count of 2 with _addCount -5 saves 0.
		SaveData(string.Format(MISSION_COUNT, _rewardType), Math.Max(GetMissionCount(_rewardType) + _addCount, 0));
	}

	public void ResetSpecialRewardMissionCount(eSpecialRewardType _rewardType)
	{
		SaveData(string.Format(MISSION_COUNT, _rewardType), 0);
	}

	public int GetSpecialRewardCompleteCount(eSpecialRewardType _rewardType)
	{
		return GetInt(string.Format(SPECIAL_REWARD_GET_COUNT, _rewardType));
	}

	public void SaveSpecialRewardGetCount(eSpecialRewardType _rewardType)
	{
		// Each call adds one to the completed-reward count.
		SaveData(string.Format(SPECIAL_REWARD_GET_COUNT, _rewardType), GetSpecialRewardCompleteCount(_rewardType) + 1);
	}

	public void ResetRewardMissionCount(eSpecialRewardType _rewardType)
	{
		SaveData(string.Format(SPECIAL_REWARD_GET_COUNT, _rewardType), 0);
	}

	public bool IsGetDailyReward(eSpecialRewardType _rewardType)
	{
		return GetBool(string.Format(DAILY_REWARD_STATE, _rewardType));
	}

	public void SetDailyRewrardState(eSpecialRewardType _rewardType, bool _isGet)
	{
		SaveData(string.Format(DAILY_REWARD_STATE, _rewardType), _isGet);
	}

	#endregion

	#region Spin-Off, Invite

	/// <summary>
	/// Writes true; this class never clears the flag.
	/// </summary>
	public void SaveSpinOffOpenStory(eCharacterType _boyType, int _storyIndex)
	{
		SaveData(string.Format(SPINOFF_OPEN_STORY, _boyType, _storyIndex), true);
	}

	public bool IsHaveSpinOffStory(eCharacterType _boyType, int _storyIndex)
	{
		return GetBool(string.Format(SPINOFF_OPEN_STORY, _boyType, _storyIndex));
	}

	/// <summary>
	/// With no saved invite, this returns Undefine.
	/// </summary>
	public eCharacterType GetCurInviteBoyType()
	{
		return GetEnum(CUR_INVITE_BOY, eCharacterType.Undefine);
	}

	public void SaveCurInviteBoyType(eCharacterType _boyType)
	{
		SaveData(CUR_INVITE_BOY, _boyType);
	}

	public bool IsWearSpinOffAcc(eCharacterType _boyType)
	{
		return GetBool(string.Format(WEAR_SPINOFF_ACC, _boyType));
	}

	private void EventWearSpinOffAcc(eCharacterType _boyType, bool _isWear)
	{
		SaveData(string.Format(WEAR_SPINOFF_ACC, _boyType), _isWear);
	}

	/// <summary>
	/// Buying only records ownership; wearing is a separate flag set by EventWearSpinOffAcc.
	/// </summary>
	private void EventBuySpinOffAcc(eCharacterType _boyType)
	{
		SaveData(string.Format(HAVE_SPINOFF_ACC, _boyType), true);
	}

	#endregion

	#region Boy Look

	/// <summary>
	/// A boy with no saved look starts in DefaultLook at index 0.
	/// </summary>
	public eBoyLookType GetSavedBoyLookType(eCharacterType _boyType)
	{
		return GetEnum(string.Format(BOY_LOOK_TYPE, _boyType), eBoyLookType.DefaultLook);
	}

	public int GetSavedBoyLookIndex(eCharacterType _boyType)
	{
		return GetInt(string.Format(BOY_LOOK_INDEX, _boyType));
	}

	public bool IsHaveBoyItem(eCharacterType _boyType, eBoyLookType _lookType, int _index)
	{
		return GetBool(string.Format(HAVE_BOY_LOOK, _boyType, _lookType, _index));
	}

	public void SetBoyHaveItem(eCharacterType _boyType, eBoyLookType _lookType, int _index)
	{
		SaveData(string.Format(HAVE_BOY_LOOK, _boyType, _lookType, _index), true);
	}

	public bool IsHaveBoySpecialLook(eCharacterType _boyType, int _index)
	{
		return IsHaveBoyItem(_boyType, eBoyLookType.SpecialLook, _index);
	}

	public void SetAddHaveBoysSpecialLookIndex(eCharacterType _boyType, int _index)
	{
		SetBoyHaveItem(_boyType, eBoyLookType.SpecialLook, _index);
	}

	/// <summary>
	/// Clears the flag that SetAddHaveBoysSpecialLookIndex sets; the index arrives as a string but
	/// formats into the same key text.
	/// </summary>
	public void SetRemoveBoySpecialLookIndex(eCharacterType _boyType, string _index)
	{
		SaveData(string.Format(HAVE_BOY_LOOK, _boyType, eBoyLookType.SpecialLook, _index), false);
	}

	public void SaveBoysItemCount(int _addCount)
	{
		SaveData(BOYS_ITEM_COUNT, GetInt(BOYS_ITEM_COUNT) + _addCount);
	}

	public void SaveGirlItemCount(int _addCount)
	{
		SaveData(GIRL_ITEM_COUNT, GetInt(GIRL_ITEM_COUNT) + _addCount);
	}

	public void SaveGirlAndBoyItemCount()
	{
		SaveBoysItemCount(1);
		SaveGirlItemCount(1);
	}

	public eCharacterType GetCoupleLookBoy()
	{
		return GetEnum(COUPLE_LOOK_BOY, eCharacterType.Undefine);
	}

	public void SaveCoupleLookBoy(eCharacterType _boyType)
	{
		SaveData(COUPLE_LOOK_BOY, _boyType);
	}

	// puts a boy wearing a couple look back into the look he wore before it
	public void SetBoyPrevLook(eCharacterType _boyType, bool _isSendEvent)
	{
		// Only boys (types before Jin) currently in CoupleLook are changed; Undefine also sorts
		// after Jin, so a call with no boy does nothing.
		if (_boyType >= eCharacterType.Jin || !GetSavedBoyLookType(_boyType).Equals(eBoyLookType.CoupleLook))
		{
			return;
		}

		// Reads the look saved by SaveBoyLook when the boy entered CoupleLook; if none was saved,
		// he returns to DefaultLook at index 0.
		eBoyLookType prevLookType = GetEnum(string.Format(PREV_BOY_LOOK_TYPE, _boyType), eBoyLookType.DefaultLook);
		int prevLookIndex = GetInt(string.Format(PREV_BOY_LOOK_INDEX, _boyType));
		// The restored type is not CoupleLook, so SaveBoyLook also clears COUPLE_LOOK_BOY if it
		// still names this boy.
		SaveBoyLook(_boyType, prevLookType, prevLookIndex);

		if (_isSendEvent && EventManager.EVENT_SELECT_BOY_LOOK != null)
		{
			// This component also handles this event while enabled, so the same look is saved a
			// second time.
			EventManager.EVENT_SELECT_BOY_LOOK(_boyType, prevLookType, prevLookIndex);
		}
	}

	private void SaveBoyLook(eCharacterType _boyType, eBoyLookType _lookType, int _index)
	{
		eBoyLookType curLookType = GetSavedBoyLookType(_boyType);
		// The previous look is saved only when entering CoupleLook from another look, so switching
		// between couple looks keeps the last non-couple look to return to.
		if (_lookType.Equals(eBoyLookType.CoupleLook) && !curLookType.Equals(eBoyLookType.CoupleLook))
		{
			SaveData(string.Format(PREV_BOY_LOOK_TYPE, _boyType), curLookType);
			SaveData(string.Format(PREV_BOY_LOOK_INDEX, _boyType), GetSavedBoyLookIndex(_boyType));
		}

		SaveData(string.Format(BOY_LOOK_TYPE, _boyType), _lookType);
		SaveData(string.Format(BOY_LOOK_INDEX, _boyType), _index);

		// Leaving CoupleLook releases the couple-look slot, but only if this boy held it.
		if (!_lookType.Equals(eBoyLookType.CoupleLook) && GetCoupleLookBoy().Equals(_boyType))
		{
			SaveCoupleLookBoy(eCharacterType.Undefine);
		}
	}

	private void EventSelectBoyLook(eCharacterType _boyType, eBoyLookType _lookType, int _index)
	{
		SaveBoyLook(_boyType, _lookType, _index);
	}

	/// <summary>
	/// The new couple boy is saved first, so restoring the previous boy no longer matches
	/// COUPLE_LOOK_BOY and leaves the new choice in place. With no previous boy (Undefine), or the
	/// same boy again, nothing is restored.
	/// </summary>
	private void EventSelectCoupleBoy(eCharacterType _boyType)
	{
		eCharacterType prevBoyType = GetCoupleLookBoy();
		SaveCoupleLookBoy(_boyType);

		if (!prevBoyType.Equals(_boyType))
		{
			SetBoyPrevLook(prevBoyType, true);
		}
	}

	public bool IsWearSpecialLook(string _lookKey)
	{
		return GetBool(string.Format(WEAR_SPECIAL_LOOK, _lookKey));
	}

	public void SaveWearSpecialLook(string _lookKey)
	{
		SaveData(string.Format(WEAR_SPECIAL_LOOK, _lookKey), true);
	}

	#endregion

	#region Girl Look

	/// <summary>
	/// Defaults are NormalLook for the look type, Undefine for the couple look and the first
	/// special look.
	/// </summary>
	public eGirlLookType GetSavedGirlLookType()
	{
		return GetEnum(GIRL_LOOK_TYPE, eGirlLookType.NormalLook);
	}

	public void SaveGirlLookType(eGirlLookType _lookType)
	{
		SaveData(GIRL_LOOK_TYPE, _lookType);
	}

	public eGirlCoupleLookType GetSavedGirlCoupleLookType()
	{
		return GetEnum(GIRL_COUPLE_LOOK_TYPE, eGirlCoupleLookType.Undefine);
	}

	public void SaveGirlCoupleLook(eGirlCoupleLookType _coupleLookType)
	{
		SaveData(GIRL_COUPLE_LOOK_TYPE, _coupleLookType);
	}

	public eGirlSpecialLookType GetSavedSpecialLookType()
	{
		// default(eGirlSpecialLookType) is its first member, Wedding.
		return GetEnum(GIRL_SPECIAL_LOOK_TYPE, default(eGirlSpecialLookType));
	}

	public void SaveGirlSpecialLook(eGirlSpecialLookType _specialLookType)
	{
		SaveData(GIRL_SPECIAL_LOOK_TYPE, _specialLookType);
	}

	/// <summary>
	/// Skipped while the girl is in CoupleLook, so the saved previous look stays a non-couple one
	/// for SetGirlPrevLook to restore.
	/// </summary>
	public void SaveGirlPrevLookData()
	{
		if (GetSavedGirlLookType().Equals(eGirlLookType.CoupleLook))
		{
			return;
		}

		SaveData(PREV_GIRL_LOOK_TYPE, GetSavedGirlLookType());
		SaveData(PREV_GIRL_SPECIAL_LOOK_TYPE, GetSavedSpecialLookType());
	}

	public void SetGirlPrevLook()
	{
		// With nothing saved, this restores NormalLook and the first special look.
		SaveGirlLookType(GetEnum(PREV_GIRL_LOOK_TYPE, eGirlLookType.NormalLook));
		SaveGirlSpecialLook(GetEnum(PREV_GIRL_SPECIAL_LOOK_TYPE, default(eGirlSpecialLookType)));
	}

	public bool IsHaveGirlSpecialLook(int _index)
	{
		return GetBool(string.Format(HAVE_GIRL_SPECIAL_LOOK, _index));
	}

	public void SetAddHaveGirlSpecialLookIndex(string _index)
	{
		SaveData(string.Format(HAVE_GIRL_SPECIAL_LOOK, _index), true);
	}

	public void SetRemoveGirlSpecialLookIndex(string _index)
	{
		SaveData(string.Format(HAVE_GIRL_SPECIAL_LOOK, _index), false);
	}

	public int GetGirlSpecialLookCount()
	{
		// Loads the JSON on every call and counts its top-level entries; the count is not cached.
		return dataManager.GetJsonData(GIRL_SPECIAL_LOOK_ITEM_PATH).Count;
	}

	// all girl special looks are shown in one group
	public int GetSpecialLookGroupCount()
	{
		return GetGirlSpecialLookCount() > 0 ? 1 : 0;
	}

	public GirlNormalLookInfo GetGirlNormalLookData(int _index)
	{
		if (m_GirlNormalLookList == null)
		{
			// Loaded once; an index outside the list returns a new empty info instead of throwing.
			m_GirlNormalLookList = XmlParser.Read<GirlNormalLookInfo>(string.Format(GIRL_LOOK_DATA_PATH, eGirlLookType.NormalLook));
		}

		return _index >= 0 && _index < m_GirlNormalLookList.Count ? m_GirlNormalLookList[_index] : new GirlNormalLookInfo();
	}

	public GirlSetLookInfo GetGirlCoupleLookData(eGirlCoupleLookType _coupleLookType)
	{
		return GetGirlSetLookData(eGirlLookType.CoupleLook, _coupleLookType.ToString());
	}

	public GirlSetLookInfo GetGirlSpecialLookData(eGirlSpecialLookType _specialLookType)
	{
		return GetGirlSetLookData(eGirlLookType.SpecialLook, _specialLookType.ToString());
	}

	private GirlSetLookInfo GetGirlSetLookData(eGirlLookType _lookType, string _itemType)
	{
		if (!m_GirlSetLookDic.ContainsKey(_lookType))
		{
			// Each look type's XML is read on its first request and cached per type.
			m_GirlSetLookDic.Add(_lookType, XmlParser.Read<GirlSetLookInfo>(string.Format(GIRL_LOOK_DATA_PATH, _lookType)));
		}

		// Matches the ItemType equal to the enum name, e.g. boy_2_1; no match gives a new empty
		// info.
		GirlSetLookInfo info = m_GirlSetLookDic[_lookType].Find(x => x.ItemType.Equals(_itemType));
		return info ?? new GirlSetLookInfo();
	}

	public string[] GetGirlNormalLookWearDataArr()
	{
		if (m_GirlWearData == null)
		{
			RefreshGirlNormalLookItem();
		}

		// Returns the cached array itself, so a caller that changes elements changes the cache.
		return m_GirlWearData;
	}

	// re-reads the saved wear data (after cloud data is restored)
	public void RefreshGirlNormalLookItem()
	{
		// Basic is 0, so the default is ",0,0,0,0": an empty set slot, then Basic in all four
		// parts; Split gives five elements.
		string defaultWearData = string.Format(",{0},{0},{0},{0}", (int)eGirlNormalLookType.Basic);
		m_GirlWearData = GetData(GIRL_NORMAL_LOOK_WEAR_DATA, defaultWearData).Split(',');
	}

	public bool IsHaveGirlNormalItem(eGirlNormalLookType _lookType, eNormalLookParts _lookPart)
	{
		// Basic parts count as owned when no flag is saved; other types default to not owned.
		return GetBool(string.Format(HAVE_GIRL_LOOK, _lookType, _lookPart), _lookType.Equals(eGirlNormalLookType.Basic));
	}

	public bool IsHaveGirlLookItem(eGirlNormalLookType _lookType, eNormalLookParts _lookPart)
	{
		if (_lookPart.Equals(eNormalLookParts.Set))
		{
			// A set counts as owned only if every part slot from 1 to length-1 is owned.
			return IsHaveAllPartItems(_lookType);
		}

		return IsHaveGirlNormalItem(_lookType, _lookPart);
	}

	public bool IsHaveAllPartItems(eGirlNormalLookType _lookType)
	{
		// Starts at 1 to skip the set slot; the wear array's length bounds the parts checked.
		for (int i = 1; i < GetGirlNormalLookWearDataArr().Length; i++)
		{
			if (!IsHaveGirlNormalItem(_lookType, (eNormalLookParts)i))
			{
				return false;
			}
		}

		return true;
	}

	public bool IsGirlWearLook(eGirlNormalLookType _lookType, eNormalLookParts _lookPart)
	{
		if (_lookPart.Equals(eNormalLookParts.Set))
		{
			return IsWearAllSameType(_lookType);
		}

		// True only while the girl is in NormalLook and the part's slot holds this type's int;
		// e.g. "1" in slot 3 means the Fairy Top is worn.
		return GetSavedGirlLookType().Equals(eGirlLookType.NormalLook) &&
			GetGirlNormalLookWearDataArr()[(int)_lookPart].Equals(((int)_lookType).ToString());
	}

	public bool IsWearAllSameType(eGirlNormalLookType _lookType)
	{
		// A set is worn only when every part slot holds this type; an emptied accessory slot makes
		// it false.
		for (int i = 1; i < GetGirlNormalLookWearDataArr().Length; i++)
		{
			if (!IsGirlWearLook(_lookType, (eNormalLookParts)i))
			{
				return false;
			}
		}

		return true;
	}

	// wears a part (or the set), owning it; a worn one is taken off instead (back to Basic, no accessory)
	private void EventSelectMyLookItem(eGirlNormalLookType _lookType, eNormalLookParts _lookPart, bool _isUseEventCall)
	{
		// Calls raised with _isUseEventCall false leave everything unchanged.
		if (!_isUseEventCall)
		{
			return;
		}

		// Decided before any slot changes: selecting what is already worn takes it off.
		bool isPutOff = IsGirlWearLook(_lookType, _lookPart);
		// This is the cached array, so the edits below update the cache directly without a
		// refresh.
		string[] wearData = GetGirlNormalLookWearDataArr();

		for (int i = 1; i < wearData.Length; i++)
		{
			eNormalLookParts part = (eNormalLookParts)i;
			if (!_lookPart.Equals(eNormalLookParts.Set) && !_lookPart.Equals(part))
			{
				continue;
			}

			// Each selected part is marked owned, whether it is put on or taken off.
			SaveData(string.Format(HAVE_GIRL_LOOK, _lookType, part), true);

			if (isPutOff)
			{
				// For example, selecting the Fairy Top on ",0,0,0,0" gives ",0,0,1,0", and
				// selecting the worn Fairy Set on ",1,1,1,1" gives ",,0,0,0".
				wearData[i] = part.Equals(eNormalLookParts.Acc) ? string.Empty : ((int)eGirlNormalLookType.Basic).ToString();
			}
			else
			{
				wearData[i] = ((int)_lookType).ToString();
			}
		}

		// Any normal-item selection returns the girl to NormalLook and clears her couple look,
		// then tells listeners to redraw her in the current pose.
		SaveData(GIRL_NORMAL_LOOK_WEAR_DATA, string.Join(",", wearData));
		SaveGirlLookType(eGirlLookType.NormalLook);
		SaveGirlCoupleLook(eGirlCoupleLookType.Undefine);

		if (EventManager.EVENT_CHANGE_GIRL_POSE != null)
		{
			EventManager.EVENT_CHANGE_GIRL_POSE(eGirlLookType.NormalLook, eCouplePoseType.NowPose);
		}
	}

	#endregion
}
