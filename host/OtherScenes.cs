// The wait room's destinations: gacha, album, dates, his room, mini-stories and the record gallery, laid out as their scene files hold them.
using System;
using CommonDefine;
using UnityEngine;
using UnityEngine.SceneManagement;

public static partial class Boot
{
	static void RegisterOtherScenes()
	{
		SceneManager.RegisterScene(eScene.Scene_Gotya.ToString(), GotyaScene);
		SceneManager.RegisterScene(eScene.Scene_Album.ToString(), AlbumScene);
		SceneManager.RegisterScene(eScene.Scene_SelectDate.ToString(), DateScene);
		SceneManager.RegisterScene(eScene.Scene_HisRoom.ToString(), HisRoomScene);
		SceneManager.RegisterScene(eScene.Scene_MiniStory.ToString(), MiniStoryScene);
		SceneManager.RegisterScene(eScene.Scene_Record.ToString(), RecordScene);
	}

	/// The album choice popup (the wait room's album button opens it).
	public static MemoryAlbumSelectPop MemoryAlbumSelectPrefab()
	{
		return Part<MemoryAlbumSelectPop>(null, "MemoryAlbumSelectPop");
	}

	/// The his-room choice popup (the wait room's his-room button opens it; the his-room scene holds it too).
	public static ChoiceHisRoomPop ChoiceHisRoomPrefab()
	{
		ChoiceHisRoomPop pop = Part<ChoiceHisRoomPop>(null, "ChoiceHisRoomPop");
		pop.roomUnit = PrefabOf(pop.roomUnit);
		return pop;
	}

	/// The scene's prefab for a part the scene instantiates (the wired stand-in child is set aside).
	static T PrefabOf<T>(T wired) where T : Component
	{
		wired.gameObject.SetActive(false);
		return Prefab<T>(typeof(T).Name);
	}

	/// A page shown over `under`: the back key closes it and shows the page under it.
	static void Over(RLayerController page, RLayerController under)
	{
		page.deactiveObj = page.gameObject;
		page.prevLayerObj = under;
	}

	/// J30: five prize managers with equal rates, a turtle and egg animations whose clips carry the events the game's handlers rely on.
	static void GotyaScene()
	{
		GotyaSceneManager gotya = Scene<GotyaSceneManager>(eScene.Scene_Gotya, eScene.Scene_WaitRoom);
		GotyaResultController result = gotya.gotyaResultCtrl;
		gotya.turtleActionCtrl = result.turtleActionCtrl;
		Animator turtle = gotya.turtleActionCtrl.turAni = gotya.turtleActionCtrl.gameObject.AddComponent<Animator>();
		turtle.states.Add(Clip("ResutEggAni", 1f, "EndResultAction"));
		result.m_EggResultObj = Prefab<EggResultAniController>("EggResult");
		Animator egg = result.m_EggResultObj.eggResultAni = result.m_EggResultObj.gameObject.AddComponent<Animator>();
		egg.states.Add(Clip("EggResult", 1f, "OnEndEggAction"));
		egg.states.Add(Clip("EndEggEffect", 1f, "OnEndEggAction"));
		result.resultItemObj = Prefab<GotyaResultItem>("GotyaResultItem");
		result.gotyaItemArr = new GotyaItemController[] { gotya.albumKeyMngr, gotya.decoItemMngr, gotya.inviteTicketMngr, gotya.specialClothMngr, gotya.interiorMngr };
		for (int i = 0; i < result.gotyaItemArr.Length; i++)
			Set(result.gotyaItemArr[i], "gotyaRateInfo", new GotyaRateInfo { gotyaItemType = (eGotyaItemType)i, gotyaRate = "20" });
		gotya.bonusCtrl.timerMinute = 10;
		gotya.bonusCtrl.btnStateObjArr = new[] { new GameObject("Enable"), new GameObject("Disable") };
		gotya.gameObject.SetActive(true);
	}

