/*
 * Cabinet subclass that, on Start, loads MyLookItemData once. For each girl look type index below
 * the JSON's count that is not listed in notShowLookType, it adds one CabinetMyLookUnit per part,
 * then repositions the grid.
 */
using UnityEngine;
using BecomeSDK;

public class MyLookCabinet : LookCabinetController {

	const string LOOK_ITEM_FILEPATH = "JsonDatas/MyLookItemData";

	public CabinetMyLookUnit myLookUnit;
	JSONObject jsonObj;

	public CommonDefine.eGirlNormalLookType[] notShowLookType;

	void Start () {
		InitObject();
	}

	void InitObject(){
		// A loaded jsonObj marks the units as built, so later calls return without duplicating
		// them.
		if(jsonObj != null)
			return;

		jsonObj = Singleton<GameBase>.Instance.dataManager.GetJsonData(LOOK_ITEM_FILEPATH);

		for(int i = 0 ; i < jsonObj.Count; i++)
		{
			// Index i is cast to eGirlNormalLookType, and that value's name is the JSON key, so
			// keys must match the enum names in order.
			if(!IsShowLookType((CommonDefine.eGirlNormalLookType)i))
				continue;

			string lookType = ((CommonDefine.eGirlNormalLookType)i).ToString();
			SetItemUnit((CommonDefine.eGirlNormalLookType)i, jsonObj[lookType]);
		}	

		listGrid.repositionNow = true;
	}

	bool IsShowLookType(CommonDefine.eGirlNormalLookType _itemType){

		// Linear scan of notShowLookType; an empty array shows every type.
		for(int i = 0 ; i < notShowLookType.Length ; i++)
		{
			if(notShowLookType[i].Equals(_itemType))
				return false;
		}
		return true;
	}

	void SetItemUnit(CommonDefine.eGirlNormalLookType _lookType, JSONObject _unitJosn){
		for(int i = 0 ; i < _unitJosn.Count; i++)
		{
			CabinetMyLookUnit tmpLookUnit = Instantiate(myLookUnit);
			// Parts are looked up the same way, by the eNormalLookParts name of each index.
			tmpLookUnit.InitUnitObject(_unitJosn[((CommonDefine.eNormalLookParts)i).ToString()], _lookType, (CommonDefine.eNormalLookParts)i, scrollView);
			tmpLookUnit.transform.parent = unitListRoot.transform;
			tmpLookUnit.transform.localScale = Vector3.one;
			tmpLookUnit.transform.localPosition = Vector3.zero;
		}
	}
}
