/*
 * Popup listing the decoration requirement of every album chapter. On Start it reads the chapter
 * XML and clones the inactive template row once per chapter under the template's own parent. It
 * then lets the grid lay out the rows and raises the row panel's depth above the popup panel.
 */
using UnityEngine;
using System.Collections.Generic;

public class DecoInfoPop : RPopupController
{
	public DecoInfoConditionUnit conditionUnit;

	public UIGrid conditionUnitGrid;

	public UIPanel infoUnitPanel;

	List<AlbumChapterInfo> albumChapterInfoList = new List<AlbumChapterInfo>();

	void Start()
	{
		InitObject();
	}

	void InitObject()
	{
		albumChapterInfoList = XmlParser.Read<AlbumChapterInfo>("Datas/AlbumChapterInfoData", false, false, false);

		for (int i = 0; i < albumChapterInfoList.Count; i++)
		{
			// ChapterNum must be an integer string; it becomes the displayed chapter number.
			DoCreateConditionUnit(albumChapterInfoList[i], int.Parse (albumChapterInfoList[i].ChapterNum));
		}

		conditionUnitGrid.repositionNow = true;

		infoUnitPanel.depth = popupPanel.depth + 1;
	}

	void DoCreateConditionUnit(AlbumChapterInfo _chapterInfo, int _chapterIndex)
	{
		DecoInfoConditionUnit unit = Instantiate(conditionUnit);
		unit.gameObject.SetActive(true);
		unit.transform.parent = conditionUnit.transform.parent;
		unit.transform.localPosition = Vector3.zero;
		unit.transform.localScale = Vector3.one;

		unit.SetConditionUnit(_chapterInfo, _chapterIndex);
	}

	public void OnOkBtn()
	{
		OnClosePopup();
	}
}
