/*
 * Exercises the wait room: its outside and my-room tabs, inviting boys, placing deco items and
 * interiors, album chapters opened by the deco score, the cloth cabinet's look shop, and invite
 * tickets. Enter brings the scene up and closes its start popups, and MyRoomTab and ClothCabinet
 * build on it to reach a tab. Pop returns the last popup of a type under the popup root, and Alert
 * the last common popup's text, each null when there is none. Saved state is read through
 * Game.dataManager GetData keys and the goods manager's string values, with Gold parsing the gold
 * value as an int.
 */
using System.Linq;
using CommonDefine;
using UnityEngine;
using Xunit;

public class WaitRoomTests : GameTest
{
	/// Into the wait room as from the main menu; the start popups it shows in turn (the day's special attendance, the package offer) closed.
	WaitRoomSceneManager Enter()
	{
		Go(eScene.Scene_WaitRoom, true);
		// Run goes between the two closes, so the package popup is only looked up after the loop
		// has brought it up.
		Pop<SpecialAttendancePop>().OnClosePopup();
		Run();
		Pop<PackagePop>().OnClosePopup();
		Run();
		return WaitRoomSceneManager.Instance;
	}

	MyRoomContents MyRoomTab(WaitRoomSceneManager w)
	{
		// Switches the wait room to the my-room tab and returns its contents once the loop is
		// idle.
		w.waitRoomManager.OnChangeTapBtn(WaitPlaceManager.eWaitPlaceType.MyRoom);
		Run();
		return w.myRoomContents;
	}

	/// The wait room's cloth cabinet, opened from outside, on the given tab.
	OutSideContents ClothCabinet(ClothRoomTapController.eTapType tab = ClothRoomTapController.eTapType.myLook)
	{
		OutSideContents outside = Enter().outSideContents;
		outside.OnClothCabinet();
		Run();
		// The cabinet opens on the myLook tab, so any other tab needs a tap and a Run.
		if (tab != ClothRoomTapController.eTapType.myLook)
		{
			outside.GetComponentInChildren<ClothRoomTapController>().OnTapBtn(tab);
			Run();
		}
		return outside;
	}

	static void Run()
	{
		PlayerLoop.RunUntilIdle(600);
	}

	string Alert()
	{
		// LastOrDefault yields null when no common popup is open, and the method then returns null
		// instead of throwing.
		CommonPop pop = Game.popupRoot.GetComponentsInChildren<CommonPop>().LastOrDefault();
		return pop == null ? null : pop.mentLabel.text;
	}

	[Fact]
	public void WaitRoomOpensOutsideThenMyRoomWithFirstVisitAlert()
	{
		WaitRoomSceneManager w = Enter();
		Assert.True(w.outSideContents.gameObject.activeSelf);
		Assert.False(w.myRoomContents.gameObject.activeSelf);
		w.waitRoomManager.OnChangeTapBtn(WaitPlaceManager.eWaitPlaceType.MyRoom);
		Run();
		Assert.True(w.myRoomContents.gameObject.activeSelf);
		// The first visit to my room saves MyRoomFirst and shows the room description once;
		// tapping the same tab again adds no second popup.
		Assert.Equal("true", PlayerPrefs.GetString("MyRoomFirst"));
		Assert.Contains(Localization.Get("MY_ROOM_DESC_POP"), Alert());
		w.waitRoomManager.OnChangeTapBtn(WaitPlaceManager.eWaitPlaceType.MyRoom);
		Assert.Single(Game.popupRoot.GetComponentsInChildren<CommonPop>());
		// The show-control button hides the girl in the room.
		w.myRoomContents.GetComponentInChildren<MyRoomShowController>().OnShowCtrlBtn();
		Assert.False(w.myRoomContents.girlRoot.activeSelf);
		Assert.Empty(Debug.Exceptions);
	}

