/*
 * Swaps the story background sprite using fade-out and fade-in tweens, and slides in a side
 * background when the file list names more than one image. SetStoryBG takes a comma-separated list
 * and stores it in StorySceneManager.BGFile. It then either plays the Off tween or loads the
 * sprite at once. OnEndBGOFF reloads from BGFile and plays the On tween. m_PrevBGCount keeps the
 * previous list's name count, so the side image only changes when that count changes.
 */
using UnityEngine;

public class StoryBGManager : MonoBehaviour {

    [SerializeField] private UI2DSprite m_BGSprite;
    [SerializeField] private UI2DSprite m_SideBGSprite;
    public UITweener[] m_BGTweener;

    public GameObject sideBGRoot;
    public UITweener sideBGTweener;

    /// <summary>
    /// Starts at 1, meaning a single background and no side image.
    /// </summary>
    private int m_PrevBGCount = 1;

    private void OnEnable()
    {
        for (int i = 0; i < m_BGTweener.Length; i++)
            m_BGTweener[i].enabled = false;

        sideBGTweener.enabled = false;
        sideBGRoot.SetActive(false);

    }

    public void SetStoryBG(string _fileName, bool _isSkip)
    {
        string[] bgNameArr = _fileName.Split(new char[] { ',' });
        string prevFile = StorySceneManager.Instance.BGFile;
        // BGFile is updated even while skipping, so a later LoadBG uses the newest list.
        StorySceneManager.Instance.BGFile = _fileName;

        // 스킵 중이라면 배경 파일만 바꾸어 준다.
        if (_isSkip)
            return;

        // Transitions only when the first name is non-empty and differs from the current sprite's
        // name; otherwise LoadBG sets the sprite directly without the Off tween.
        if (!string.Equals(m_BGSprite.sprite2D.name, bgNameArr[0]) && !string.IsNullOrEmpty(bgNameArr[0]))
        {
            TweenPlay(m_BGTweener[(int)eBGEffectType.Off]);
            ShowSideBG(bgNameArr.Length, bgNameArr);
        }
        else
            LoadBG();
    }

    private void LoadBG()
    {
        string[] bgNameArr = StorySceneManager.Instance.BGFile.Split(new char[] { ',' });
        Singleton<GameBase>.Instance.bundleManager.SetSpriteAsset(m_BGSprite, bgNameArr[0], BundleManager.BundleName.story_bg, false);
        m_BGSprite.color = Vector4.one;
        ShowSideBG(bgNameArr.Length, bgNameArr);
    }

    private void ShowSideBG(int _curBGCount, string[] _bgNameArr)
    {
        // Example: going from "a" to "a,b" gives a count of 2, which is greater than 1, so the
        // side sprite loads the second name and its tween plays forward; going back to "a" plays
        // the tween in reverse.
        if (m_PrevBGCount.Equals(_curBGCount))
            return;

        bool useSideBG = _curBGCount > m_PrevBGCount;

        sideBGRoot.SetActive(useSideBG);
        if (useSideBG)
        {
            Singleton<GameBase>.Instance.bundleManager.SetSpriteAsset(m_SideBGSprite, _bgNameArr[1], BundleManager.BundleName.story_bg, false);
            sideBGTweener.enabled = true;
            sideBGTweener.ResetToBeginning();
            sideBGTweener.PlayForward();
        }
        else
            sideBGTweener.PlayReverse();

        m_PrevBGCount = _curBGCount;
    }

    // 배경 넘김 연출
    public void OnEndBGOFF()
    {
        LoadBG();
        TweenPlay(m_BGTweener[(int)eBGEffectType.On]);
    }

    private void TweenPlay(UITweener _tweener)
    {
        _tweener.ResetToBeginning();
        _tweener.enabled = true;
        _tweener.PlayForward();
    }

    /// <summary>
    /// Values index m_BGTweener: On is element 0 and Off is element 1.
    /// </summary>
    private enum eBGEffectType : int
    {
        On = 0,
        Off,
        Undefine
    }
}
