using System;
using System.Linq;
using CommonDefine;
using UnityEngine;
using Xunit;

/// Rewards, like points, attendance, missions and limited offers, on the server time of the billing stand-in.
public class RewardTests : GameTest
{
	static void Idle() { PlayerLoop.RunUntilIdle(600); }

	/// Into the wait room as from the main menu (again: the popups left closed, the scene loaded anew); returns its T popup if one
	/// opened (the day's special attendance popup, shown first, closed by the user to reach the next).
	T WaitRoom<T>() where T : Component
	{
		// The scene is reloaded each time (destroyPrev), so its start popups are queued anew.
		CloseAllPopups();
		Go(eScene.Scene_WaitRoom, true);
		// When T is SpecialAttendancePop itself, the first check ends the loop and it is returned
		// still open.
		for (SpecialAttendancePop day; Shown<T>() == null && (day = Shown<SpecialAttendancePop>()) != null; Idle())
			day.OnClosePopup();
		return Shown<T>();
	}

	static T Part<T>() where T : Component
	{
		// Inactive parts are included, so parts of the place not on show are found too.
		return WaitRoomSceneManager.Instance.GetComponentInChildren<T>(true);
	}

	/// To my room and back outside: what is outside shows anew.
	static void BackOutside()
	{
		// Going to my room and back reactivates the outside, so its parts refresh their state.
		WaitRoomSceneManager.Instance.waitRoomManager.OnChangeTapBtn(WaitPlaceManager.eWaitPlaceType.MyRoom);
		WaitRoomSceneManager.Instance.waitRoomManager.OnChangeTapBtn(WaitPlaceManager.eWaitPlaceType.OutSide);
	}

	DataManager DM { get { return Game.dataManager; } }
	int Gold { get { return int.Parse(Game.goodsManager.canBuyValue); } }

	T Shown<T>() where T : Component
	{
		return Game.popupRoot.GetComponentsInChildren<T>().LastOrDefault();
	}

	string Alert()
	{
		CommonPop pop = Shown<CommonPop>();
		return pop == null ? null : pop.mentLabel.text;
	}

	/// The server's clock set to `days` after the start; the game takes it on its next fetch (the network-retry button).
	void ServerDaysLater(double days)
	{
		BillingServer.TimeOffset = TimeSpan.FromDays(days);
		Game.conditionManager.OnNetworkOK();
		Idle();
	}

	/// Runs frames until a T popup shows (a reward list waits on its popups, so the loop is never idle meanwhile).
	T WaitFor<T>() where T : Component
	{
		// A null result after 60 frames means no popup came, and that ends CloseRewardPops.
		for (int i = 0; i < 60 && Shown<T>() == null; i++)
			PlayerLoop.Frame();
		return Shown<T>();
	}

	/// Closes the reward popups one by one as the reward list shows them; returns their texts.
	string[] CloseRewardPops()
	{
		var texts = new System.Collections.Generic.List<string>();
		for (ItemRewardPop pop; (pop = WaitFor<ItemRewardPop>()) != null; )
		{
			// The three texts are joined with "|" so one string compares them; an empty
			// description leaves a trailing "|".
			texts.Add(pop.rewardItemName + "|" + pop.couponDescTitle + "|" + pop.itemRewardDesc);
			pop.OnClosePopup();
			// One frame lets the reward list show its next popup.
			PlayerLoop.Frame();
		}
		return texts.ToArray();
	}

	// Coupon rewards map compIdx -> CouponData -> CanGetData rows and are given, one popup each.
	[Fact]
	public void CouponRewardsMapToCanGetDataRowsAndAreGiven()
	{
		int gold = Gold;
		Singleton<CouponManager>.Instance.CouponCheck("DAY7GIFT");
		string[] pops = CloseRewardPops();
		// There is one popup per CanGetData row, in row order.
		Assert.Equal(new[] { "300 gold|Coupon reward|", "2 album key(s)|Coupon reward|" }, pops);
		Assert.Equal(gold + 300, Gold);
		Assert.Equal("2", Game.goodsManager.canOpenKeyValue);
		Assert.Empty(Debug.Exceptions);
	}

	/// The code typed in the main menu's coupon popup.
	void Coupon(string code)
	{
		MainMenu().OnCouponBtn();
		Shown<CouponPop>().OnOK(code);
	}

