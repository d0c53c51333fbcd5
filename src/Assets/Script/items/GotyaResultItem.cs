/*
 * Shows one drawn reward's type, name and icon on its result-screen entry.
 */
using UnityEngine;

public class GotyaResultItem : MonoBehaviour {

    public UILabel itemTypeLabel;
    public UILabel itemNameLabel;
    public UISprite itemImage;
    public UIAtlas defaultAtlas;

    public void SetItemInfoUI(CommonDefine.eGotyaItemType _type, GotyaItemInfo _itemInfo = null)
	{
        string itemName = string.Empty;
        string imageName = string.Empty;
        string typeName = string.Empty;
        // A null info, as a deco draw returns when everything is owned, leaves the labels and the
        // sprite name empty.
        if(_itemInfo == null)
        {
            Debug.Log("=======_itemInfo is NULL!!");
        }
        else
        {
            // The strings are copied now, so later draws that reuse a manager's info object do not
            // change this entry.
            itemName = _itemInfo.itemName;
            imageName = _itemInfo.iconSpriteName;
            typeName = _itemInfo.typeName;
        }

        itemTypeLabel.text = typeName;
        itemNameLabel.text = itemName;
        itemImage.spriteName = imageName;
        itemImage.MakePixelPerfect();
    }

}
/// <summary>
/// Plain holder that each reward manager fills per draw and hands to the result display.
/// </summary>
public class GotyaItemInfo
{
    public string	itemName	= string.Empty;
    public string	typeName	= string.Empty;
    public string	iconSpriteName	= string.Empty;
}
