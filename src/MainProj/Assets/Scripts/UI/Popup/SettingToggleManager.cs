/*
 * Keeps a pair of on/off units in step for the vibrate setting and passes the On unit's value to
 * the sound manager.
 */
using UnityEngine;

public class SettingToggleManager : MonoBehaviour
{
    private enum eToggleStateType
    {
        On,
        Off,
        MAXCOUNT,
        Undefine
    }

    public ToggleOnOffUnit[] toggleUnitArr;
    
    public void OnToggle()
    {
        // Every unit flips, so the pair stays opposite only if SetViberateValue set it that way
        // first.
        for (int i = 0; i < toggleUnitArr.Length; i++)
        {
            toggleUnitArr[i].SetToggleValueReverse();
        }
        //진동설정
        Singleton<GameBase>.Instance.soundManager.SetVibrate(toggleUnitArr[((int)eToggleStateType.On)].GetToggleValue());
    }

    //UI OPEN 초기화용
    public void SetViberateValue(bool _isOn)
    {
        toggleUnitArr[((int)eToggleStateType.On)].SetToggleValue(_isOn);
        toggleUnitArr[((int)eToggleStateType.Off)].SetToggleValue(!_isOn);
    }
}