	[Fact]
	public void InvitedBoyJoinsTheGirlAndChats()
	{
		Game.dataManager.SaveCurData("boy_2_isInvite", "true");
		WaitRoomSceneManager w = Enter();
		// Before any boy is invited, the girl's line asks who to invite.
		Assert.Equal("Who should I invite?", w.GetComponentsInChildren<UILabel>().First(l => l.name == "GirlMent").text);
		Tap("InviteBtn");
		InvitePop_CharacterManager pop = Game.popupRoot.GetComponentInChildren<InvitePop_CharacterManager>();
		InvitePopupContents[] boys = pop.GetComponentsInChildren<InvitePopupContents>();
		// The first entry picks nothing, since only boy_2 was saved as invited.
		boys[0].OnInviteBtn();
		Assert.Equal(eCharacterType.Undefine, w.inviteBoyMng.selectBoyByInvitePop);
		boys[1].OnInviteBtn();
		pop.OnClosePopup();
		Run();
		Assert.Equal(eCharacterType.boy_2, Game.dataManager.characterData.GetCurInviteBoyType());
		Assert.NotNull(w.inviteBoyMng.GetComponentInChildren<BoyObjectUnit>());
		Tap("InviteBtn");
		pop = Game.popupRoot.GetComponentInChildren<InvitePop_CharacterManager>();
		// Tapping the invited boy again sends him away, leaving the girl alone and no boy object
		// in the room.
		pop.GetComponentsInChildren<InvitePopupContents>()[1].OnInviteBtn();
		pop.OnClosePopup();
		Run();
		Assert.Equal(eCharacterType.girl, Game.dataManager.characterData.GetCurInviteBoyType());
		Assert.Null(w.inviteBoyMng.GetComponentInChildren<BoyObjectUnit>());
		Assert.Empty(Debug.Exceptions);
	}

	[Fact]
	public void BoyChangedWhileChattingEndsTheOldChat()
	{
		foreach (string boy in new[] { "boy_2", "boy_3" })
			Game.dataManager.SaveCurData(boy + "_isInvite", "true");
		WaitRoomSceneManager w = Enter();
		void Invite(int boy)	// the invite button, the boy picked and the popup closed, with no time passing
		{
			// Raises the invite button's OnClick by message, on the button found by name, just as
			// a tap would.
			w.GetComponentsInChildren<UIButton>().First(b => b.name == "InviteBtn").gameObject.SendMessage("OnClick");
			InvitePop_CharacterManager pop = Game.popupRoot.GetComponentInChildren<InvitePop_CharacterManager>();
			// Index 1 is boy_2 and index 2 is boy_3 in the popup's list.
			pop.GetComponentsInChildren<InvitePopupContents>()[boy].OnInviteBtn();
			pop.OnClosePopup();
		}
		Invite(2);
		Run();
		Invite(1);	// boy_3 -> boy_2: his chat starts (his line, then hers)
		PlayerLoop.Frames(3);
		Invite(2);	// back to boy_3 while boy_2 still speaks
		Run();
		Assert.Equal(eCharacterType.boy_3, Game.dataManager.characterData.GetCurInviteBoyType());
		Assert.Equal("Hi there.", w.GetComponentsInChildren<UILabel>().First(l => l.name == "BoyMent").text);
		Assert.False(w.GetComponentsInChildren<UILabel>(true).First(l => l.name == "GirlMent").gameObject.activeInHierarchy);	// boy_3's chat is his line alone
		Assert.Empty(Debug.Exceptions);
	}

	[Fact]
	public void OwnedDecoItemIsPlacedInTheRoom()
	{
		Game.dataManager.SaveCurData("NextAlbumOpenIndex", "-1");	// every album chapter already open: no unlock alert over the cabinet
		// The owned deco items are ids 3 and 19 of the 20 listed.
		Game.dataManager.SaveCurData("DecoItemHaveList", "3,19");
		MyRoomContents room = MyRoomTab(Enter());
		room.OnDecoItem();
		Run();
		MyRoomDecoItemListUnit[] units = room.GetComponentsInChildren<MyRoomDecoItemListUnit>();
		Assert.Equal(20, units.Length);
		units[3].OnSelectItem();
		Run();
		// Selecting item 3 saves it as the room's item, shows item 3 in the room and marks it as
		// selected in the list.
		Assert.Equal("3", Game.dataManager.GetData("MyRoomSelectItem", ""));
		Assert.True(room.GetComponentInChildren<MyRoomDecoItem>().itemArr[3].activeSelf);
		Assert.True(units[3].curSelectObj.activeSelf);
		Assert.True(room.GetComponentInChildren<MyRoomNewMiniStoryChecker>().newMark.activeSelf);	// the first mini-story, unlocked by the entry's special attendance
		// Touching the cat must run without an exception.
		room.GetComponentInChildren<MyRoomDecoItem>().OnTouchCat();
		Assert.Empty(Debug.Exceptions);
	}

