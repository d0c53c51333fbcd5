using System;
using UnityEngine;

/// <summary>
/// My room deco tap unit.
/// </summary>
public class MyRoomDecoTapUnit : ShopTapUnit 
{
	public MyRoomDecoTapController.eTapType tapType;				// tap type
	


    #region Normal functions


    /// <summary>
    /// 현재 선택된 탭을 셋팅해준다.
    /// </summary>
    /// <param name="_selectTapType">Select tap type.</param>
    public void OnSelectTap( MyRoomDecoTapController.eTapType _selectTapType )
	{
		// The tab shows as active only when its own type is the selected one.
		tapBGSprite.spriteName 		= ( !tapType.Equals( _selectTapType ) ) ? DEACTIVE_TAP_BG : ACTIVE_TAP_BG;
		tapTitle.color 				= ( !tapType.Equals( _selectTapType ) ) ? tapTitleColor[(int)eTapActiveType.deactive] : tapTitleColor[(int)eTapActiveType.active];
	}

    #endregion

}
