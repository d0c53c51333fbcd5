/*
 * Tells the player that a new album chapter has opened and shows either an OK button or a button
 * that goes to the album scene. InitObj fills the text, grants one AlbumKey and then waits until
 * OnClosePopup sets isClose, so a caller can yield on it. OnGoAlbumPageBtn closes first, then
 * stores the album type in UIdata and switches scenes.
 */
using UnityEngine;
using System.Collections;

public class NextAlbumOpenAlertPop : RPopupController {

    /// <summary>
    /// Values double as indices into bottomBtnArr: OK is 0 and GoAlbum is 1.
    /// </summary>
    private enum eBtnType : int {
        OK,
        GoAlbum,
        Undefine
    }

    [HideInInspector]
    public AlbumChapterInfo chapterInfo = null;
    [HideInInspector]
    public bool isLastOpenPop = false;
    [HideInInspector]
    public int chapterNum = 0;

    public GameObject[] bottomBtnArr;
    public UILabel descLabel;
    
    private bool isClose = false;
    public string callMessage;

    private CommonDefine.eAlbumType  m_CurAlbumType;

    #region OverrideFunction

    public override void OnOpenPopup() {
        base.OnOpenPopup();
    }
    #endregion

    public IEnumerator InitObj(bool _isLastOpenPop, AlbumChapterInfo _chapterInfo, int _chapterNum) {
        isLastOpenPop = _isLastOpenPop;
        chapterInfo = _chapterInfo;
        chapterNum = _chapterNum;
        SetObject();
        // The key is granted when the popup is set up, not when it is closed.
        Singleton<GameBase>.Instance.goodsManager.SetGoodsValue(CommonDefine.eGoodsType.AlbumKey, "1");
        while (!isClose) {
            yield return null;
        }
    }

    private void SetObject() {
        // AlbumType serves both as the prefix of the "{0}_HEAD" title key and as an eAlbumType
        // member name, so it must match a member exactly or Enum.Parse throws.
        string albumTitle = Localization.Get(string.Format("{0}_HEAD", chapterInfo.AlbumType), true);
        m_CurAlbumType = (CommonDefine.eAlbumType)System.Enum.Parse(typeof(CommonDefine.eAlbumType), chapterInfo.AlbumType);
        descLabel.text = string.Format(Localization.Get("ALBUM_OPEN_LAERT_DESC", true), albumTitle, chapterInfo.ChapterNum);

        CheckBottomBtnType();
    }

    private void CheckBottomBtnType() {
        // Only the last popup in a series offers the album shortcut; earlier ones show OK.
        NextAlbumOpenAlertPop.eBtnType curBtnType = (isLastOpenPop) ? eBtnType.GoAlbum : eBtnType.OK;
        SetBtnActive(curBtnType);
    }

    private void SetBtnActive(NextAlbumOpenAlertPop.eBtnType _visibleBtn) {
        for (int i = 0; i < bottomBtnArr.Length; i++) {
            bottomBtnArr[i].SetActive(false);
            // Every button is hidden first, and only the one whose index equals the enum value is
            // shown again.
            if (i.Equals((int)_visibleBtn)) {
                bottomBtnArr[i].SetActive(true);
            }
        }
    }

    public void OnGoAlbumPageBtn() {
        // Closing first sets isClose, releasing any InitObj wait before the scene change begins.
        OnClosePopup();
        Singleton<GameBase>.Instance.dataManager.UIdata.prevAlbumInfo = null;
        Singleton<GameBase>.Instance.dataManager.UIdata.curAlbumType = m_CurAlbumType;
        Singleton<GameBase>.Instance.sceneManager.OnChangeScene(CommonDefine.eScene.Scene_Album, false );
    }

    public override void OnClosePopup() {
        base.OnClosePopup();
        isClose = true;
    }
}
