// Stand-in for the IGAWorks Unity plugin for Android (IgaworksUnityAOS.IgaworksUnityPluginAOS: Common, Adpopcorn offerwall, LiveOps, Adbrix).
// Every call is appended to Log; the Adpopcorn wall holds a point balance (Adpopcorn.Points, set by the test or host) paid out as one pending reward.
using System;
using System.Collections.Generic;

namespace IgaworksUnityAOS
{
	public class IgaworksUnityPluginAOS
	{
		public static readonly List<string> Log = new List<string>();

		public static Action OnClosedOfferwallPage;
		// campaignKey, campaignName, quantity, cv, rewardKey
		public static Action<string, string, string, string, string> OnGetRewardInfo;

		public static void InitPlugin() { Log.Add("InitPlugin"); }

		public static class Common
		{
			public static void startApplication() { Log.Add("Common.startApplication"); }
			public static void startSession() { Log.Add("Common.startSession"); }
			public static void endSession() { Log.Add("Common.endSession"); }
			public static void setUserId(string userId) { Log.Add("Common.setUserId " + userId); }
		}

		public static class Adpopcorn
		{
			public static int Points;
			static bool clientReward;
			static string pendingKey;
			static int pendingQuantity, seq;

			public static void setSensorLandscapeEnable(bool enable) { Log.Add("Adpopcorn.setSensorLandscapeEnable " + enable); }
			public static void setClientRewardEventListener() { clientReward = true; }
			public static void setAdpopcornOfferwallEventListener() { }

			// The wall is shown and the user closes it.
			public static void openOfferwall()
			{
				Log.Add("Adpopcorn.openOfferwall");
				// The close callback fires at once here. The real plugin fires it only after the
				// user leaves the wall.
				OnClosedOfferwallPage?.Invoke();
			}

			public static void getClientPendingRewardItems()
			{
				if (!clientReward) return;
				if (pendingKey == null && Points > 0)
				{
					pendingKey = "reward" + (++seq);
					pendingQuantity = Points;
				}
				if (pendingKey != null && OnGetRewardInfo != null)
					OnGetRewardInfo("campaign1", "Offerwall", pendingQuantity.ToString(), "cv" + seq, pendingKey);
			}

			public static void didGiveRewardItem(string cv, string rewardKey)
			{
				Log.Add("Adpopcorn.didGiveRewardItem " + rewardKey);
				if (rewardKey != pendingKey) return;
				Points -= pendingQuantity;
				pendingKey = null;
			}
		}

		public static class LiveOps
		{
			public static void initialize() { Log.Add("LiveOps.initialize"); }
			public static void requestPopupResource() { Log.Add("LiveOps.requestPopupResource"); }
			public static void showPopUp(string popupKey) { Log.Add("LiveOps.showPopUp " + popupKey); }
			public static void resume() { Log.Add("LiveOps.resume"); }
		}

		public static class Adbrix
		{
			public static void firstTimeExperience(string name) { Log.Add("Adbrix.firstTimeExperience " + name); }
			public static void firstTimeExperience(string name, string param) { Log.Add("Adbrix.firstTimeExperience " + name + " " + param); }
			public static void retention(string name) { Log.Add("Adbrix.retention " + name); }
			public static void retention(string name, string param) { Log.Add("Adbrix.retention " + name + " " + param); }
			public static void buy(string name) { Log.Add("Adbrix.buy " + name); }
			public static void buy(string name, string param) { Log.Add("Adbrix.buy " + name + " " + param); }
		}
	}
}
