using System;
using System.Linq;
using CommonDefine;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

/// J31-J35: the album, mini-story, record, date and his-room scenes, laid out as their scene files hold them. Story scripts are
/// the story scene's: these tests stop at the hand-off (story data set, Scene_Story loaded).
public class AlbumDateTests : GameTest
{
	public AlbumDateTests()
	{
		foreach (eScene s in new[] { eScene.Scene_Story, eScene.Scene_Gotya, eScene.Scene_WaitRoom, eScene.Scene_Prologue })
			SceneManager.RegisterScene(s.ToString(), () => Root<RSceneController>(s).gameObject.SetActive(true));
		SceneManager.RegisterScene(eScene.Scene_Album.ToString(), AlbumScene);
	}

	static T Root<T>(eScene scene) where T : RSceneController
	{
		T root = Boot.Scene<T>(scene, eScene.Scene_WaitRoom);
		Boot.Part<Camera>(root.transform, "UICamera");
		return root;
	}

	/// The scene's prefab for a part the scene instantiates (the wired stand-in child is set aside).
	static T Prefab<T>(T wired) where T : Component
	{
		wired.gameObject.SetActive(false);
		return GachaTests.Prefab<T>(typeof(T).Name);
	}

	CommonPop Alert()
	{
		CommonPop[] open = UnityEngine.Object.FindObjectsOfType<CommonPop>();
		return open[open.Length - 1];
	}

	void Go(eScene scene)
	{
		Game.sceneManager.OnChangeScene(scene);
		PlayerLoop.RunUntilIdle(300);
	}

	// ---- J31 album ----

