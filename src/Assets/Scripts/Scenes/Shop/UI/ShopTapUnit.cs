/*
 * Holds the sprite names, title colors and UI references for showing a shop tab as active or
 * inactive. It has no behavior of its own.
 */
using UnityEngine;

public class ShopTapUnit : MonoBehaviour
{
	public enum eTapActiveType
	{
		active,
		deactive,
		Undefine,
	}

	public const string ACTIVE_TAP_BG = "shop_tap_1on";
	public const string DEACTIVE_TAP_BG = "shop_tap_1off";
	public Color[] tapTitleColor;

	public UISprite tapBGSprite;
	public UILabel tapTitle;
}
