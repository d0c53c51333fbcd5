/*
 * Queues popups and shows them one at a time under a popup root. Shown instances are kept with the
 * current one at index 0, and waiting prefabs are kept in arrival order. CheckOpenPop instantiates
 * the next waiting popup only when nothing is shown. Closing a popup raises an event, which this
 * manager handles by removing index 0 and checking the queue again. A depth counter spaces the
 * panel depths of force-opened popups.
 */
using System.Collections.Generic;

using UnityEngine;

public class RPopupManager : MonoBehaviour
{
    #region ********** [Public] Memeber Variable ********** 
    public GameObject popupRoot;
    public CommonPop commonPopupObj;

    public TweenScale tweenScale;
    public TweenAlpha TweenAlpha;

    /// <summary>
    /// Counts force-opens since EventClosePopup last reset it to zero; each popup's panel depth
    /// includes ten times this value.
    /// </summary>
    private int popupDepth;
    #endregion

    #region ********** [Private] Memeber Variable ********** 
    private List<RPopupController> m_WaitPopupList = new List<RPopupController>();
    private List<RPopupController> m_ShowPopupList = new List<RPopupController>();
    #endregion

    //============================================================================================================================

    #region ********** Event ********** 
    private void OnEnable()
    {
        EventManager.EVENT_CLOSE_CURPOP += EventClosePopup;
    }

    private void OnDisable()
    {
        EventManager.EVENT_CLOSE_CURPOP -= EventClosePopup;
    }

    #endregion

    #region ********** Action ********** 
    private void EventClosePopup()
    {
       
        if (m_ShowPopupList.Count > 0)
        {
            m_ShowPopupList.RemoveAt(0);
        }

        // Resets the depth counter once at most one child remains under the game's popup root.
        if(GetCurPopupCount() <= 1)
        {
            popupDepth = 0;
        }
        CheckOpenPop();
    }
    #endregion

    #region ********** [Public] Memeber Method ********** 
    public void AddPopup(RPopupController _popup, bool _isUseParticleCam = false)
    {
        // With nothing shown or waiting, the popup opens immediately; otherwise it joins the end
        // of the waiting list.
        if (IsNullList())
        {
            OpenPopupForce(_popup, _isUseParticleCam);
        }
        else
        {
            m_WaitPopupList.Add(_popup);
            CheckOpenPop();
        }
    }

    public void AddForcePopup(RPopupController _popup, bool _isUseParticleCam = false)
    {
        if (IsNullList())
        {
            OpenPopupForce(_popup, _isUseParticleCam);
        }
        else
        {
            // Unlike AddPopup, a queued popup goes to the front of the waiting list, so it opens
            // next.
            m_WaitPopupList.Insert(0, _popup);
            CheckOpenPop();
        }
    }

    /// <summary>
    /// 임시코드
    /// </summary>
    public void InsertForceMenuallyPopup(RPopupController _popup)
    {
        m_ShowPopupList.Insert(0, _popup);
    }

    public void CheckOpenPop()
    {
        // Opens the first waiting popup only when no popup is shown. In every other case,
        // including an empty waiting list, it just re-enables the particle camera.
        if (m_ShowPopupList.Count <= 0 && m_WaitPopupList.Count > 0)
        {
            m_ShowPopupList.Add(CreatePopup(m_WaitPopupList[0]));
            m_WaitPopupList.RemoveAt(0);
        }
        else
        {
            GameBase.Instance.pageEffectManager.SetParticleCamEnable(true);
        }
        
    }

    public bool IsNullList()
    {
        if(m_ShowPopupList.Count <= 0 && m_WaitPopupList.Count <= 0)
        {
            return true;
        }
        return false;
    }

    public void RemoveForceCurPop()
    {
        if (m_ShowPopupList.Count > 0)
        {
            m_ShowPopupList[0].OnClosePopupForce();
        }
        
        CheckOpenPop();
    }

    public void OpenPopupForce(RPopupController _popup,bool _isUseParticleCam = false)
    {
        popupDepth++;
        RPopupController popup = CreatePopup(_popup);

        m_ShowPopupList.Insert(0, popup);
        // Depth is the shown count plus ten times the counter plus 1000. For example, with the
        // counter at 0, the first force-open into an empty list gives 1 + 10 + 1000 = 1011.
        popup.SetPanelDepth(m_ShowPopupList.Count+ (popupDepth * 10)+1000);
        popup.isUseParticleCam = _isUseParticleCam;

    }

    public int GetCurPopupCount()
    {
        int childCount = 0;
        // Iterating a Transform visits only its direct children, so nested objects are not
        // counted.
        foreach(Transform obj in GameBase.Instance.popupRoot.transform)
        {
            childCount++;
        }
        return childCount;
    }

    private RPopupController CreatePopup(RPopupController _CopyPopup)
    {
        // Works on a copy of the passed popup and marks the copy open before OnOpenPopup runs on
        // it.
        RPopupController popup = Instantiate(_CopyPopup);
        popup.isOpenPopup = true;
        popup.transform.parent = popupRoot.transform;
        popup.transform.localScale = Vector3.one;
        popup.transform.localPosition = Vector3.zero;

        popup.OnOpenPopup();

        return popup;
    }


    #endregion

    public void CreateCommonPopup(GameObject _targetObj,string _okMethod,string _cancelMethod,string _title,string _ment,string _okBtnKey,string _cancelBtnKey = "",bool _isUseCloseBtn = false, bool _isCustomStringColor = false)
    {

        // Configures the shared common popup template in place and then force-opens a copy of it,
        // bypassing the waiting list.
        commonPopupObj.Create(_targetObj, _okMethod, _cancelMethod, _title, _ment,_okBtnKey,_cancelBtnKey,_isUseCloseBtn,_isCustomStringColor);

        OpenPopupForce(commonPopupObj);
    }

    public void ShowCurListInfo()
    {
        for (int i = 0; i < m_ShowPopupList.Count; i++)
        {
            Debug.LogFormat("[{0}]CurList : {1}", i, m_ShowPopupList[i].name);
        }
    }

}
