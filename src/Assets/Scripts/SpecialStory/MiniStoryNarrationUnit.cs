/*
 * Shows the mini story narration panel: InitObject reads the title list from XML on every call and
 * shows the title at the given index. SetScript fills the body text with the player's name put in.
 */
using UnityEngine;
using System.Collections.Generic;
public class MiniStoryScriptInfo
{
    public string StoryTitle = string.Empty;
}
public class MiniStoryNarrationUnit : MonoBehaviour
{
    private const string        SCRIPT_FILE_PATH        = "MiniStory/MiniStoryScriptInfo";
    public UILabel              titleLabel;
    public UILabel              scriptLabel;

    private List<MiniStoryScriptInfo>        scriptInfoList      = new List<MiniStoryScriptInfo>();

    public void InitObject(int _scriptIndex)
    {
        LoadScriptTitleData();
        // The index is zero-based, so the page controller passes the story number minus one; an
        // index past the list end throws.
        titleLabel.text = scriptInfoList[_scriptIndex].StoryTitle;
    }
    public void SetScript(string _script)
    {
        // Each "UserName" token becomes GetUserName(false) and each "FullName" token becomes
        // GetUserName(true).
        scriptLabel.text = _script.Replace("UserName", Singleton<GameBase>.Instance.dataManager.characterData.GetUserName(false)).Replace("FullName", Singleton<GameBase>.Instance.dataManager.characterData.GetUserName(true));
    }

    private void LoadScriptTitleData()
    {
        scriptInfoList = XmlParser.Read<MiniStoryScriptInfo>("Datas/MiniStory/MiniStoryScriptInfo");
    }
}
