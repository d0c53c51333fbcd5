/*
 * One row of shop look items for a single boy. InitBoyLookUnit points the row's drag at the shared
 * scroll view, loads the JSON for curBoyLookType and the boy, creates a ShopLookUnit per array
 * entry, and then shows or hides the character sprite.
 */
using UnityEngine;
using BecomeSDK;

public class ShopLookGroupUnit : MonoBehaviour {
	
	const string SHOP_INFO = "Shop_Info";
	const string ICON_SPRITE_NAME = "IconSpriteName";
	const string LOOK_BUY_VALUE = "BuyValue";
	const string ADJUST_KEY = "AdjustKey";

	public CommonDefine.eBoyLookType curBoyLookType;
	public ShopLookUnit shopLookUnit;
	public UIGrid lookUnitGrid;
	public GameObject unitRoot;
	public UISprite showCharacterSprite;
	public UIDragScrollView dragScrollView;

	/// <summary>
	/// Set in InitBoyLookUnit before CreateShopUnit runs, because CreateShopUnit uses it in each
	/// item's localization key.
	/// </summary>
	CommonDefine.eCharacterType	m_CurBoyType = CommonDefine.eCharacterType.Undefine;

	public bool isUseCharacterImage = true;
	public string showCharacterNameHeader = string.Empty;

	public void InitBoyLookUnit (CommonDefine.eCharacterType _boyType, UIScrollView _scrollView) {
		
		dragScrollView.scrollView = _scrollView;
		m_CurBoyType = _boyType;
		
		// With look type L and boy B, the path is "JsonDatas/BoyL/L_B".
		string filePath = string.Format("JsonDatas/Boy{0}/{1}_{2}",
		                                curBoyLookType,curBoyLookType,_boyType.ToString());
		JSONObject jsonObj = Singleton<GameBase>.Instance.dataManager.GetJsonData(filePath);
		
		CreateShopUnit(jsonObj);
		SetShowCharacter(_boyType);
	}

	void SetShowCharacter(CommonDefine.eCharacterType _boyType){ 
		showCharacterSprite.gameObject.SetActive(isUseCharacterImage);
		if(isUseCharacterImage){
			// showCharacterNameHeader is a format string whose {0} receives the boy type name.
			showCharacterSprite.spriteName = string.Format (showCharacterNameHeader, _boyType.ToString());
		}
	}

	void CreateShopUnit(JSONObject _lookJson){
		int priceValue = 0;
		string str_ItemName = "ITEM_{0}_{1}_{2}";

		for(int i = 0 ; i < _lookJson.Count; i++)
		{
			ShopLookUnit tmpUnit = Instantiate(shopLookUnit);
			tmpUnit.transform.parent = unitRoot.transform;
			tmpUnit.transform.localPosition = Vector3.zero;
			tmpUnit.transform.localScale = Vector3.one;
			
			// Each array entry must hold a Shop_Info object with IconSpriteName, BuyValue and
			// AdjustKey.
			string iconSprName = _lookJson[i][SHOP_INFO][ICON_SPRITE_NAME].ToString();	
			// The localization key is "ITEM_<boy>_<look>_<index>", so item text follows array
			// position.
			string originalKey = string.Format(str_ItemName, m_CurBoyType.ToString(), 
			                                   curBoyLookType.ToString(), i);
			// Trim removes any surrounding double quotes from the serialized value.
			string lookBuyValue = _lookJson[i][SHOP_INFO][LOOK_BUY_VALUE].ToString().Trim('"');
			
			string adjustKey = _lookJson[i][SHOP_INFO][ADJUST_KEY].ToString().Trim('"');
			
			// An empty BuyValue gives price 0; a non-numeric value throws FormatException.
			priceValue = !string.IsNullOrEmpty(lookBuyValue)? System.Convert.ToInt32(lookBuyValue):0;
			tmpUnit.InitLookUnit(iconSprName, Localization.Get(originalKey, true), dragScrollView.scrollView, m_CurBoyType, curBoyLookType, i, priceValue, adjustKey);
		}
		
		lookUnitGrid.repositionNow = true;
	}

}
