using System;
using System.Text;
using UnityEngine;
using System.Collections.Generic;


/// <summary>
/// My room item deco cabinet.
/// </summary>
public class MyRoomItemDecoCabinet : MyRoomDecoCabinetController
{
	/// <summary>
	/// Localization key, e.g. "ITEM_Cat".
	/// </summary>
	private const string ITEM_KEY = "ITEM_{0}";
    /// <summary>
    /// Passed through Localization.Get, so the table must map e.g. "Icon_Item_Cat" to a sprite
    /// name.
    /// </summary>
    private const string ITEM_ICON_KEY = "Icon_Item_{0}";
    public MyRoomDecoItemListUnit       itemListUnit;           // A object of cabinet unit
    

//  보유 아이템 리스트, 선택된 아이템 리스트
	private List<string> m_HaveItemList		= new List<string>();			// have item list
	/// <summary>
	/// Numeric strings such as "19"; stored under the same key MyRoomDecoItem reads.
	/// </summary>
	private List<string> m_SelectItemList	= new List<string>();			// select item list


    #region Nomral functions


    /// <summary>
    /// Enable이 됬을 때 실행
    /// </summary>
    void OnEnable()
	{
		EventManager.EVENT_SELECT_ITEM 	+= ActionSelectItem;
	}




    /// <summary>
    /// Disable이 됬을 때 실행
    /// </summary>
    private void OnDisable()
	{
		EventManager.EVENT_SELECT_ITEM 	-= ActionSelectItem;
	}




    /// <summary>
    /// 초기화
    /// </summary>
    void Start()
	{
		SetData();
    }




    /// <summary>
    /// 데이터들을 로컬에서 읽어온다.
    /// </summary>
    public void SetData()
	{
		// Both loads must finish before the loop reads the JSON and the lists.
		LoadDecoInfoData();
		LoadSaveData();

        // One unit per eItemType, 20 in all.
        for (int i = 0; i< MyRoomDecoManager.eItemType.MAXCOUNT.GetHashCode(); i++)
        {
        	MyRoomDecoItemListUnit _itemUnit 	= GetNewItemUnit();

            MyRoomDecoManager.eItemType itemType = (MyRoomDecoManager.eItemType)i;
        	string _itemName 	= Localization.Get( string.Format( ITEM_KEY, itemType.ToString()) );
            string _itemIconName = Localization.Get(string.Format(ITEM_ICON_KEY, itemType.ToString()));
            // The JSON is indexed by position, so its entries must follow eItemType order.
            int _decoValue         = Convert.ToInt32(decoInfoJson[i].ToString());

        	bool _isHaveItem 	= IsHaveItem( (MyRoomDecoManager.eItemType)i );
        	bool _isSelectItem	= IsSelectItem( (MyRoomDecoManager.eItemType)i );

        	// Only owned items add to the score. Calling SetData again adds the score again and
        	// builds more units.
        	if( _isHaveItem )
        		Singleton<GameBase>.Instance.dataManager.UIdata.curDecoScore += _decoValue;
        	
			_itemUnit.InitItemUnit( scrollView, _itemName, _itemIconName, _decoValue, (MyRoomDecoManager.eItemType)i, _isHaveItem, _isSelectItem );
        }

		listGrid.repositionNow = true;
    }




    /// <summary>
    /// Gets the new item unit.
    /// </summary>
    /// <returns>The new item unit.</returns>
    private MyRoomDecoItemListUnit GetNewItemUnit()
	{
		MyRoomDecoItemListUnit _itemUnit 	= Instantiate( itemListUnit );
		_itemUnit.transform.parent 			= unitListRoot.transform;
		_itemUnit.transform.localPosition 	= Vector3.zero;
		_itemUnit.transform.localScale		= Vector3.one;
		
		return _itemUnit;
	}




    /// <summary>
    /// 보유하고 있는 아이템과 선택된 아이템을 불러옴.
    /// </summary>
    private void LoadSaveData()
	{
		// A missing key gives an empty list, so nothing is owned or selected.
		m_HaveItemList 		= LoadData( "DecoItemHaveList" );
		m_SelectItemList 	= LoadData( "MyRoomSelectItem" );
    }




