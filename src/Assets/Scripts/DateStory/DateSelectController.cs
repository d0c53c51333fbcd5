/*
 * Tracks the chosen date type and broadcasts every change through
 * EventManager.EVENT_SELECT_DATE_TYPE. This component also listens to that event, so
 * m_SelectDateType always mirrors the last broadcast. Start and every boy selection send Undefine
 * to clear the choice.
 */
using System;
using UnityEngine;

public class DateSelectController : MonoBehaviour
{
    [SerializeField]
    private DateCoupleLookController coupleLookCtrl;

    private CommonDefine.eDateType m_SelectDateType = CommonDefine.eDateType.Undefine;

    void Start()
    {
        this.InitObject();
    }

    public void OnEnable()
    {
        EventManager.EVENT_SELECT_DATE_BOY += EventSelectDateBoy;
        EventManager.EVENT_SELECT_DATE_TYPE += EventSelectDateType;
    }

    void OnDisable()
    {
        EventManager.EVENT_SELECT_DATE_BOY -= EventSelectDateBoy;
        EventManager.EVENT_SELECT_DATE_TYPE -= EventSelectDateType;
    }

    private void EventSelectDateType(CommonDefine.eDateType _dateType)
    {
        this.m_SelectDateType = _dateType;
    }

    private void EventSelectDateBoy(CommonDefine.eCharacterType _selectBoyType)
    {
        this.InitObject();
    }

    private void InitObject()
    {
        // Sends Undefine to every listener, including this one, so all date buttons drop their
        // highlight.
        EventManager.EVENT_SELECT_DATE_TYPE(CommonDefine.eDateType.Undefine);
    }

    public void OnSelectDateBtn(CommonDefine.eDateType _dateType)
    {
        // Pressing the type that is already selected sends nothing, so listeners do not replay
        // their select effects.
        if (this.m_SelectDateType.Equals(_dateType))
        {
            return;
        }

        EventManager.EVENT_SELECT_DATE_TYPE(_dateType);
    }
}