	// Look rewards (the Fairy set by coupon FAIRYSET, a boy's couple look) are kept in `rewardPack` until the wait room's
	// listener dresses them; owned again -> gold + ALREADY_REWARD_ALERT's text; the coupon again -> refused as used.
	[Fact]
	public void LookRewardsWornByWaitRoomListenerAndOwnedOnesTurnToGold()
	{
		// Index 4 is the Fairy set and 5 is the couple look; getValue is the gold paid instead
		// when the look is already owned.
		var looks = new System.Collections.Generic.List<RewardItemInfo> { new RewardItemInfo { canGetDataIndex = 4, getValue = 500 },
			new RewardItemInfo { canGetDataIndex = 5, getValue = 700 } };
		Coupon("FAIRYSET");
		Assert.Single(CloseRewardPops());
		Assert.Equal("FairyCoupon", DM.GetData("rewardPack", ""));
		Assert.True(DM.characterData.IsHaveGirlNormalItem(eGirlNormalLookType.Fairy, eNormalLookParts.Top));	// saved as granted (CanGetData row 4)
		// Only the couple look is given here, since the coupon already granted the Fairy set.
		Game.StartCoroutine(DM.goodsData.SetRewardItem(looks.GetRange(1, 1), true));
		Assert.Single(CloseRewardPops());
		// Pack keys are appended, comma-separated, in the order they were granted.
		Assert.Equal("FairyCoupon,Couple_boy_2", DM.GetData("rewardPack", ""));

		WaitRoom<ChangeLookPop>().OnClosePopup();	// hers, then his
		Idle();
		Shown<ChangeLookPop>().OnClosePopup();
		Idle();
		Assert.True(DM.characterData.IsHaveGirlLookItem(eGirlNormalLookType.Fairy, eNormalLookParts.Set));
		Assert.True(DM.characterData.IsHaveBoyItem(eCharacterType.boy_2, eBoyLookType.CoupleLook, 1));
		Assert.Equal(eCharacterType.boy_2, DM.characterData.GetCoupleLookBoy());
		Assert.Equal("", DM.GetData("rewardPack", ""));

		int gold = Gold;
		Game.StartCoroutine(DM.goodsData.SetRewardItem(looks, true));
		string[] pops = CloseRewardPops();
		// 500 + 700 = 1200 gold for the two owned looks.
		Assert.Equal(gold + 1200, Gold);
		Assert.Equal(new[] { "You already have Fairy set, so you get 500 gold instead.", "You already have Jiwoo's couple look 2, so you get 700 gold instead." },
			pops.Skip(2).Select(p => p.Split('|')[2]));
		Assert.Null(WaitRoom<ChangeLookPop>());	// not dressed again (the Fairy's pack key, saved again, is dropped here)
		Assert.Equal("", DM.GetData("rewardPack", ""));
		CloseAllPopups();
		Coupon("FAIRYSET");
		Idle();
		// The second use of the same coupon is refused by the coupon server.
		Assert.Contains("이미 사용한 쿠폰입니다.", Alert());
		Assert.Equal(gold + 1200, Gold);
		Assert.Empty(Debug.Exceptions);
	}

	// After five special attendances, the daily attendance popup opens once a day and gives its goods; the ad doubles it.
	[Fact]
	public void DailyAttendanceGivesGoodsOncePerServerDayAndAdDoubles()
	{
		// Enough special attendances are counted that the daily popup is queued.
		for (int i = 0; i < 6; i++)
			DM.UIdata.SaveSpecialAttendancePlus();
		int gold = Gold;
		DailyAttendancePop pop = WaitRoom<DailyAttendancePop>();
		Assert.NotNull(pop);
		// The goods are paid when the popup opens, before any tap.
		Assert.Equal(gold + 300, Gold);
		Assert.Equal(Game.conditionManager.Date.ToString(), DM.GetData("DailyAttendDay", ""));
		pop.OnShowAD();
		Idle();
		// The ad pays the same 300 again, for +600 in all.
		Assert.Equal(gold + 600, Gold);
		Assert.Contains(Localization.Get("AD_ALERT"), Alert());
		Game.popupManager.RemoveForceCurPop();
		Idle();

		Assert.Null(WaitRoom<DailyAttendancePop>());	// same server day: not queued
		ServerDaysLater(1);
		Assert.NotNull(WaitRoom<DailyAttendancePop>());
		// The next server day pays another 300: 300 + 300 + 300 = 900.
		Assert.Equal(gold + 900, Gold);
		Assert.Empty(Debug.Exceptions);
	}

	int[] Goods() { return new[] { Gold, int.Parse(Game.goodsManager.canGotyaValue), int.Parse(Game.goodsManager.canOpenKeyValue) }; }

