/*
 * Toggles one date button's highlight from EVENT_SELECT_DATE_TYPE. A matching type shows
 * selectObject and replays selectTweenAni from its start. Any other type hides selectObject.
 */
using System;
using UnityEngine;

public class DateSelectUnit : MonoBehaviour
{
    public CommonDefine.eDateType thisDateType;

    public GameObject selectObject;
    public UITweener selectTweenAni;

    /// <summary>
    /// Set while highlighted, so a repeated broadcast of the same type does not restart the tween.
    /// Cleared whenever a different type arrives.
    /// </summary>
    private bool m_IsSelectBtn = false;

    private void OnEnable()
    {
        EventManager.EVENT_SELECT_DATE_TYPE += EventSelectDateType;
    }

    private void OnDisable()
    {
        EventManager.EVENT_SELECT_DATE_TYPE -= EventSelectDateType;
    }

    private void EventSelectDateType(CommonDefine.eDateType _selectDateType)
    {

        // Without a selectObject the unit ignores every broadcast and leaves m_IsSelectBtn
        // unchanged.
        if (this.selectObject == null)
        {
            return;
        }

        if (_selectDateType.Equals(this.thisDateType))
        {
            if (this.m_IsSelectBtn)
            {
                return;
            }

            this.selectObject.SetActive(true);

            this.selectTweenAni.enabled = true;
            this.selectTweenAni.ResetToBeginning();
            this.selectTweenAni.PlayForward();

            this.m_IsSelectBtn = true;
        }
        else
        {
            this.selectObject.SetActive(false);
            this.m_IsSelectBtn = false;
        }

    }
}
