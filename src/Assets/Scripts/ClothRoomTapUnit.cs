/*
 * Restyles one tab button: given the selected tab, it picks the active or inactive background
 * sprite and title color from the base class, depending on whether its own tapType matches.
 */
using UnityEngine;

public class ClothRoomTapUnit : ShopTapUnit {


    public ClothRoomTapController.eTapType tapType;



    public void OnSelectTap(ClothRoomTapController.eTapType _selectTapType)
    {
        tapBGSprite.spriteName      = !tapType.Equals(_selectTapType) ? DEACTIVE_TAP_BG : ACTIVE_TAP_BG;
        tapTitle.color              = !tapType.Equals(_selectTapType) ? tapTitleColor[(int)eTapActiveType.deactive] : tapTitleColor[(int)eTapActiveType.active];
    }


	
}