	[Fact]
	public void InteriorDesignIsChangedAndTakenBackToVintage()
	{
		Game.dataManager.SaveCurData("NextAlbumOpenIndex", "-1");	// every album chapter already open: no unlock alert over the cabinet
		// Interior items are saved as group_slot; 0_0 to 0_4 is the first full set, and 1_4 is the
		// second set's fifth piece.
		Game.dataManager.SaveCurData("InteriorHaveItemList", "0_0,0_1,0_2,0_3,0_4,1_4");
		MyRoomContents room = MyRoomTab(Enter());
		room.OnDecoItem();
		Run();
		room.GetComponentInChildren<MyRoomDecoTapController>().OnTapBtn(MyRoomDecoTapController.eTapType.interior);
		// The interior list holds five units per set, so 1 * 5 + 4 = 9 is the unit for item 1_4.
		MyRoomDecoInteriorListUnit romanticBed = room.GetComponentsInChildren<MyRoomDecoInteriorListUnit>()[1 * 5 + 4];
		romanticBed.OnSelectInteriorItem();
		Run();
		// The saved interior holds one set number per slot, so placing 1_4 turns the fifth entry
		// into 1.
		Assert.Equal("0,0,0,0,1", Game.dataManager.GetData("MyroomDecoInterior", ""));
		Assert.Equal("Furniture_Romantic_Bed", room.GetComponentInChildren<MyRoomDecoInterior>().interiorSpriteArr[4].spriteName);
		romanticBed.OnSelectInteriorItem();
		// Selecting the placed piece again puts slot 4 back to set 0.
		Assert.Equal("0,0,0,0,0", Game.dataManager.GetData("MyroomDecoInterior", ""));
		Assert.Empty(Debug.Exceptions);
	}

	[Fact]
	public void NotOwnedDecoAsksToGoToGacha()
	{
		Game.dataManager.SaveCurData("NextAlbumOpenIndex", "-1");	// every album chapter already open: no unlock alert over the cabinet
		MyRoomContents room = MyRoomTab(Enter());
		room.OnDecoItem();
		Run();
		// Unit 2 * 5 = 10, item 2_0, is not owned; inactive units are included in the search.
		room.GetComponentsInChildren<MyRoomDecoInteriorListUnit>(true)[2 * 5].OnSelectInteriorItem();
		Assert.Contains(Localization.Get("GOTYA_DECO_ALERT"), Alert());
		room.GetComponentsInChildren<MyRoomDecoItemListUnit>()[0].OnSelectItem();
		Assert.Contains(Localization.Get("GOTYA_DECO_ALERT"), Alert());
		// A deco item that is not owned stays unselected, so the saved selection remains empty.
		Assert.Equal("", Game.dataManager.GetData("MyRoomSelectItem", ""));
		// OK on the gacha alert leaves for the gacha scene.
		Game.popupRoot.GetComponentsInChildren<CommonPop>().Last().OnOK();
		Run();
		Assert.Equal(eScene.Scene_Gotya, Game.sceneManager.curScene.curSceneType);
	}

	NextAlbumOpenAlertPop AlbumAlert() { return Pop<NextAlbumOpenAlertPop>(); }

