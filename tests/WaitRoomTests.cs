using System.Linq;
using CommonDefine;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class WaitRoomTests : GameTest
{

	/// The wait-room scene as its inspector wires it: the two places under WaitPlaceManager, both off until it picks one.
	static WaitRoomSceneManager WaitRoom()
	{
		WaitRoomSceneManager w = Boot.Scene<WaitRoomSceneManager>(eScene.Scene_WaitRoom, eScene.Scene_Main);
		WaitPlaceManager places = w.waitRoomManager;
		foreach (WaitPlaceController extra in w.waitRoomManager.GetComponentsInChildren<WaitPlaceController>(true))
			extra.gameObject.SetActive(false);
		Boot.Set(places, "m_WaitPlaceObjs", new WaitPlaceController[] { w.myRoomContents, w.outSideContents });
		places.toggleObjs = places.toggleObjs.Take(2).ToArray();
		for (int i = 0; i < 2; i++)
		{
			places.toggleObjs[i].waitPlaceType = (WaitPlaceManager.eWaitPlaceType)i;
			Boot.Set(places.toggleObjs[i], "m_Color", new[] { Color.white, Color.black });
		}
		w.inviteBoyMng.girlPosX = new[] { 0f, -150f };
		ClothCabinet(w.outSideContents);
		Make<ChangingObjByEpisode>(w.outSideContents.transform, "EpisodeBG", ("bgNameArr", new[] { "bg_spring", "bg_summer", "bg_autumn", "bg_winter" }));
		foreach (GirlObjectUnit girl in w.GetComponentsInChildren<GirlObjectUnit>(true))
			Girl(girl);
		w.myRoomContents.placeType = WaitPlaceManager.eWaitPlaceType.MyRoom;
		w.outSideContents.placeType = WaitPlaceManager.eWaitPlaceType.OutSide;
		Make<MentBubbleManager>(w.outSideContents.transform, "MentBubble", ("m_GirlBubbleContents", Bubble(w.outSideContents.transform, "Girl")),
			("m_BoyBubbleContents", Bubble(w.outSideContents.transform, "Boy")));
		MyRoom(w.myRoomContents);
		w.myRoomContents.gameObject.SetActive(false);
		w.outSideContents.gameObject.SetActive(false);
		w.gameObject.SetActive(true);
		return w;
	}

	static MentBubbleContents Bubble(Transform parent, string name)
	{
		Transform shown = Make<Transform>(parent, name + "Bubble");
		UILabel label = Make<UILabel>(shown, name + "Ment");
		MentBubbleContents bubble = Make<MentBubbleContents>(parent, name, ("m_MentLabel", label), ("m_CurObjRoot", shown.gameObject));
		TypewriterEffect typer = label.gameObject.AddComponent<TypewriterEffect>();
		typer.onFinished.Add(new EventDelegate(bubble.OnEndTypeWritterEffect));
		Boot.Set(bubble, "m_TypeWriterEffect", typer);
		return bubble;
	}

	/// A T under parent (a prefab asset when parent is null) whose listed inspector fields are set before the rest is wired.
	static T Make<T>(Transform parent, string name, params (string field, object value)[] fields) where T : Component
	{
		GameObject go = parent == null ? GameObject.CreatePrefab(name) : new GameObject(name);
		if (parent != null)
			go.transform.SetParent(parent, false);
		T c = go.AddComponent<T>();
		foreach (var f in fields)
			Boot.Set(c, f.field, f.value);
		Boot.Fill(c);
		return c;
	}

	static T Prefab<T>(string name, params (string field, object value)[] fields) where T : Component
	{
		return Make<T>(null, name, fields);
	}

	static Transform[] Children(Transform parent, string name, int count)
	{
		return Enumerable.Range(0, count).Select(i => Make<Transform>(parent, name + i)).ToArray();
	}

	static UISprite BedDeco(Transform room)
	{
		UISprite bed = Make<UISprite>(room, "BedDeco");
		bed.atlas = Make<UIAtlas>(room, "Atlas");
		return bed;
	}

	/// Her sprite parts: one per GirlObjectUnit.eGirlParts (13).
	static void Girl(GirlObjectUnit girl)
	{
		girl.girlPartArr = Enumerable.Range(0, 13).Select(i => Boot.Part<UI2DSprite>(girl.transform, "Part" + i)).ToArray();
	}

	/// The cloth cabinet: her looks, then the boys' couple, spin-off and special looks (each tab a cabinet of look groups per boy).
	static void ClothCabinet(OutSideContents outside)
	{
		ClothCabinetManager cloth = outside.clothCabinetMngr;
		cloth.selectTweener = new UITweener[] { Make<TweenAlpha>(cloth.transform, "Disappear"), Make<TweenAlpha>(cloth.transform, "Appear") };
		Boot.Fill(cloth);
		Transform lists = cloth.cabinetObj.transform;
		BuyItemConfirmPop buy = Prefab<BuyItemConfirmPop>("BuyItemConfirmPop");
		ChangeLookPop changed = Prefab<ChangeLookPop>("ChangeLookPop");
		Girl(changed.girlUnitData);
		MyLookCabinet myLook = Make<MyLookCabinet>(lists, "MyLook", ("myLookUnit", Prefab<CabinetMyLookUnit>("MyLookUnit", ("colorArr", Colors), ("buyItemConfirmPop", buy), ("changeLookPopObj", changed))));
		ShopLookGroupUnit Group<T>(eBoyLookType type, ShopLookUnit.eItemBuyType buyType) where T : ShopLookUnit
		{
			return Prefab<ShopLookGroupUnit>(type + "Group", ("curBoyLookType", type), ("shopLookUnit", Prefab<T>(type + "Unit", ("buyItemConfirmPop", buy), ("changeLookPop", changed),
				("curBuyType", buyType), ("frameSpriteTypeArr", Frames))));
		}
		LookCabinetController[] boys = {
			Make<CoupleLookCabinet>(lists, "CoupleLook", ("lookGroupUnit", Group<CoupleLookShopUnit>(eBoyLookType.CoupleLook, ShopLookUnit.eItemBuyType.gold))),
			Make<SpinOffLookCabinet>(lists, "SpinOffLook", ("lookGroupUnit", Group<SpinOffShopUnit>(eBoyLookType.SpinOffLook, ShopLookUnit.eItemBuyType.gold))),
			Make<SpecialLookCabinet>(lists, "SpecialLook", ("lookGroupUnit", Group<SpecialLookShopUnit>(eBoyLookType.SpecialLook, ShopLookUnit.eItemBuyType.gotya)),
				("girlSpecialLookGroupUnit", Prefab<GirlSpecialLookGroupUnit>("GirlSpecialGroup", ("girlSpecialLookShopUnit", Prefab<GirlSpecialLookShopUnit>("GirlSpecialUnit",
					("buyItemConfirmPop", buy), ("changeLookPop", changed), ("frameSpriteTypeArr", Frames)))))) };
		ClothRoomTapUnit[] taps = Enumerable.Range(0, 4).Select(i => Make<ClothRoomTapUnit>(lists, "Tap" + i, ("tapType", (ClothRoomTapController.eTapType)i), ("tapTitleColor", Colors))).ToArray();
		Make<ClothRoomTapController>(lists, "Taps", ("tapUnitArr", taps), ("cabinetObjArr", new[] { myLook.gameObject }.Concat(boys.Select(b => b.gameObject)).ToArray()));
	}

	static readonly ShopLookUnit.eFrameSpriteType[] Frames = { ShopLookUnit.eFrameSpriteType.greenFrame, ShopLookUnit.eFrameSpriteType.blueFrame, ShopLookUnit.eFrameSpriteType.pinkFrame };

	static readonly Color[] Colors = { Color.white, Color.black, Color.black, Color.white };

	/// My room: the deco cabinet (item and interior lists, as the tap controller shows them), the room's items and furniture, the deco score.
	static void MyRoom(MyRoomContents room)
	{
		MyRoomDecoCabinetManager cabinet = room.myRoomDecoManager.decoCabinetObj;
		cabinet.selectTweener = new UITweener[] { Make<TweenAlpha>(cabinet.transform, "Disappear"), Make<TweenAlpha>(cabinet.transform, "Appear") };
		Boot.Fill(cabinet);
		Transform lists = cabinet.cabinetObj.transform;
		MyRoomItemDecoCabinet items = Make<MyRoomItemDecoCabinet>(lists, "Items", ("dataFilePath", "JsonDatas/MyRoomItemDecoValueData"),
			("itemListUnit", Prefab<MyRoomDecoItemListUnit>("ItemUnit", ("UIColor", Colors))));
		MyRoomInteriorDecoCabinet interiors = Make<MyRoomInteriorDecoCabinet>(lists, "Interiors", ("dataFilePath", "JsonDatas/MyRoomInteriorDecoValueData"),
			("interiorListUnit", Prefab<MyRoomDecoInteriorListUnit>("InteriorUnit", ("UIColor", Colors))));
		MyRoomDecoTapUnit[] taps = { Make<MyRoomDecoTapUnit>(lists, "ItemTap", ("tapTitleColor", Colors)), Make<MyRoomDecoTapUnit>(lists, "InteriorTap", ("tapType", MyRoomDecoTapController.eTapType.interior), ("tapTitleColor", Colors)) };
		Make<MyRoomDecoTapController>(lists, "Taps", ("tapUnitArr", taps), ("cabinetObjArr", new[] { items.gameObject, interiors.gameObject }));
		MyRoomDecoItem roomItems = Make<MyRoomDecoItem>(room.transform, "RoomItems", ("effectPosArr", Children(room.transform, "ItemPos", 20)));
		roomItems.itemArr = Children(roomItems.transform, "Item", 20).Select(t => t.gameObject).ToArray();
		Make<MyRoomDecoInterior>(room.transform, "Interior", ("interiorCabinet", interiors), ("effectPosArr", Children(room.transform, "FurniturePos", 5)),
			("soundEffectArr", new string[5]), ("bedDeco", BedDeco(room.transform)), ("interiorSpriteArr", Enumerable.Range(0, 5).Select(i => Make<UISprite>(room.transform, "Furniture" + i)).ToArray()));
		Make<MyRoomNewMiniStoryChecker>(room.transform, "MiniStoryMark");
		Make<MyRoomShowController>(room.transform, "ShowCtrl", ("characterObj", room.girlRoot));
		Make<DecoSlider>(lists, "DecoSlider");
	}

	WaitRoomSceneManager Enter()
	{
		SceneManager.RegisterScene(eScene.Scene_WaitRoom.ToString(), () => WaitRoom());
		foreach (eScene s in new[] { eScene.Scene_Gotya, eScene.Scene_Album, eScene.Scene_SelectDate })
			SceneManager.RegisterScene(s.ToString(), () => Boot.Scene<RSceneController>(s, eScene.Scene_Main).gameObject.SetActive(true));
		Game.sceneManager.OnChangeScene(eScene.Scene_WaitRoom, true);
		Run();
		return WaitRoomSceneManager.Instance;
	}

	MyRoomContents MyRoomTab(WaitRoomSceneManager w)
	{
		w.waitRoomManager.OnChangeTapBtn(WaitPlaceManager.eWaitPlaceType.MyRoom);
		Run();
		return w.myRoomContents;
	}

	static void Run()
	{
		PlayerLoop.RunUntilIdle(600);
	}

	string Alert()
	{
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
		Assert.Equal("true", PlayerPrefs.GetString("MyRoomFirst"));
		Assert.Contains("MY_ROOM_DESC_POP", Alert());
		w.waitRoomManager.OnChangeTapBtn(WaitPlaceManager.eWaitPlaceType.MyRoom);
		Assert.Single(Game.popupRoot.GetComponentsInChildren<CommonPop>());
		w.myRoomContents.GetComponentInChildren<MyRoomShowController>().OnShowCtrlBtn();
		Assert.False(w.myRoomContents.girlRoot.activeSelf);
		Assert.Empty(Debug.Exceptions);
	}

	[Fact]
	public void InvitedBoyJoinsTheGirlAndChats()
	{
		Game.dataManager.SaveCurData("boy_2_isInvite", "true");
		WaitRoomSceneManager w = Enter();
		Assert.Equal("Who should I invite?", w.GetComponentsInChildren<UILabel>().First(l => l.name == "GirlMent").text);
		InvitePop_CharacterManager prefab = Prefab<InvitePop_CharacterManager>("InvitePop", ("m_ContentsPrefab", Prefab<InvitePopupContents>("Boy")),
			("m_InviteBoyInfo", new[] { new InvitePop_CharacterManager.InviteBoyInfo { boyType = eCharacterType.boy_1 }, new InvitePop_CharacterManager.InviteBoyInfo { boyType = eCharacterType.boy_2 } }));
		Game.popupManager.OpenPopupForce(prefab);
		InvitePop_CharacterManager pop = Game.popupRoot.GetComponentInChildren<InvitePop_CharacterManager>();
		InvitePopupContents[] boys = pop.GetComponentsInChildren<InvitePopupContents>();
		boys[0].OnInviteBtn();
		Assert.Equal(eCharacterType.Undefine, w.inviteBoyMng.selectBoyByInvitePop);
		boys[1].OnInviteBtn();
		pop.OnClosePopup();
		Run();
		Assert.Equal(eCharacterType.boy_2, Game.dataManager.characterData.GetCurInviteBoyType());
		Assert.NotNull(w.inviteBoyMng.GetComponentInChildren<BoyObjectUnit>());
		Game.popupManager.OpenPopupForce(prefab);
		pop = Game.popupRoot.GetComponentInChildren<InvitePop_CharacterManager>();
		pop.GetComponentsInChildren<InvitePopupContents>()[1].OnInviteBtn();
		pop.OnClosePopup();
		Run();
		Assert.Equal(eCharacterType.girl, Game.dataManager.characterData.GetCurInviteBoyType());
		Assert.Null(w.inviteBoyMng.GetComponentInChildren<BoyObjectUnit>());
		Assert.Empty(Debug.Exceptions);
	}

	[Fact]
	public void OwnedDecoItemIsPlacedInTheRoom()
	{
		Game.dataManager.SaveCurData("NextAlbumOpenIndex", "-1");	// every album chapter already open: no unlock alert over the cabinet
		Game.dataManager.SaveCurData("DecoItemHaveList", "3,19");
		Game.dataManager.SaveCurData("SpecialAttendDayCheck", "0");
		MyRoomContents room = MyRoomTab(Enter());
		room.OnDecoItem();
		Run();
		MyRoomDecoItemListUnit[] units = room.GetComponentsInChildren<MyRoomDecoItemListUnit>();
		Assert.Equal(20, units.Length);
		units[3].OnSelectItem();
		Run();
		Assert.Equal("3", Game.dataManager.GetData("MyRoomSelectItem", ""));
		Assert.True(room.GetComponentInChildren<MyRoomDecoItem>().itemArr[3].activeSelf);
		Assert.True(units[3].curSelectObj.activeSelf);
		Assert.True(room.GetComponentInChildren<MyRoomNewMiniStoryChecker>().newMark.activeSelf);
		room.GetComponentInChildren<MyRoomDecoItem>().OnTouchCat();
		Assert.Empty(Debug.Exceptions);
	}

	[Fact]
	public void InteriorDesignIsChangedAndTakenBackToVintage()
	{
		Game.dataManager.SaveCurData("NextAlbumOpenIndex", "-1");	// every album chapter already open: no unlock alert over the cabinet
		Game.dataManager.SaveCurData("InteriorHaveItemList", "0_0,0_1,0_2,0_3,0_4,1_4");
		MyRoomContents room = MyRoomTab(Enter());
		room.OnDecoItem();
		Run();
		room.GetComponentInChildren<MyRoomDecoTapController>().OnTapBtn(MyRoomDecoTapController.eTapType.interior);
		MyRoomDecoInteriorListUnit romanticBed = room.GetComponentsInChildren<MyRoomDecoInteriorListUnit>()[1 * 5 + 4];
		romanticBed.OnSelectInteriorItem();
		Run();
		Assert.Equal("0,0,0,0,1", Game.dataManager.GetData("MyroomDecoInterior", ""));
		Assert.Equal("Furniture_Romantic_Bed", room.GetComponentInChildren<MyRoomDecoInterior>().interiorSpriteArr[4].spriteName);
		romanticBed.OnSelectInteriorItem();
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
		room.GetComponentsInChildren<MyRoomDecoInteriorListUnit>(true)[2 * 5].OnSelectInteriorItem();
		Assert.Contains("GOTYA_DECO_ALERT", Alert());
		room.GetComponentsInChildren<MyRoomDecoItemListUnit>()[0].OnSelectItem();
		Assert.Contains("GOTYA_DECO_ALERT", Alert());
		Assert.Equal("", Game.dataManager.GetData("MyRoomSelectItem", ""));
		Game.popupRoot.GetComponentsInChildren<CommonPop>().Last().OnOK();
		Run();
		Assert.Equal(eScene.Scene_Gotya, Game.sceneManager.curScene.curSceneType);
	}

	[Fact]
	public void DecoScoreOpensAlbumChaptersWithAKeyEach()
	{
		Game.dataManager.SaveCurData("InteriorHaveItemList", "0_0,0_1,0_2,0_3,0_4");
		int keys = int.Parse(Game.goodsManager.canOpenKeyValue);
		MyRoomContents room = MyRoomTab(Enter());
		room.OnDecoItem();
		PlayerLoop.Frames(5);	// each alert waits for its close
		Assert.Equal("2", Game.dataManager.GetData("NextAlbumOpenIndex", ""));
		Assert.True(room.openMark.activeSelf);
		NextAlbumOpenAlertPop first = Game.popupRoot.GetComponentInChildren<NextAlbumOpenAlertPop>();
		first.OnClosePopup();
		PlayerLoop.Frames(5);
		NextAlbumOpenAlertPop last = Game.popupRoot.GetComponentsInChildren<NextAlbumOpenAlertPop>().Last();
		Assert.True(last.isLastOpenPop);
		Assert.Equal(keys + 2, int.Parse(Game.goodsManager.canOpenKeyValue));
		last.OnGoAlbumPageBtn();
		Run();
		Assert.Equal(eScene.Scene_Album, Game.sceneManager.curScene.curSceneType);
		Assert.Empty(Debug.Exceptions);
	}

	[Fact]
	public void AllChaptersOpenedGiveNoAlert()
	{
		Game.dataManager.SaveCurData("NextAlbumOpenIndex", "-1");
		MyRoomTab(Enter()).OnDecoItem();
		Run();
		Assert.Null(Game.popupRoot.GetComponentInChildren<NextAlbumOpenAlertPop>());
		Assert.Equal("-1", Game.dataManager.GetData("NextAlbumOpenIndex", ""));
	}

	int Gold { get { return int.Parse(Game.goodsManager.canBuyValue); } }

	T Pop<T>() where T : RPopupController
	{
		return Game.popupRoot.GetComponentsInChildren<T>().LastOrDefault();
	}

	[Fact]
	public void GirlLookBoughtWithGoldIsOwnedWornAndSharedForGold()
	{
		Game.goodsManager.SetGoodsValue(eGoodsType.Gold, "5000");
		int gold = Gold;
		WaitRoomSceneManager w = Enter();
		w.outSideContents.OnClothCabinet();
		Run();
		CabinetMyLookUnit fairyHair = w.outSideContents.GetComponentsInChildren<CabinetMyLookUnit>()[5 + (int)eNormalLookParts.Hair];
		fairyHair.OnSelectItem();
		Pop<BuyItemConfirmPop>().OnOk();
		Run();
		CharacterData cd = Game.dataManager.characterData;
		Assert.Equal(gold - 3000, Gold);
		Assert.True(cd.IsHaveGirlLookItem(eGirlNormalLookType.Fairy, eNormalLookParts.Hair));
		Assert.True(cd.IsGirlWearLook(eGirlNormalLookType.Fairy, eNormalLookParts.Hair));
		Assert.Equal(60f, cd.GetGirlAttractionValue());
		Pop<ChangeLookPop>().OnShareTwitter();
		Run();
		Assert.Equal(gold - 3000 + 50, Gold);
		Assert.Contains("GET_GOLD", Alert());
		Assert.Empty(Debug.Exceptions);
	}

	[Fact]
	public void GirlLookShortOfGoldOrSetWithOwnedPartIsNotBought()
	{
		Game.dataManager.SaveCurData("HaveGirlLook_Fairy_Hair", "true");
		int gold = Gold;
		WaitRoomSceneManager w = Enter();
		w.outSideContents.OnClothCabinet();
		Run();
		CabinetMyLookUnit[] units = w.outSideContents.GetComponentsInChildren<CabinetMyLookUnit>();
		units[5 + (int)eNormalLookParts.Set].OnSelectItem();
		Assert.Contains("CANNOT_BUY_DESC", Alert());
		units[10 + (int)eNormalLookParts.Set].OnSelectItem();
		Pop<BuyItemConfirmPop>().OnOk();
		Assert.Contains("CHARGE_GOLD_POP_CONFIRM", Alert());
		Assert.Equal(gold, Gold);
		Assert.False(Game.dataManager.characterData.IsHaveGirlLookItem(eGirlNormalLookType.Premium, eNormalLookParts.Set));
	}

	[Fact]
	public void CoupleLookBoughtWithGoldIsWornWithTheGirl()
	{
		Game.goodsManager.SetGoodsValue(eGoodsType.Gold, "1000");
		int gold = Gold;
		WaitRoomSceneManager w = Enter();
		w.outSideContents.OnClothCabinet();
		Run();
		w.outSideContents.GetComponentInChildren<ClothRoomTapController>().OnTapBtn(ClothRoomTapController.eTapType.coupleLook);
		Run();
		w.outSideContents.GetComponentsInChildren<CoupleLookShopUnit>()[0].OnSelectLookItem();
		Pop<BuyItemConfirmPop>().OnOk();
		Run();
		CharacterData cd = Game.dataManager.characterData;
		Assert.Equal(gold - 100, Gold);
		Assert.Equal("true", Game.dataManager.GetData("HaveBoyLook_boy_1_CoupleLook_0", ""));
		Assert.Equal("CoupleLook", Game.dataManager.GetData("LookType_boy_1", ""));
		Assert.Equal(eCharacterType.boy_1, cd.GetCoupleLookBoy());
		Assert.Equal(eGirlCoupleLookType.boy_1_0, cd.GetSavedGirlCoupleLookType());
		Pop<ChangeLookPop>().OnClosePopup();
		Run();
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
		WaitRoomSceneManager w = Enter();
		w.outSideContents.OnClothCabinet();
		Run();
		w.outSideContents.GetComponentInChildren<ClothRoomTapController>().OnTapBtn(ClothRoomTapController.eTapType.specialLook);
		Run();
		w.outSideContents.GetComponentsInChildren<GirlSpecialLookShopUnit>()[(int)eGirlSpecialLookType.Swimsuit].OnSelectItem();
		Run();
		CharacterData cd = Game.dataManager.characterData;
		Assert.Equal(eGirlLookType.SpecialLook, cd.GetSavedGirlLookType());
		Assert.Equal(eGirlSpecialLookType.Swimsuit, cd.GetSavedSpecialLookType());
		Assert.NotNull(Pop<ChangeLookPop>());
		Assert.Empty(Debug.Exceptions);
	}

	[Fact]
	public void GachaOnlyBoyLookNotOwnedSendsToGacha()
	{
		WaitRoomSceneManager w = Enter();
		w.outSideContents.OnClothCabinet();
		Run();
		w.outSideContents.GetComponentInChildren<ClothRoomTapController>().OnTapBtn(ClothRoomTapController.eTapType.specialLook);
		Run();
		w.outSideContents.GetComponentsInChildren<SpecialLookShopUnit>()[0].OnSelectLookItem();
		Assert.Contains("GO_TO_GOTYA", Alert());
		Assert.Equal("false", Game.dataManager.GetData("HaveBoyLook_boy_1_SpecialLook_0", "false"));
		Assert.Empty(Debug.Exceptions);
	}

	InviteTicketPop_CharacterManager OpenTicketPop()
	{
		InviteTicketPop_CharacterManager.InviteBoyInfo[] boys = Enumerable.Range(0, 6).Select(i => new InviteTicketPop_CharacterManager.InviteBoyInfo { boyType = (eCharacterType)i }).ToArray();
		Game.popupManager.OpenPopupForce(Prefab<InviteTicketPop_CharacterManager>("BoyTicketPop", ("m_ContentsPrefab", Prefab<InviteTicketPopupContents>("Boy")), ("m_InviteBoyInfo", boys)));
		return Pop<InviteTicketPop_CharacterManager>();
	}

	[Fact]
	public void InviteTicketUnlocksTheChosenBoy()
	{
		WaitRoomSceneManager w = Enter();
		InviteTicketPop_CharacterManager pop = OpenTicketPop();
		Assert.Equal("1", Game.goodsManager.boyTicketValue);
		pop.GetComponentsInChildren<InviteTicketPopupContents>()[2].OnSelect();
		pop.OnUseInviteTiketOK();
		Run();
		Assert.Equal("0", Game.goodsManager.boyTicketValue);
		Assert.Equal("true", Game.dataManager.GetData("boy_3_isInvite", ""));
		Assert.Equal(eCharacterType.boy_3, Game.dataManager.characterData.GetCurInviteBoyType());
		Assert.Empty(Debug.Exceptions);
	}

	[Fact]
	public void InviteTicketWithNoBoyChosenAlerts()
	{
		Enter();
		OpenTicketPop().OnUseInviteTiketOK();
		Assert.Contains("INVITE_ALERT", Alert());
		Assert.Equal("1", Game.goodsManager.boyTicketValue);
	}

	[Fact]
	public void EventAndAlbumSharesGiveGoldOnceSignedIn()
	{
		WaitRoomSceneManager w = Enter();
		int gold = Gold;
		GameObject shares = new GameObject("Shares");
		shares.SetActive(false);
		TwitterShareUnit share = Make<TwitterShareUnit>(shares.transform, "TwitterShare", ("rewardValue", 30));
		FullIllustController illust = Make<FullIllustController>(shares.transform, "FullIllust", ("shareValue", "20"), ("showIllustTweenAni", Make<TweenAlpha>(shares.transform, "ShowIllust")));
		illust.gameObject.SetActive(false);
		shares.SetActive(true);
		share.OnShareTwitter();
		Run();
		Assert.Contains("TWITTER_LOGIN_FAIL", Alert());
		Assert.Equal(gold, Gold);
		share.OnShareTwitter();
		Run();
		Assert.Equal(gold + 30, Gold);
		Assert.Equal("true", Game.dataManager.GetData("twitShareComplete", ""));
		Assert.True(share.shareCompleteObj.activeSelf);
		share.gameObject.SetActive(false);
		illust.InitObject(illust.illustSprite, eAlbumType.Album_Twenty, 2);
		illust.OnShareTwitter();
		Run();
		Assert.Equal(gold + 50, Gold);
		Assert.Equal("true", Game.dataManager.GetData("AlbumTW_1_2", ""));
		Assert.False(illust.twitterBtn.activeSelf);
		Assert.Contains("GET_GOLD", Alert());
		Assert.Empty(Debug.Exceptions);
	}
}