	/// J31: chapter and story pages with their unit prefabs, the puzzles (one piece per boy), the other-album switch.
	static void AlbumScene()
	{
		AlbumSceneManager album = Scene<AlbumSceneManager>(eScene.Scene_Album, eScene.Scene_WaitRoom);
		AlbumChapterSelectController chapters = Field<AlbumChapterSelectController>(album, "m_ChapterSelectPage");
		chapters.chapterUnit = PrefabOf(chapters.chapterUnit);
		chapters.chapterUnit.UIColor = new Color[2];
		AlbumStoryController stories = Field<AlbumStoryController>(album, "m_StorySelectPage");
		stories.storyBtnUnit = PrefabOf(stories.storyBtnUnit);
		stories.storyBtnUnit.btnColor = new Color[2];
		album.ObjGroup = new[] { chapters.gameObject, stories.gameObject };	// eGroupType order
		Over(stories, chapters);
		stories.fullIllustObj.showIllustTweenAni = stories.fullIllustObj.gameObject.AddComponent<TweenAlpha>();
		stories.fullIllustObj.gameObject.SetActive(false);
		foreach (AlbumPuzzleController puzzle in stories.puzzleCtrl)
			for (int i = 0; i < puzzle.puzzleUnit.Length; i++)
			{
				puzzle.puzzleUnit[i]._puzzleCharacterType = (eCharacterType)(i % 6);
				puzzle.puzzleUnit[i].diableTweener = puzzle.puzzleUnit[i].gameObject.AddComponent<TweenAlpha>();
			}
		OtherAlbumController other = Part<OtherAlbumController>(album.transform, "OtherAlbum");
		other.albumUnitArr[1].thisAlbumType = eAlbumType.Album_Twenty;
		album.gameObject.SetActive(true);
	}

	/// J34: boy buttons, date tips with illust names and previews, couple looks, the date and character controllers.
	static void DateScene()
	{
		SelectDateSceneManager date = Scene<SelectDateSceneManager>(eScene.Scene_SelectDate, eScene.Scene_WaitRoom);
		DateStoryInfoController info = date.storyInfoCtrl;
		info.boyBtnUnit = PrefabOf(info.boyBtnUnit);
		DateTipBoxController tip = info.GetComponentInChildren<DateTipBoxController>(true);
		tip.illustFileNameHeaderArr = new[] { "date_n1_{0}", "date_n2_{0}", "date_s1_{0}", "date_s2_{0}" };
		tip.showBtnTypeList.AddRange(new[] { eDateType.NormalDate_1, eDateType.NormalDate_2, eDateType.SpecialDate_1, eDateType.SpecialDate_2 });
		DatePreviewController preview = tip.GetComponentInChildren<DatePreviewController>(true);
		preview.dateScriptUnit = PrefabOf(preview.dateScriptUnit);
		preview.gameObject.SetActive(false);
		DateCoupleLookUnit look = info.coupleLookCtrl.coupleLookUnit = PrefabOf(info.coupleLookCtrl.coupleLookUnit);
		look.frameSpriteName = look.priceTagSpriteName = new[] { "off", "on", "worn" };
		Part<DateSelectController>(date.transform, "DateSelect");
		Part<DateShowCharacterController>(date.transform, "DateCharacter").changeTweener = date.gameObject.AddComponent<TweenAlpha>();
		// The scene manager's SceneEnable runs after the scene's parts are enabled.
		date.enabled = false;
		date.gameObject.SetActive(true);
		date.enabled = true;
	}

	/// J35: the room choice popup, the spin-off item prefab, two spin-off stories sharing the tip.
	static void HisRoomScene()
	{
		HisRoomSceneManager room = Scene<HisRoomSceneManager>(eScene.Scene_HisRoom, eScene.Scene_WaitRoom);
		room.curScenePopArr[0] = ChoiceHisRoomPrefab();
		room.itemUnit = PrefabOf(room.itemUnit);
		room.itemUnit.spinoffAccIndexArr = new[] { 0 };
		room.itemUnit.canWearAccType = new[] { eBoyLookType.DefaultLook, eBoyLookType.SpinOffLook };
		SpinOffStoryManager stories = room.storyMng;
		stories.tipMent.showTweener = stories.tipMent.gameObject.AddComponent<TweenAlpha>();
		stories.spinOffStoryUnit = new SpinOffStoryUnit[2];
		for (int i = 0; i < 2; i++)
		{
			SpinOffStoryUnit unit = stories.spinOffStoryUnit[i] = Part<SpinOffStoryUnit>(stories.transform, "Story" + i);
			Set(unit, "m_StoryIndex", i);
			unit.tipMent = stories.tipMent;
		}
		room.gameObject.SetActive(true);
	}

