/*
 * A layer that previews a date: an illustration, a story title, and a scrolling list of script
 * lines read from XML. InitObject removes earlier line units, copies the given sprite and title,
 * and reads DatePreviewInfo records from a path built from the date type and the boy. It then
 * instantiates one DateScriptUnit per record under ScriptRoot and flags the grid to reposition.
 * Enabling hides the top bar, and going back shows it again.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// One preview line, a speaker name and its text, as read by XmlParser.Read from the preview XML.
/// </summary>
public class DatePreviewInfo
{
	public string Name = string.Empty;
	
	public string Script = string.Empty;
}
public class DatePreviewController : RLayerController
{
	/// <summary>
	/// The date type name fills {0} and the boy name fills {1}.
	/// </summary>
	private const string DATE_PREVIEW_SCRIPT_PATH_HEADER = "Datas/DateData/DatePreview/DatePreview_{0}_{1}";
	
	public UI2DSprite illustSprite;
	
	public UILabel storyTitle;
	public GameObject ScriptRoot;
	
	public DateScriptUnit dateScriptUnit;
	
	public UIGrid scriptGrid;
	public UIScrollView scriptScrollView;
	
	private CommonDefine.eDateType m_CurDateType = CommonDefine.eDateType.Undefine;
	private CommonDefine.eCharacterType m_CurBoyType = CommonDefine.eCharacterType.Undefine;
	private List<DatePreviewInfo> m_PreviewScriptList = new List<DatePreviewInfo>();
	
	public override void DoEnable()
	{
		base.DoEnable();
		Singleton<GameBase>.Instance.topBarManager.SetTopBarGroup(false);
	}
	public override void DoDisable()
	{
		base.DoDisable();
	}
	
	public void InitObject(CommonDefine.eCharacterType _boyType, CommonDefine.eDateType _dateType, UI2DSprite _illust, string _storyTitle)
	{
		// Clearing comes first so units from an earlier call are removed; Unity defers Destroy
		// until the end of the frame.
		ResetScript();
		m_CurDateType = _dateType;
		m_CurBoyType = _boyType;
		illustSprite.sprite2D = _illust.sprite2D;
		storyTitle.text = _storyTitle;
		
		LoadPreviewScript(_boyType, _dateType);
		
		CreateScriptUnit();
	}
	
	private void LoadPreviewScript(CommonDefine.eCharacterType _boyType, CommonDefine.eDateType _dateType)
	{
		string resourcePath = string.Format(DATE_PREVIEW_SCRIPT_PATH_HEADER, _dateType.ToString(), _boyType.ToString());
		m_PreviewScriptList = XmlParser.Read<DatePreviewInfo>(resourcePath);
	}
	
	private void CreateScriptUnit()
	{
		for(int i = 0; i < m_PreviewScriptList.Count; i++)
		{
			DateScriptUnit scriptUnit = Object.Instantiate(dateScriptUnit);
			scriptUnit.transform.parent = ScriptRoot.transform;
			scriptUnit.transform.localScale = Vector3.one;
			scriptUnit.transform.localPosition = Vector3.zero;
	
			scriptUnit.InitScriptUnit(m_PreviewScriptList[i], scriptScrollView);
		}
		scriptGrid.repositionNow = true;
		scriptScrollView.ResetPosition();
	}
	
	public void OnCloseLayer()
	{
		GoBackPrevLayer();
	}
	
	private void ResetScript()
	{
		scriptScrollView.ResetPosition();
		foreach(Transform clearTransform in ScriptRoot.transform)
		{
			Destroy(clearTransform.gameObject);
		}
	}
	
	public override void GoBackPrevLayer()
	{
		base.GoBackPrevLayer();
		// Runs after the base navigation and undoes the hiding done in DoEnable.
		Singleton<GameBase>.Instance.topBarManager.SetTopBarGroup(true);
	}
}
