/*
 * Connects the Nas plugin to BecomeOfferwallAds. When the wall closes it queries the user's
 * points; if a listener accepts them, it spends the same amount on the configured item.
 */
using UnityEngine;

public class NasHandler : Nas.EventHandler {

	string _userId;

	public void InitOfferwall(string userId)
	{
		_userId = userId;
		_handlerName = "NasHandler";
		gameObject.name = _handlerName;

		Nas.Plugin.Instance.init(false, userId, "NasHandler");
	}

	public void ShowOfferwall()
	{
		Nas.Plugin.Instance.open(_userId);
	}

	public override void OnNASWallClose()
	{
		Nas.Plugin.Instance.getUserPoint();
	}

	public override void OnUserPointSuccess(int point, string unit)
	{
		// Balances of zero or below are ignored.
		if (point > 0)
		{
			if (BecomeOfferwallAds.Instance.GivePointForUser(point))
			{
				Nas.Plugin.Instance.purchaseItem(BecomeSettings.Instance.OfferwallNasItemId, point);
				BecomeOfferwallAds.Instance.SendRetention("Nas");
			}
		}
	}
}
