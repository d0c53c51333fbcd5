/*
 * Purchase confirmation popup whose labels and sprites are filled in by the caller before it
 * opens. OK sends the message named in sendMsgMethodName to sendMsgObject, then makes a retention
 * call with the item name when adjustKey is non-empty, and closes.
 */
using UnityEngine;

public class BuyItemConfirmPop : RPopupController
{
	public UILabel itemNameLabel;
	public UILabel sellPriceLabel;
	public UISprite iconSprite;
	public UISprite frameSprite;
	public UISprite frameTagSprite;
	public UILabel originPriceLabel;

	public string adjustKey;

	public override void OnOpenPopup ()
	{
		base.OnOpenPopup ();

		originPriceLabel.gameObject.SetActive (!string.IsNullOrEmpty (originPriceLabel.text));

		iconSprite.MakePixelPerfect ();
	}

	public override void OnClosePopup ()
	{
		base.OnClosePopup ();

	}

	public void OnOk ()
	{
		sendMsgObject.SendMessage (sendMsgMethodName);

		//adjust
		if(!string.IsNullOrEmpty(adjustKey))
		{
			BecomeOfferwallAds.Instance.SendRetention(itemNameLabel.text);
		}

		OnClosePopup ();
	}


	public void OnCancel ()
	{
		OnClosePopup ();
	}

}
