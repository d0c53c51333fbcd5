/*
 * Builds a row of couple-look item units and fills them with the selected boy's shop data. On
 * enable it destroys the old children, resets the selection, and instantiates one unit for each
 * entry in boy_1's couple-look JSON. SelectDateBoy then loads the chosen boy's JSON and passes
 * each entry's Shop_Info, together with its index, to the unit at the same position.
 */
using UnityEngine;
using System.Collections.Generic;

public class DateCoupleLookController : MonoBehaviour
{
	public DateCoupleLookUnit coupleLookUnit;
	
	public GameObject coupleLookUnitRoot;
	
	public UIGrid coupleLookGrid;
	
	private CommonDefine.eCharacterType m_CurSelectBoy = CommonDefine.eCharacterType.Undefine;
	
	private List<DateCoupleLookUnit> coupleLookUnitList = new List<DateCoupleLookUnit>();
	
	void OnEnable()
	{
		// Unity defers Destroy until the end of the frame, so the old children still exist while
		// the new units are created below.
		ClearRoot();
		m_CurSelectBoy = CommonDefine.eCharacterType.Undefine;
		coupleLookUnitList.Clear();
		SetCoupleLookUnit();
	}
	
	public void SelectDateBoy(CommonDefine.eCharacterType _selectBoyType)
	{
		// Selecting the same boy again is ignored. OnEnable resets m_CurSelectBoy to Undefine, so
		// the first selection after each enable always loads data.
		if(m_CurSelectBoy.Equals(_selectBoyType))
		{
			return;
		}
		
		m_CurSelectBoy = _selectBoyType;
		
		SetDateCoupleLook(_selectBoyType);
	}
	
	private void SetCoupleLookUnit()
	{
		// The enum names fill the format, giving "JsonDatas/BoyCoupleLook/CoupleLook_boy_1". Only
		// boy_1's file decides how many units exist.
		string fileName = string.Format("JsonDatas/Boy{0}/{1}_{2}", CommonDefine.eBoyLookType.CoupleLook, CommonDefine.eBoyLookType.CoupleLook, CommonDefine.eCharacterType.boy_1);
		BecomeSDK.JSONObject characterLookJson = Singleton<GameBase>.Instance.dataManager.GetJsonData(fileName);
		for(int i = 0; i < characterLookJson.Count; i++)
		{
			DateCoupleLookUnit lookUnit = Object.Instantiate(coupleLookUnit);
			lookUnit.transform.parent = coupleLookUnitRoot.transform;
			lookUnit.transform.localScale = Vector3.one;
			lookUnit.transform.localPosition = Vector3.zero;
			
			coupleLookUnitList.Add(lookUnit);
		}
		
		coupleLookGrid.repositionNow = true;
	}
	
	private void SetDateCoupleLook(CommonDefine.eCharacterType _boyType)
	{
		string fileName = string.Format("JsonDatas/Boy{0}/{1}_{2}", CommonDefine.eBoyLookType.CoupleLook, CommonDefine.eBoyLookType.CoupleLook, _boyType.ToString());
		BecomeSDK.JSONObject characterLookJson = Singleton<GameBase>.Instance.dataManager.GetJsonData(fileName);
		
		// The loop runs over this boy's JSON count but indexes a list sized from boy_1's count, so
		// a longer file would throw ArgumentOutOfRangeException.
		for(int i = 0; i < characterLookJson.Count; i++)
		{
			BecomeSDK.JSONObject shopInfoJson = characterLookJson[i]["Shop_Info"];
			coupleLookUnitList[i].SetCoupleLookUnit(_boyType, shopInfoJson, i);
		}
	}
	
	private void ClearRoot()
	{
		foreach(Transform clearObj in coupleLookUnitRoot.transform)
		{
			Destroy(clearObj.gameObject);
		}
	}
}
