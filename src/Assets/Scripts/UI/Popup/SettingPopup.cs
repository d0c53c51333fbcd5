/*
 * Settings popup. On open it hides the icon ad, loads the vibrate and volume values from UIdata
 * into the toggle and sliders, and sizes itself by login type. Slider callbacks push volumes to
 * the sound manager and swap the thumb sprite at zero. Closing shows the icon ad again, and the
 * cloud login button goes through MainSceneManager's login manager.
 */
using UnityEngine;

public class SettingPopup : RPopupController
{
    public enum eSliderType
    {
        BGMVolume,
        SFXVolume,
        MAXCOUNT,
        Undefine
    }

    public enum eStateType
    {
        On,
        Off,
        MAXCOUNT,
        Undefine
    }

    private const string ZERO_THUMB = "progressbar_p1_4";
    private const string NORMAL_THUMB = "progressbar_p1_3";

    public UISprite BGMThumb;
    public UISprite SFXThumb;

    public SettingToggleManager viberateToggle;
    /// <summary>
    /// Indexed by eSliderType: element 0 is BGM and element 1 is SFX.
    /// </summary>
    public UISlider[] volumeSlider;
    public string personalInfoURL;

    public UISprite popupSprite;
    public GameObject cloudBtn;

    public override void OnClosePopup()
    {
        base.OnClosePopup();
        Singleton<GameBase>.Instance.SDKManager.iconAdView(true);
    }

    public override void OnOpenPopup()
    {
        Singleton<GameBase>.Instance.SDKManager.iconAdView(false);
        InitVibrateValue(Singleton<GameBase>.Instance.dataManager.UIdata.vibrateState, Singleton<GameBase>.Instance.dataManager.UIdata.BgmVolume, Singleton<GameBase>.Instance.dataManager.UIdata.SfxVolume);

        SetCloudBtn();
    }

    private void SetCloudBtn()
    {
        CommonDefine.eLoginType curLoginType;
        if (Singleton<GameBase>.Instance.dataManager.GetCurLoginType().Equals(CommonDefine.eLoginType.CloudLogin))
        {
            cloudBtn.SetActive(false);
            curLoginType = CommonDefine.eLoginType.CloudLogin;
        }
        else
        {
            curLoginType = CommonDefine.eLoginType.Guest;
        }
        Debug.Log("==========curLoginType : "+ curLoginType);
        // popupSize is indexed by the login type's numeric value, so it needs an entry for both
        // Guest and CloudLogin. Only cloud users have the cloud button hidden.
        popupSprite.width = (int)popupSize[((int)curLoginType)].x;
        popupSprite.height = (int)popupSize[((int)curLoginType)].y;
    }

    public void OnBGMVolumeChange(float _value)
    {
        Singleton<GameBase>.Instance.soundManager.SetBGMVolume(_value);
        // At zero or below the thumb switches to ZERO_THUMB; any positive value uses NORMAL_THUMB.
        if(_value <= 0.0f)
        {
            BGMThumb.spriteName = ZERO_THUMB;
        }
        else
        {
            BGMThumb.spriteName = NORMAL_THUMB;
        }
    }

    public void OnSFXVolumeChange(float _value)
    {
        Singleton<GameBase>.Instance.soundManager.SetSFXVolume(_value);
        if (_value <= 0.0f)
        {
            SFXThumb.spriteName = ZERO_THUMB;
        }
        else
        {
            SFXThumb.spriteName = NORMAL_THUMB;
        }
    }

    private void InitVibrateValue(bool _vibrateValue,float _bgmVolume, float _sfxVolume)
    {
        viberateToggle.SetViberateValue(_vibrateValue);
        volumeSlider[(int)eSliderType.BGMVolume].value = _bgmVolume;
        volumeSlider[(int)eSliderType.SFXVolume].value = _sfxVolume;
    }

    public void OnPersonalInfoLinkBtn()
    {
        Application.OpenURL(personalInfoURL);
    }

    public Vector2[] popupSize;

    public void OnGoogleLoginBtn()
    {
        Debug.Log("====================OnGoogleLoginBtn CALL!!");
        MainSceneManager.Instance.loginManager.OnCloud();
        // Calls this popup's own close, which also brings the icon ad back.
        OnClosePopup();
    }
}
