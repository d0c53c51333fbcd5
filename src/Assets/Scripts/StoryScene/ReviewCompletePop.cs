/*
 * Popup that plays a scene-change particle when it starts. When confirmed, it re-enables the back
 * key, closes itself and raises the story-end-object close event with an Undefine scene.
 */
using UnityEngine;

public class ReviewCompletePop : RPopupController
{
    
	// Use this for initialization
	void Start ()
    {
        Singleton<GameBase>.Instance.commonParticleManager.PlaySystemParticle(CommonParticleManager.eCommonParticle.DateSceneChangeLook);
	}

    public void OnOk()
    {
        Singleton<GameBase>.Instance.backManager.isDontUseESC = false;
        OnClosePopup();
        EventManager.EVENT_STORY_END_OBJECT_CLOSE.Invoke(CommonDefine.eScene.Undefine);
    }
}
