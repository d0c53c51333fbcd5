/*
 * Base behaviour for a popup prefab whose instances are opened through the popup manager.
 * PopupConditionCheck queues the popup only when every configured condition passes and the
 * overridable manual check agrees. Opening an instance updates those conditions and sets the
 * particle camera, and Start plays the open sound and attaches scale and alpha tweens copied from
 * the manager's templates. Closing raises the close-current-popup event before destroying the
 * object, which lets the manager advance its queue.
 */
using UnityEngine;

public class RPopupController : MonoBehaviour
{
    #region ********** [Public] Memeber Variable ********** 
    public UIPanel popupPanel;
    [HideInInspector] public bool isUseParticleCam;
    /// <summary>
    /// CreatePopup sets this to true on each instance it makes before OnOpenPopup runs, so those
    /// instances skip the manual insert in OnOpenPopup.
    /// </summary>
    [HideInInspector] public bool isOpenPopup;
    public bool isStartPopup;
    public GameObject sendMsgObject;
    public string sendMsgMethodName;
    
    //임시 변수
    public bool isMenuallyPop;
    public GameObject popTweenGroup;

    public UIPanel[] childPanel;

    [HideInInspector] public bool isAutoOpen;
    #endregion

    #region ********** [Private] Memeber Variable ********** 
    [SerializeField] private string m_PrefKey;
    [SerializeField] private Conditions[] m_PopupConditions;
    #endregion
    public string openSoundName = string.Empty;
    //============================================================================================================================

    #region ********** Event ********** 
    #endregion

    #region ********** [Public] Memeber Method ********** 
    public object Clone()
    {
        return MemberwiseClone();
    }

    public Conditions[]  PopupConditions
    {
        get { return m_PopupConditions; }
    }

    public virtual void OnOpenPopup()
    {
        UpdateCondition();
        GameBase.Instance.pageEffectManager.SetParticleCamEnable(isUseParticleCam);
        // A manual popup whose isOpenPopup is still false inserts itself at the front of the shown
        // list, where the close event later removes index 0.
        if (isMenuallyPop && !isOpenPopup)
        {
            GameBase.Instance.popupManager.InsertForceMenuallyPopup(this);
        }

    }

    private void Start()
    {
        
        SetPopOpenEffect();
    }


    public void PopupConditionCheck()
    {
        // Returns at the first failing condition; an empty condition array goes straight to the
        // manual check.
        for (int i = 0; i < m_PopupConditions.Length; i++)
        {
            if (!GameBase.Instance.dataManager.conditionData.CheckPopupCondition(m_PopupConditions[i], m_PrefKey))
                return;
        }
        if(CheckMenuallyConditionCheck())
        { 

            GameBase.Instance.popupManager.AddPopup(this);
        }
    }

    /// <summary>
    /// Subclasses override this to add a check beyond the configured conditions; the base version
    /// accepts.
    /// </summary>
    public virtual bool CheckMenuallyConditionCheck()
    {
        return true;
    }

    private void UpdateCondition()
    {
        
        for (int i = 0; i < m_PopupConditions.Length; i++)
        {
            GameBase.Instance.dataManager.conditionData.UpdateCondition(m_PopupConditions[i], m_PrefKey);
        }

    }

    public virtual void OnClosePopupForce()
    {
        OnClosePopup();
        Debug.Log("=================whosCalling???");
    }

    /// <summary>
    /// Raises the close event first, so the manager drops the front shown popup and opens the next
    /// waiting one. Destroy is deferred to the end of the frame, so this object still exists while
    /// the event handlers run.
    /// </summary>
    public virtual void OnClosePopup()
    {
        
        EventManager.EVENT_CLOSE_CURPOP();
        Destroy(gameObject);
    }

    /// <summary>
    /// Gives the main panel the base depth and stacks the child panels directly above it in array
    /// order. For example, depth 1012 with two children gives the children 1013 and 1014.
    /// </summary>
    public virtual void SetPanelDepth(int _depth)
    {
        popupPanel.depth = _depth;
        for (int i = 0; i < childPanel.Length; i++)
        {
            childPanel[i].depth = _depth + 1 + i;
        }
    }

    private void SetPopOpenEffect()
    {
        // 사운드 #14 팝업 창 열 시
        AudioController.Play(!string.IsNullOrEmpty(openSoundName)? openSoundName : "effect_popup");

        // Without a tween group, only the open sound plays.
        if(popTweenGroup == null)
        {
            return;
        }    
        // The group needs its own UIPanel so its depth can sit one above the popup panel; one is
        // added when missing.
        UIPanel tweenGroupPanel = popTweenGroup.GetComponent<UIPanel>();
        if (tweenGroupPanel == null)
        {
            tweenGroupPanel = popTweenGroup.AddComponent(typeof (UIPanel)) as UIPanel;
        }
        tweenGroupPanel.depth = popupPanel.depth + 1;
        
        // New tween components are added on each Start, take their curve, range and duration from
        // the manager's template tweens, and then replay from the beginning.
        TweenScale popTweenScale = popTweenGroup.AddComponent<TweenScale>();
        TweenAlpha popTweenAlpha = popTweenGroup.AddComponent<TweenAlpha>();
        
        popTweenScale.animationCurve = GameBase.Instance.popupManager.tweenScale.animationCurve;
        popTweenScale.from = GameBase.Instance.popupManager.tweenScale.from;
        popTweenScale.to = GameBase.Instance.popupManager.tweenScale.to;
        popTweenScale.duration = GameBase.Instance.popupManager.tweenScale.duration;
        popTweenScale.enabled = true;
        popTweenScale.ResetToBeginning();
        popTweenScale.PlayForward();

        popTweenAlpha.animationCurve = GameBase.Instance.popupManager.TweenAlpha.animationCurve;
        popTweenAlpha.from = GameBase.Instance.popupManager.TweenAlpha.from;
        popTweenAlpha.to = GameBase.Instance.popupManager.TweenAlpha.to;
        popTweenAlpha.duration = GameBase.Instance.popupManager.TweenAlpha.duration;
        popTweenAlpha.enabled = true;
        popTweenAlpha.ResetToBeginning();
        popTweenAlpha.PlayForward();

    }

    #endregion
}