	// The deco score opens each chapter in turn (a key and an alert each) up to 100 %.
	[Fact]
	public void DecoScoreOpensAlbumChaptersWithAKeyEach()
	{
		Game.dataManager.SaveCurData("InteriorHaveItemList", "0_0,0_1,0_2,0_3,0_4,1_0,1_1,1_2,1_3,1_4");	// 200 of 700: 28 %
		WaitRoomSceneManager w = Enter();
		MyRoomContents room = MyRoomTab(w);
		int keys = int.Parse(Game.goodsManager.canOpenKeyValue);
		room.OnDecoItem();
		PlayerLoop.Frames(5);	// each alert waits for its close
		// The 28 % score opens two chapters, so the saved next index goes to 2, with one alert and
		// one key for each.
		Assert.Equal("2", Game.dataManager.GetData("NextAlbumOpenIndex", ""));
		Assert.True(room.openMark.activeSelf);
		Assert.Equal("Album 19 chapter 1 is now open! You got an album key.", AlbumAlert().descLabel.text);
		// Only the last alert of a run is flagged isLastOpenPop.
		Assert.False(AlbumAlert().isLastOpenPop);
		AlbumAlert().OnClosePopup();
		PlayerLoop.Frames(5);
		Assert.Equal("Album 19 chapter 2 is now open! You got an album key.", AlbumAlert().descLabel.text);
		Assert.True(AlbumAlert().isLastOpenPop);
		Assert.Equal(keys + 2, int.Parse(Game.goodsManager.canOpenKeyValue));
		AlbumAlert().OnClosePopup();
		// The cabinet is closed and the room re-entered, so the next OnDecoItem checks the score
		// again.
		room.myRoomDecoManager.decoCabinetObj.OnExitBtn();
		w.waitRoomManager.OnChangeTapBtn(WaitPlaceManager.eWaitPlaceType.OutSide);
		MyRoomTab(w);

		// Everything owned: 100 %, the last chapter.
		Game.dataManager.SaveCurData("InteriorHaveItemList", string.Join(",", Enumerable.Range(0, 25).Select(i => i / 5 + "_" + i % 5)));
		Game.dataManager.SaveCurData("DecoItemHaveList", string.Join(",", Enumerable.Range(0, 20)));
		room.OnDecoItem();
		PlayerLoop.Frames(5);
		// At 100 % the last chapter opens and the index becomes -1, which is the value that means
		// every chapter is open.
		Assert.Equal("-1", Game.dataManager.GetData("NextAlbumOpenIndex", ""));
		Assert.Equal("Album 20 chapter 1 is now open! You got an album key.", AlbumAlert().descLabel.text);
		Assert.Equal(keys + 3, int.Parse(Game.goodsManager.canOpenKeyValue));
		AlbumAlert().OnGoAlbumPageBtn();
		Run();
		Assert.Equal(eScene.Scene_Album, Game.sceneManager.curScene.curSceneType);
		Assert.Empty(Debug.Exceptions);
	}

	[Fact]
	public void AllChaptersOpenedGiveNoAlert()
	{
		// With -1 saved, opening the deco cabinet shows no album alert and leaves the index as it
		// was.
		Game.dataManager.SaveCurData("NextAlbumOpenIndex", "-1");
		MyRoomTab(Enter()).OnDecoItem();
		Run();
		Assert.Null(Game.popupRoot.GetComponentInChildren<NextAlbumOpenAlertPop>());
		Assert.Equal("-1", Game.dataManager.GetData("NextAlbumOpenIndex", ""));
	}

	/// <summary>
	/// Parses the gold string on every read, so a non-numeric value makes int.Parse throw.
	/// </summary>
	int Gold { get { return int.Parse(Game.goodsManager.canBuyValue); } }

	T Pop<T>() where T : RPopupController
	{
		return Game.popupRoot.GetComponentsInChildren<T>().LastOrDefault();
	}