	// On each server day the special attendance popup opens once (not again the same day), counts the day and gives its row's prize
	// (a unit per row, today's the last opened); its mini-story button leads to the mini-stories, unlocked one a day; the daily
	// attendance popup is not queued until the count reaches 5, then opens after it.
	[Fact]
	public void SpecialAttendanceOnceADayUnlocksMiniStoriesThenDailyAttendance()
	{
		// Each row is a day's prize, in the same order as Goods().
		int[][] prizes = { new[] { 300, 0, 0 }, new[] { 0, 1, 0 }, new[] { 500, 0, 0 }, new[] { 0, 0, 1 }, new[] { 700, 0, 0 }, new[] { 0, 2, 0 } };	// gold, tickets, keys
		for (int day = 0; day < 6; day++)
		{
			// Day 0 also fetches the server time, with no offset.
			ServerDaysLater(day);
			int[] goods = Goods();
			SpecialAttendancePop pop = WaitRoom<SpecialAttendancePop>();
			// Each prize is added to what was held before the popup.
			Assert.Equal(goods.Zip(prizes[day], (had, prize) => had + prize), Goods());
			SpecialAttendanceUnit[] units = pop.unitGrid.GetComponentsInChildren<SpecialAttendanceUnit>();
			Assert.Equal(6, units.Length);
			Assert.Equal(day + 1, units.Count(u => u.getPrizeCompleteObj.activeSelf));
			// Only a played mark has a tween factor above 0.
			Assert.Equal(new[] { day }, Enumerable.Range(0, 6).Where(i => units[i].newDayMarkTweener.tweenFactor > 0));	// only today's mark played
			Assert.Equal("SD_boy_" + (day + 1), units[day].characterSprite.spriteName);

			Tap("MiniStoryBtn", pop);
			Shown<MiniStoryAttendCompletePop>().OnGoToMiniStoryBtn();
			Idle();
			Assert.Equal(eScene.Scene_MiniStory, Game.sceneManager.curScene.curSceneType);
			Assert.Equal(day + 1, Game.sceneManager.curScene.GetComponentsInChildren<MiniStoryBtnUnit>()
				.Count(b => b.spriteArr[(int)MiniStoryBtnUnit.eSpriteType.CharacterIcon].gameObject.activeSelf));
			pop.OnClosePopup();	// the next start popup
			Idle();
			// The daily popup follows only on the sixth day, index 5.
			Assert.Equal(day == 5, Shown<DailyAttendancePop>() != null);
			Assert.Null(WaitRoom<SpecialAttendancePop>());	// same server day: not again
		}
		// The saved check equals the last day's index, 5.
		Assert.Equal("5", DM.GetData("SpecialAttendDayCheck", ""));
		Assert.Empty(Debug.Exceptions);
	}

	// Like points per boy = (boy + girl attraction) / max; a girl attraction change shows the wait room's alert; toasts.
	[Fact]
	public void LikePointBarsAttractionAlertAndToasts()
	{
		DM.storyData.isShowEndingToast = true;
		// This only enters the wait room; the returned popup is not used.
		WaitRoom<PackagePop>();
		Assert.False(DM.storyData.isShowEndingToast);	// the ending toast shown
		AttractionObjectController bar = Part<AttractionObjectController>();
		DM.characterData.SaveCharacterAttractiveForce(eCharacterType.boy_1, 1000);
		DM.characterData.SaveCharacterAttractiveForce(eCharacterType.boy_2, 1000);
		// 500 of 1000 is 50 %, so the bar reads 0.5.
		DM.characterData.SetGirlAttractionValue(500, true);
		Assert.True(bar.changeAttractionValueAlert.objRoot.activeSelf);
		Assert.Equal("50 %", bar.changeAttractionValueAlert.attractionPercent.text);
		Assert.Equal(0.5f, bar.changeAttractionValueAlert.progressBar.value);

		Tap("LikePointBtn");
		LikePointCheckUnit[] units = Shown<LikePointCheckPopup>().unitRoot.GetComponentsInChildren<LikePointCheckUnit>();
		Assert.Equal(6, units.Length);
		Assert.Equal("100", units[0].attractiveValue.text);	// (1000 + 500) / 1500
		Assert.NotEqual(Localization.Get("LIKE_POINT_TYPE_2"), units[0].curAttractiveType.text);
		Assert.Equal("94", units[1].attractiveValue.text);	// 1500 / 1600: below 100 % -> naff
		Assert.Equal(Localization.Get("LIKE_POINT_TYPE_2"), units[1].curAttractiveType.text);

		MyRoomCheckToastAlert toasts = Part<MyRoomCheckToastAlert>();
		WaitRoomGoldToastPop goldToast = UnityEngine.Object.Instantiate(toasts.goldToastPop);
		goldToast.SetGoldToast("500", toasts.gameObject, "OnEndToast");
		Assert.Equal("You got 500 gold!", goldToast.goldLabel.text);
		goldToast.OnEndShowTween();
		Idle();
		// A destroyed Unity object compares equal to null through its overloaded ==, which
		// Assert.Null would not see.
		Assert.True(goldToast == null);
		Assert.Empty(Debug.Exceptions);
	}

