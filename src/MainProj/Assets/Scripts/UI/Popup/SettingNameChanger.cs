/*
 * Name change form inside the settings popup. It shows the saved names or localized placeholders,
 * fills blank inputs from saved data and confirms the joined name in a popup. On OK it saves both
 * names, syncs to the cloud and reports completion. Unlike the first-time form it stays in the
 * current scene.
 */
using UnityEngine;
using System.Text;

public class SettingNameChanger : MonoBehaviour
{
    public UILabel famNameDefalutLabel;

    public UILabel lastNameDefaultLabel;

    private string userFamName = string.Empty;
    private string userName = string.Empty;

    void OnEnable()
    {
        string savedFamName = Singleton<GameBase>.Instance.dataManager.GetData("GirlFirstlName", string.Empty);
        string lastName = Singleton<GameBase>.Instance.dataManager.GetData("GirlLastlName", string.Empty);

        // The saved last name is shown only when a family name is saved; otherwise both labels
        // show placeholders.
        if (!string.IsNullOrEmpty(savedFamName))
        {
            famNameDefalutLabel.text = savedFamName;
            lastNameDefaultLabel.text = lastName;
        }
        else
        {
            famNameDefalutLabel.text = Localization.Get("FAMNAME");
            lastNameDefaultLabel.text = Localization.Get("COMMON_NAME_TITLE");
        }
    }

    public void OnOKBtn(string _famName, string _name)
    {
        Debug.LogFormat("====================={0}_{1}", _famName, _name);
        string savedFamName = Singleton<GameBase>.Instance.dataManager.GetData("GirlFirstlName", string.Empty);
        string lastName = Singleton<GameBase>.Instance.dataManager.GetData("GirlLastlName", string.Empty);
        // A blank field keeps the saved value, e.g. leaving the family name blank with "Ab" saved
        // and typing "Cd" confirms "AbCd".
        if (string.IsNullOrEmpty(_famName))
        {
            Debug.Log("===========savedFamName : "+ savedFamName);
            _famName = savedFamName;
        }
            

        if (string.IsNullOrEmpty(_name))
        {
            Debug.Log("===========lastName : " + lastName);
            _name = lastName;
        }
            
        // The alert appears only when a part is still empty after the fallback, which happens when
        // nothing was saved before.
        if (string.IsNullOrEmpty(_famName) || string.IsNullOrEmpty(_name))
        {
            string alertText = Localization.Get("ALERT_NAME_NULL");
            Singleton<GameBase>.Instance.popupManager.CreateCommonPopup(
                gameObject,
                string.Empty,
                string.Empty,
                "COMMON_ALERT", alertText,
                "COMMON_OK", string.Empty,
                false,
                false);
        }
        else
        {
            StringBuilder nameStr = new StringBuilder();
            nameStr.Append(_famName);
            nameStr.Append(_name);
            string alertText = string.Format(Localization.Get("CONFIRM_NAME_DESC"), nameStr);
            Singleton<GameBase>.Instance.popupManager.CreateCommonPopup(
                gameObject,
                "OnNameConfirmOK",
                string.Empty,
                "CONFIRM_NAME_TITLE", alertText,
                "COMMON_OK", "COMMON_CANCEL",
                true,
                true);

            // Kept until overwritten; OnNameConfirmOK saves whatever the latest confirm request
            // stored.
            userFamName = _famName;
            userName = _name;
        }
    }

    public void OnNameConfirmOK()
    {
        Singleton<GameBase>.Instance.dataManager.SaveCurData("GirlFirstlName", userFamName);
        Singleton<GameBase>.Instance.dataManager.SaveCurData("GirlLastlName", userName);
        Singleton<GameBase>.Instance.dataManager.SaveCloud();
        // Completion is reported in an OK-only popup with no callback.
        Singleton<GameBase>.Instance.popupManager.CreateCommonPopup(gameObject,string.Empty,string.Empty
            ,Localization.Get("COMMON_ALERT"),Localization.Get("CHANGE_NAME_COMPLETE"),Localization.Get("COMMON_OK"),string.Empty,false,false);
    }
}
