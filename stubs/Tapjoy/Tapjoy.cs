// Stand-in for the Tapjoy Unity SDK (namespace TapjoyUnity: class Tapjoy, TJPlacement). The offerwall holds a point balance
// (Tapjoy.Points, set by the test or host); showing the wall closes it at once, GetCurrencyBalance reports the balance, SpendCurrency lowers it.
using System;

namespace TapjoyUnity
{
	public static class Tapjoy
	{
		public static int Points;

		public static event Action<string, int> OnGetCurrencyBalanceResponse;
		public static event Action OnConnectSuccess;

		public static void GetCurrencyBalance()
		{
			OnGetCurrencyBalanceResponse?.Invoke("Points", Points);
		}

		public static void SpendCurrency(int amount)
		{
			if (amount > 0 && amount <= Points) Points -= amount;
		}
	}

	public class TJPlacement
	{
		public static event Action<TJPlacement> OnRequestSuccess;
		public static event Action<TJPlacement> OnContentDismiss;

		readonly string name;
		bool ready;

		TJPlacement(string placementName) { name = placementName; }

		public static TJPlacement CreatePlacement(string placementName) { return new TJPlacement(placementName); }

		public string GetName() { return name; }
		public bool IsContentReady() { return ready; }
		public bool IsContentAvailable() { return ready; }

		public void RequestContent()
		{
			ready = true;
			OnRequestSuccess?.Invoke(this);
		}

		// The wall is shown and the user closes it.
		public void ShowContent()
		{
			if (!ready) return;
			ready = false;
			OnContentDismiss?.Invoke(this);
		}
	}
}
