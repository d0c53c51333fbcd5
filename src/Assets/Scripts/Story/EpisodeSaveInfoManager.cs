/*
 * Holds the current story position (episode index, story number and last selection) in memory, and
 * each Save method also persists its value through dataManager.SaveCurData under the caller's key.
 * CheckAndSaveCurIndexData always keeps the incoming script data. It then saves its BGM and BG
 * names unless any of its comma-separated object types is in m_DontSaveTypeList. The BGM and BG
 * setters ignore empty names and write to storyData, keyed by the current script type and the
 * story number from StorySceneManager.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class EpisodeSaveInfoManager : MonoBehaviour
{
    public ScriptData m_CurXMLData = new ScriptData();
    private ScriptData m_SaveCurDataInfo = new ScriptData();

    private string m_EpisodeIndex = "0";
    private string m_CurStoryNum = "0";
    private CommonDefine.eScriptType m_CurStoryType = CommonDefine.eScriptType.Undefine;

    /// <summary>
    /// Stays "-1" until SaveLastSelectionIndex runs.
    /// </summary>
    private string m_LastSelectionIndex = "-1";

    [SerializeField]
    private CommonDefine.eStoryObjectType[] m_DontSaveType;

    /// <summary>
    /// String names matched against each part of CurStoryObjType.
    /// </summary>
    private List<string> m_DontSaveTypeList = new List<string>();
    
    public void CheckAndSaveCurIndexData(ScriptData _curData)
    {
        var curStoryTypeArr = _curData.CurStoryObjType.Split(new char[] { ',' });
        // m_CurXMLData is updated even when saving is skipped below.
        this.m_CurXMLData = _curData;

        for (int i = 0; i < curStoryTypeArr.Length; i++)
        {
            // For example, "A,B" is split into "A" and "B". If either is listed, nothing is saved.
            if (this.m_DontSaveTypeList.Contains(curStoryTypeArr[i]))
            {
                return;
            }
        }
        
        this.SaveCurIndexData(_curData);
    }

    #region LastSelectionIndex management

    public string LastSelectionIndex
    {
        get
        {
            return this.m_LastSelectionIndex;
        }
    }

    public void SaveLastSelectionIndex(string _selectionKey, string _selectionNum)
    {
        this.m_LastSelectionIndex = _selectionNum;
        Singleton<GameBase>.Instance.dataManager.SaveCurData(_selectionKey, this.m_LastSelectionIndex);
    }
    #endregion

    #region StoryNum management

    public string curStoryNum
    {
        get
        {
            return this.m_CurStoryNum;
        }
    }

    public void SaveStoryNum(string _curKey, string _storyNum)
    {
        this.m_CurStoryNum = _storyNum;
        Singleton<GameBase>.Instance.dataManager.SaveCurData(_curKey, this.m_CurStoryNum);
    }

    #endregion

    #region EpisodeIndex management

    public string episodeIndex
    {
        get
        {
            return this.m_EpisodeIndex;
        }
    }

    public void SaveEpisodeIndex(string _key, string _index)
    {
        this.m_EpisodeIndex = _index;
        Singleton<GameBase>.Instance.dataManager.SaveCurData(_key, this.m_EpisodeIndex);
    }

    public int GetCurIndex()
    {
        // The default "0" gives 0. A non-numeric index makes Convert.ToInt32 throw.
        return System.Convert.ToInt32(this.episodeIndex);
    }

    #endregion

    #region Save
    
    public void SaveCurIndexData(ScriptData _curData)
    {
        // Assigning through the setters means empty names leave the previously saved values in
        // place.
        this.BGMFile = _curData.BGMFileName;
        this.BGFile = _curData.BGFileName;
    }

    public string BGMFile
    {
        get
        {
            return this.m_SaveCurDataInfo.BGMFileName;
        }
        set
        {
            if (!string.IsNullOrEmpty(value))
            {
                this.m_SaveCurDataInfo.BGMFileName = value;
                Singleton<GameBase>.Instance.dataManager.storyData.SaveStoryBGMData(this.GetCurScriptType(), this.GetStoryNum(), value);
            }
        }
    }

    public string BGFile
    {
        get
        {
            // When nothing has been cached, the getter falls back to the BG stored in storyData
            // for this script type and story number.
            if (string.IsNullOrEmpty(this.m_SaveCurDataInfo.BGFileName))
            {
                return Singleton<GameBase>.Instance.dataManager.storyData.GetStoryBGData(this.GetCurScriptType(), this.GetStoryNum());
            }

            return this.m_SaveCurDataInfo.BGFileName;
        }
        set
        {
            if (!string.IsNullOrEmpty(value))
            {
                this.m_SaveCurDataInfo.BGFileName = value;
                Singleton<GameBase>.Instance.dataManager.storyData.SaveStoryBGData(this.GetCurScriptType(), this.GetStoryNum(), value);
            }
        }
    }

    private CommonDefine.eScriptType GetCurScriptType()
    {
        return Singleton<GameBase>.Instance.dataManager.storyData.storyResourceData.scriptType;
    }

    private string GetStoryNum()
    {
        return StorySceneManager.Instance.GetCurStoryInfo().StoryNum;
    }

    #endregion
}
