/*
 * Shows the Tapjoy offerwall placement named in BecomeSettings and turns its currency balance into
 * game points. ShowOfferwall displays content that is ready or requests it, and
 * HandlePlacementRequestSuccess shows it once loaded. When content is dismissed the balance is
 * fetched. A positive balance goes to GivePointForUser and, if accepted, is spent in full so the
 * same amount is not granted again.
 */
using UnityEngine; 
using TapjoyUnity;

public class TapjoyHandler : MonoBehaviour 
{
	public TapjoyUnity.TJPlacement offerwallPlacement;

	public void InitOfferwall(string userId)
	{
		if (offerwallPlacement == null) {
			offerwallPlacement = TJPlacement.CreatePlacement (BecomeSettings.Instance.OfferwallTapjoyPlacementName);
		}
	}

	public void ShowOfferwall()
	{
		if (offerwallPlacement != null) 
		{
			if (offerwallPlacement.IsContentReady ()) {
				offerwallPlacement.ShowContent ();
			} else {
				offerwallPlacement.RequestContent ();
			}
		}
	}

	private void OnEnable() {
		// These static events are bound only while the component is enabled, so a disabled handler
		// neither shows loaded content nor grants points.
		Tapjoy.OnGetCurrencyBalanceResponse += HandleGetCurrencyBalanceResponse;
		TJPlacement.OnRequestSuccess += HandlePlacementRequestSuccess;
		TJPlacement.OnContentDismiss += HandlePlacementContentDismiss;

		Tapjoy.OnConnectSuccess += HandleConnectSuccess;
	}

	private void OnDisable() {
		Tapjoy.OnGetCurrencyBalanceResponse -= HandleGetCurrencyBalanceResponse;
		TJPlacement.OnRequestSuccess -= HandlePlacementRequestSuccess;
		TJPlacement.OnContentDismiss -= HandlePlacementContentDismiss;

		Tapjoy.OnConnectSuccess -= HandleConnectSuccess;
	}

	public void HandleGetCurrencyBalanceResponse(string currencyName, int balance) {
		if (balance > 0)
		{
			if (BecomeOfferwallAds.Instance.GivePointForUser(balance))
			{
				BecomeOfferwallAds.Instance.SendRetention("Tapjoy");
				Tapjoy.SpendCurrency (balance);
			}
		}
	}

	public void HandlePlacementRequestSuccess(TJPlacement placement) {
		// The name check keeps loads of other placements from being shown here.
		if (placement.IsContentAvailable() && placement.GetName().Equals(BecomeSettings.Instance.OfferwallTapjoyPlacementName)) {
			placement.ShowContent ();
		}
	}	

	public void HandlePlacementContentDismiss(TJPlacement placement) {
		Tapjoy.GetCurrencyBalance ();
	}

	public void HandleConnectSuccess() {
		// Once the SDK connects, this replaces any placement created earlier in InitOfferwall.
		offerwallPlacement = TJPlacement.CreatePlacement(BecomeSettings.Instance.OfferwallTapjoyPlacementName);
	}
}
