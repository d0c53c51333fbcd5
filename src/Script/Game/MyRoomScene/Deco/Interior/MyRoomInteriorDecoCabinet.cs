using System;
using System.Text;
using UnityEngine;
using System.Collections.Generic;

using UnityEngine.SceneManagement;
using BecomeSDK;

/// <summary>
/// My room interior deco cabinet.
/// </summary>
public class MyRoomInteriorDecoCabinet : MyRoomDecoCabinetController
{
	/// <summary>
	/// Prefab cloned once per design/interior cell.
	/// </summary>
	public MyRoomDecoInteriorListUnit 	interiorListUnit;			// An interior item list unit object
	
	/// <summary>
	/// Entries are "design_interior" numbers, e.g. "2_3" for Nature Desk.
	/// </summary>
	private List<string> m_HaveItemList      = new List<string>();			// Have item list


    #region Normal functions


    /// <summary>
    /// 각 Unit의 인테리어 정보를 셋팅한다.
    /// </summary>
    /// <param name="_selectItemList">Select item list.</param>
    public void ReadBasicDecoInfo( List<MyRoomDecoManager.eDesignType> _selectItemList )
	{
		// The JSON must be loaded before GetCurDecoValue, and the owned list before IsHaveItem.
		LoadDecoInfoData();
		LoadHaveItemList();

		// 0~디자인타입갯수
		for( int i=0; i<MyRoomDecoManager.eDesignType.MAXCOUNT.GetHashCode(); i++ )
		{
			// Builds MAXCOUNT × MAXCOUNT = 5 × 5 = 25 units; Carpet gets none.
			for( int j=0; j<MyRoomDecoManager.eInteriorType.MAXCOUNT.GetHashCode(); j++ )
			{
				// Each call adds a fresh set of units under unitListRoot and adds the owned scores
				// to curDecoScore again.
				MyRoomDecoInteriorListUnit _itemUnit = GetMakeUnit();

				bool _isSelectItem 	= false;
				bool _isHaveItem	= false;

				// _selectItemList needs an entry for every interior index below MAXCOUNT.
				_isSelectItem = IsSelectItem( _selectItemList, (MyRoomDecoManager.eDesignType)i, (MyRoomDecoManager.eInteriorType)j );
				_isHaveItem = IsHaveItem( (MyRoomDecoManager.eDesignType)i, (MyRoomDecoManager.eInteriorType)j );

				// 사용자가 가지고 있다면 벽지의 점수를 넣어준다.
				if( _isHaveItem )
					Singleton<GameBase>.Instance.dataManager.UIdata.curDecoScore += GetCurDecoValue( (MyRoomDecoManager.eDesignType)i, (MyRoomDecoManager.eInteriorType)j );
				
				// The unit shows the item's score whether or not it is owned; only owned items
				// count toward curDecoScore.
				_itemUnit.InitInteriorUnit( scrollView, (MyRoomDecoManager.eDesignType)i, (MyRoomDecoManager.eInteriorType)j, 					// 아이템의 종류
					GetCurDecoValue( (MyRoomDecoManager.eDesignType)i, (MyRoomDecoManager.eInteriorType)j ),			// 아이템 종류에 해당하는 꾸미기 점수
					_isSelectItem,   																									// 고른 아이템인가.
					_isHaveItem																											// 가지고 있는 아이템인가.
				);
			}
		}
		
		// The grid lays out the new children on its next update.
		listGrid.repositionNow = true;
    }




