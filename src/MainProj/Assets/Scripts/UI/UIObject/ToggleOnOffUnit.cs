/*
 * Holds one on/off flag and mirrors it into selectObj's active state; selectObj is synced only
 * once SetToggleValue runs.
 */
using UnityEngine;

public class ToggleOnOffUnit : MonoBehaviour {
    private bool toggleValue = false;
    public GameObject selectObj;

    public void SetToggleValueReverse()
    {
        SetToggleValue(!toggleValue);
    }

    public void SetToggleValue(bool _value)
    {
        toggleValue = _value;
        selectObj.SetActive(toggleValue);
    }

    public bool GetToggleValue()
    {
        return toggleValue;
    }
}