	/// J32: the story list page and the story page (characters in their places, speech tweens, camera shake).
	static void MiniStoryScene()
	{
		MiniStorySceneManager mini = Scene<MiniStorySceneManager>(eScene.Scene_MiniStory, eScene.Scene_WaitRoom);
		foreach (MiniStoryPageController wired in mini.pageGroupArr)
			wired.gameObject.SetActive(false);
		MiniStoryPageController list = Make<MiniStoryPageController>(mini.transform, "StoryListPage", ("isDontUseAutoAddLayer", true));
		list.pageType = MiniStorySceneManager.ePageType.WaitRoom;
		Over(mini.miniStoryPageCtrl, list);
		StoryUnitController units = Part<StoryUnitController>(list.transform, "StoryUnits");
		units.storyUnit = PrefabOf(units.storyUnit);
		mini.miniStoryPageCtrl.pageType = MiniStorySceneManager.ePageType.MiniStory;
		mini.pageGroupArr = new[] { list, mini.miniStoryPageCtrl };
		for (int i = 0; i < mini.miniStoryPageCtrl.characterUnit.Length; i++)
			mini.miniStoryPageCtrl.characterUnit[i].curTransIndex = i;
		foreach (MiniStoryScriptUnit unit in mini.GetComponentsInChildren<MiniStoryScriptUnit>(true))
			unit.speechTweenAni = unit.gameObject.AddComponent<TweenAlpha>();
		mini.miniStoryPageCtrl.camCtrl.cameraTweener = mini.miniStoryPageCtrl.camCtrl.gameObject.AddComponent<TweenPosition>();
		mini.gameObject.SetActive(true);
	}

	/// J33: the boys' illust album (one shared full-view), boy buttons, episode minicuts.
	static void RecordScene()
	{
		RecordSceneManager record = Scene<RecordSceneManager>(eScene.Scene_Record, eScene.Scene_WaitRoom);
		// The episode page over the dates page, the scene's own.
		foreach (RLayerController wired in record.layerObjArr)
			wired.gameObject.SetActive(false);
		record.layerObjArr = new RLayerController[] { record.episodeMng, record.dateMng };
		Over(record.episodeMng, record.dateMng);
		record.dateMng.isDontUseAutoAddLayer = true;
		// One full view, shown on a tap.
		RecordShowIllustObj show = Make<RecordShowIllustObj>(record.transform, "ShowIllust", ("isDontUseAutoAddLayer", true));
		show.illustRoot.SetActive(false);
		foreach (RecordDateBoyAlbumUnit unit in record.dateMng.albumMng.albumUnit)
		{
			unit.showIllustObj.gameObject.SetActive(false);
			unit.showIllustObj = show;
			unit.illustFileName = new[] { "illust_lock", "illust_open" };
			unit.fullIllustFileNameHeader = "happy_{0}";
		}
		record.dateMng.albumMng.albumUnit[0].illustType = eScriptType.HappyEnding;
		RecordSelectBoyManager boys = Part<RecordSelectBoyManager>(record.transform, "SelectBoy");
		boys.boyBtnUnit = PrefabOf(boys.boyBtnUnit);
		boys.selectBoyMng.sdTweener = boys.selectBoyMng.gameObject.AddComponent<TweenAlpha>();
		RecordMinicutController minicuts = Part<RecordMinicutController>(record.transform, "Minicuts");
		minicuts.minicutUnit = PrefabOf(minicuts.minicutUnit);
		minicuts.minicutUnit.showIllustObj.gameObject.SetActive(false);
		minicuts.minicutUnit.showIllustObj = show;
		record.gameObject.SetActive(true);
	}
}
