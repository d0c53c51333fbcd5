/*
 * Shows an event item reward popup from fields the caller sets before opening. On open it plays
 * the optional sound, sets and resizes the icon, and fills in the description and info labels.
 */
using UnityEngine;

public class GetEventItemRewardPop : RPopupController
{
    // Field
    public  string  iconSpriteName;
    public string   audioSound    = string.Empty;
    public string   itemDesc;
    public string   getItemInfo;

    public UISprite     IconSprite;
    public UILabel      itemGetInfoLabel;
    public UILabel      itemDescLabel;
    
    // Method
    public override void OnOpenPopup()
    {
        base.OnOpenPopup();

        SetPop();
    }

    void    SetPop()
    {
        // An empty audioSound skips playback, so a popup can open silently.
        if (!string.IsNullOrEmpty(audioSound))
            AudioController.Play(audioSound);
        IconSprite.spriteName   = iconSpriteName;
        IconSprite.MakePixelPerfect();

        itemDescLabel.text  = itemDesc;
        itemGetInfoLabel.text   = getItemInfo;
    }
}