	[Fact]
	public void CouponAndPackLooksAreNotSoldForGoldAndOwnedPartIsWorn()
	{
		Game.goodsManager.SetGoodsValue(eGoodsType.Gold, "50000");
		Game.dataManager.SaveCurData("HaveGirlLook_Fairy_Hair", "true");
		OutSideContents outside = ClothCabinet();
		int gold = Gold;
		CabinetMyLookUnit[] units = outside.GetComponentsInChildren<CabinetMyLookUnit>();
		// The cabinet lists looks in rows of five parts; the row at offset 5 is the Fairy look,
		// whose owned hair is worn below, and offsets 10 and 15 are the pack look and the casual
		// look.
		Assert.Equal(Localization.Get("COUPON_ITEM"), units[5 + (int)eNormalLookParts.Set].sellPriceLabel.text);
		Assert.Equal(Localization.Get("PACK_ITEM"), units[10 + (int)eNormalLookParts.Hair].sellPriceLabel.text);
		units[5 + (int)eNormalLookParts.Set].OnSelectItem();
		// A coupon look cannot be bought for gold and only shows COUPON_ITEM_POP.
		Assert.Contains(Localization.Get("COUPON_ITEM_POP"), Alert());
		units[10 + (int)eNormalLookParts.Hair].OnSelectItem();
		// A pack look opens the package popup on its story tab instead of the buy popup, and no
		// gold is spent.
		Assert.True(Pop<PackagePop>().tapGroup[(int)PackagePop.eTapGroup.StoryTap].activeSelf);
		Assert.Null(Pop<BuyItemConfirmPop>());
		Assert.Equal(gold, Gold);
		// An owned part is worn at once, with no purchase.
		units[5 + (int)eNormalLookParts.Hair].OnSelectItem();
		Assert.True(Game.dataManager.characterData.IsGirlWearLook(eGirlNormalLookType.Fairy, eNormalLookParts.Hair));
		Assert.Empty(Debug.Exceptions);
	}

	[Fact]
	public void GirlLookBoughtWithGoldIsOwnedWornAndSharedForGold()
	{
		Game.goodsManager.SetGoodsValue(eGoodsType.Gold, "5000");
		OutSideContents outside = ClothCabinet();
		int gold = Gold;
		CabinetMyLookUnit casualHair = outside.GetComponentsInChildren<CabinetMyLookUnit>()[15 + (int)eNormalLookParts.Hair];
		casualHair.OnSelectItem();
		Pop<BuyItemConfirmPop>().OnOk();
		Run();
		CharacterData cd = Game.dataManager.characterData;
		// Casual hair costs 3000 gold; once bought it is owned and worn, and the attraction
		// becomes 60.
		Assert.Equal(gold - 3000, Gold);
		Assert.True(cd.IsHaveGirlLookItem(eGirlNormalLookType.Casual, eNormalLookParts.Hair));
		Assert.True(cd.IsGirlWearLook(eGirlNormalLookType.Casual, eNormalLookParts.Hair));
		Assert.Equal(60f, cd.GetGirlAttractionValue());
		Pop<ChangeLookPop>().OnShareTwitter();
		Run();
		// Sharing the new look adds 50 gold and shows a popup saying so.
		Assert.Equal(gold - 3000 + 50, Gold);
		Assert.Contains("You got 50 gold!", Alert());
		Assert.Empty(Debug.Exceptions);
	}

	[Fact]
	public void GirlLookShortOfGoldOrSetWithOwnedPartIsNotBought()
	{
		Game.dataManager.SaveCurData("HaveGirlLook_Casual_Hair", "true");
		OutSideContents outside = ClothCabinet();
		int gold = Gold;
		CabinetMyLookUnit[] units = outside.GetComponentsInChildren<CabinetMyLookUnit>();
		units[15 + (int)eNormalLookParts.Set].OnSelectItem();
		// The casual set cannot be bought while one of its parts, the hair, is already owned.
		Assert.Contains(Localization.Get("CANNOT_BUY_DESC"), Alert());
		units[15 + (int)eNormalLookParts.Top].OnSelectItem();
		Pop<BuyItemConfirmPop>().OnOk();
		// With the starting gold, confirming the top leads to CHARGE_GOLD_POP_CONFIRM, and the
		// gold and the top stay as they were.
		Assert.Contains(Localization.Get("CHARGE_GOLD_POP_CONFIRM"), Alert());
		Assert.Equal(gold, Gold);
		Assert.False(Game.dataManager.characterData.IsHaveGirlLookItem(eGirlNormalLookType.Casual, eNormalLookParts.Top));
	}

