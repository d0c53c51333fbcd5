/*
 * Popup button that loads the mini story scene and then closes the popup.
 */
using UnityEngine;

public class MiniStoryAttendCompletePop : RPopupController 
{
    public void OnGoToMiniStoryBtn()
    {
        Singleton<GameBase>.Instance.sceneManager.OnChangeScene(CommonDefine.eScene.Scene_MiniStory, false);
        //팝업 닫기
        OnClosePopup();
    }
}
