/*
 * Builds the chapter list of the album page. OnEnable sets up the top bar, slider and localized
 * title. InitChapterPage reads every chapter row from XML and adds one AlbumChapterUnit under
 * unitRoot for each row of the current album type, passing AlbumSceneManager's slider deco percent
 * so each unit can decide whether it is locked.
 */
using UnityEngine;
using System.Collections.Generic;

public class AlbumChapterSelectController : RLayerController
{
    private const string TITLE_KEY_HEAD = "ALBUM_PAGE_NAME_{0}";
    private const string OTHER_ALBUM_NAME = "book_p13_{0}";

    public UIScrollView scrollView;
    public AlbumChapterUnit chapterUnit;
    public GameObject unitRoot;
    public UILabel albumTitle;

    public DecoSlider decoSlider;

    private List<AlbumChapterInfo> chapterInfoList = new List<AlbumChapterInfo>();

    void OnEnable()
    {
        Singleton<GameBase>.Instance.topBarManager.SetTopBarGroup(true, false);
        AlbumSceneManager.Instance.SetSliderActive(true);
        // The title key uses the album type's numeric value, e.g. a type with value 2 looks up
        // ALBUM_PAGE_NAME_2.
        albumTitle.text = Localization.Get(string.Format(TITLE_KEY_HEAD, ((int)Singleton<GameBase>.Instance.dataManager.UIdata.curAlbumType)));
    }

    public void InitChapterPage()
    {
        LoadChapterInfoData();
    }

    private void LoadChapterInfoData()
    {
        chapterInfoList = XmlParser.Read<AlbumChapterInfo>("Datas/AlbumChapterInfoData", false, false, false);

        // Only matching rows are counted, so chapters are numbered 0, 1, 2 in file order within
        // the album type. Units are added under unitRoot; nothing here removes earlier ones.
        int crChapterNum = 0;
        Debug.Log("============decoSlider.GetCurDecoPercent() : " + AlbumSceneManager.Instance.decoSlider.GetCurDecoPercent());
        for (int i = 0; i < chapterInfoList.Count; i++)
        {
            if (!string.Equals(chapterInfoList[i].AlbumType, Singleton<GameBase>.Instance.dataManager.UIdata.curAlbumType.ToString()))
                continue;

            AlbumChapterUnit chapterInstObj = Instantiate<AlbumChapterUnit>(chapterUnit);
            chapterInstObj.transform.parent = unitRoot.transform;
            chapterInstObj.transform.localPosition = Vector3.zero;
            chapterInstObj.transform.localScale = Vector3.one;
            chapterInstObj.SetChapterInfo(chapterInfoList[i], crChapterNum, AlbumSceneManager.Instance.decoSlider.GetCurDecoPercent(),scrollView);
            crChapterNum++;
        }
    }
}