	[Fact]
	public void SetWithAnOwnedPartShowsItCannotBeBought()
	{
		Game.dataManager.SaveCurData("HaveGirlLook_Casual_Hair", "true");
		CabinetMyLookUnit set = ClothCabinet().GetComponentsInChildren<CabinetMyLookUnit>()[15 + (int)eNormalLookParts.Set];
		// The set's price label turns into COMMON_CANNOT_BUY and its money display is hidden.
		Assert.Equal(Localization.Get("COMMON_CANNOT_BUY"), set.sellPriceLabel.text);
		Assert.False(set.moneyUIObj.activeSelf);
	}

	[Fact]
	public void CoupleLookBoughtWithGoldIsWornWithTheGirl()
	{
		Game.goodsManager.SetGoodsValue(eGoodsType.Gold, "1000");
		OutSideContents outside = ClothCabinet(ClothRoomTapController.eTapType.coupleLook);
		int gold = Gold;
		outside.GetComponentsInChildren<CoupleLookShopUnit>()[0].OnSelectLookItem();
		Pop<BuyItemConfirmPop>().OnOk();
		Run();
		CharacterData cd = Game.dataManager.characterData;
		// The first couple look costs 100; buying it saves it as owned, switches boy_1's look type
		// to CoupleLook and dresses the girl in the matching look.
		Assert.Equal(gold - 100, Gold);
		Assert.Equal("true", Game.dataManager.GetData("HaveBoyLook_boy_1_CoupleLook_0", ""));
		Assert.Equal("CoupleLook", Game.dataManager.GetData("LookType_boy_1", ""));
		Assert.Equal(eCharacterType.boy_1, cd.GetCoupleLookBoy());
		Assert.Equal(eGirlCoupleLookType.boy_1_0, cd.GetSavedGirlCoupleLookType());
		Pop<ChangeLookPop>().OnClosePopup();
		Run();
		// Closing the change popup brings the date alert, which leads to the date selection with
		// boy_1 chosen.
		Pop<DateOpenAlertPop>().OnGoDatePage();
		Run();
		Assert.Equal(eScene.Scene_SelectDate, Game.sceneManager.curScene.curSceneType);
		Assert.Equal(eCharacterType.boy_1, cd.selectDateBoy);
		Assert.Empty(Debug.Exceptions);
	}

	[Fact]
	public void OwnedGirlSpecialLookIsWorn()
	{
		Game.dataManager.SaveCurData("HaveGirlSpecialLook_1", "true");
		Game.StartCoroutine(new BundleManager.BundleLogic().LoadBundles());	// as the main menu does before the wait room
		OutSideContents outside = ClothCabinet(ClothRoomTapController.eTapType.specialLook);
		outside.GetComponentsInChildren<GirlSpecialLookShopUnit>()[(int)eGirlSpecialLookType.Swimsuit].OnSelectItem();
		Run();
		CharacterData cd = Game.dataManager.characterData;
		// An owned special look is worn without a purchase: the saved look type becomes
		// SpecialLook with Swimsuit.
		Assert.Equal(eGirlLookType.SpecialLook, cd.GetSavedGirlLookType());
		Assert.Equal(eGirlSpecialLookType.Swimsuit, cd.GetSavedSpecialLookType());
		Assert.NotNull(Pop<ChangeLookPop>());
		GirlObjectUnit girl = Assert.Single(outside.GetComponentsInChildren<GirlObjectUnit>());	// the girl prefab, dressed in it
		// The fourth girl part shows the swimsuit set's sprite.
		Assert.Equal("g1_set_swimsuit", girl.girlPartArr[3].sprite2D.name);
		Assert.Empty(Debug.Exceptions);
	}

