/*
 * Displays a story image cut from an asset bundle and blocks the story's next-page input until its
 * tweens finish. It also adds a frame for object cuts and records mini-cut indices.
 */
using UnityEngine;
using CommonDefine;

public class StoryImageCutObject : StoryObjectUnit
{
    public UI2DSprite objectSprite;
    public UI2DSprite frameSprite;

    public UITweener[] cutTweener;

    private void OnEnable()
    {
        // Next-page input is blocked whenever the cut appears. It reopens in OnEndTweener, or in
        // SetObject when no tween plays.
        UseNextBtn(false);
    }

    public void SetObject(string _objectName, BundleManager.BundleName _bundleName, eStoryObjectType _objType, bool _isShowTweener)
    {
        // The frame is hidden by default and shown only for StoryObjectCut, so a reused object
        // never keeps the frame of an earlier cut.
        frameSprite.gameObject.SetActive(false);

        Singleton<GameBase>.Instance.bundleManager.SetSpriteAsset(objectSprite, _objectName, _bundleName, true);

        switch (_objType)
        {
            case CommonDefine.eStoryObjectType.StoryObjectCut:
                {
                    frameSprite.gameObject.SetActive(true);
                }
                break;
            case CommonDefine.eStoryObjectType.MiniCut:
                {
                    SaveMinicutData(_objectName);
                }
                break;
        }
        
        if (_isShowTweener == true)
        {
            for (int i = 0; i < cutTweener.Length; i++)
            {
                cutTweener[i].enabled = true;
                cutTweener[i].ResetToBeginning();
                cutTweener[i].PlayForward();
            }
        }
        else
        {
            for (int i = 0; i < cutTweener.Length; i++)
            {
                cutTweener[i].enabled = false;
                UseNextBtn(true);
            }
        }
    }

    public void OnEndTweener()
    {
        UseNextBtn(true);
    }

    private void UseNextBtn(bool _isUseNext)
    {
        StorySceneManager.Instance.SetNextPageColliderEnable(_isUseNext);
    }

    private void SaveMinicutData(string _imageFilePath)
    {
        // The name must contain an underscore, and the part after the first one is recorded:
        // cut_05 records 05, and a name with no underscore throws.
        string[] splitStr = _imageFilePath.Split('_');

        Singleton<GameBase>.Instance.dataManager.storyData.AddRecordMinicutIndex(splitStr[1]);
    }
}
