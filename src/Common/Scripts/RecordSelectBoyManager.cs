/*
 * Creates buttons for characters 0 to 5 and handles boy selection. Every selection first sends the
 * episode layer back to its previous layer. If the boy changed, it then updates each button, the
 * character display and the date manager. Start selects the saved record-tab boy, or
 * defaultShowBoyType when none is saved.
 */
using UnityEngine;
using System.Collections.Generic;

public class RecordSelectBoyManager : MonoBehaviour
{
	public RecordDateBoyBtnUnit boyBtnUnit;
	
	public UIGrid unitGrid;
	public GameObject unitRoot;
	
	public RecordCharacterManager selectBoyMng;
	
	public CommonDefine.eCharacterType defaultShowBoyType = CommonDefine.eCharacterType.boy_1;
	
	public RecordEpisodeManager episodeMng;
	public RecordDateManager dateMng;
	private List<RecordDateBoyBtnUnit> boyBtnList = new List<RecordDateBoyBtnUnit>();
	
	private CommonDefine.eCharacterType m_CurSelectBoy = CommonDefine.eCharacterType.Undefine;
	
	void Start()
	{	
		// The loop index is cast to eCharacterType, so the buttons cover enum values 0 through 5.
		for(int i = 0; i < 6; i++)
		{
			RecordDateBoyBtnUnit boyUnit = Object.Instantiate(boyBtnUnit);
			boyUnit.gameObject.SetActive(true);
			boyUnit.transform.parent = unitRoot.transform;
			boyUnit.transform.localPosition = Vector3.zero;
			boyUnit.transform.localScale = Vector3.one;
			
			boyUnit.SetUnit((CommonDefine.eCharacterType)i);
			boyBtnList.Add(boyUnit);
		}
		unitGrid.repositionNow = true;
		CommonDefine.eCharacterType selectRecordTapBoy = Singleton<GameBase>.Instance.dataManager.UIdata.selectRecordTapBoy;
		if(selectRecordTapBoy.Equals(CommonDefine.eCharacterType.Undefine))
		{
			OnSelectBoy(defaultShowBoyType);
		}
		else
		{
			OnSelectBoy(selectRecordTapBoy);
		}
	}
	
	public void OnSelectBoy(CommonDefine.eCharacterType _boyType)
	{
		// This runs before the duplicate check, so reselecting the same boy still leaves the
		// episode layer.
		episodeMng.SelectDateBoy();
		if(m_CurSelectBoy.Equals(_boyType))
		{
			return;
		}
		m_CurSelectBoy = _boyType;
		for(int i = 0; i < boyBtnList.Count; i++)
		{
			boyBtnList[i].SelectBoy(_boyType);
		}
		selectBoyMng.SelectRecrodBoy(_boyType);
		dateMng.SetDateBoy(_boyType);
	}
}
