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
		foreach (GirlObjectUnit girl in w.GetComponentsInChildren<GirlObjectUnit>(true))
			girl.girlPartArr = Enumerable.Range(0, 13).Select(i => Boot.Part<UI2DSprite>(girl.transform, "Part" + i)).ToArray();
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
		Make<DecoSlider>(lists, "DecoSlider");
	}

	WaitRoomSceneManager Enter()
	{
		SceneManager.RegisterScene(eScene.Scene_WaitRoom.ToString(), () => WaitRoom());
		foreach (eScene s in new[] { eScene.Scene_Gotya, eScene.Scene_Album, eScene.Scene_SelectDate })
			SceneManager.RegisterScene(s.ToString(), () => Boot.Scene<RSceneController>(s, eScene.Scene_Main).gameObject.SetActive(true));
		Game.sceneManager.OnChangeScene(eScene.Scene_WaitRoom, true);
		var sw = System.Diagnostics.Stopwatch.StartNew();
		bool idle = PlayerLoop.RunUntilIdle(600);
		System.IO.File.AppendAllText("/tmp/wait/idle.txt", idle + " " + sw.ElapsedMilliseconds + " busy=" + PlayerLoop.Busy + "\n");
		var bf = System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.Instance;
		foreach (object c in (System.Collections.IList)typeof(PlayerLoop).GetField("coroutines", bf).GetValue(null))
			System.IO.File.AppendAllText("/tmp/wait/idle.txt", c.GetType().GetField("owner", bf).GetValue(c) + " " + c.GetType().GetField("routine", bf).GetValue(c) + "\n");
		return WaitRoomSceneManager.Instance;
	}

	MyRoomContents MyRoomTab(WaitRoomSceneManager w)
	{
		w.waitRoomManager.OnChangeTapBtn(WaitPlaceManager.eWaitPlaceType.MyRoom);
		var sw = System.Diagnostics.Stopwatch.StartNew();
		bool idle = PlayerLoop.RunUntilIdle(600);
		System.IO.File.AppendAllText("/tmp/wait/idle.txt", "room " + idle + " " + sw.ElapsedMilliseconds + " busy=" + PlayerLoop.Busy + "\n");
		var bf = System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.Instance;
		foreach (object c in (System.Collections.IList)typeof(PlayerLoop).GetField("coroutines", bf).GetValue(null))
			System.IO.File.AppendAllText("/tmp/wait/idle.txt", c.GetType().GetField("owner", bf).GetValue(c) + " " + c.GetType().GetField("routine", bf).GetValue(c) + "\n");
		return w.myRoomContents;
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
		if (Debug.Exceptions.Count > 0) throw new System.Exception(string.Join("\n", Debug.Exceptions.Select(e => e.ToString())));
		Assert.True(w.outSideContents.gameObject.activeSelf);
		Assert.False(w.myRoomContents.gameObject.activeSelf);
		w.waitRoomManager.OnChangeTapBtn(WaitPlaceManager.eWaitPlaceType.MyRoom);
		var sw = System.Diagnostics.Stopwatch.StartNew();
		bool idle = PlayerLoop.RunUntilIdle(600);
		System.IO.File.AppendAllText("/tmp/wait/idle.txt", "room " + idle + " " + sw.ElapsedMilliseconds + " busy=" + PlayerLoop.Busy + "\n");
		var bf = System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.Instance;
		foreach (object c in (System.Collections.IList)typeof(PlayerLoop).GetField("coroutines", bf).GetValue(null))
			System.IO.File.AppendAllText("/tmp/wait/idle.txt", c.GetType().GetField("owner", bf).GetValue(c) + " " + c.GetType().GetField("routine", bf).GetValue(c) + "\n");
		Assert.True(w.myRoomContents.gameObject.activeSelf);
		Assert.Equal("true", PlayerPrefs.GetString("MyRoomFirst"));
		Assert.Contains("MY_ROOM_DESC_POP", Alert());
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
		PlayerLoop.RunUntilIdle(600);
		Assert.Equal(eCharacterType.boy_2, Game.dataManager.characterData.GetCurInviteBoyType());
		Assert.NotNull(w.inviteBoyMng.GetComponentInChildren<BoyObjectUnit>());
		Assert.Empty(Debug.Exceptions);
	}

	[Fact]
	public void OwnedDecoItemIsPlacedInTheRoom()
	{
		Game.dataManager.SaveCurData("DecoItemHaveList", "3,19");
		MyRoomContents room = MyRoomTab(Enter());
		room.OnDecoItem();
		PlayerLoop.RunUntilIdle(600);
		MyRoomDecoItemListUnit[] units = room.GetComponentsInChildren<MyRoomDecoItemListUnit>();
		Assert.Equal(20, units.Length);
		units[3].OnSelectItem();
		PlayerLoop.RunUntilIdle(600);
		Assert.Equal("3", Game.dataManager.GetData("MyRoomSelectItem", ""));
		Assert.True(room.GetComponentInChildren<MyRoomDecoItem>().itemArr[3].activeSelf);
		Assert.True(units[3].curSelectObj.activeSelf);
		room.GetComponentInChildren<MyRoomDecoItem>().OnTouchCat();
		Assert.Empty(Debug.Exceptions);
	}

	[Fact]
	public void InteriorDesignIsChangedAndTakenBackToVintage()
	{
		Game.dataManager.SaveCurData("InteriorHaveItemList", "0_0,0_1,0_2,0_3,0_4,1_4");
		MyRoomContents room = MyRoomTab(Enter());
		room.OnDecoItem();
		PlayerLoop.RunUntilIdle(600);
		room.GetComponentInChildren<MyRoomDecoTapController>().OnTapBtn(MyRoomDecoTapController.eTapType.interior);
		MyRoomDecoInteriorListUnit romanticBed = room.GetComponentsInChildren<MyRoomDecoInteriorListUnit>()[1 * 5 + 4];
		romanticBed.OnSelectInteriorItem();
		PlayerLoop.RunUntilIdle(600);
		Assert.Equal("0,0,0,0,1", Game.dataManager.GetData("MyroomDecoInterior", ""));
		Assert.Equal("Furniture_Romantic_Bed", room.GetComponentInChildren<MyRoomDecoInterior>().interiorSpriteArr[4].spriteName);
		romanticBed.OnSelectInteriorItem();
		Assert.Equal("0,0,0,0,0", Game.dataManager.GetData("MyroomDecoInterior", ""));
		Assert.Empty(Debug.Exceptions);
	}

	[Fact]
	public void NotOwnedDecoAsksToGoToGacha()
	{
		MyRoomContents room = MyRoomTab(Enter());
		room.OnDecoItem();
		PlayerLoop.RunUntilIdle(600);
		room.GetComponentsInChildren<MyRoomDecoInteriorListUnit>(true)[2 * 5].OnSelectInteriorItem();
		Assert.Contains("GOTYA_DECO_ALERT", Alert());
		room.GetComponentsInChildren<MyRoomDecoItemListUnit>()[0].OnSelectItem();
		Assert.Contains("GOTYA_DECO_ALERT", Alert());
		Assert.Equal("", Game.dataManager.GetData("MyRoomSelectItem", ""));
		Game.popupRoot.GetComponentsInChildren<CommonPop>().Last().OnOK();
		PlayerLoop.RunUntilIdle(600);
		Assert.Equal(eScene.Scene_Gotya, Game.sceneManager.curScene.curSceneType);
	}

	[Fact]
	public void DecoScoreOpensAlbumChaptersWithAKeyEach()
	{
		Game.dataManager.SaveCurData("InteriorHaveItemList", "0_0,0_1,0_2,0_3,0_4");
		int keys = int.Parse(Game.goodsManager.canOpenKeyValue);
		MyRoomContents room = MyRoomTab(Enter());
		room.OnDecoItem();
		PlayerLoop.RunUntilIdle(600);
		Assert.Equal("2", Game.dataManager.GetData("NextAlbumOpenIndex", ""));
		Assert.True(room.openMark.activeSelf);
		NextAlbumOpenAlertPop first = Game.popupRoot.GetComponentInChildren<NextAlbumOpenAlertPop>();
		first.OnClosePopup();
		PlayerLoop.RunUntilIdle(600);
		NextAlbumOpenAlertPop last = Game.popupRoot.GetComponentsInChildren<NextAlbumOpenAlertPop>().Last();
		Assert.True(last.isLastOpenPop);
		Assert.Equal(keys + 2, int.Parse(Game.goodsManager.canOpenKeyValue));
		last.OnGoAlbumPageBtn();
		PlayerLoop.RunUntilIdle(600);
		Assert.Equal(eScene.Scene_Album, Game.sceneManager.curScene.curSceneType);
		Assert.Empty(Debug.Exceptions);
	}

	[Fact]
	public void AllChaptersOpenedGiveNoAlert()
	{
		Game.dataManager.SaveCurData("NextAlbumOpenIndex", "-1");
		MyRoomTab(Enter()).OnDecoItem();
		PlayerLoop.RunUntilIdle(600);
		Assert.Null(Game.popupRoot.GetComponentInChildren<NextAlbumOpenAlertPop>());
		Assert.Equal("-1", Game.dataManager.GetData("NextAlbumOpenIndex", ""));
	}
}