	[Fact]
	public void GachaOnlyBoyLookNotOwnedSendsToGacha()
	{
		OutSideContents outside = ClothCabinet(ClothRoomTapController.eTapType.specialLook);
		outside.GetComponentsInChildren<SpecialLookShopUnit>()[0].OnSelectLookItem();
		// A boy look that is only sold through the gacha, and is not owned, points to the gacha
		// and is not granted; GetData's "false" default covers the key being absent.
		Assert.Contains(Localization.Get("GO_TO_GOTYA"), Alert());
		Assert.Equal("false", Game.dataManager.GetData("HaveBoyLook_boy_1_SpecialLook_0", "false"));
		Assert.Empty(Debug.Exceptions);
	}

	/// A boy ticket (bought or drawn) is offered on entering the wait room, over its start popups.
	InviteTicketPop_CharacterManager OpenTicketPop()
	{
		// One ticket is given before entering, so the ticket popup opens over the start popups.
		Game.goodsManager.SetGoodsValue(eGoodsType.BoyTicket, "1");
		Go(eScene.Scene_WaitRoom, true);
		return Pop<InviteTicketPop_CharacterManager>();	// over the start popups
	}

	[Fact]
	public void InviteTicketUnlocksTheChosenBoy()
	{
		InviteTicketPop_CharacterManager pop = OpenTicketPop();
		Assert.Equal("1", Game.goodsManager.boyTicketValue);
		// Choice index 2 is boy_3; using the ticket consumes it, saves him as invited and makes
		// him the current guest.
		pop.GetComponentsInChildren<InviteTicketPopupContents>()[2].OnSelect();
		pop.OnUseInviteTiketOK();
		Run();
		Assert.Equal("0", Game.goodsManager.boyTicketValue);
		Assert.Equal("true", Game.dataManager.GetData("boy_3_isInvite", ""));
		Assert.Equal(eCharacterType.boy_3, Game.dataManager.characterData.GetCurInviteBoyType());
		Assert.DoesNotContain(EventManager.EVENT_INVITEBOY.GetInvocationList(), h => h.Target is InviteTicketPop_CharacterManager);	// the closed popup hears no more invites
		Assert.Empty(Debug.Exceptions);
	}

	[Fact]
	public void InviteTicketWithNoBoyChosenAlerts()
	{
		// Using the ticket with no boy selected only raises INVITE_ALERT and keeps the ticket.
		OpenTicketPop().OnUseInviteTiketOK();
		Assert.Contains(Localization.Get("INVITE_ALERT"), Alert());
		Assert.Equal("1", Game.goodsManager.boyTicketValue);
	}

	[Fact]
	public void SpinOffAccessoryBoughtSharedForGoldThenPutOffAndOn()
	{
		Game.goodsManager.SetGoodsValue(eGoodsType.Gold, "1000");
		OutSideContents outside = ClothCabinet(ClothRoomTapController.eTapType.hisLook);
		int gold = Gold;
		SpinOffShopUnit tie = outside.GetComponentsInChildren<SpinOffShopUnit>()[0];
		tie.OnSelectLookItem();
		Pop<BuyItemConfirmPop>().OnOk();
		Run();
		// The tie costs 150, and sharing it then adds 50 back.
		Assert.Equal(gold - 150, Gold);
		Assert.True(Game.dataManager.characterData.IsWearSpinOffAcc(eCharacterType.boy_1));
		Pop<ChangeLookPop>().OnShareTwitter();
		Run();
		Assert.Equal(gold - 150 + 50, Gold);
		Assert.Contains("You got 50 gold!", Alert());
		Pop<ChangeLookPop>().OnClosePopup();
		Run();
		tie.OnSelectLookItem();	// bought: off and on again, not the buy popup
		Assert.False(Game.dataManager.characterData.IsWearSpinOffAcc(eCharacterType.boy_1));
		tie.OnSelectLookItem();
		Assert.True(Game.dataManager.characterData.IsWearSpinOffAcc(eCharacterType.boy_1));
		Assert.Null(Pop<BuyItemConfirmPop>());
		// Toggling the owned tie off and on costs nothing, so the gold stays at gold - 150 + 50,
		// which is gold - 100.
		Assert.Equal(gold - 100, Gold);
		Assert.Empty(Debug.Exceptions);
	}
}
