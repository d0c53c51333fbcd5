/*
 * One chapter button of the album list. SetChapterInfo unlocks it when the slider's deco percent
 * reaches the chapter's requirement, then fills its labels and sprite. OnGoStoryPage opens the
 * chapter's story page, or while locked offers a popup that leads to the Gotya scene's deco tab.
 */
using UnityEngine;

public class AlbumChapterUnit : MonoBehaviour
{
    private enum eColorType
    {
        lockTitle = 0,
        unlockTitle,
    }

    private const string CHAPTER_SPRITE_NAME = "btn_p13_{0}_{1}";

    public UILabel chapterLabel, requireDecoLabel ,titleLabel;
    public GameObject lockObj;
    public UI2DSprite chapterSprite;
    /// <summary>
    /// Indexed by eColorType: entry 0 colors locked titles and entry 1 unlocked ones, so at least
    /// two colors are needed.
    /// </summary>
    public Color[] UIColor;
    private AlbumChapterInfo m_ChapterInfo;

    public UIDragScrollView dragScrollView;

    private int m_CrChapter = 0;

    /// <summary>
    /// Starts locked and is only cleared in SetChapterInfo.
    /// </summary>
    private bool m_isLock = true;

    public void SetChapterInfo(AlbumChapterInfo _chapterInfo, int _curChapter,double _curDecoPercent, UIScrollView _scrollView)
    {
        m_ChapterInfo = _chapterInfo;
        dragScrollView.scrollView = _scrollView;
        // DecoRequire is parsed with Convert.ToInt32, so a non-numeric value throws. A requirement
        // of 30 unlocks at 30.0 percent but not at 29.9.
        if (System.Convert.ToInt32(_chapterInfo.DecoRequire) <= _curDecoPercent)
        {
            m_isLock = false;
        }
        chapterLabel.text = string.Format(Localization.Get("COMMON_CHAPTER"), _curChapter + 1);

        // _curChapter is zero-based. The label and m_CrChapter use it plus one while the sprite
        // name uses it as is, e.g. index 2 shows chapter 3 with sprite btn_p13_<type>_2.
        m_CrChapter = _curChapter + 1;
        lockObj.SetActive(m_isLock);
        titleLabel.color = m_isLock ? UIColor[((int)eColorType.lockTitle)] : UIColor[((int)eColorType.unlockTitle)] ;
        titleLabel.text = _chapterInfo.ChapterTitle;
        requireDecoLabel.text = string.Format(Localization.Get("DECO_ALERT"), System.Convert.ToInt32(_chapterInfo.DecoRequire));
        string spriteName = string.Format(CHAPTER_SPRITE_NAME, _chapterInfo.AlbumType, _curChapter);
        Singleton<GameBase>.Instance.bundleManager.SetSpriteAsset(chapterSprite, spriteName, BundleManager.BundleName.album_chapter_image, true);
    }

    public void OnGoStoryPage()
    {
        if (m_isLock)
        {
            Singleton<GameBase>.Instance.popupManager.CreateCommonPopup(gameObject, "OnGoToWaitRoom", string.Empty, Localization.Get("COMMON_ALERT"), Localization.Get("DECO_ALERT_POP"), Localization.Get("COMMON_OK"), Localization.Get("COMMON_CANCEL"), false);
        }
        else
        {
            AlbumSceneManager.Instance.DoChangeToStoryPage(m_ChapterInfo, m_CrChapter);
        }
    }

    public void OnGoToWaitRoom()
    {
        Singleton<GameBase>.Instance.dataManager.UIdata.prevAlbumInfo = null;
        Singleton<GameBase>.Instance.dataManager.UIdata.openForceTapType = MyRoomContents.eOpenTapType.OnDecoItem;
        Singleton<GameBase>.Instance.sceneManager.OnChangeScene(CommonDefine.eScene.Scene_Gotya, true);
    }
}
