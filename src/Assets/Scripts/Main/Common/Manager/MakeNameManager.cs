/*
 * Drives the first-time name form opened by MainSceneManager. It pre-fills the labels from saved
 * data, checks the entered family and given names, and asks for confirmation in a common popup. On
 * confirm it saves both names, syncs to the cloud and resumes the scene change the main scene was
 * waiting on. InitMakeName must be called before that step, because OnNameConfirmOK calls back
 * into the stored scene manager.
 */
using UnityEngine;
using System.Text;

public class MakeNameManager : RLayerController
{
    // private variable
    [HideInInspector]
    private MainSceneManager m_SceneManager = null;

    private string userFamName = string.Empty;
    private string userName = string.Empty;

    public UILabel famNameDefalutLabel;
    public UILabel lastNameDefaultLabel;

    public override void DoEnable()
    {
        base.DoEnable();

        string famName = Singleton<GameBase>.Instance.dataManager.GetData("GirlFirstlName", string.Empty);
        string lastName = Singleton<GameBase>.Instance.dataManager.GetData("GirlLastlName", string.Empty);

        // Placeholders are shown whenever the family name is empty, even if a last name was saved.
        if(!string.IsNullOrEmpty(famName))
        {
            famNameDefalutLabel.text = famName;
            lastNameDefaultLabel.text = lastName;
        }
        else
        {
            famNameDefalutLabel.text = Localization.Get("FAMNAME"); 
            lastNameDefaultLabel.text = Localization.Get("COMMON_NAME_TITLE");
        }
        
        Singleton<GameBase>.Instance.pageEffectManager.StartEffect(RPageEffectManager.eEffectType.FadeIn);
    }

    public override void DoDisable()
    {
        base.DoDisable();

        // The icon ad comes back only if the form closes while the main scene is current.
        if (Singleton<GameBase>.Instance.sceneManager.curScene.curSceneType.Equals(CommonDefine.eScene.Scene_Main))
        {
            Singleton<GameBase>.Instance.SDKManager.iconAdView(true);
        }
    }

    public void InitMakeName(MainSceneManager _sceneManager)
    {
        m_SceneManager = _sceneManager;
    }

    public void OnOKBtn(string _famName,string _name)
    {
        string savedFamName = Singleton<GameBase>.Instance.dataManager.GetData("GirlFirstlName", string.Empty);
        string savedLastName = Singleton<GameBase>.Instance.dataManager.GetData("GirlLastlName", string.Empty);
        // Empty inputs fall back to saved values, so one field may be left blank when a name
        // already exists; both must end up non-empty.
        if (string.IsNullOrEmpty(_famName))
            _famName = savedFamName;

        if (string.IsNullOrEmpty(_name))
            _name = savedLastName;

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
            // Family and given name are joined with no separator for the confirm text, e.g. "Ab"
            // and "Cd" show as "AbCd".
            StringBuilder nameStr = new StringBuilder();
            nameStr.Append(_famName);
            nameStr.Append(_name);
            string alertText = string.Format(Localization.Get("CONFIRM_NAME_DESC"), nameStr);
            // The popup gets this object and the method name OnNameConfirmOK as its confirm
            // target.
            Singleton<GameBase>.Instance.popupManager.CreateCommonPopup(
                gameObject,
                "OnNameConfirmOK",
                string.Empty,
                "CONFIRM_NAME_TITLE", alertText,
                "COMMON_OK", "COMMON_CANCEL",
                true,
                true);

            // Pending names are stored only when the confirm popup opens, and OnNameConfirmOK
            // saves whatever was stored last.
            userFamName = _famName;
            userName = _name;
        }
    }

    public void OnNameConfirmOK()
    {
        Singleton<GameBase>.Instance.dataManager.SaveCurData("GirlFirstlName", userFamName);
        Singleton<GameBase>.Instance.dataManager.SaveCurData("GirlLastlName", userName);
        Singleton<GameBase>.Instance.dataManager.SaveCloud();
        Singleton<GameBase>.Instance.SDKManager.iconAdView(false);
        m_SceneManager.OnNextScene();
    }

    public void OnSubmitFamName(string _famName)
    {
        Debug.Log("_famName : " + _famName);
    }

    public void OnSubmitName(string _name)
    {
        Debug.Log("_name : " + _name);
    }
}
