/*
 * Shows an illustration sprite from the episode illustration bundle, and both buttons advance the
 * story to the next episode page. SetIllust loads _fileName from that same bundle whatever
 * character type is passed.
 */
using UnityEngine;

public class ScriptIllustObjectUnit : StoryObjectUnit
{
    private const string ILLUST_FILE_HEADER = "illust_{0}";

    public UI2DSprite illustSprite;
    public UITweener[] illustUITweener;

    public void SetIllust(string _fileName, CommonDefine.eCharacterType _characterType = CommonDefine.eCharacterType.Undefine)
    {
        BundleManager.BundleName bundleName;
        if (_characterType.Equals(CommonDefine.eCharacterType.Undefine))
            bundleName = BundleManager.BundleName.episode_illust;
        else
        {
            string loadFilePath = string.Format(ILLUST_FILE_HEADER, _characterType);
            bundleName = BundleManager.BundleName.episode_illust;
        }
        Singleton<GameBase>.Instance.bundleManager.SetSpriteAsset(illustSprite, _fileName, bundleName, true);
    }

    public void OnGoWaitRoomBtn()
    {
        StorySceneManager.Instance.OnNextEpisodePageBtn(false, -1);
        // The object is hidden right after it asks the scene to move to the next page.
        gameObject.SetActive(false);
    }

    public void OnIllustSelect()
    {
        StorySceneManager.Instance.OnNextEpisodePageBtn(false, -1);
    }
}
