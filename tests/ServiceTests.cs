using System;
using System.Linq;
using CommonDefine;
using UnityEngine;
using Xunit;
using Xunit.Abstractions;

/// Services (billing, ads, offerwalls, coupons, time events, time limits) through the game's own code; servers are the in-process stand-ins.
public class ServiceTests : GameTest
{
	readonly ITestOutputHelper output;
	/// <summary>
	/// xUnit passes in the output helper.
	/// </summary>
	public ServiceTests(ITestOutputHelper o) { output = o; }

	DataManager DM { get { return Game.dataManager; } }
	int Gold { get { return int.Parse(Game.goodsManager.canBuyValue); } }


	string Alert()
	{
		CommonPop pop = Game.popupRoot.GetComponentsInChildren<CommonPop>().LastOrDefault();
		return pop == null ? null : pop.mentLabel.text;
	}

	void Dump()
	{
		// Logged before Assert.Empty, so a failure shows the exceptions.
		foreach (Exception e in Debug.Exceptions) output.WriteLine(e.ToString());
	}

	// A paid purchase verified by the billing server gives its items, its flags and the ad-free flag.
	[Fact]
	public void PaidPurchaseVerifiedByServerGivesRewardAndRemovesAds()
	{
		Assert.Equal(BillingServer.Products.Count, BecomeInappManager.Instance.ProductList.Count);
		string gold = Game.goodsManager.canBuyValue;
		AndroidInAppPurchaseManager.SetPurchaseAnswerForTest(true);
		BillingServer.AcceptPurchasesForTest = true;

		Game.SDKManager.inAppManager.InAppPurchase("ilzzin2_pk_removead");
		PlayerLoop.RunUntilIdle(600);

		Dump();
		Assert.Empty(Debug.Exceptions);
		// The pack gives 1000 gold.
		Assert.Equal(int.Parse(gold) + 1000, int.Parse(Game.goodsManager.canBuyValue));
		Assert.True(Game.SDKManager.inAppManager.GetIsBuyCompleteItem("RemoveADPK"));
		Assert.True(PelraRaPlugin.Instance.getAdFree());
		Assert.True(BecomeInappManager.Instance.IsBuyItem("ilzzin2_pk_removead"));
		// The bill carries this install's SYSTEM_GUID.
		Assert.Equal(DM.GetData("SYSTEM_GUID", ""), BillingServer.Bills[0].UserId);
		// An empty pending list means the store purchase was consumed.
		Assert.Empty(AndroidInAppPurchaseManager.Client.Inventory.Purchases);
	}

	// Wrong input: the store left unpaid, or paid but refused by the billing server (retried) -> no reward, no flags.
	[Fact]
	public void UnpaidOrUnverifiedPurchaseGivesNothing()
	{
		string gold = Game.goodsManager.canBuyValue;
		// The store answer is still false (set in the constructor), so this purchase goes unpaid.
		Game.SDKManager.inAppManager.InAppPurchase("ilzzin2_gold_01");
		PlayerLoop.RunUntilIdle(600);
		AndroidInAppPurchaseManager.SetPurchaseAnswerForTest(true);
		Game.SDKManager.inAppManager.InAppPurchase("ilzzin2_pk_removead");
		// This is asked while the refused purchase is still pending.
		Game.SDKManager.inAppManager.InAppPurchase("ilzzin2_gold_01");
		PlayerLoop.RunUntilIdle(600);

		Dump();
		Assert.Empty(Debug.Exceptions);
		Assert.Equal(gold, Game.goodsManager.canBuyValue);
		Assert.False(Game.SDKManager.inAppManager.GetIsBuyCompleteItem("Gold01"));
		Assert.False(Game.SDKManager.inAppManager.GetIsBuyCompleteItem("RemoveADPK"));
		Assert.False(PelraRaPlugin.Instance.getAdFree());
		Assert.Empty(BillingServer.Bills);
		// The refused purchase stays pending in the store: the second purchase was ignored.
		Assert.Single(AndroidInAppPurchaseManager.Client.Inventory.Purchases);
	}

