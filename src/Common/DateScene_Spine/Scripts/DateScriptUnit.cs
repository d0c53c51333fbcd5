/*
 * Fills one date-preview line with its speaker and text, and links its drag handler to the shared
 * scroll view.
 */
using UnityEngine;

public class DateScriptUnit : MonoBehaviour
{
	public UILabel nameLabel;
	public UILabel scriptLabel;
	
	public UIDragScrollView _dragScrollView;
	
	public void InitScriptUnit(DatePreviewInfo _previewInfo, UIScrollView _scrollView)
	{
		// In both the name and the text, "UserName" becomes GetUserName(false) and "FullName"
		// becomes GetUserName(true).
		nameLabel.text = _previewInfo.Name.Replace("UserName", Singleton<GameBase>.Instance.dataManager.characterData.GetUserName(false)).Replace("FullName", Singleton<GameBase>.Instance.dataManager.characterData.GetUserName(true));
		scriptLabel.text = _previewInfo.Script.Replace("UserName", Singleton<GameBase>.Instance.dataManager.characterData.GetUserName(false)).Replace("FullName", Singleton<GameBase>.Instance.dataManager.characterData.GetUserName(true));
		// Linking the scroll view lets a drag that starts on this line scroll the whole list.
		_dragScrollView.scrollView = _scrollView;
	}
}