    /// <summary>
    /// 보유하고 있는 아이템이냐?
    /// </summary>
    /// <returns><c>true</c>, if have item was ised, <c>false</c> otherwise.</returns>
    /// <param name="_itemType">Item type.</param>
    private bool IsHaveItem( MyRoomDecoManager.eItemType _itemType )
	{
		// e.g. "19" for Cat, matching the saved form.
		string _itemTypeNumber = _itemType.GetHashCode().ToString();

		if( m_HaveItemList.Contains( _itemTypeNumber ) )
			return true;

		return false;
	}




    /// <summary>
    /// 선택된 아이템 이냐?
    /// </summary>
    /// <returns><c>true</c>, if select item was ised, <c>false</c> otherwise.</returns>
    /// <param name="_itemType">Item type.</param>
    private bool IsSelectItem( MyRoomDecoManager.eItemType _itemType )
	{
		string _itemTypeNumber = _itemType.GetHashCode().ToString();
		
		if( m_SelectItemList.Contains( _itemTypeNumber ) )
			return true;
		
		return false;
    }




    /// <summary>
    /// 로컬에 저장된 데이터를 불러온다.
    /// </summary>
    /// <returns>The data.</returns>
    /// <param name="_saveKey">Save key.</param>
    private List<string> LoadData( string _saveKey )
	{
		// Empty or missing data returns an empty list. Split would otherwise give one "" entry.
		string _dataList 	= Singleton<GameBase>.Instance.dataManager.GetData( _saveKey, string.Empty );

		List<string> _list 	= new List<string>();

		if( string.IsNullOrEmpty( _dataList ) )
			return _list;
		
		string[] _itemType 	= _dataList.Split(',');
		
		for(int i=0; i<_itemType.Length; i++)
			_list.Add( _itemType[i] );

		return _list;
	}




    /// <summary>
    /// 아이템이 선택되었다.
    /// </summary>
    /// <param name="_selectItemType">Select item type.</param>
    public void ActionSelectItem( MyRoomDecoManager.eItemType _selectItemType )
	{
		// Only persists the choice; the room objects are toggled by MyRoomDecoItem.
		SaveSelectData( _selectItemType );
    }




    /// <summary>
    /// 아이템이 선택되었다.
    /// </summary>
    /// <param name="_selectItemType">아이템 종류</param>
    private void SaveSelectData( MyRoomDecoManager.eItemType _selectItemType )
	{
		// 포함된 아이템이 아니라면 추가.
		if( !m_SelectItemList.Contains( ( _selectItemType.GetHashCode() ).ToString() ) )
		{
			// Adds if absent and removes if present, so each selection toggles, like
			// SetActive(!activeSelf) in the room.
			m_SelectItemList.Add( ( _selectItemType.GetHashCode() ).ToString() );
		}
		else
		{
			m_SelectItemList.Remove( ( _selectItemType.GetHashCode() ).ToString() );
		}

		// Written after every toggle.
		SaveCloudDatas( m_SelectItemList, "MyRoomSelectItem" );
    }




    /// <summary>
    /// 테스트용 디버그.
    /// </summary>
    /// <param name="_testList">Test list.</param>
    private void TestDebug( List<string> _testList )
	{
		for(int i=0; i<_testList.Count; i++)
			Debug.Log( "============== " + _testList[i] );
	}




    /// <summary>
    /// List들을 저장하는 함수.
    /// </summary>
    /// <param name="_saveList">Save list.</param>
    /// <param name="_saveKey">Save key.</param>
    private void SaveCloudDatas( List<string> _saveList, string _saveKey )
	{
		// Builds e.g. "3,7". An empty list saves "", which LoadData reads back as empty.
		StringBuilder _dataToSave 	= new StringBuilder();

		for(int i=0; i<_saveList.Count; i++)
		{
			_dataToSave.Append( _saveList[i] );

			if( i != _saveList.Count-1 )
				_dataToSave.Append( "," );
		}
		
		Singleton<GameBase>.Instance.dataManager.SaveCurData( _saveKey, _dataToSave.ToString() );
	}

    #endregion
}
