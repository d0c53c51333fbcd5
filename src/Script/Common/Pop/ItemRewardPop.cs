/*
 * Shows a reward popup whose fields are filled in by the caller before it opens. On open it writes
 * the title and description labels and shows either the goods group or the look-item group with
 * the given icon. On close it notifies the object the base class holds, by message name, so that
 * object can refresh.
 */
using UnityEngine;

public class ItemRewardPop : RPopupController
{
    [HideInInspector]
    public  bool    isGoods = false;

    [HideInInspector]
    public  string  iconSpriteName  = string.Empty;

    [SerializeField]
    UILabel titleLabel;
    [SerializeField]
    UILabel itemRewardLabel;

    // GoodsGroup
    [SerializeField]
    UISprite         goodsIconSprite;
    
    // LookGroup
    [SerializeField]
    UISprite         lookIconSprite;

    [SerializeField]
    GameObject       goodsGroup;
    [SerializeField]
    GameObject       lookItemGroup;

    [HideInInspector]
    public string    rewardItemName      = string.Empty;

    [HideInInspector]
    public  string  couponDescTitle = string.Empty;

    /// <summary>
    /// 쿠폰에 따라 itemRewardDesc는 달라진다..
    /// </summary>
    [HideInInspector]
    public  string  itemRewardDesc  = string.Empty;

    // Method
    public override void OnOpenPopup()
    {
        base.OnOpenPopup();

        SetReward();
    }

    public override void OnClosePopup()
    {
        base.OnClosePopup();

        // BoyPage에 메세지를 보냄으로써 BoyPage의 UI를 갱신시킨다.
        sendMsgObject.SendMessage(sendMsgMethodName);
    }

    /// <summary>
    /// Fills the popup from the public fields, so they must be set before OnOpenPopup runs.
    /// </summary>
    void    SetReward()
    {
        titleLabel.text         = couponDescTitle;

        // An empty itemRewardDesc falls back to the localized ITEM_REWARD_DESC_2 text with
        // rewardItemName inserted into it.
        if(string.IsNullOrEmpty(itemRewardDesc))
            itemRewardLabel.text    = string.Format(Localization.Get("ITEM_REWARD_DESC_2"), rewardItemName);
        else
            itemRewardLabel.text = itemRewardDesc;

        // The two groups are toggled as opposites, so exactly one of them is visible.
        goodsGroup.SetActive(isGoods);
        lookItemGroup.SetActive(!isGoods);
        if (isGoods)
        {
            goodsIconSprite.spriteName  = iconSpriteName;
            // MakePixelPerfect resizes the sprite to the native size of the newly assigned sprite.
            goodsIconSprite.MakePixelPerfect();
        }
        else
        {
            lookIconSprite.spriteName   = iconSpriteName;
            lookIconSprite.MakePixelPerfect();
        }
    }
}
