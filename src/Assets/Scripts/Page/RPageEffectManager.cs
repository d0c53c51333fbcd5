/*
 * Plays full-screen page transition tweens under one root object and toggles the particle camera
 * that another component registers. Each enum value is used as an index into the tweener array, so
 * the Inspector array order must match FadeIn, FadeOut. StartEffect shows the root and replays the
 * chosen tween from its start. OnEndEffect, given the finished tweener, hides the root again.
 */
using UnityEngine;

public class RPageEffectManager : MonoBehaviour
{
    public enum eEffectType
    {
        FadeIn,
        FadeOut,
        MAXCOUNT

    }

    #region ********** [Public] Memeber Variable ********** 
    public UITweener[] effectTweener;
    public GameObject effectRoot;
    #endregion

    #region ********** [Private] Memeber Variable ********** 
    private Camera m_CurParticleCam;
    #endregion

    //============================================================================================================================

    #region ********** Event ********** 
    private void OnEnable()
    {
        // Disables every tweener on enable so none plays until StartEffect chooses one.
        for(int i=0; i < effectTweener.Length; i++)
        {
            effectTweener[i].enabled = false;
        }
        InitObj();
    }
    #endregion
    public void InitObj()
    {
        effectRoot.SetActive(false);
    }

    public void OnEndEffect(UITweener _curTweener)
    {
        InitObj();
        _curTweener.enabled = false;
    }

    public void StartEffect(eEffectType _effectType)
    {
        effectRoot.SetActive(true);

        effectTweener[((int)_effectType)].enabled = true;
        effectTweener[((int)_effectType)].ResetToBeginning();
        effectTweener[((int)_effectType)].PlayForward();
        
    }

    public void SetParticleCam(Camera _particleCam)
    {
        m_CurParticleCam = _particleCam;
    }

    public void SetParticleCamEnable(bool _isEnable)
    {
        if (m_CurParticleCam != null)
        {
            m_CurParticleCam.enabled = _isEnable;
        }
    }
}
