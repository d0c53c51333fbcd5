using System;
using System.Collections.Generic;
using System.Linq;
using CommonDefine;
using UnityEngine;
using UnityEngine.SceneManagement;

public static partial class Boot
{
	static void RegisterWaitRoom()
	{
		SceneManager.RegisterScene(eScene.Scene_WaitRoom.ToString(), WaitRoom);
	}

	/// The wait-room scene as its inspector wires it: the two places under WaitPlaceManager, both off until it picks one.
	static void WaitRoom()
	{
		WaitRoomSceneManager w = Scene<WaitRoomSceneManager>(eScene.Scene_WaitRoom, eScene.Scene_Main);
		WaitPlaceManager places = w.waitRoomManager;
		foreach (WaitPlaceController extra in w.waitRoomManager.GetComponentsInChildren<WaitPlaceController>(true))
			extra.gameObject.SetActive(false);
		Set(places, "m_WaitPlaceObjs", new WaitPlaceController[] { w.myRoomContents, w.outSideContents });
		places.toggleObjs = places.toggleObjs.Take(2).ToArray();
		for (int i = 0; i < 2; i++)
		{
			places.toggleObjs[i].waitPlaceType = (WaitPlaceManager.eWaitPlaceType)i;
			Set(places.toggleObjs[i], "m_Color", new[] { Color.white, Color.black });
		}
		w.inviteBoyMng.girlPosX = new[] { 0f, -150f };
		ChangeLookPop changed = Prefab<ChangeLookPop>("ChangeLookPop");
		ClothCabinet(w.outSideContents, changed);
		Transform outside = w.outSideContents.transform;
		Make<ChangingObjByEpisode>(outside, "EpisodeBG", ("bgNameArr", new[] { "bg_spring", "bg_summer", "bg_autumn", "bg_winter" }));
		w.myRoomContents.placeType = WaitPlaceManager.eWaitPlaceType.MyRoom;
		w.outSideContents.placeType = WaitPlaceManager.eWaitPlaceType.OutSide;
		Make<MentBubbleManager>(outside, "MentBubble", ("m_GirlBubbleContents", Bubble(outside, "Girl")), ("m_BoyBubbleContents", Bubble(outside, "Boy")));
		Make<AttractionObjectController>(outside, "AttractionBar").changeAttractionValueAlert.showTween = Make<TweenScale>(outside, "ShowTween");
		Make<EverydayGoldEvent>(outside, "EverydayGold");
		Make<WaitRoomDailyMissionChecker>(outside, "MissionChecker");
		Make<WaitRoomEndingAlertToastPop>(outside, "EndingToast").gameObject.SetActive(GameBase.Instance.dataManager.storyData.isShowEndingToast);	// after an ending
		Make<WaitRoomPrizeRewardListener>(w.transform, "PrizeRewardListener", ("changeLookPopObj", changed));
		MyRoom(w.myRoomContents);

		// The scene's popups: the start popups first (the special attendance popup joins them), the boy-ticket popup at [12]
		// (WaitRoomPrizeRewardListener opens it by index); the buttons open those only the inspector opens.
		RPopupManager popups = GameBase.Instance.popupManager;
		w.packagePop = Prefab<PackagePop>("PackagePop", ("isStartPopup", true));
		w.packagePop.selectTapGroup[0].isStartPop = true;
		Make<EventTimerCheck>(w.packagePop.transform, "LimitedTimer", ("INAPP_KEY", "ilzzin2_pk_boyticket"), ("curObj", w.packagePop.selectTapGroup[0].gameObject),
			("eventEndCallObj", w.packagePop.gameObject), ("eventEndCallFunc", "OnEndLimitedEvent"), ("timeInfoLabelLocalizeKey", "LIMITED_TIME_ALERT"));
		LikePointCheckPopup likePoint = Prefab<LikePointCheckPopup>("LikePointCheckPopup");
		likePoint.boyUnit.typeColorArr = Colors;
		SpecialRewardPop special = Prefab<SpecialRewardPop>("SpecialRewardPop");
		special.missionUnit.completeStateSpriteName = new[] { "mission_off", "mission_on" };
		special.missionUnit.goldStateSpriteName = new[] { "gold_off", "gold_on" };
		InvitePop_CharacterManager invite = Prefab<InvitePop_CharacterManager>("InvitePop", ("m_ContentsPrefab", Prefab<InvitePopupContents>("Boy")),
			("m_InviteBoyInfo", Enumerable.Range(0, 6).Select(i => new InvitePop_CharacterManager.InviteBoyInfo { boyType = (eCharacterType)i }).ToArray()));
		MiniStoryAttendCompletePop attended = Prefab<MiniStoryAttendCompletePop>("MiniStoryAttendCompletePop");
		ChoiceHisRoomPop hisRoom = ChoiceHisRoomPrefab();
		w.myRoomContents.albumSelectPop = MemoryAlbumSelectPrefab();
		List<RPopupController> pops = new List<RPopupController> { Prefab<DailyAttendancePop>("DailyAttendancePop", ("isStartPopup", true)), w.packagePop,
			invite, likePoint, special, w.outSideContents.dailyMissionPop, attended, w.buyHintPop, w.endingDissuadePop, w.myRoomContents.albumSelectPop, hisRoom,
			w.myRoomContents.albumInducePop };
		// First: it counts the day before the daily attendance popup's check; its button leads to the mini-stories.
		SpecialAttendancePop specialAttend = Prefab<SpecialAttendancePop>("SpecialAttendancePop", ("isStartPopup", true), ("attendanceUnit", SpecialAttendanceUnitPrefab()));
		Button(specialAttend.transform, "MiniStoryBtn", popups, "OpenPopupForce", attended, false);
		pops.Insert(0, specialAttend);
		pops.Insert(12, BoyTicketPrefab());
		w.scenePopMng.m_CurScenePopup = pops.ToArray();
		Button(outside, "EpisodeBtn", w, "OnEpisodeBtn");
		Button(outside, "InviteBtn", popups, "OpenPopupForce", invite, false);
		Button(outside, "LikePointBtn", popups, "OpenPopupForce", likePoint, false);
		Button(outside, "SpecialRewardBtn", popups, "OpenPopupForce", special, false);
		Button(outside, "DailyMissionBtn", w.outSideContents, "OnDailyMissionPopOpen");
		Button(outside, "HisRoomBtn", popups, "OpenPopupForce", hisRoom, false);
		Button(w.myRoomContents.transform, "AlbumBtn", w.myRoomContents, "OnMemoryAlbum");
		w.myRoomContents.gameObject.SetActive(false);
		w.outSideContents.gameObject.SetActive(false);
		w.gameObject.SetActive(true);
	}