	// A coupon typed in the coupon popup is checked, used and confirmed by the coupon server; its rows become goods.
	[Fact]
	public void CouponFromPopupIsCheckedUsedAndGivesItsRewards()
	{
		string userId = DM.GetData("BecomeUserID", "");
		// The user id starts with "BU".
		Assert.StartsWith("BU", userId);
		MainSceneManager main = MainMenu();
		int gold = Gold, keys = int.Parse(Game.goodsManager.canOpenKeyValue);
		main.OnCouponBtn();
		// Typed in lower case; it is stored as used under the upper-case code.
		Game.popupRoot.GetComponentInChildren<CouponPop>().OnOK("day7gift");
		PlayerLoop.RunUntilIdle(600);

		Dump();
		Assert.Empty(Debug.Exceptions);
		Assert.Equal(gold + 300, Gold);
		Assert.Equal(keys + 2, int.Parse(Game.goodsManager.canOpenKeyValue));
		Assert.True(CouponServer.Used[userId + "/DAY7GIFT"]);
		// The user id and the code go to the coupon server over https only.
		Assert.All(WebHosts.Requests.Where(r => r.Url.Host == "coupon.example"), r => Assert.Equal("https", r.Url.Scheme));
	}

	// Wrong input: an unknown or used code (after the retries), no network, no user id -> an alert each, no goods.
	[Fact]
	public void BadCouponsEndInAlerts()
	{
		MainMenu().OnCouponBtn();
		int gold = Gold;
		CouponPop pop = Game.popupRoot.GetComponentInChildren<CouponPop>();
		pop.OnOK("NOSUCHCODE");
		PlayerLoop.RunUntilIdle(600);
		Assert.Contains(Localization.Get("COUPON_NUM_FAIL"), Alert());

		// Marked used on the server, so this code takes the "already used" path.
		CouponServer.Used[DM.GetData("BecomeUserID", "") + "/DAY7GOLD"] = true;
		pop.OnOK("DAY7GOLD");
		PlayerLoop.RunUntilIdle(600);
		Assert.Contains("이미 사용한 쿠폰입니다.", Alert());

		Application.internetReachability = NetworkReachability.NotReachable;
		pop.OnOK("DAY7GOLD");
		// The offline alert shows at once, before the loop runs.
		Assert.Contains(Localization.Get("NETWORK_CHECK_ALERT"), Alert());
		Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;

		// An empty user id ends in the NETWORK_FAIL alert.
		DM.SaveCurData("BecomeUserID", "");
		pop.OnOK("DAY7GOLD");
		Assert.Contains(Localization.Get("NETWORK_FAIL"), Alert());
		PlayerLoop.RunUntilIdle(600);
		Assert.Empty(Debug.Exceptions);
		Assert.Equal(gold, Gold);
	}

	int Mission(eSpecialRewardType type) { return DM.characterData.GetMissionCount(type); }

	// Entering the main scene delivers the server-time event once: its gold and tickets, with reward popups.
	[Fact]
	public void TimeEventRewardsOnceOnMainScene()
	{
		int gold = Gold, tickets = int.Parse(Game.goodsManager.canGotyaValue);
		Go(eScene.Scene_Main);

		Dump();
		Assert.Empty(Debug.Exceptions);
		Assert.Equal(gold + 300, Gold);
		Assert.Equal(tickets + 3, int.Parse(Game.goodsManager.canGotyaValue));
		Assert.NotNull(Game.popupRoot.GetComponentInChildren<BookAdPop>());	// the main scene's own ads first, then the rewards
		// These remove the main scene's own ad popups, which come before the rewards.
		Game.popupManager.RemoveForceCurPop();
		Game.popupManager.RemoveForceCurPop();
		PlayerLoop.RunUntilIdle(600);
		// One popup on show at a time, each with its own reward's texts.
		foreach (string text in new[] { "300 gold|그랜드 오픈 기념 골드 선물", "3 gacha ticket(s)|그랜드 오픈 기념 가챠 티켓 선물" })
		{
			// Assert.Single proves only one reward popup exists at a time.
			GetEventItemRewardPop reward = Assert.Single(UnityEngine.Object.FindObjectsOfType<GetEventItemRewardPop>());
			Assert.Equal(text, reward.itemGetInfoLabel.text + "|" + reward.itemDescLabel.text);
			reward.OnClosePopup();
			PlayerLoop.RunUntilIdle(600);
		}

		// Wrong input: an unknown reward index gives nothing; the delivered event is not sent again.
		Singleton<TimeEventManager>.Instance.OnHasEvent(new DataServerEvent("Odd", new[] { new DataServerEvent.Reward { compIdx = 7, compCnt = 99 } }));
		Go(eScene.Scene_Main);
		Assert.Equal(gold + 300, Gold);
		Assert.Equal(tickets + 3, int.Parse(Game.goodsManager.canGotyaValue));
	}

