/*
 * Key-value persistence over PlayerPrefs for game progress. Each SaveCurData writes the key as its
 * own PlayerPrefs entry, records it in an in-memory dictionary, and rewrites the whole dictionary
 * into the SAVE_DATA entry as "#key@value#key@value". GetData reads only the individual entries.
 * ReadSaveDatas runs at Start and rebuilds the dictionary from SAVE_DATA, SaveCloud uploads that
 * same serialized string, and SaveLocalDataByCloud wipes all PlayerPrefs and replays a downloaded
 * string back into both stores.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Text;
using CommonDefine;
using System;
using SA.Common.Pattern;
using BecomeSDK;

public class CharacterInfoData
{
	public string nameKey = string.Empty;
	public string maxLikeValue = string.Empty;
	public string ageKey = string.Empty;
	public string BGM = string.Empty;
	public string HintAdjust = string.Empty;
}

public class DataManager : MonoBehaviour
{
	public CharacterData characterData;
	public StoryData storyData;
	public UIData UIdata;
	public GoodsData goodsData;
	public RConditionManager conditionData;

    public const string LOGIN_TYPE = "LoginType";
    public const string SAVE_DATE = "SAVE_DATA";
	#region PraviteValues

	/// <summary>
	/// Positions of the key and the value within one '@'-split entry.
	/// </summary>
	private enum eDic
	{
		Key = 0,
		Val,
	}
    [HideInInspector]
    public string saveStringSource;
    private char keySeparator = '#';
    private char valueSeparator = '@';

    private Dictionary<string, string> saveDataDic = new Dictionary<string, string>();

	#endregion

	#region MonoFuncs

	void Start()
	{
        ReadSaveDatas();
	}

	void OnDisable()
	{
	}

	#endregion

	#region JsonFunc

	public JSONObject GetJsonData(string _filePath)
	{	
		TextAsset textAsset = Resources.Load<TextAsset>(_filePath);
		string jsonText = textAsset.text;
		JSONObject jsonData = new JSONObject(jsonText);

		return jsonData;		
	}

	/// <summary>
	/// Concatenates the key parts with no separator, e.g. ("0", "Story", "3") looks up "Story3" and
	/// returns "0" if it is absent.
	/// </summary>
	public string GetStringByKey(string _default, params string[] _key)
	{
		StringBuilder sb = new StringBuilder();

		for (int i = 0; i < _key.Length; i++) {
			sb.Append(_key[i]);
		}

		return GetData(sb.ToString(), _default);
	}

	public bool GetBooleanByKey(string _default, params string[] _key)
	{
		// Convert.ToBoolean accepts only "True" or "False" in any case; any other stored string
		// throws FormatException.
		return Convert.ToBoolean(GetStringByKey(_default, _key));
    }

    #endregion

    #region SaveSave

    public void ReadSaveDatas()
	{
		saveDataDic.Clear();
        saveStringSource = PlayerPrefs.GetString(SAVE_DATE, string.Empty);

        if (string.IsNullOrEmpty(saveStringSource))
		{
			return;
		}

		// A leading '#' makes the first piece empty, e.g. "#gold@100#lv@3" splits into "",
		// "gold@100" and "lv@3"; the empty piece is skipped.
		string[] source = saveStringSource.Split(keySeparator);

		for (int i = 0; i < source.Length; i++)
		{
			if (string.IsNullOrEmpty(source[i]))
				continue;

			MakeSaveDataDic(source[i].Split(valueSeparator));
		}
	}

	private void MakeSaveDataDic(string[] _DicEntity)
	{
		if (_DicEntity[(int)eDic.Key] == null || _DicEntity[(int)eDic.Val] == null)
		{
			return;
		}

		// Dictionary.Add throws if the same key appears twice in the saved string, and a piece
		// without '@' has no value element to index.
		saveDataDic.Add(_DicEntity[(int)eDic.Key], _DicEntity[(int)eDic.Val]);
	}

    #endregion

    #region LocalSave

    public void SaveLocalData(string _key, string _value)
    {
        PlayerPrefs.SetString(_key, _value);
    }

    public string GetLocalData(string _key, string _defaultValue)
    {
        return PlayerPrefs.GetString(_key, _defaultValue);
    }

    #endregion

    #region GameSave

    /// <summary>
    /// Keeps the individual PlayerPrefs entry, the dictionary and the serialized SAVE_DATA string
    /// in step; every call reserializes the whole dictionary.
    /// </summary>
    public void SaveCurData(string _key, string _value)
	{
        SaveLocalData(_key, _value);

		if (saveDataDic.ContainsKey(_key))
		{
			saveDataDic[_key] = _value;
		}
		else
		{
			saveDataDic.Add(_key, _value);
		}
        SaveAllDatas();
    }

    public string GetData(string _key, string _defaultValue = "")
	{
        //로컬에 저장된 데이터를 불러오는
        return GetLocalData(_key, _defaultValue);
	}

    public void WriteSaveDatas()
    {
        SaveCurData(CommonDefine.eFinalSaveData.FinalDate.ToString(), conditionData.curServerTime.ToString());
    }

    /// <summary>
    /// Dictionary enumeration order decides the entry order in the string; ReadSaveDatas does not
    /// depend on that order.
    /// </summary>
    string SaveAllDatas()
    {
        StringBuilder saverString = new StringBuilder();

        foreach (var key in saveDataDic.Keys)
        {
            saverString.Append(keySeparator);
            saverString.Append(key);
            saverString.Append(valueSeparator);
            saverString.Append(saveDataDic[key]);
        }
        
        PlayerPrefs.SetString(SAVE_DATE, saverString.ToString());
        return saverString.ToString();
    }

	#endregion

	#region CloudSave

	public void SaveCloud()
	{
		string cloudDataString = SaveAllDatas();

        SA.Common.Pattern.Singleton<CloudSaveManager>.Instance.Save(cloudDataString);
    }

    #endregion

    public eLoginType GetCurLoginType()
    {
        string strType = Singleton<GameBase>.Instance.dataManager.GetLocalData(LOGIN_TYPE, CommonDefine.eLoginType.Undefine.ToString());
        // Enum.Parse throws if the stored name is not an eLoginType member; with nothing stored it
        // parses Undefine.
        eLoginType type = (eLoginType)(System.Enum.Parse(typeof(eLoginType), strType));

        return type;
    }

    void MakeCloudDataToLocal(string[] _DicEntity)
    {
        if (_DicEntity[(int)eDic.Key] == null || _DicEntity[(int)eDic.Val] == null)
        {
            return;
        }

        // The key is added here, and SaveCurData then finds it and overwrites it, also writing its
        // own PlayerPrefs entry and reserializing SAVE_DATA.
        saveDataDic.Add(_DicEntity[(int)eDic.Key], _DicEntity[(int)eDic.Val]);
        SaveCurData(_DicEntity[(int)eDic.Key], _DicEntity[(int)eDic.Val]);
        Singleton<GameBase>.Instance.dataManager.characterData.RefreshGirlNormalLookItem();
    }

    public void SaveLocalDataByCloud(string _data)
    {
        // DeleteAll removes every PlayerPrefs entry, including the login type, before the cloud
        // string is replayed.
        PlayerPrefs.DeleteAll();
        saveDataDic.Clear();
        PlayerPrefs.SetString(SAVE_DATE, _data);

        string[] source = _data.Split(keySeparator);

        for (int i = 0; i < source.Length; i++)
        {
            if (string.IsNullOrEmpty(source[i]))
                continue;

            MakeCloudDataToLocal(source[i].Split(valueSeparator));
        }

        // Set after the replay because DeleteAll wiped the previous login type.
        Singleton<GameBase>.Instance.dataManager.SaveLocalData(LOGIN_TYPE, eLoginType.CloudLogin.ToString());

        // 구매내역 가져오기
        StartCoroutine(BecomeInappManager.Instance.GetPurchasesList());
    }
}
