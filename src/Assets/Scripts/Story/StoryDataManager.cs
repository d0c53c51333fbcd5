/*
 * Holds the parsed pages of the current story script and tracks the reading position.
 * InitStorySceneInfo must run first. It resolves the start page, either 0 or the saved index,
 * loads the page list from the XML path in the shared resource data, and clamps the index to that
 * list. The page index is kept as a string and converted on each use. Saving goes through the
 * shared story data, and a page whose object types include a don't-save type is reported as not
 * savable. The last selection index is cached here and stored under a per-story key. Story scene
 * code reads it to pick comma-listed values.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// Shared description of the script being loaded: type, XML path, file name and story info.
/// </summary>
public class StoryResourceData
{
	public CommonDefine.eScriptType scriptType = CommonDefine.eScriptType.Undefine;
	public string loadFilePath = string.Empty;
	public string fileName = string.Empty;
	public CommonDefine.eStoryInfoType storyInfoType = CommonDefine.eStoryInfoType.Undefine;
	public StoryInfo storyInfo = new StoryInfo();
}

public class StoryDataManager : MonoBehaviour
{
    ScriptData m_CurScriptData;
    StoryInfo m_CurStoryInfo;

    List<ScriptData> m_ScriptDataList = new List<ScriptData>();
    [SerializeField]
    CommonDefine.eStoryObjectType[] m_DontSaveType;

    /// <summary>
    /// Current page as a decimal string, such as "0".
    /// </summary>
    string m_PageIndex = "0";
    string m_CurStoryKey = string.Empty;

    List<string> m_DontSaveTypeList = new List<string>();

    /// <summary>
    /// Cache of the last saved selection. Once set, it takes priority over stored data for the life
    /// of this component.
    /// </summary>
    string m_LastSelectionIndex = string.Empty;

    /// <summary>
    /// Each call appends the don't-save types again. The duplicates do not change Contains checks.
    /// </summary>
    public void InitStorySceneInfo(bool _isStartFirstPage)
    {
        DontSaveTypeArrToList();

        m_CurStoryInfo = GameBase.Instance.dataManager.storyData.storyResourceData.storyInfo;

        if (!_isStartFirstPage)
        {
            m_PageIndex = GetCurStoryPageIndex();
        }
        else
        {
            m_PageIndex = "0";
        }

        m_ScriptDataList = LoadScriptXMLFile();

        m_CurScriptData = LoadStoryByIndex(m_ScriptDataList);
    }

    #region Load
    /// <summary>
    /// Not clamped: an index past the list throws here.
    /// </summary>
    public ScriptData CurScriptData
    {
        get { return m_ScriptDataList[System.Convert.ToInt32(m_PageIndex)]; }
    }

    public int curPageIndex
    {
        get { return System.Convert.ToInt32(m_PageIndex); }
        set { m_PageIndex = value.ToString(); }
    }

    public StoryInfo CurStoryInfo
    {
        get
        {
            return m_CurStoryInfo;
        }
    }

    /// <summary>
    /// Clamps to the last page. With 10 pages and the current page at 9, asking for 10 returns page
    /// 9 again.
    /// </summary>
    public ScriptData GetNextScriptData()
    {
        int index = CheckCurPageIndexOver(System.Convert.ToInt32(m_PageIndex) + 1);
        return m_ScriptDataList[index];
        
    }

    public ScriptData GetScriptDataByIndex(int _index)
    {        
        return m_ScriptDataList[_index];
    }

    /// <summary>
    /// True on the last page or beyond. With an empty list, every index of -1 or more counts as the
    /// end.
    /// </summary>
    public bool IsEndStory(int _curIndex)
    {
        if (_curIndex >= m_ScriptDataList.Count - 1)
        {
            return true;
        }
        return false;
    }

    public List<ScriptData> GetScriptDataList()
    {
        return m_ScriptDataList;
    }

    void DontSaveTypeArrToList()
    {
        for (int i = 0; i < m_DontSaveType.Length; i++)
        {
            m_DontSaveTypeList.Add(m_DontSaveType[i].ToString());
        }
    }

    /// <summary>
    /// Uses the saved page index as a position in the given info list.
    /// </summary>
    StoryInfo GetStoryInfo(List<StoryInfo> _storyInfoList)
    {
        int index = int.Parse(GetCurStoryPageIndex());
        StoryInfo curStoryInfo = null;

        curStoryInfo = _storyInfoList[index];
        return curStoryInfo;
    }

    List<ScriptData> LoadScriptXMLFile()
    {
        string filePath = GameBase.Instance.dataManager.storyData.storyResourceData.loadFilePath;
        
        return XmlParser.Read<ScriptData>(filePath, false, false, false);
    }

    /// <summary>
    /// A saved index past the end falls back to the last page. For example, saved 12 with 10 pages
    /// gives 9. An empty list throws.
    /// </summary>
    ScriptData LoadStoryByIndex(List<ScriptData> _scriptList)
    {
        if (_scriptList.Count <= System.Convert.ToInt32(m_PageIndex))
        {
            m_PageIndex = (_scriptList.Count - 1).ToString();
        }

        return _scriptList[System.Convert.ToInt32(m_PageIndex)];
    }
    #endregion

    /// <summary>
    /// Any value below the last index passes through unchanged, including negatives. Everything
    /// else becomes Count - 1.
    /// </summary>
    int CheckCurPageIndexOver(int _checkIndex)
    {
        if (_checkIndex < m_ScriptDataList.Count - 1)
        {
            return _checkIndex;
        }

        return m_ScriptDataList.Count - 1;
    }

#region Save ,GetData
    /// <summary>
    /// For the types "A,B" with B in the don't-save list, this returns false.
    /// </summary>
    public bool CheckAndSaveCurIndexData()
    {
        string[] curTypes = CurScriptData.CurStoryObjType.Split(',');
        for (int i = 0; i < curTypes.Length; i++)
        {
            if (m_DontSaveTypeList.Contains(curTypes[i]))
            {
                return false;
            }
        }
        return true;
    }

    /// <summary>
    /// Writes the index to persistent story data first, then moves the in-memory page to match.
    /// </summary>
    public void SaveCurStoryPageIndex(int _index)
    {
        GameBase.Instance.dataManager.storyData.SetStoryIndex(_index, CurStoryInfo.StoryType, CurStoryInfo.StoryNum, CurStoryInfo.StoryKey);
        m_PageIndex = _index.ToString();
    }

    public int GetCurPageIndex()
    {
        return int.Parse(m_PageIndex);
    }

    public string GetCurStoryPageIndex()
    {
        return GameBase.Instance.dataManager.storyData.GetStoryIndex(CurStoryInfo.StoryType, CurStoryInfo.StoryNum, CurStoryInfo.StoryKey);
    }

    /// <summary>
    /// The key is "LastEpisodeSelectionIndex_" followed by either "type_key" or, when StoryKey is
    /// empty, the current story type. It is saved persistently and cached.
    /// </summary>
    public void SaveLastSelectionIndex(int _selectionIndex)
    {
        string storyNumString = string.Empty;
        if (!string.IsNullOrEmpty(m_CurStoryInfo.StoryKey))
        {
            storyNumString = string.Format("{0}_{1}", m_CurStoryInfo.StoryType, m_CurStoryInfo.StoryKey);
        }
        else
        {
            storyNumString = GameBase.Instance.dataManager.storyData.curStoryType.ToString();
        }

        storyNumString = string.Format("LastEpisodeSelectionIndex_{0}", storyNumString);
        GameBase.Instance.dataManager.SaveCurData(storyNumString, _selectionIndex.ToString());
        m_LastSelectionIndex = _selectionIndex.ToString();
    }

    /// <summary>
    /// Builds the same key as SaveLastSelectionIndex. The cached value wins when present; otherwise
    /// the stored value is used, with a default of "0".
    /// </summary>
    public string GetLastSelectionIndex()
    {
        string key = string.Format("LastEpisodeSelectionIndex_{0}", !string.IsNullOrEmpty(m_CurStoryInfo.StoryKey) ? string.Format("{0}_{1}", m_CurStoryInfo.StoryType, m_CurStoryInfo.StoryKey) : GameBase.Instance.dataManager.storyData.curStoryType.ToString());

        if (!string.IsNullOrEmpty(m_LastSelectionIndex))
        {
            return m_LastSelectionIndex;
        }
        return GameBase.Instance.dataManager.GetData(key, "0");
    }
#endregion
}
