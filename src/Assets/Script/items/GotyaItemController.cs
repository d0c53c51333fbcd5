/*
 * Base for each gacha reward manager: it holds the inspector-set rate entry and hooks three
 * EventManager events to virtual handlers that subclasses override to save, undo or close a round
 * of draws. GetGotyaRateInfo reports the rate and availability that the result controller uses for
 * weighted picks.
 */
using UnityEngine;
using System;

[Serializable]
public class GotyaRateInfo
{
    public CommonDefine.eGotyaItemType gotyaItemType;
    /// <summary>
    /// Rate weight kept as a string; the result controller parses it with Convert.ToInt32, so it
    /// must hold an integer.
    /// </summary>
    public string       gotyaRate;
    [HideInInspector]
    public bool isEnableGotya;
}
public class GotyaItemController : MonoBehaviour 
{
    private enum eRateTestType                    // 디버그를 위한 enum들
    {
        Decointerior,
        albumKey,
        inviteticket,
        specialCloth,
    };

    [SerializeField]
    private GotyaRateInfo gotyaRateInfo;

    public GotyaSceneTestRate gotyaRate;

    private void OnEnable()
    {
        // Subscribed while enabled and removed in OnDisable, so disabled managers take no part in
        // saving or undoing results.
        EventManager.EVENT_DO_SAVE_GOTYA_RESULT         += EventSaveGotyaItem;
        EventManager.EVENT_GOTYA_RESULT_END             += EventResetSaveGotyaItem;
        EventManager.EVENT_GOTYA_RMOVE_PREV_RESULT      += EventRemoveResultItem;
    }

    private void OnDisable()
    {
        EventManager.EVENT_DO_SAVE_GOTYA_RESULT         -= EventSaveGotyaItem;
        EventManager.EVENT_GOTYA_RESULT_END             -= EventResetSaveGotyaItem;
        EventManager.EVENT_GOTYA_RMOVE_PREV_RESULT      -= EventRemoveResultItem;
    }
    protected virtual void EventRemoveResultItem()
    {
        Debug.Log("~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~CALL EventRemoveResultItem!!!!");
    }
    protected virtual void EventSaveGotyaItem()
    {
    }
    protected virtual void EventResetSaveGotyaItem()
    {
    }
    public GotyaRateInfo GetGotyaRateInfo()
    {
        // 모두 보유한 경우 rate를 강제 0으로 함.
        if (CheckHaveAllItem())
        {
            gotyaRateInfo.gotyaRate = 0.ToString();
        }

        #region Debug 용 Test 코드
        if (GotyaSceneManager.Instance.isTestMode)
        {
            // In test mode, the value typed into GotyaSceneTestRate replaces the rate, even after
            // it was forced to 0 above.
            gotyaRateInfo.gotyaRate = gotyaRate.rateValue.ToString();
        }
        #endregion

        #region 개별 디버그 용으로 보유 여부를 체크하여 픽업되도록 조건 분기
        // Availability is decided apart from the rate, so a nonzero test rate still cannot make a
        // fully owned reward pickable.
        gotyaRateInfo.isEnableGotya = !CheckHaveAllItem();
        #endregion

        return gotyaRateInfo;
    }

	public virtual bool CheckHaveAllItem()
	{
		// Subclasses that do not override this always report their reward as enabled.
		return false;
	}
}
