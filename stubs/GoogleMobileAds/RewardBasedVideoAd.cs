// Stand-in for the Google Mobile Ads Unity plugin (GoogleMobileAds.Api): a rewarded video that loads at once and,
// when shown, opens, starts, rewards and closes. Test switches: FillForTest (false = no fill), WatchToEndForTest (false = closed early).
// AdUnitId is the ad unit the last LoadAd asked for.
using System;

namespace GoogleMobileAds.Api
{
	public class AdRequest
	{
		public class Builder
		{
			public AdRequest Build() { return new AdRequest(); }
		}
	}

	public class Reward : EventArgs
	{
		public string Type;
		public double Amount;
	}

	public class AdFailedToLoadEventArgs : EventArgs
	{
		public string Message;
	}

	public class RewardBasedVideoAd
	{
		public static bool FillForTest = true;
		public static bool WatchToEndForTest = true;
		public static int ShownCount;
		public static string AdUnitId;

		static readonly RewardBasedVideoAd instance = new RewardBasedVideoAd();
		public static RewardBasedVideoAd Instance { get { return instance; } }

		public event EventHandler<EventArgs> OnAdLoaded, OnAdOpening, OnAdStarted, OnAdClosed, OnAdLeavingApplication;
		public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;
		public event EventHandler<Reward> OnAdRewarded;

		bool loaded;

		public void LoadAd(AdRequest request, string adUnitId)
		{
			AdUnitId = adUnitId;
			loaded = FillForTest;
			// Load events fire at once inside LoadAd here. In the Google plugin, loading finishes
			// later.
			if (loaded)
				OnAdLoaded?.Invoke(this, EventArgs.Empty);
			else
				OnAdFailedToLoad?.Invoke(this, new AdFailedToLoadEventArgs { Message = "No fill" });
		}

		public bool IsLoaded() { return loaded; }

		public void Show()
		{
			if (!loaded) return;
			loaded = false;
			ShownCount++;
			OnAdOpening?.Invoke(this, EventArgs.Empty);
			OnAdStarted?.Invoke(this, EventArgs.Empty);
			if (WatchToEndForTest)
				OnAdRewarded?.Invoke(this, new Reward { Type = "coins", Amount = 1 });
			OnAdClosed?.Invoke(this, EventArgs.Empty);
		}
	}
}
