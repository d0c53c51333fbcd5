/*
 * Drives the show and hide animation of a clothing cabinet panel that sits in the layer stack.
 * Opening activates the cabinet, plays the Appear tween and pushes a layer, and closing plays
 * Disappear. When an item is selected, m_IsUseTweenSet makes the end of Disappear start a 0.6
 * second wait followed by Appear again. A plain close instead deactivates the cabinet once
 * Disappear ends. btnDefenceCollider is switched on at each transition and off only in OnEndTween,
 * so it blocks input while a tween runs.
 */
using UnityEngine;
using System.Collections;

public class ClothCabinetManager : RLayerController {

    private enum eTapTitleColor
    {
        active,
        deactive,
        Undefine
    }

    private enum eTween
    { 
        Disappear,
        Appear,
        Undefine
    }


    public GameObject cabinetObj;

    /// <summary>
    /// Indexed by the eTween value: element 0 is the Disappear tween and element 1 is the Appear
    /// tween.
    /// </summary>
    public UITweener[] selectTweener;

    public GameObject btnDefenceCollider;

    /// <summary>
    /// True when Disappear was started by an item selection, so OnDisappearTweenEnd replays Appear
    /// instead of hiding the cabinet.
    /// </summary>
    private bool m_IsUseTweenSet = false;


    public override void DoEnable() 
    { 
        base.DoEnable();

        cabinetObj.SetActive(false);
    }

    public override void DoDisable() {}

    public override void GoBackPrevLayer()
    { 
        base.GoBackPrevLayer();

        // Back navigation closes through the same path as the exit button.
        OnExitBtn();
    }


    private void EventSelectBoyLook(CommonDefine.eCharacterType _characterType, 
                                    CommonDefine.eBoyLookType _boyLookType, 
                                    int _dataIndex)
    { 
        ActionSelectInteriorItem();
    }

    public void ActionSelectItem(CommonDefine.eGirlLookType _lookType, 
                                 CommonDefine.eCouplePoseType _poseType)
    {
        ActionSelectInteriorItem();
    }


    private void ActionSelectInteriorItem()
    {
        m_IsUseTweenSet = true;
        btnDefenceCollider.SetActive(true);

        PlayTweener(eTween.Disappear);
    }



    public void OnSelectItemTween()
    {
        ActionSelectInteriorItem();
    } // on select


    public void OnEndTween()
    {
        btnDefenceCollider.SetActive(false);
    } // on end tween


    private IEnumerator WaitChangeInterior()
    { 
        yield return new WaitForSeconds(0.6f);

        PlayTweener(eTween.Appear);
    } // wait



    private void PlayTweener(eTween _tweenType)
    {
        selectTweener[(int)_tweenType].enabled = true;
        // Resetting before PlayForward restarts the tween from its beginning even if it has
        // already played.
        selectTweener[(int)_tweenType].ResetToBeginning();
        selectTweener[(int)_tweenType].PlayForward();
    }


    public void OnDisappearTweenEnd()
    {
        // Selection replays Appear after a delay, while a plain close falls through to hide the
        // cabinet.
        if (m_IsUseTweenSet)
        {
            StartCoroutine(WaitChangeInterior());
        }

        if (!m_IsUseTweenSet) cabinetObj.SetActive(false);
    }


    public void SetShow(bool _isShow)
    {
        if (_isShow)    OpenList();
        else            CloseList();

        btnDefenceCollider.SetActive(true);
    }


    private void OpenList()
    { 
        cabinetObj.SetActive(true);
        // Cleared so the next Disappear end counts as a plain close unless a selection sets it
        // again.
        m_IsUseTweenSet = false;
        PlayTweener(eTween.Appear);

        AddLayer();
    }

    private void CloseList()
    {
        m_IsUseTweenSet = false;
        PlayTweener(eTween.Disappear);
    }


    public void OnExitBtn() // btn callback
    {
        SetShow(false);
        btnDefenceCollider.SetActive(true);
    }// on exit btn

}