    /// <summary>
    /// 보유하고 있는 아이템 리스트를 가져온다.
    /// </summary>
    private void LoadHaveItemList()
	{
		// Saved as e.g. "0_0,0_1,2_3".
		string 		_savedData 		= Singleton<GameBase>.Instance.dataManager.GetData( "InteriorHaveItemList", string.Empty );
		StringBuilder _dataToSave 	= new StringBuilder();
		
		// null이면 처음 사용하는 것이기때문에 Vintage 아이템을 기본적으로 장착한다.
		if( string.IsNullOrEmpty( _savedData ) )
		{
			for(int i=0; i<MyRoomDecoManager.eInteriorType.MAXCOUNT.GetHashCode(); i++)
			{
				// Design 0 is Vintage, so a first-time player owns "0_0,0_1,0_2,0_3,0_4".
				string _haveItemData = string.Format( "{0}_{1}", 0, i );

				_dataToSave.Append( _haveItemData );
				if( i != MyRoomDecoManager.eInteriorType.MAXCOUNT.GetHashCode() - 1)
					_dataToSave.Append( "," );
				
				m_HaveItemList.Add( _haveItemData );
			}

			Singleton<GameBase>.Instance.dataManager.SaveCurData( "InteriorHaveItemList", _dataToSave.ToString() );
			return;
		}

		// Entries are kept as raw strings with no trimming, so IsHaveItem only matches an exact
		// "d_i" form.
		string[] _haveItemDataArr = _savedData.Split(',');
		for(int i=0; i<_haveItemDataArr.Length; i++)
		{
			m_HaveItemList.Add( _haveItemDataArr[i] );
		}
	}




    /// <summary>
    /// 가지고 있는 아이템이냐?
    /// </summary>
    /// <returns><c>true</c>, if have item was ised, <c>false</c> otherwise.</returns>
    /// <param name="_designType">Design type.</param>
    /// <param name="_interiorType">Interior type.</param>
    private bool IsHaveItem( MyRoomDecoManager.eDesignType _designType, MyRoomDecoManager.eInteriorType _interiorType )
	{
		// Must use the same numeric "design_interior" format as LoadHaveItemList.
		string _haveDataHeader = string.Format( "{0}_{1}", _designType.GetHashCode(), _interiorType.GetHashCode() );

		return m_HaveItemList.Contains( _haveDataHeader );
	}




    /// <summary>
    /// 현재 선택한 아이템이냐?
    /// </summary>
    /// <returns><c>true</c> if is select item the specified _selectItemList _designType _interiorType; otherwise, <c>false</c>.</returns>
    /// <param name="_selectItemList">Select item list.</param>
    /// <param name="_designType">Design type.</param>
    /// <param name="_interiorType">Interior type.</param>
    private bool IsSelectItem( List<MyRoomDecoManager.eDesignType> _selectItemList, MyRoomDecoManager.eDesignType _designType, MyRoomDecoManager.eInteriorType _interiorType )
	{
		// Indexed by interior type; true when that slot holds this design.
		return _selectItemList[ _interiorType.GetHashCode() ].Equals( _designType );
	}




    /// <summary>
    /// 인테리어 아이템 종류에 따라서 꾸미기 점수를 셋팅해준다.
    /// </summary>
    /// <returns>The cur deco value.</returns>
    /// <param name="_designType">Design type.</param>
    /// <param name="_interiorType">Interior type.</param>
    private int GetCurDecoValue( MyRoomDecoManager.eDesignType _designType, MyRoomDecoManager.eInteriorType _interiorType )
	{
		// The JSON is keyed by design name, then interior name, e.g. decoInfoJson["Space"]["Bed"].
		// The value must print as a plain integer.
		JSONObject _designValue = decoInfoJson[ _designType.ToString() ];
		string _interiorValue 	= _designValue[ _interiorType.ToString() ].ToString();
		
		return Convert.ToInt32( _interiorValue );
	}




    /// <summary>
    /// 아이템 인테리어 리스트 유닛을 하나 만들어서 붙혀준다.
    /// </summary>
    /// <returns>The make item unit.</returns>
    private MyRoomDecoInteriorListUnit GetMakeUnit()
	{
		// Setting transform.parent keeps the world pose, so local position and scale are reset for
		// the grid to lay the unit out.
		MyRoomDecoInteriorListUnit _item = Instantiate( interiorListUnit );
		_item.transform.parent 			 = unitListRoot.transform;
		_item.transform.localPosition 	 = Vector3.zero;
		_item.transform.localScale 		 = Vector3.one;
		
		return _item;
    }

    #endregion
}
