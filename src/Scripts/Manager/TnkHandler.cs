/*
 * Grants TNK offerwall points. On resume it queries the balance; a positive new amount goes to
 * GivePointForUser and, if accepted, is spent as item01.
 */
using UnityEngine;

public class TnkHandler : TnkAd.EventHandler {

	public int lastPoint;
	
	public void InitOfferwall(string userId)
	{
		handlerName = "TnkHandler";
		gameObject.name = handlerName;
		TnkAd.Plugin.Instance.initInstance();
		TnkAd.Plugin.Instance.applicationStarted();
		TnkAd.Plugin.Instance.setUserName(userId);
	}

	public void ShowOfferwall()
	{
		TnkAd.Plugin.Instance.showAdList();
	}

	public override void onReturnQueryPoint(int point)
	{
		// lastPoint stops the same balance from being granted twice while its purchase is pending.
		// onReturnPurchaseItem resets it to 0, so the next query is processed.
		if (lastPoint == point)
		{
			return;
		}
		if (point > 0)
		{
			//will return false if you cannot handle coin
			if (BecomeOfferwallAds.Instance.GivePointForUser(point))
			{
				lastPoint = point;
				BecomeOfferwallAds.Instance.SendRetention("TNK");
				TnkAd.Plugin.Instance.purchaseItem(point, "item01", handlerName);
			}
		}
	}

	public override void onReturnPurchaseItem(long curPoint, long seqId)
	{
		lastPoint = 0;
	}

	void OnApplicationPause(bool pauseStatus) {
		if (!pauseStatus) {
			TnkAd.Plugin.Instance.queryPoint(handlerName);
		}
	}
}
