using UnityEngine;

/* 이펙트 타입 */
[System.Serializable]
public class ShowEffectGroup
{
    public UITweener[] tweener;
}


public class StorySchoolLookWholeBody : StoryObjectUnit
{
    private enum eShowType
    {
        FadeIn,
        Biger,
        MovPos,
        Undefine,
    }

    private const string PATH_HEADER = "highschool_{0}";

    public UI2DSprite boySprite;

    public ShowEffectGroup[] showTweener;

    public void SetBoyObject(string _boyType, int _showEffectType)
    {
        string bundleNameString = string.Format(PATH_HEADER, _boyType);
        // The formatted name must match a BundleManager.BundleName member exactly, or Enum.Parse
        // throws. A boy type X gives "highschool_X".
        BundleManager.BundleName bundleName = (BundleManager.BundleName)System.Enum.Parse(typeof(BundleManager.BundleName), bundleNameString); 
        Singleton<GameBase>.Instance.bundleManager.SetSpriteAsset(boySprite, "WholeBody", bundleName, true);
        SetShowEffect(_showEffectType);        
    }

    /// <summary>
    /// _showEffectType indexes showTweener directly, so it must lie in 0..Length-1. Each tweener is
    /// rewound before it plays, so a repeat call replays from the start.
    /// </summary>
    private void SetShowEffect(int _showEffectType)
    {
        for (int i = 0; i < showTweener[_showEffectType].tweener.Length; i++)
        {
            showTweener[_showEffectType].tweener[i].enabled = true;
            showTweener[_showEffectType].tweener[i].ResetToBeginning();
            showTweener[_showEffectType].tweener[i].PlayForward();
        }
    }

    public void OnNext()
    {
        StorySceneManager.Instance.OnNextEpisodePageBtn();
    }	
}
