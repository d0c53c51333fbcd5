using System;
using UnityEngine;


/// <summary>
/// My room deco interior list unit.
/// </summary>
public class MyRoomDecoInteriorListUnit : MyRoomDecoListUnit
{
	/// <summary>
	/// Together these pick one cell of the design × interior grid that this unit shows.
	/// </summary>
	private MyRoomDecoManager.eDesignType 		m_DesignType;			// A type of item design
	private MyRoomDecoManager.eInteriorType		m_InteriorType;			// A type of item InteriorType
	
	


    #region Normal functions


    /// <summary>
    /// Enable이 됬을 때 실행
    /// </summary>
    void OnEnable()
	{
		// Every unit subscribes, so each one sees every interior selection and decides for itself
		// whether it is affected.
		EventManager.EVENT_SELECT_INTERIOR 	+= ActionSelectItem;
	}




    /// <summary>
    /// Disable이 됬을 때 실행
    /// </summary>
    private void OnDisable()
	{
		EventManager.EVENT_SELECT_INTERIOR 	-= ActionSelectItem;
	}




    /// <summary>
    /// 인테리어 아이템 유닛을 초기화 한다.
    /// </summary>
    /// <param name="_designType">디자인 유형</param>
    /// <param name="_interiorType">인테리어 타입</param>
    /// <param name="_decoValue">그에 따른 인테리어 점수</param>
    /// <param name="_isSelectItem">선택된 아이템이냐</param>
    /// <param name="_isHaveItem">보유하고 있는 아이템이냐</param>
    public void InitInteriorUnit( UIScrollView _scrollView, MyRoomDecoManager.eDesignType _designType, MyRoomDecoManager.eInteriorType _interiorType,
		int _decoValue, bool _isSelectItem, bool _isHaveItem )
	{
		m_DesignType 	= _designType;
		m_InteriorType 	= _interiorType;	
		m_IsSelectItem	= _isSelectItem;
		m_IsHaveItem	= _isHaveItem;

		// Keys look like "DESIGN_Nature" and "INTERIOR_Desk"; the icon looks like
		// "Icon_Nature_Desk".
		string _designName 	= Localization.Get( string.Format( ITEM_NAME_DESIGN_HEADER, _designType.ToString() ) );
		string _interiorName 	= Localization.Get( string.Format( ITEM_NAME_INTERIOR_HEADER, _interiorType.ToString() ) );
		string _itemName 	= string.Format( "{0} {1}", _designName, _interiorName );
		
		string _iconSpriteName = string.Format( ICON_SPRITE_HEADER, _designType.ToString(), _interiorType.ToString() );
		
		InitDecoUnit( _scrollView, _itemName, _iconSpriteName, _decoValue );
	}




    /// <summary>
    /// 선택된 아이템에 따라서 알고리즘 처리해준다.
    /// </summary>
    public void OnSelectInteriorItem()
	{
		// 선택하려는 아이템이 없다면
		if( !m_IsHaveItem )
		{
			// For items not owned, a popup opens instead; its confirm button calls OnGoGotya on
			// this object.
			Singleton<GameBase>.Instance.popupManager.CreateCommonPopup( gameObject, "OnGoGotya", string.Empty, 
				Localization.Get( "COMMON_OK" ), Localization.Get( "GOTYA_DECO_ALERT" ), Localization.Get( "COMMON_OK" ), Localization.Get( "COMMON_CANCEL" ) );
			return;
		}
	
		// 선택된 아이템이라면, 
		if( m_IsSelectItem && m_DesignType.Equals( MyRoomDecoManager.eDesignType.Vintage ))
			return;

		// If this unit is already selected with a non-Vintage design, its own handler raises the
		// event again with Vintage. The slot then reverts, and every listener runs a second time.
		EventManager.EVENT_SELECT_INTERIOR( m_DesignType, m_InteriorType );
	}




    /// <summary>
    /// 고챠 이동
    /// </summary>
    public void OnGoGotya()
	{
        Singleton<GameBase>.Instance.sceneManager.OnChangeScene(CommonDefine.eScene.Scene_Gotya, true);
    }




    /// <summary>
	/// 아이템이 선택된 경우
	/// </summary>
	/// <param name="_designType">Design type.</param>
	/// <param name="_interiorType">Interior type.</param>
	private void ActionSelectItem( MyRoomDecoManager.eDesignType _designType, MyRoomDecoManager.eInteriorType _interiorType )
	{
		// 선택된 아이템이 나일경우.
		if( m_DesignType.Equals( _designType ) && m_InteriorType.Equals( _interiorType ) )
		{
			// 현재 내 방에서 선택된 아이템일 경우, 그 선택된 아이템 종류로 바뀌어야 함.
			if( m_IsSelectItem && !m_DesignType.Equals( MyRoomDecoManager.eDesignType.Vintage ) )
				EventManager.EVENT_SELECT_INTERIOR( MyRoomDecoManager.eDesignType.Vintage, m_InteriorType );
			else
				SetSelectThisItem( true );
		}
		else if(  !m_DesignType.Equals( _designType ) && m_InteriorType.Equals( _interiorType ) )
		{
			// Another design was chosen for the same interior type, so this unit loses its mark.
			// Units of other interior types are left as they are.
			SetSelectThisItem( false );
		}
	}

    #endregion
}
