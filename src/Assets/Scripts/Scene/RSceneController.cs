/*
 * Base behaviour for a scene root that registers itself with the scene manager whenever its
 * GameObject is enabled. Enabling makes it the current scene, optionally adds it to the back
 * history, starts a fade-in, and sets the top bar and free-charge group. It then plays the scene
 * BGM unless that track is already playing. Subclasses hook SceneEnable, SceneDisable and
 * DoMenuallyBack, and the button handlers forward back and next navigation to the managers.
 */
using System.Collections;
using System.Collections.Generic;

using UnityEngine;

public class RSceneController : MonoBehaviour
{
    #region ********** [Public] Memeber Variable ********** 
    public CommonDefine.eScene curSceneType { get { return m_CurScene; } }
    public CommonDefine.eScene prevSceneType { get { return m_PrevScene; } }
    public CommonDefine.eScene nextSceneType { get { return m_NextScene; } }
    #endregion

    #region ********** [SerializeField] Memeber Variable ********** 
    [SerializeField] private string sceneBGM; 
    [SerializeField] private CommonDefine.eScene m_CurScene;
    [SerializeField] private CommonDefine.eScene m_PrevScene;
    [SerializeField] private CommonDefine.eScene m_NextScene;

    [SerializeField] private bool m_IsSaveBackScene = true;
    [SerializeField] private bool m_IsUseTopBar = true;
    [SerializeField] private bool m_IsUseFadeEffect = true;
    [SerializeField] private bool m_IsUseTopFreeCharge =true;
    #endregion
    //============================================================================================================================

    #region ********** Event ********** 
    private void OnEnable()
    {
        SceneEnable();
        SetSceneBGM();
    }

    private void OnDisable()
    {
        if (GameBase.applicationIsQuitting)
        {
            return;
        }
        SceneDisable();
    }
    #endregion

    private void SetSceneBGM()
    {
        // Skips the restart when this track is already playing, so the music continues between
        // scenes that share a BGM.
        if(!AudioController.IsPlaying(sceneBGM))
        {
            GameBase.Instance.soundManager.PlayBGM(sceneBGM);
        }
    }

    #region ********** [Public] Memeber Method ********** 
    public virtual void SceneEnable()
    {
        GameBase.Instance.sceneManager.curScene = this;
        if(m_IsSaveBackScene)
        {
            GameBase.Instance.sceneManager.AddBackScene(this);
        }
        if(m_IsUseFadeEffect)
        {
            GameBase.Instance.pageEffectManager.StartEffect(RPageEffectManager.eEffectType.FadeIn);
        }
        CheckTopBarEnable();
        
    }


    public virtual IEnumerator DoMenuallyBack()
    {
        // The base version allows going back immediately; an override can do its own steps before
        // setting isBackOK.
        GameBase.Instance.sceneManager.isBackOK = true;
        yield return null;
    }

    public virtual void SceneDisable()
    {
    }
    #endregion

    private void CheckTopBarEnable()
    {
        GameBase.Instance.topBarManager.SetTopBarGroup(m_IsUseTopBar, true);
        // The free-charge group is turned off whenever the top bar is hidden, regardless of its
        // own flag.
        if (!m_IsUseTopBar)
        {
            GameBase.Instance.topBarManager.SetFreeChargeGroup(false);
        }
        else
        {
            GameBase.Instance.topBarManager.SetFreeChargeGroup(m_IsUseTopFreeCharge);
        }
    }

    #region ********** [Public] Event Method ********** 
    public void OnBackButton()
    {
       GameBase.Instance.backManager.GoBackPage();

    }

    public void OnNextScene(bool _isDestroyPrevScene = true)
    {
        // Changes to the next scene set in the Inspector; the flag handed to the scene manager
        // defaults to true.
        GameBase.Instance.sceneManager.OnChangeScene(nextSceneType,_isDestroyPrevScene);
    }

    #endregion
}