	// The charge popup's free video (AdMob stand-in) gives 60 gold and counts; a Unity Ads video counts the MovAds mission.
	[Fact]
	public void ChargePopupVideoGivesGold()
	{
		Transform button = MainMenu().transform.Find("ChargeInduceBtn");
		int gold = Gold;
		Tap<ChargeInducePop>(button).OnVideoAD();
		PlayerLoop.RunUntilIdle(600);
		// A Unity Ads video, which counts MovAds but pays no charge gold.
		Game.SDKManager.videoAds.ShowVideo();

		Dump();
		Assert.Empty(Debug.Exceptions);
		Assert.Equal(gold + 60, Gold);
		Assert.Contains("You got 60 gold!", Alert());
		Assert.Equal(1, Mission(eSpecialRewardType.ChargePopMovAds));
		// One count comes from the charge video and one from ShowVideo.
		Assert.Equal(2, Mission(eSpecialRewardType.MovAds));	// the charge video too (DoShowVideo)
	}

	// Wrong input: closed early, offline, no ad within 5 s, the 6th video -> no gold; alerts for the last three.
	[Fact]
	public void ChargeVideoRefusals()
	{
		Transform button = MainMenu().transform.Find("ChargeInduceBtn");
		int gold = Gold;
		ChargeInducePop pop = Tap<ChargeInducePop>(button);
		Assert.NotNull(Day7GlobalVideoAdManager.Instance);
		GoogleMobileAds.Api.RewardBasedVideoAd.WatchToEndForTest = false;
		GoogleMobileAds.Api.RewardBasedVideoAd.FillForTest = false;
		// With no fill and the video not watched to the end, there is no gold and no alert.
		pop.OnVideoAD();
		PlayerLoop.Advance(1f);
		Assert.Null(Alert());

		Application.internetReachability = NetworkReachability.NotReachable;
		pop.OnVideoAD();
		Assert.Contains(Localization.Get("NETWORK_CHECK_ALERT"), Alert());
		Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
		Game.popupManager.RemoveForceCurPop();
		PlayerLoop.RunUntilIdle(600);

		pop.OnVideoAD();
		PlayerLoop.Advance(4f);
		Assert.Null(Alert());
		// 4 s + 1.5 s passes the 5 s wait, so the no-ad alert shows.
		PlayerLoop.Advance(1.5f);
		Assert.Contains(Localization.Get("FREE_AD_ALERT"), Alert());
		Game.popupManager.RemoveForceCurPop();
		PlayerLoop.RunUntilIdle(600);

		GoogleMobileAds.Api.RewardBasedVideoAd.FillForTest = true;
		// With 5 already counted, the next video is the 6th and is refused.
		DM.characterData.SaveSpecialRewardMissionCount(eSpecialRewardType.ChargePopMovAds, 5);
		pop.OnVideoAD();
		PlayerLoop.RunUntilIdle(600);
		Assert.Contains(Localization.Get("FREE_AD_ALERT"), Alert());
		Assert.Empty(Debug.Exceptions);
		Assert.Equal(gold, Gold);
	}

