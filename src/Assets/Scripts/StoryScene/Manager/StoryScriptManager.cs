using UnityEngine;

public class StoryScriptManager : ObjectManager
{
    [SerializeField] private UILabel m_ScriptLabel;
    [SerializeField] private UILabel m_NameLabel;

    public void SetScript(string _script, string _name)
    {
        // Each new line re-shows a hidden root before the labels update.
        if (!m_ObjRoot.activeSelf)
        {
            m_ObjRoot.SetActive(true);
        }
        string convertedScript = ScriptTagToUserName(_script);
        string convertedName = ScriptTagToUserName(_name);
        m_ScriptLabel.text = convertedScript;
        m_NameLabel.text = convertedName;
    }

    private string ScriptTagToUserName(string _scriptTag)
    {
        // Replacements run in order, so a user name containing "FullName" gets replaced again; a
        // null tag throws.
        string retStr = _scriptTag.Replace("UserName", Singleton<GameBase>.Instance.dataManager.characterData.GetUserName())
                                .Replace("FullName", Singleton<GameBase>.Instance.dataManager.characterData.GetUserName(true));

        return retStr;
    }
}