	// The daily offerwall mission: do it (offerwall points), take its gold, the wait room's mark follows; a new server day resets it.
	[Fact]
	public void DailyOfferwallMissionGoldMarkAndNextDayReset()
	{
		WaitRoom<PackagePop>();
		WaitRoomDailyMissionChecker checker = Part<WaitRoomDailyMissionChecker>();
		Tap("DailyMissionBtn");
		DailyMissionPop pop = Shown<DailyMissionPop>();
		Assert.True(pop.stateBtnArr[0].activeSelf);	// do the mission
		Assert.False(checker.newMark.activeSelf);

		int gold = Gold;
		for (int i = 0; i < 3; i++)
			BecomeOfferwallAds.Instance.GivePointForUser(10);
		Assert.True(pop.stateBtnArr[1].activeSelf);	// take the gold
		Assert.True(checker.newMark.activeSelf);
		pop.OnRewardGold();
		Assert.Equal(gold + 30 + 1000, Gold);
		Assert.True(pop.stateBtnArr[2].activeSelf);	// done
		pop.OnClosePopup();
		// The mark updates on later frames, not at the moment the popup closes.
		PlayerLoop.Frames(3);
		Assert.False(checker.newMark.activeSelf);

		ServerDaysLater(1);
		Tap("DailyMissionBtn");
		Assert.True(Shown<DailyMissionPop>().stateBtnArr[0].activeSelf);
		Assert.Equal(0, DM.characterData.GetMissionCount(eSpecialRewardType.OfferWall));
		Assert.False(DM.characterData.IsGetDailyReward(eSpecialRewardType.OfferWall));
		Assert.Empty(Debug.Exceptions);
	}

	// The bought everyday-gold pass pays 5000 once per server day (twice, or back on screen -> nothing) for 14 days.
	[Fact]
	public void EverydayGoldPaysOncePerServerDayForFourteenDays()
	{
		AndroidInAppPurchaseManager.SetPurchaseAnswerForTest(true);
		// Both the store and the billing server must accept, or the pass is not bought.
		BillingServer.AcceptPurchasesForTest = true;
		Game.SDKManager.inAppManager.InAppPurchase("ilzzin2_pk_everygold");
		CloseRewardPops();
		Idle();
		WaitRoom<PackagePop>();
		EverydayGoldEvent ev = Part<EverydayGoldEvent>();
		Assert.True(ev.eventObj.activeSelf);
		Assert.True(ev.goldGetAlertGroup.activeSelf);

		int gold = Gold;
		ev.OnGoldReward();
		// The second tap, and the tap after the refresh, pay nothing, so only 5000 is paid.
		ev.OnGoldReward();
		BackOutside();
		ev.OnGoldReward();
		Assert.Equal(gold + 5000, Gold);
		Assert.False(ev.goldGetAlertGroup.activeSelf);

		ServerDaysLater(1);
		BackOutside();
		ev.OnGoldReward();
		Assert.Equal(gold + 10000, Gold);
		// Day 15 from the start is past the pass's 14 days.
		ServerDaysLater(15);
		BackOutside();
		Assert.False(ev.eventObj.activeSelf);
		Assert.Empty(Debug.Exceptions);
	}

	// "Don't show today" hides the auto package popup for the server day; a limited offer ends after its sell days and
	// tells the package popup, which moves to its story tab.
	[Fact]
	public void PackagePopHiddenForTheDayAndLimitedOfferEnds()
	{
		PackagePop pop = WaitRoom<PackagePop>();
		pop.OnDontShowTodayCheck(true);
		pop.OnClosePopup();
		Idle();
		Assert.Null(WaitRoom<PackagePop>());
		ServerDaysLater(1);
		pop = WaitRoom<PackagePop>();
		Assert.NotNull(pop);
		// The check is stored as the string "False".
		Assert.Equal("False", DM.GetData("isShowPK", ""));

		EventTimerCheck timer = pop.GetComponentInChildren<EventTimerCheck>();	// the boy-ticket offer, sold for 3 days
		Assert.True(timer.curObj.activeSelf);
		Assert.NotEqual("", DM.GetData("BoyTicketPK", ""));

		// Day 4 from the start is past the offer's 3 sell days.
		ServerDaysLater(4);
		pop = WaitRoom<PackagePop>();
		timer = pop.GetComponentInChildren<EventTimerCheck>();
		Assert.False(timer.curObj.activeSelf);
		Assert.True(pop.tapGroup[(int)PackagePop.eTapGroup.StoryTap].activeSelf);
		Assert.Empty(Debug.Exceptions);
	}
}