	/// The boy-ticket popup: one entry per boy (the wait room's popup list holds it; RInappManager.boyTicketPop opens it elsewhere).
	public static InviteTicketPop_CharacterManager BoyTicketPrefab()
	{
		return Prefab<InviteTicketPop_CharacterManager>("BoyTicketPop", ("m_ContentsPrefab", Prefab<InviteTicketPopupContents>("Boy")),
			("m_InviteBoyInfo", Enumerable.Range(0, 6).Select(i => new InviteTicketPop_CharacterManager.InviteBoyInfo { boyType = (eCharacterType)i }).ToArray()));
	}

	/// A special attendance day, as the special attendance popup lists them: colours per its eColor, the new-day mark's tween.
	public static SpecialAttendanceUnit SpecialAttendanceUnitPrefab()
	{
		SpecialAttendanceUnit unit = Prefab<SpecialAttendanceUnit>("SpecialAttendanceUnit", ("UIColor", Colors));
		unit.newDayMarkTweener = Make<TweenScale>(unit.transform, "NewDayMark");
		return unit;
	}

	static MentBubbleContents Bubble(Transform parent, string name)
	{
		Transform shown = Make<Transform>(parent, name + "Bubble");
		UILabel label = Make<UILabel>(shown, name + "Ment");
		MentBubbleContents bubble = Make<MentBubbleContents>(parent, name, ("m_MentLabel", label), ("m_CurObjRoot", shown.gameObject));
		TypewriterEffect typer = label.gameObject.AddComponent<TypewriterEffect>();
		typer.onFinished.Add(new EventDelegate(bubble.OnEndTypeWritterEffect));
		Set(bubble, "m_TypeWriterEffect", typer);
		return bubble;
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

	/// The cloth cabinet: her looks (the coupon's Fairy and the pack's Premium not sold), then the boys' couple, spin-off and special
	/// looks (each tab a cabinet of look groups per boy).
	static void ClothCabinet(OutSideContents outside, ChangeLookPop changed)
	{
		ClothCabinetManager cloth = outside.clothCabinetMngr;
		cloth.selectTweener = new UITweener[] { Make<TweenAlpha>(cloth.transform, "Disappear"), Make<TweenAlpha>(cloth.transform, "Appear") };
		Fill(cloth);
		Transform lists = cloth.cabinetObj.transform;
		BuyItemConfirmPop buy = Prefab<BuyItemConfirmPop>("BuyItemConfirmPop");
		MyLookCabinet myLook = Make<MyLookCabinet>(lists, "MyLook", ("myLookUnit", Prefab<CabinetMyLookUnit>("MyLookUnit", ("colorArr", Colors), ("buyItemConfirmPop", buy),
			("changeLookPopObj", changed), ("couponLookType", new[] { eGirlNormalLookType.Fairy }), ("packLookType", new[] { eGirlNormalLookType.Premium }))));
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
		// the spin-off accessory (look 0) is put on and off by hand, and goes with his own and spin-off looks
		SpinOffShopUnit spinOff = (SpinOffShopUnit)boys[1].lookGroupUnit.shopLookUnit;
		spinOff.menuallyItemIndexArr = new[] { 0 };
		spinOff.canWearAccType = new[] { eBoyLookType.DefaultLook, eBoyLookType.SpinOffLook };
		ClothRoomTapUnit[] taps = Enumerable.Range(0, 4).Select(i => Make<ClothRoomTapUnit>(lists, "Tap" + i, ("tapType", (ClothRoomTapController.eTapType)i), ("tapTitleColor", Colors))).ToArray();
		Make<ClothRoomTapController>(lists, "Taps", ("tapUnitArr", taps), ("cabinetObjArr", new[] { myLook.gameObject }.Concat(boys.Select(b => b.gameObject)).ToArray()));
	}

	static readonly ShopLookUnit.eFrameSpriteType[] Frames = { ShopLookUnit.eFrameSpriteType.greenFrame, ShopLookUnit.eFrameSpriteType.blueFrame, ShopLookUnit.eFrameSpriteType.pinkFrame };

	static readonly Color[] Colors = { Color.white, Color.black, Color.black, Color.white };

	/// My room: the deco cabinet (item and interior lists, as the tap controller shows them), the room's items and furniture, the deco
	/// score, the gold toast.
	static void MyRoom(MyRoomContents room)
	{
		MyRoomDecoCabinetManager cabinet = room.myRoomDecoManager.decoCabinetObj;
		cabinet.selectTweener = new UITweener[] { Make<TweenAlpha>(cabinet.transform, "Disappear"), Make<TweenAlpha>(cabinet.transform, "Appear") };
		Fill(cabinet);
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
		Make<MyRoomCheckToastAlert>(room.transform, "ToastAlert", ("goldToastPop", Prefab<WaitRoomGoldToastPop>("GoldToast")));
	}
}