	// Each of the four offerwalls pays its points as gold, spends them at the provider and counts the mission.
	[Fact]
	public void OfferwallPointsBecomeGold()
	{
		int gold = Gold;
		TnkAd.Plugin.Points = 100;
		IgaworksUnityAOS.IgaworksUnityPluginAOS.Adpopcorn.Points = 20;
		Nas.Plugin.Points = 30;
		TapjoyUnity.Tapjoy.Points = 40;
		for (int type = 0; type < 4; type++)
		{
			Game.SDKManager.FreeCharge(type);
			PlayerLoop.RunUntilIdle(600);
		}

		Dump();
		Assert.Empty(Debug.Exceptions);
		// 100 + 20 + 30 + 40 = 190 gold.
		Assert.Equal(gold + 190, Gold);
		Assert.Equal(0, TnkAd.Plugin.Points + IgaworksUnityAOS.IgaworksUnityPluginAOS.Adpopcorn.Points + Nas.Plugin.Points + TapjoyUnity.Tapjoy.Points);
		Assert.Equal(4, Mission(eSpecialRewardType.OfferWall));
		// The last alert is for the last offerwall, type 3, at 40 points.
		Assert.Contains("You got 40 gold!", Alert());
	}

	// Wrong input: TNK reporting the same unspent total again, or Adpopcorn repeating a reward key, pays once.
	[Fact]
	public void OfferwallRepeatsPayOnce()
	{
		int gold = Gold;
		TnkHandler tnk = UnityEngine.Object.FindObjectOfType<TnkHandler>();
		tnk.onReturnQueryPoint(70);
		tnk.onReturnQueryPoint(70);
		IgaworksUnityAOS.IgaworksUnityPluginAOS.OnGetRewardInfo("c1", "camp", "25", "cv", "key1");
		IgaworksUnityAOS.IgaworksUnityPluginAOS.OnGetRewardInfo("c1", "camp", "25", "cv", "key1");
		// 70 + 25 = 95, each paid once.
		Assert.Equal(gold + 95, Gold);
	}

	// A limit saved on server time passes once the server clock moves past it; test mode runs on TestScene's date.
	[Fact]
	public void LimitsFollowServerTimeAndTestDate()
	{
		TimeCheckManager time = Game.timeCheckManager;
		time.SaveLimitedDay("svcLimit", TimeCheckManager.eTimerType.Hour, 2, false);
		Assert.True(time.IsSavedLimitedDay("svcLimit"));
		Assert.False(time.IsPastLimitedDay("svcLimit", false));
		// A 3-hour offset passes the 2-hour limit.
		BillingServer.TimeOffset = TimeSpan.FromHours(3);
		Game.conditionManager.OnNetworkOK();
		PlayerLoop.RunUntilIdle(600);
		Assert.True(time.IsPastLimitedDay("svcLimit", false));

		// The first game's loop is dropped before the second boot, in test mode.
		PlayerLoop.Reset();	// a test build: the test tools show
		GameBase game = Boot.Start(true);
		PlayerLoop.RunUntilIdle(600);
		TestScene testScene = game.testPop.GetComponentInChildren<TestScene>();
		testScene.OnPlusDay();
		testScene.OnPlusDay();
		testScene.OnNextScene();
		PlayerLoop.RunUntilIdle(600);
		// Two OnPlusDay taps move the date 2 days.
		Assert.Equal(BillingServer.Now.Date.AddDays(2), game.timeCheckManager.GetCurDate().Date);
		Assert.Equal(eScene.Scene_Intro, game.sceneManager.curScene.curSceneType);

		TestPopup testPopup = game.testPop.GetComponent<TestPopup>();
		Assert.Equal("Episode.1 The first day", testPopup.episodeInfoLabel.text);
		int gold = int.Parse(game.goodsManager.canBuyValue);
		testPopup.OnAddGoldBtn();
		testPopup.OnAddGotyaBtn();
		// Only the gold button changes gold, by 500.
		Assert.Equal((gold + 500).ToString(), game.goodsManager.canBuyValue);
		Assert.Equal((gold + 500).ToString(), testPopup.goldInfoLabel.text);
		Assert.Empty(Debug.Exceptions);
	}

