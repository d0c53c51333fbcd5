/*
 * Shows or hides the skip button according to the story end state stored for the currently loaded
 * story file path; CheckUseSkip reads that state and passes it straight to UseSkipBtn.
 */
using UnityEngine;

public class SkipBtnManager : MonoBehaviour
{
    public GameObject btnObj;
    public CommonDefine.eScriptType[] useSkipScriptArr;

    public void CheckUseSkip()
    {
        CommonDefine.eScriptType curScriptType = StorySceneManager.Instance.GetCurScriptType();
        StoryInfo curStoryInfo = StorySceneManager.Instance.GetCurStoryInfo();

        UseSkipBtn((Singleton<GameBase>.Instance.dataManager.storyData.GetStoryEndState(Singleton<GameBase>.Instance.dataManager.storyData.storyResourceData.loadFilePath)));
    }

    public void UseSkipBtn(bool _isUse)
    {
        btnObj.SetActive(_isUse);
    }

}
