/*
 * Plain data holders for outfit entries: the girl's normal items, her set looks and the boy's
 * looks. Every string field defaults to empty, so a field that is never filled reads as "nothing
 * to draw". GirlObjectUnit tests these fields with string.IsNullOrEmpty to hide slots or skip
 * decos.
 */
using UnityEngine;

public class GirlNormalLookInfo {

    public string ItemType = string.Empty;

    public string HairSprite = string.Empty;
    public string HairPartSprite = string.Empty;
    public string HairDeco = string.Empty;
    public string CoupleHairDeco = string.Empty;

    public string TopSprite = string.Empty;
    public string TopPartSprite = string.Empty;
    public string TopDeco = string.Empty;
	public string CoupleTopDeco = string.Empty;
	public string BasicArm = string.Empty;
	public string CoupleArm = string.Empty;

    public string BottomSprite = string.Empty;
    public string BottomPartSprite = string.Empty;
    public string BottomDeco = string.Empty;
	public string CoupleBottomDeco = string.Empty;

    public string AccSprite = string.Empty;
	public string AccDeco = string.Empty;
	public string AccCoupleDeco = string.Empty;
}

public class GirlSetLookInfo {
    public string ItemType = string.Empty;

    public string SetClothSprite = string.Empty;
    /// <summary>
    /// Optional; GirlObjectUnit uses SetClothSprite in couple poses when this is empty.
    /// </summary>
    public string CoupleClothSprite = string.Empty;

	public string BasicArm = string.Empty;
	public string CoupleArm = string.Empty;
	public string BasicDeco = string.Empty;
	public string CoupleDeco = string.Empty;
}

public class BoyLookObjectInfo {
    public bool IsUseEmotionFace;
    public bool IsUseDefaultAccCloth;

    public string HairSpriteName = string.Empty;
    public string TopSpriteName = string.Empty;
    public string BottomSpriteName = string.Empty;

    public string DecoPrefabObj = string.Empty;
}