	// Wrong input: without server time nothing is saved and no limit counts as past.
	[Fact]
	public void NoServerTimeNoLimits()
	{
		WebHosts.Clear();
		// With the hosts cleared, the pause and resume that follow find no server time.
		PlayerLoop.Pause(true);
		PlayerLoop.Pause(false);
		PlayerLoop.RunUntilIdle(600);
		Assert.False(Game.conditionManager.isSuccess);
		Game.timeCheckManager.SaveLimitedDay("svcLimit", TimeCheckManager.eTimerType.Day, 1, true);
		Assert.False(Game.timeCheckManager.IsSavedLimitedDay("svcLimit"));
		Assert.Equal("", DM.GetData("svcLimit", ""));
		Assert.False(Game.timeCheckManager.IsPastLimitedDayCheck("svcLimit", true));
	}

	// The charge popup's event share pays once signed in to Twitter; the first try only signs in.
	[Fact]
	public void EventShareGivesGoldOnceSignedIn()
	{
		MainMenu().OnEventBtn();
		int gold = Gold;
		TwitterShareUnit share = Game.popupRoot.GetComponentInChildren<TwitterShareUnit>();
		// The first share only signs in to Twitter and pays nothing.
		share.OnShareTwitter();
		PlayerLoop.RunUntilIdle(600);
		Assert.Contains(Localization.Get("TWITTER_LOGIN_FAIL"), Alert());
		Assert.Equal(gold, Gold);
		share.OnShareTwitter();
		PlayerLoop.RunUntilIdle(600);
		Assert.Equal(gold + 30, Gold);
		Assert.Contains("You got 30 gold!", Alert());
		Assert.Equal("true", DM.GetData("twitShareComplete", ""));
		Assert.True(share.shareCompleteObj.activeSelf);
		Assert.Empty(Debug.Exceptions);
	}

	// The icon ad asks the ad library for its ad codes; the landing page opens its URL and pays once the flag is saved.
	// Wrong input: once ad-free, no ad request is made and the banner is hidden.
	[Fact]
	public void AdsAskTheAdServerUntilAdFree()
	{
		// Counts the ad library's log entries that start with "get" and end with "Data".
		Func<int> asks = () => PelraRaLibrary.Log.Count(l => l.StartsWith("get") && l.EndsWith("Data"));
		int before = asks();
		Game.SDKManager.iconAdView(true);
		PlayerLoop.RunUntilIdle(600);
		Assert.True(asks() > before);

		PelraRaPlugin.Instance.setAdFree();
		before = asks();
		Game.SDKManager.iconAdView(true);
		// Direct requests are also made while ad-free, and must be ignored too.
		BC21ADLib.ReqADMid();
		BC21ADLib.ReqADFront(null);
		PlayerLoop.RunUntilIdle(600);
		Assert.Equal(before, asks());
		Assert.Equal(string.Empty, PelraRaLibrary.Banner);

		MainMenu().OnEventBtn();	// the charge popup's event tab
		int gold = Gold;
		PageLandingUnit landing = Game.popupRoot.GetComponentInChildren<PageLandingUnit>();
		landing.OnLandingPage();
		PlayerLoop.RunUntilIdle(600);
		// The landing page pays 50 gold.
		Assert.Equal(gold + 50, Gold);
		Assert.Equal("true", DM.GetData("landingReward", ""));
		Assert.Contains("https://page.example/", Application.OpenedURLs);
		Assert.True(landing.completeObj.activeSelf);
		Assert.Empty(Debug.Exceptions);
	}
}

/// Videos on an iPhone.
public class IOSServiceTests : GameTest
{
	public IOSServiceTests() : base(RuntimePlatform.IPhonePlayer) { }

	// The charge popup's free video asks AdMob for the iOS ad unit and pays its 60 gold.
	[Fact]
	public void ChargeVideoUsesTheIOSAdUnit()
	{
		Transform button = MainMenu().transform.Find("ChargeInduceBtn");
		int gold = int.Parse(Game.goodsManager.canBuyValue);
		Tap<ChargeInducePop>(button).OnVideoAD();
		PlayerLoop.RunUntilIdle(600);

		// On IPhonePlayer the video is asked for with the iOS ad unit.
		Assert.Equal(Day7GlobalVideoAdManager.Instance.IOSVideoId, GoogleMobileAds.Api.RewardBasedVideoAd.AdUnitId);
		Assert.Equal(gold + 60, int.Parse(Game.goodsManager.canBuyValue));
		Assert.Empty(Debug.Exceptions);
	}
}
