/*
 * Fills one row of the decoration-requirement list with the required decoration value from
 * DecoRequire and a title built from the localized "<AlbumType>_HEAD" album name and the localized
 * chapter label for _chapterIndex.
 */
using UnityEngine;

public class DecoInfoConditionUnit : MonoBehaviour
{
	const string TITLE_KEY = "{0}_HEAD";

	public UILabel conditionValueLabel;
	public UILabel openTitleLabel;

	public void SetConditionUnit(AlbumChapterInfo _chapterInfo, int _chapterIndex)
	{
		conditionValueLabel.text = string.Format(Localization.Get("DECO_INFO_DESC_DECO_VALUE"), _chapterInfo.DecoRequire);

		string albumType = Localization.Get(string.Format(TITLE_KEY, _chapterInfo.AlbumType));
		string chapterTitle = string.Format(Localization.Get("COMMON_CHAPTER"), _chapterIndex);
		openTitleLabel.text = string.Format(Localization.Get("ALBUM_OPEN_TITLE"), albumType ,chapterTitle);
	}
}