	static void AlbumScene()
	{
		AlbumSceneManager album = Root<AlbumSceneManager>(eScene.Scene_Album);
		AlbumChapterSelectController chapters = (AlbumChapterSelectController)typeof(AlbumSceneManager).GetField("m_ChapterSelectPage", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(album);
		chapters.chapterUnit = Prefab(chapters.chapterUnit);
		chapters.chapterUnit.UIColor = new Color[2];
		AlbumStoryController stories = (AlbumStoryController)typeof(AlbumSceneManager).GetField("m_StorySelectPage", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(album);
		stories.storyBtnUnit = Prefab(stories.storyBtnUnit);
		stories.storyBtnUnit.btnColor = new Color[2];
		stories.fullIllustObj.showIllustTweenAni = stories.fullIllustObj.gameObject.AddComponent<TweenAlpha>();
		stories.fullIllustObj.gameObject.SetActive(false);
		foreach (AlbumPuzzleController puzzle in stories.puzzleCtrl)
			for (int i = 0; i < puzzle.puzzleUnit.Length; i++)
			{
				puzzle.puzzleUnit[i]._puzzleCharacterType = (eCharacterType)(i % 6);
				puzzle.puzzleUnit[i].diableTweener = puzzle.puzzleUnit[i].gameObject.AddComponent<TweenAlpha>();
			}
		OtherAlbumController other = Boot.Part<OtherAlbumController>(album.transform, "OtherAlbum");
		other.albumUnitArr[1].thisAlbumType = eAlbumType.Album_Twenty;
		album.gameObject.SetActive(true);
	}

	AlbumSceneManager OpenAlbum(bool twenty = false)
	{
		MemoryAlbumSelectPop select = Boot.Part<MemoryAlbumSelectPop>(null, "MemoryAlbumSelectPop");
		Game.popupManager.OpenPopupForce(select);
		select = UnityEngine.Object.FindObjectOfType<MemoryAlbumSelectPop>();
		if (twenty) select.OnTwentyBtn(); else select.OnNineteenBtn();
		PlayerLoop.RunUntilIdle(300);
		return AlbumSceneManager.Instance;
	}

	static AlbumChapterUnit[] Chapters(AlbumSceneManager album)
	{
		return album.GetComponentInChildren<AlbumChapterSelectController>(true).unitRoot.GetComponentsInChildren<AlbumChapterUnit>();
	}

	static AlbumStoryUnits[] Stories(AlbumSceneManager album)
	{
		return album.GetComponentInChildren<AlbumStoryController>(true).btnRoot.GetComponentsInChildren<AlbumStoryUnits>();
	}

	[Fact]
	public void AlbumStoryIsBoughtWithAKeyAndStartsTheStory()
	{
		AlbumSceneManager album = OpenAlbum();
		AlbumChapterUnit[] chapters = Chapters(album);
		Assert.Equal(2, chapters.Length);
		Assert.False(chapters[0].lockObj.activeSelf);
		Assert.True(chapters[1].lockObj.activeSelf);

		Game.goodsManager.SetGoodsValue(eGoodsType.AlbumKey, "2");
		chapters[0].OnGoStoryPage();
		AlbumStoryUnits[] stories = Stories(album);
		Assert.Equal(6, stories.Length);
		stories[1].OnGoStoryBtn();
		Assert.Contains("BUY_ALBUM_STORY_ALERT", Alert().mentLabel.text);
		Alert().OnOK();
		PlayerLoop.Advance(2f);
		PlayerLoop.RunUntilIdle(300);

		Assert.Equal("true", Game.dataManager.GetData("ISBuyAlbumStory_Album_Nineteen_1_boy_2", "false"));
		Assert.Equal("1", Game.goodsManager.canOpenKeyValue);
		StoryResourceData story = Game.dataManager.storyData.storyResourceData;
		Assert.Equal("Datas/AlbumEpisode/Album_Nineteen_1_boy_2", story.loadFilePath);
		Assert.Equal(eScriptType.Album_Nineteen, story.scriptType);
		Assert.Equal("boy_2", story.storyInfo.StoryKey);
		Assert.Equal(eScene.Scene_Story, Game.sceneManager.curScene.curSceneType);
		Assert.Empty(Debug.Exceptions);
	}

	[Fact]
	public void AlbumGatesKeysDecoAndFullIllustAndSwitchesAlbum()
	{
		AlbumSceneManager album = OpenAlbum();
		AlbumChapterUnit[] chapters = Chapters(album);
		chapters[1].OnGoStoryPage();
		Assert.Contains("DECO_ALERT_POP", Alert().mentLabel.text);

		chapters[0].OnGoStoryPage();
		AlbumStoryUnits[] stories = Stories(album);
		stories[2].OnGoStoryBtn();
		Assert.Contains("KEY_ALERT", Alert().mentLabel.text);
		AlbumStoryController page = album.GetComponentInChildren<AlbumStoryController>(true);
		page.OnShowFullIllust();
		Assert.False(page.fullIllustObj.gameObject.activeSelf);

		for (int boy = 1; boy < 6; boy++)
			Game.dataManager.SaveCurData("ISBuyAlbumStory_Album_Nineteen_1_" + (eCharacterType)boy, "true");
		chapters[0].OnGoStoryPage();
		page.OnShowFullIllust();
		Assert.True(page.fullIllustObj.gameObject.activeSelf);

		album.GetComponentInChildren<OtherAlbumController>().OnGoOtherAlbumBtn(album.GetComponentInChildren<OtherAlbumController>().albumUnitArr[1]);
		PlayerLoop.RunUntilIdle(300);
		Assert.Equal(eAlbumType.Album_Twenty, Game.dataManager.UIdata.curAlbumType);
		Assert.Single(Chapters(AlbumSceneManager.Instance));

		Chapters(AlbumSceneManager.Instance)[0].OnGoStoryPage();
		Alert().OnOK();
		PlayerLoop.RunUntilIdle(300);
		Assert.Equal(eScene.Scene_Gotya, Game.sceneManager.curScene.curSceneType);
		Assert.Empty(Debug.Exceptions);
	}

	[Fact]
	public void AlbumInducePopShowsTheBoyAndHisLine()
	{
		Game.dataManager.UIdata.albumInduceIndex = 1;
		Game.popupManager.OpenPopupForce(Boot.Part<AlbumInducePop>(null, "AlbumInducePop"));
		AlbumInducePop pop = UnityEngine.Object.FindObjectOfType<AlbumInducePop>();
		Assert.Equal("ALBUM_INDUCE_1", pop.induceInfoLabel.text);
		Assert.Equal(eCharacterType.boy_2, pop.boyRoot.GetComponentInChildren<BoyObjectUnit>().thisCharacterType);
		Assert.Equal(-1, Game.dataManager.UIdata.albumInduceIndex);
		Assert.Empty(Debug.Exceptions);
	}

	// ---- J34 dates ----

	static SelectDateSceneManager DateScene()
	{
		SelectDateSceneManager date = Root<SelectDateSceneManager>(eScene.Scene_SelectDate);
		DateStoryInfoController info = date.storyInfoCtrl;
		info.boyBtnUnit = Prefab(info.boyBtnUnit);
		DateTipBoxController tip = info.GetComponentInChildren<DateTipBoxController>(true);
		tip.illustFileNameHeaderArr = new[] { "date_n1_{0}", "date_n2_{0}", "date_s1_{0}", "date_s2_{0}" };
		tip.showBtnTypeList.AddRange(new[] { eDateType.NormalDate_1, eDateType.NormalDate_2, eDateType.SpecialDate_1, eDateType.SpecialDate_2 });
		DatePreviewController preview = tip.GetComponentInChildren<DatePreviewController>(true);
		preview.dateScriptUnit = Prefab(preview.dateScriptUnit);
		preview.gameObject.SetActive(false);
		DateCoupleLookUnit look = info.coupleLookCtrl.coupleLookUnit = Prefab(info.coupleLookCtrl.coupleLookUnit);
		look.frameSpriteName = look.priceTagSpriteName = new[] { "off", "on", "worn" };
		Boot.Part<DateSelectController>(date.transform, "DateSelect");
		Boot.Part<DateShowCharacterController>(date.transform, "DateCharacter").changeTweener = date.gameObject.AddComponent<TweenAlpha>();
		foreach (GirlObjectUnit girl in date.GetComponentsInChildren<GirlObjectUnit>(true))
			girl.girlPartArr = Enumerable.Range(0, 13).Select(i => Boot.Part<UI2DSprite>(girl.transform, "Part" + i)).ToArray();
		// The scene manager's SceneEnable runs after the scene's parts are enabled.
		date.enabled = false;
		date.gameObject.SetActive(true);
		date.enabled = true;
		return date;
	}

	DateTipBoxController OpenDates(eCharacterType boy, eDateType type)
	{
		SceneManager.RegisterScene(eScene.Scene_SelectDate.ToString(), () => DateScene());
		Go(eScene.Scene_SelectDate);
		SelectDateSceneManager date = (SelectDateSceneManager)Game.sceneManager.curScene;
		date.storyInfoCtrl.OnSelectBoyBtn(boy);
		date.GetComponentInChildren<DateSelectController>().OnSelectDateBtn(type);
		return date.GetComponentInChildren<DateTipBoxController>();
	}

	[Fact]
	public void DateWithTheChosenBoyStartsItsStory()
	{
		DateTipBoxController tip = OpenDates(eCharacterType.boy_2, eDateType.NormalDate_2);
		Assert.Equal(eCharacterType.boy_2, Game.dataManager.characterData.selectDateBoy);
		Assert.Equal("NormalDate 2 with boy 2", tip.dateTitle.text);

		tip.OnGoDateBtn();
		PlayerLoop.RunUntilIdle(300);
		StoryResourceData story = Game.dataManager.storyData.storyResourceData;
		Assert.Equal("Datas/DateData/DateStory/NormalDate_2_boy_2", story.loadFilePath);
		Assert.Equal(eScriptType.NormalDate_2, story.scriptType);
		Assert.Equal(eScene.Scene_Story, Game.sceneManager.curScene.curSceneType);
		Assert.Empty(Debug.Exceptions);
	}

	[Fact]
	public void CoupleLookDateNeedsTheLookBoughtAndWornAndPreviewPlaysAfterAnAd()
	{
		DateTipBoxController tip = OpenDates(eCharacterType.boy_1, eDateType.SpecialDate_1);
		tip.OnShowPreviewBtn();
		PlayerLoop.RunUntilIdle(300);
		DatePreviewController preview = tip.GetComponentInChildren<DatePreviewController>(true);
		Assert.True(preview.gameObject.activeSelf);
		Assert.Equal(2, preview.ScriptRoot.transform.childCount);

		tip.OnGoDateBtn();
		Assert.Contains("BUY_COUPLE_LOOK_ALERT", Alert().mentLabel.text);

		Game.goodsManager.SetGoodsValue(eGoodsType.Gold, "150");
		DateCoupleLookUnit look = tip.transform.root.GetComponentInChildren<DateCoupleLookController>().coupleLookUnitRoot.GetComponentsInChildren<DateCoupleLookUnit>()[0];
		look.OnSelectUnit();
		UnityEngine.Object.FindObjectOfType<BuyItemConfirmPop>().OnOk();
		Assert.Equal("50", Game.goodsManager.canBuyValue);
		Assert.Equal("true", Game.dataManager.GetData("HaveBoyLook_boy_1_CoupleLook_0", "false"));
		Assert.Equal(eGirlCoupleLookType.boy_1_0, Game.dataManager.characterData.GetSavedGirlCoupleLookType());

		look.OnSelectUnit();
		tip.OnGoDateBtn();
		Assert.Contains("WEAR_COUPLE_LOOK_ALERT", Alert().mentLabel.text);

		look.OnSelectUnit();
		tip.OnGoDateBtn();
		PlayerLoop.RunUntilIdle(300);
		Assert.Equal("Datas/DateData/DateStory/SpecialDate_1_boy_1", Game.dataManager.storyData.storyResourceData.loadFilePath);
		Assert.Equal(eScene.Scene_Story, Game.sceneManager.curScene.curSceneType);
		Assert.Empty(Debug.Exceptions);
	}

	// ---- J35 his room ----

	static void HisRoomScene()
	{
		HisRoomSceneManager room = Root<HisRoomSceneManager>(eScene.Scene_HisRoom);
		room.curScenePopArr[0] = ChoiceHisRoom();
		room.itemUnit = Prefab(room.itemUnit);
		room.itemUnit.spinoffAccIndexArr = new[] { 0 };
		room.itemUnit.canWearAccType = new[] { eBoyLookType.DefaultLook, eBoyLookType.SpinOffLook };
		SpinOffStoryManager stories = room.storyMng;
		stories.tipMent.showTweener = stories.tipMent.gameObject.AddComponent<TweenAlpha>();
		stories.spinOffStoryUnit = new SpinOffStoryUnit[2];
		for (int i = 0; i < 2; i++)
		{
			SpinOffStoryUnit unit = stories.spinOffStoryUnit[i] = Boot.Part<SpinOffStoryUnit>(stories.transform, "Story" + i);
			Boot.Set(unit, "m_StoryIndex", i);
			unit.tipMent = stories.tipMent;
		}
		room.gameObject.SetActive(true);
	}

	static ChoiceHisRoomPop ChoiceHisRoom()
	{
		return Boot.Part<ChoiceHisRoomPop>(null, "ChoiceHisRoomPop");
	}

	ChoiceHisRoomPop EnterRoom(eCharacterType boy)
	{
		SceneManager.RegisterScene(eScene.Scene_HisRoom.ToString(), HisRoomScene);
		Game.popupManager.OpenPopupForce(ChoiceHisRoom());
		ChoiceHisRoomPop pop = UnityEngine.Object.FindObjectOfType<ChoiceHisRoomPop>();
		pop.unitRoot.GetComponentInChildren<ChoiceHisRoomUnit>().OnSelectUnit(boy);
		pop.OnEnterHisRoom();
		PlayerLoop.RunUntilIdle(300);
		return pop;
	}

	[Fact]
	public void HisRoomSellsHisSpinOffLookAndPlaysItsStory()
	{
		EnterRoom(eCharacterType.boy_3);
		HisRoomSceneManager room = HisRoomSceneManager.Instance;
		Assert.Equal(eCharacterType.boy_3, Game.dataManager.characterData.hisRoomCharacter);
		Assert.Equal(eScene.Scene_HisRoom, Game.sceneManager.curScene.curSceneType);
		Assert.Contains(room.boyMentMng.mentLabel.text, new[] { "Welcome to my room.", "Make yourself at home." });
		SpinOffItemUnit[] items = room.spinOffUnitRoot.GetComponentsInChildren<SpinOffItemUnit>();
		Assert.Equal(2, items.Length);

		Game.goodsManager.SetGoodsValue(eGoodsType.Gold, "500");
		items[1].OnSelectItem();
		UnityEngine.Object.FindObjectOfType<BuyItemConfirmPop>().OnOk();
		Assert.Equal("200", Game.goodsManager.canBuyValue);
		Assert.Equal("true", Game.dataManager.GetData("HaveBoyLook_boy_3_SpinOffLook_1", "false"));
		Assert.Equal(eBoyLookType.SpinOffLook, Game.dataManager.characterData.GetSavedBoyLookType(eCharacterType.boy_3));

		Game.dataManager.characterData.SaveSpinOffOpenStory(eCharacterType.boy_3, 1);
		room.storyMng.spinOffStoryUnit[1].OnStoryBtn();
		PlayerLoop.RunUntilIdle(300);
		StoryResourceData story = Game.dataManager.storyData.storyResourceData;
		Assert.Equal("Datas/SpinOffStory/SpinOffStory_boy_3_1", story.loadFilePath);
		Assert.Equal("boy_3_1", story.storyInfo.StoryKey);
		Assert.Equal(eScene.Scene_Story, Game.sceneManager.curScene.curSceneType);
		Assert.Empty(Debug.Exceptions);
	}

	[Fact]
	public void SpinOffStoryNeedsItOpenAndTheLookAndTheSameRoomOnlyCloses()
	{
		EnterRoom(eCharacterType.boy_2);
		HisRoomSceneManager room = HisRoomSceneManager.Instance;
		SpinOffStoryUnit story = room.storyMng.spinOffStoryUnit[1];
		story.OnStoryBtn();
		Assert.Equal("HIS_ROOM_TIP_3", room.storyMng.tipMent.tipMentLabel.text);
		Game.dataManager.characterData.SaveSpinOffOpenStory(eCharacterType.boy_2, 1);
		room.storyMng.tipMent.tipMentLabel.text = "";
		story.OnStoryBtn();
		Assert.Equal("HIS_ROOM_TIP_2", room.storyMng.tipMent.tipMentLabel.text);

		EnterRoom(eCharacterType.boy_2);
		Assert.Same(room, Game.sceneManager.curScene);
		Assert.Empty(Debug.Exceptions);
	}

	// ---- J32 mini-stories ----

	static void MiniStoryScene()
	{
		MiniStorySceneManager mini = Root<MiniStorySceneManager>(eScene.Scene_MiniStory);
		foreach (MiniStoryPageController wired in mini.pageGroupArr)
			wired.gameObject.SetActive(false);
		MiniStoryPageController list = Boot.Part<MiniStoryPageController>(mini.transform, "StoryListPage");
		list.pageType = MiniStorySceneManager.ePageType.WaitRoom;
		StoryUnitController units = Boot.Part<StoryUnitController>(list.transform, "StoryUnits");
		units.storyUnit = Prefab(units.storyUnit);
		mini.miniStoryPageCtrl.pageType = MiniStorySceneManager.ePageType.MiniStory;
		mini.pageGroupArr = new[] { list, mini.miniStoryPageCtrl };
		for (int i = 0; i < mini.miniStoryPageCtrl.characterUnit.Length; i++)
			mini.miniStoryPageCtrl.characterUnit[i].curTransIndex = i;
		foreach (MiniStoryScriptUnit unit in mini.GetComponentsInChildren<MiniStoryScriptUnit>(true))
			unit.speechTweenAni = unit.gameObject.AddComponent<TweenAlpha>();
		mini.miniStoryPageCtrl.camCtrl.cameraTweener = mini.miniStoryPageCtrl.camCtrl.gameObject.AddComponent<TweenPosition>();
		mini.gameObject.SetActive(true);
	}

	MiniStoryBtnUnit[] OpenMiniStories(int attendDays)
	{
		Game.dataManager.SaveCurData(UIData.SPECIAL_ATTEND_DAY_CHECK, attendDays.ToString());
		SceneManager.RegisterScene(eScene.Scene_MiniStory.ToString(), MiniStoryScene);
		Go(eScene.Scene_MiniStory);
		return MiniStorySceneManager.Instance.GetComponentInChildren<StoryUnitController>().unitRoot.GetComponentsInChildren<MiniStoryBtnUnit>();
	}

	[Fact]
	public void OpenMiniStoryIsReadPageByPage()
	{
		MiniStoryBtnUnit[] buttons = OpenMiniStories(1);
		Assert.Equal(6, buttons.Length);
		buttons[1].OnSelectStoryBtn(2);
		MiniStoryPageController page = MiniStorySceneManager.Instance.miniStoryPageCtrl;
		Assert.True(page.gameObject.activeSelf);
		Assert.Equal("true", Game.dataManager.GetData("IsOpenMiniStory_boy_2", "false"));
		Assert.Equal("A rainy walk", page.narrationUnit.titleLabel.text);
		Assert.True(page.characterUnit[0].speechBubbleObject.activeSelf);
		Assert.StartsWith("Hey, ", page.characterUnit[0].speechBubbleLabel.text);

		page.OnNextBtn();
		Assert.Equal("We walked home together.", page.narrationUnit.scriptLabel.text);
		Assert.False(page.characterUnit[0].enableRoot.activeSelf);
		Assert.Empty(Debug.Exceptions);
	}

	[Fact]
	public void MiniStoryPastTheAttendanceCountStaysLocked()
	{
		MiniStoryBtnUnit[] buttons = OpenMiniStories(1);
		buttons[2].OnSelectStoryBtn(3);
		Assert.False(MiniStorySceneManager.Instance.miniStoryPageCtrl.gameObject.activeSelf);
		Assert.Equal("false", Game.dataManager.GetData("IsOpenMiniStory_boy_3", "false"));
		Assert.Empty(Debug.Exceptions);
	}

	// ---- J33 record gallery ----

	static void RecordScene()
	{
		RecordSceneManager record = Root<RecordSceneManager>(eScene.Scene_Record);
		RecordShowIllustObj show = Boot.Part<RecordShowIllustObj>(record.transform, "ShowIllust");
		foreach (RecordDateBoyAlbumUnit unit in record.dateMng.albumMng.albumUnit)
		{
			unit.showIllustObj = show;
			unit.illustFileName = new[] { "illust_lock", "illust_open" };
			unit.fullIllustFileNameHeader = "happy_{0}";
		}
		record.dateMng.albumMng.albumUnit[0].illustType = eScriptType.HappyEnding;
		RecordSelectBoyManager boys = Boot.Part<RecordSelectBoyManager>(record.transform, "SelectBoy");
		boys.boyBtnUnit = Prefab(boys.boyBtnUnit);
		boys.selectBoyMng.sdTweener = boys.selectBoyMng.gameObject.AddComponent<TweenAlpha>();
		RecordMinicutController minicuts = Boot.Part<RecordMinicutController>(record.transform, "Minicuts");
		minicuts.minicutUnit = Prefab(minicuts.minicutUnit);
		minicuts.minicutUnit.showIllustObj = show;
		record.gameObject.SetActive(true);
	}

	RecordSceneManager OpenRecord()
	{
		SceneManager.RegisterScene(eScene.Scene_Record.ToString(), RecordScene);
		Go(eScene.Scene_Record);
		return (RecordSceneManager)Game.sceneManager.curScene;
	}

	[Fact]
	public void RecordShowsOpenedIllustsAndMinicutsAndReplaysAHappyEnding()
	{
		Game.dataManager.storyData.SaveOpenIllust(eScriptType.HappyEnding, "boy_2");
		Game.dataManager.storyData.AddRecordMinicutIndex("2");
		RecordSceneManager record = OpenRecord();
		RecordSelectBoyManager boys = record.GetComponentInChildren<RecordSelectBoyManager>();
		Assert.Equal(6, boys.unitRoot.transform.childCount);
		boys.OnSelectBoy(eCharacterType.boy_2);
		Assert.Equal(Game.dataManager.characterData.GetBoyName(eCharacterType.boy_2), record.dateMng.dateAlbumCtrl.boyNameLabel.text);

		RecordDateBoyAlbumUnit illust = record.dateMng.albumMng.albumUnit[0];
		Assert.True(illust.illustArr[1].gameObject.activeSelf);
		illust.OnSelectIllust();
		Assert.True(illust.showIllustObj.illustRoot.activeSelf);

		RecordEpiMinicutUnit[] minicuts = record.GetComponentInChildren<RecordMinicutController>().minicutRoot.GetComponentsInChildren<RecordEpiMinicutUnit>();
		Assert.Equal(new[] { false, true, false }, minicuts.Select(m => m.minicutSprite.gameObject.activeSelf).ToArray());
		minicuts[1].OnMinicutBtn();
		Assert.True(minicuts[1].showIllustObj.illustRoot.activeSelf);

		record.dateMng.OnShowHappyEndingBtn();
		PlayerLoop.RunUntilIdle(300);
		StoryResourceData story = Game.dataManager.storyData.storyResourceData;
		Assert.Equal("Datas/ConnectingStoryData/EndingData/HappyEnding_boy_2", story.loadFilePath);
		Assert.Equal(eScriptType.HappyEnding, story.scriptType);
		Assert.True(Game.dataManager.storyData.isShowEndingStoryForce);
		Assert.Equal(eScene.Scene_Story, Game.sceneManager.curScene.curSceneType);
		Assert.Empty(Debug.Exceptions);
	}

	[Fact]
	public void NormalEndingReplayWaitsForACompletedEndingAndLockedIllustStaysShut()
	{
		RecordSceneManager record = OpenRecord();
		RecordDateBoyAlbumUnit illust = record.dateMng.albumMng.albumUnit[0];
		illust.showIllustObj.illustRoot.SetActive(false);
		illust.OnSelectIllust();
		Assert.False(illust.showIllustObj.illustRoot.activeSelf);
		record.OnShowNormalEnding();
		Assert.Contains("NORMAL_ENDING_ALERT", Alert().mentLabel.text);
		record.ShowPrologue();
		PlayerLoop.RunUntilIdle(300);
		Assert.Equal(eScene.Scene_Prologue, Game.sceneManager.curScene.curSceneType);

		Game.dataManager.SaveCurData(StoryData.IS_COMPLETE_ENDING, "true");
		OpenRecord().OnShowNormalEnding();
		PlayerLoop.RunUntilIdle(300);
		Assert.Equal(eScriptType.NormalEnding, Game.dataManager.storyData.storyResourceData.scriptType);
		Assert.Equal(eScene.Scene_Story, Game.sceneManager.curScene.curSceneType);
		Assert.Empty(Debug.Exceptions);
	}
}
