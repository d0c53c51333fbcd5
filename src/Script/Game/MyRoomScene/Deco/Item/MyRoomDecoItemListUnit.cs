using System;
using UnityEngine;


/// <summary>
/// My room deco list unit.
/// </summary>
public class MyRoomDecoItemListUnit : MyRoomDecoListUnit
{
	/// <summary>
	/// Compared against each EVENT_SELECT_ITEM argument to decide whether this unit toggles.
	/// </summary>
	private MyRoomDecoManager.eItemType 	m_ItemType;			// A type of item
	



    #region Normal functions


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
    /// 아이템 유닛을 초기화 한다.
    /// </summary>
    public void InitItemUnit( UIScrollView _scrollView, string _itemName, string _iconSpriteName, int _decoValue, 
		MyRoomDecoManager.eItemType _itemType, bool _isHaveItem, bool _isSelectItem )
	{
		// 아이템 타입 초기화
		m_ItemType 	= _itemType;

		// Set before InitDecoUnit, which reads both flags for the mark and the colours.
		m_IsHaveItem = _isHaveItem;
		m_IsSelectItem = _isSelectItem;
		
		InitDecoUnit( _scrollView, _itemName, _iconSpriteName, _decoValue );
	}




    /// <summary>
    /// 아이템이 선택됨.
    /// </summary>
    public void OnSelectItem()
	{
		// 선택한 아이템에 따라서, 부족한 아이템을 구매할 수 있도록 유도한다.
		if( !m_IsHaveItem )
		{
			// For items not owned, a popup opens; its confirm button calls OnGoGotya on this
			// object.
			Singleton<GameBase>.Instance.popupManager.CreateCommonPopup( gameObject, "OnGoGotya", string.Empty,
				Localization.Get( "COMMON_OK" ), Localization.Get( "GOTYA_DECO_ALERT" ), Localization.Get("COMMON_OK"), Localization.Get("COMMON_CANCEL") );
			return;
		}

		// The cabinet manager, the cabinet's save, the room items and every list unit all react to
		// this one event.
		EventManager.EVENT_SELECT_ITEM( m_ItemType );
    }




    /// <summary>
    /// 고챠 이동
    /// </summary>
    public void OnGoGotya()
	{
        Singleton<GameBase>.Instance.sceneManager.OnChangeScene(CommonDefine.eScene.Scene_Gotya, true);
    }




    /// <summary>
    /// 아이템이 선택되었으니 처리한다.
    /// </summary>
    /// <param name="_selectItemType">Select item type.</param>
    public void ActionSelectItem( MyRoomDecoManager.eItemType _selectItemType )
	{
		// Toggles rather than sets, mirroring the add/remove in the cabinet's saved list.
		if( m_ItemType.Equals( _selectItemType ) )
			SetSelectItemToggle();
    }

    #endregion
}
