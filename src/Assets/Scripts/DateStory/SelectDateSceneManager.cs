/*
 * When the scene is enabled, runs the base setup, then initialises the story info controller,
 * which builds the boy buttons.
 */
using BecomeSDK;
using UnityEngine;

public class SelectDateSceneManager : RSceneController
{
    public DateStoryInfoController storyInfoCtrl;

    public override void SceneEnable()
    {
        base.SceneEnable();
        this.storyInfoCtrl.InitObject();
    }

    #region preview controll

    public void OnShowPreviewBtn()
    {
    }
    #endregion
}
