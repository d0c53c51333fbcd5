/*
 * Tests that drive the album, date, his-room, mini-story and record scenes through the same UI
 * handlers a tap would call, then pump the player loop (Frame, Frames, Advance, RunUntilIdle) so
 * that scene loads and queued work finish before the test checks saved data keys, goods values and
 * the current scene. The helpers open each scene along the user's path and return its manager or
 * controls. ReadStory then walks the opened story to its last line and its end, which moves back
 * to the scene that opened it. Each test ends by asserting that Debug.Exceptions is empty, so an
 * exception logged anywhere in the flow fails the test.
 */
using System;
using System.Linq;
using CommonDefine;
using UnityEngine;
using Xunit;

/// The album, mini-story, record, date and his-room scenes as host lays them out, reached as a user reaches them;
/// the stories they open are read through the story scene.
public class AlbumDateTests : GameTest
{
	/// <summary>
	/// Takes the last CommonPop that FindObjectsOfType returns as the alert just raised. With no
	/// CommonPop open, the array is empty and the index throws.
	/// </summary>
	CommonPop Alert()
	{
		CommonPop[] open = UnityEngine.Object.FindObjectsOfType<CommonPop>();
		return open[open.Length - 1];
	}

	/// Reads the opened story through the story scene: the cover closed, the last line (`last`) shown, then its end.
	void ReadStory(string last)
	{
		StorySceneManager story = StorySceneManager.Instance;
		// Closing the cover and pressing next once must show the last line given. The two frames
		// after each step let per-frame work run before the label is read.
		story.coverMng.OnClose();
		PlayerLoop.Frames(2);
		story.OnNextEpisodePageBtn();
		PlayerLoop.Frames(2);
		// m_ScriptLabel is reached through Boot.Field by that name, not through a public member.
		Assert.Equal(last, Boot.Field<UILabel>(story.scriptMng, "m_ScriptLabel").text);
		// The second press ends the story. RunUntilIdle lets the scene change back complete before
		// the caller checks curScene.
		story.OnNextEpisodePageBtn();
		PlayerLoop.RunUntilIdle(300);
	}

	// ---- album ----

	AlbumSceneManager OpenAlbum(bool twenty = false)
	{
		// twenty picks the Twenty album, otherwise Nineteen, so the default matches the
		// Album_Nineteen keys and paths asserted below.
		WaitRoomTap(WaitPlaceManager.eWaitPlaceType.MyRoom, "AlbumBtn");
		MemoryAlbumSelectPop select = UnityEngine.Object.FindObjectOfType<MemoryAlbumSelectPop>();
		if (twenty) select.OnTwentyBtn(); else select.OnNineteenBtn();
		PlayerLoop.RunUntilIdle(300);
		return AlbumSceneManager.Instance;
	}

	static AlbumChapterUnit[] Chapters(AlbumSceneManager album)
	{
		// The controller is found even when inactive (true), but GetComponentsInChildren without
		// an argument skips inactive units, so counts cover only active chapter units.
		return album.GetComponentInChildren<AlbumChapterSelectController>(true).unitRoot.GetComponentsInChildren<AlbumChapterUnit>();
	}

	static AlbumStoryUnits[] Stories(AlbumSceneManager album)
	{
		// As with Chapters, only active story units are returned.
		return album.GetComponentInChildren<AlbumStoryController>(true).btnRoot.GetComponentsInChildren<AlbumStoryUnits>();
	}

	[Fact]
	public void AlbumStoryIsBoughtWithAKeyAndStartsTheStory()
	{
		AlbumSceneManager album = OpenAlbum();
		AlbumChapterUnit[] chapters = Chapters(album);
		Assert.Equal(2, chapters.Length);
		Assert.False(chapters[0].lockObj.activeSelf);
		Assert.False(chapters[1].lockObj.activeSelf);	// my room's vintage furniture scores past its 10%

		// Two keys are given so the purchase can be traced: 2 minus the 1 key spent leaves "1", as
		// asserted below.
		Game.goodsManager.SetGoodsValue(eGoodsType.AlbumKey, "2");
		chapters[0].OnGoStoryPage();
		AlbumStoryUnits[] stories = Stories(album);
		Assert.Equal(6, stories.Length);
		// Chapter 0, story index 1 maps to boy_2: the bought flag and the file path both end in
		// Album_Nineteen_1_boy_2.
		stories[1].OnGoStoryBtn();
		Assert.Contains("Use 1 album key to open Jiwoo's story?", Alert().mentLabel.text);
		Alert().OnOK();
		// The 2-second advance comes before RunUntilIdle, so whatever is timed after the OK has
		// run before the scene is checked.
		PlayerLoop.Advance(2f);
		PlayerLoop.RunUntilIdle(300);

		Assert.Equal("true", Game.dataManager.GetData("ISBuyAlbumStory_Album_Nineteen_1_boy_2", "false"));
		Assert.Equal("1", Game.goodsManager.canOpenKeyValue);
		StoryResourceData story = Game.dataManager.storyData.storyResourceData;
		Assert.Equal("Datas/AlbumEpisode/Album_Nineteen_1_boy_2", story.loadFilePath);
		Assert.Equal(eScriptType.Album_Nineteen, story.scriptType);
		Assert.Equal("boy_2", story.storyInfo.StoryKey);
		Assert.Equal(eScene.Scene_Story, Game.sceneManager.curScene.curSceneType);
		// After the last line, the story returns to the album scene rather than the wait room.
		ReadStory("I remember every moment.");
		Assert.Equal(eScene.Scene_Album, Game.sceneManager.curScene.curSceneType);
		Assert.Empty(Debug.Exceptions);
	}

	[Fact]
	public void AlbumGatesKeysDecoAndFullIllustAndSwitchesAlbum()
	{
		AlbumSceneManager album = OpenAlbum();
		AlbumChapterUnit[] chapters = Chapters(album);
		chapters[0].OnGoStoryPage();
		AlbumStoryUnits[] stories = Stories(album);
		// No album keys are set in this test, so the locked story raises the KEY_ALERT prompt
		// instead of the buy prompt.
		stories[2].OnGoStoryBtn();
		Assert.Contains(Localization.Get("KEY_ALERT"), Alert().mentLabel.text);
		AlbumStoryController page = album.GetComponentInChildren<AlbumStoryController>(true);
		// While the story is locked, asking for the full illustration leaves it hidden.
		page.OnShowFullIllust();
		Assert.False(page.fullIllustObj.gameObject.activeSelf);

		Assert.True(stories[2].lockObject.activeSelf);
		// Marks the chapter's story bought for character values 1 to 5. The page is then reopened
		// and given a frame so the units re-read that data.
		for (int boy = 1; boy < 6; boy++)
			Game.dataManager.SaveCurData("ISBuyAlbumStory_Album_Nineteen_1_" + (eCharacterType)boy, "true");
		chapters[0].OnGoStoryPage();
		PlayerLoop.Frame();
		Assert.False(Stories(album)[2].lockObject.activeSelf);	// a bought story shows no lock
		page.OnShowFullIllust();
		Assert.True(page.fullIllustObj.gameObject.activeSelf);
		// Sharing it pays once signed in to Twitter (the first try signs in), then its button goes.
		int gold = int.Parse(Game.goodsManager.canBuyValue);
		// The two share calls are both needed for the single +20 gold payment checked below.
		page.fullIllustObj.OnShareTwitter();
		PlayerLoop.RunUntilIdle(300);
		page.fullIllustObj.OnShareTwitter();
		PlayerLoop.RunUntilIdle(300);
		Assert.Equal(gold + 20, int.Parse(Game.goodsManager.canBuyValue));
		Assert.Equal("true", Game.dataManager.GetData("AlbumTW_0_1", ""));
		Assert.False(page.fullIllustObj.twitterBtn.activeSelf);

		// albumUnitArr[1] switches the album type to Twenty. That album has a single chapter, and
		// AlbumSceneManager.Instance is read again after the switch.
		album.GetComponentInChildren<OtherAlbumController>().OnGoOtherAlbumBtn(album.GetComponentInChildren<OtherAlbumController>().albumUnitArr[1]);
		PlayerLoop.RunUntilIdle(300);
		Assert.Equal(eAlbumType.Album_Twenty, Game.dataManager.UIdata.curAlbumType);
		Assert.Single(Chapters(AlbumSceneManager.Instance));

		Chapters(AlbumSceneManager.Instance)[0].OnGoStoryPage();
		// The Twenty chapter raises DECO_ALERT_POP, and confirming it sends the player to the
		// Gotya scene.
		Assert.Contains(Localization.Get("DECO_ALERT_POP"), Alert().mentLabel.text);
		Alert().OnOK();
		PlayerLoop.RunUntilIdle(300);
		Assert.Equal(eScene.Scene_Gotya, Game.sceneManager.curScene.curSceneType);
		Assert.Empty(Debug.Exceptions);
	}

	[Fact]
	public void AlbumInducePopShowsTheBoyAndHisLine()
	{
		Game.dataManager.UIdata.albumInduceIndex = 1;	// as a story's end leaves it
		Game.dataManager.SaveLocalData("MyRoomFirst", "true");
		WaitRoom();
		WaitRoomSceneManager.Instance.waitRoomManager.OnChangeTapBtn(WaitPlaceManager.eWaitPlaceType.MyRoom);
		PlayerLoop.RunUntilIdle(300);
		AlbumInducePop pop = UnityEngine.Object.FindObjectOfType<AlbumInducePop>();
		// With albumInduceIndex 1, the pop shows ALBUM_INDUCE_1 and a boy_2 unit. After showing,
		// the index reads -1.
		Assert.Equal(Localization.Get("ALBUM_INDUCE_1"), pop.induceInfoLabel.text);
		Assert.Equal(eCharacterType.boy_2, pop.boyRoot.GetComponentInChildren<BoyObjectUnit>().thisCharacterType);
		Assert.Equal(-1, Game.dataManager.UIdata.albumInduceIndex);
		Assert.Empty(Debug.Exceptions);
	}

	// ---- dates ----

	DateTipBoxController OpenDates(eCharacterType boy, eDateType type)
	{
		// The scene is opened directly with Go, then the boy is chosen before the date type, and
		// the tip box comes from that scene's children.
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
		// The title combines the date type and the boy, and the story path below does the same:
		// NormalDate_2 with boy_2 gives DateStory/NormalDate_2_boy_2.
		Assert.Equal("NormalDate 2 with boy 2", tip.dateTitle.text);

		tip.OnGoDateBtn();
		PlayerLoop.RunUntilIdle(300);
		StoryResourceData story = Game.dataManager.storyData.storyResourceData;
		Assert.Equal("Datas/DateData/DateStory/NormalDate_2_boy_2", story.loadFilePath);
		Assert.Equal(eScriptType.NormalDate_2, story.scriptType);
		Assert.Equal(eScene.Scene_Story, Game.sceneManager.curScene.curSceneType);
		ReadStory("I'd like that.");
		// The date story ends on a StoryDateObject whose button leads back to the select-date
		// scene.
		UnityEngine.Object.FindObjectOfType<StoryDateObject>().OnGoDatePage();
		PlayerLoop.RunUntilIdle(300);
		Assert.Equal(eScene.Scene_SelectDate, Game.sceneManager.curScene.curSceneType);
		Assert.Empty(Debug.Exceptions);
	}

	[Fact]
	public void CoupleLookDateNeedsTheLookBoughtAndWornAndPreviewPlaysAfterAnAd()
	{
		DateTipBoxController tip = OpenDates(eCharacterType.boy_1, eDateType.SpecialDate_1);
		tip.OnShowPreviewBtn();
		// The preview only appears after this run of the loop, and it then holds two script
		// children.
		PlayerLoop.RunUntilIdle(300);
		DatePreviewController preview = tip.GetComponentInChildren<DatePreviewController>(true);
		Assert.True(preview.gameObject.activeSelf);
		Assert.Equal(2, preview.ScriptRoot.transform.childCount);

		tip.OnGoDateBtn();
		// The look is not owned yet, so the date is refused with the buy prompt.
		Assert.Contains("Buy Couple look 1 first to go on this date.", Alert().mentLabel.text);

		// The gold is set to 150 and the look costs 100, which leaves the "50" asserted below.
		// Buying also saves boy_1_0 as the girl's couple look.
		Game.goodsManager.SetGoodsValue(eGoodsType.Gold, "150");
		DateCoupleLookUnit look = tip.transform.root.GetComponentInChildren<DateCoupleLookController>().coupleLookUnitRoot.GetComponentsInChildren<DateCoupleLookUnit>()[0];
		look.OnSelectUnit();
		UnityEngine.Object.FindObjectOfType<BuyItemConfirmPop>().OnOk();
		Assert.Equal("50", Game.goodsManager.canBuyValue);
		Assert.Equal("true", Game.dataManager.GetData("HaveBoyLook_boy_1_CoupleLook_0", "false"));
		Assert.Equal(eGirlCoupleLookType.boy_1_0, Game.dataManager.characterData.GetSavedGirlCoupleLookType());

		// In this flow, one more select after buying makes the date ask for the look to be worn,
		// and a third select lets it start, so each select switches the wearing state.
		look.OnSelectUnit();
		tip.OnGoDateBtn();
		Assert.Contains("Wear Couple look 1 to go on this date.", Alert().mentLabel.text);

		look.OnSelectUnit();
		tip.OnGoDateBtn();
		PlayerLoop.RunUntilIdle(300);
		Assert.Equal("Datas/DateData/DateStory/SpecialDate_1_boy_1", Game.dataManager.storyData.storyResourceData.loadFilePath);
		Assert.Equal(eScene.Scene_Story, Game.sceneManager.curScene.curSceneType);
		Assert.Empty(Debug.Exceptions);
	}

	// ---- his room ----

	ChoiceHisRoomPop EnterRoom(eCharacterType boy)
	{
		// When already in a his-room scene, the other-room button opens the choice pop again.
		// Otherwise the pop comes from the wait room's OutSide tab. Either way, the first unit
		// picks the boy and enters.
		if (Game.sceneManager.curScene is HisRoomSceneManager room)
			room.OnChangeOtherRoomBtn();
		else
			WaitRoomTap(WaitPlaceManager.eWaitPlaceType.OutSide, "HisRoomBtn");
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
		// Either greeting line is accepted.
		Assert.Contains(room.boyMentMng.mentLabel.text, new[] { "Welcome to my room.", "Make yourself at home." });
		SpinOffItemUnit[] items = room.spinOffUnitRoot.GetComponentsInChildren<SpinOffItemUnit>();
		Assert.Equal(2, items.Length);

		Game.goodsManager.canBuyValue = "500";	// the wait room's special attendance paid 300 on the way
		items[1].OnSelectItem();
		UnityEngine.Object.FindObjectOfType<BuyItemConfirmPop>().OnOk();
		// 500 minus 200 left means spin-off item 1 costs 300.
		Assert.Equal("200", Game.goodsManager.canBuyValue);
		Assert.Equal("true", Game.dataManager.GetData("HaveBoyLook_boy_3_SpinOffLook_1", "false"));
		Assert.Equal(eBoyLookType.SpinOffLook, Game.dataManager.characterData.GetSavedBoyLookType(eCharacterType.boy_3));

		// Story 1 is opened for boy_3 before its button is tapped, so it plays from
		// SpinOffStory_boy_3_1 with key boy_3_1.
		Game.dataManager.characterData.SaveSpinOffOpenStory(eCharacterType.boy_3, 1);
		room.storyMng.spinOffStoryUnit[1].OnStoryBtn();
		PlayerLoop.RunUntilIdle(300);
		StoryResourceData story = Game.dataManager.storyData.storyResourceData;
		Assert.Equal("Datas/SpinOffStory/SpinOffStory_boy_3_1", story.loadFilePath);
		Assert.Equal("boy_3_1", story.storyInfo.StoryKey);
		Assert.Equal(eScene.Scene_Story, Game.sceneManager.curScene.curSceneType);
		ReadStory("I'm glad you showed me.");
		// The spin-off story's end object returns to the his-room scene.
		UnityEngine.Object.FindObjectOfType<StorySpinOffObject>().OnGoSpinOffPage();
		PlayerLoop.RunUntilIdle(300);
		Assert.Equal(eScene.Scene_HisRoom, Game.sceneManager.curScene.curSceneType);
		Assert.Empty(Debug.Exceptions);
	}

	[Fact]
	public void SpinOffStoryNeedsItOpenAndTheLookAndTheSameRoomOnlyCloses()
	{
		EnterRoom(eCharacterType.boy_2);
		HisRoomSceneManager room = HisRoomSceneManager.Instance;
		SpinOffStoryUnit story = room.storyMng.spinOffStoryUnit[1];
		story.OnStoryBtn();
		// An unopened story gives tip 3. Once opened, but with the spin-off look not bought, it
		// gives tip 2.
		Assert.Equal(Localization.Get("HIS_ROOM_TIP_3"), room.storyMng.tipMent.tipMentLabel.text);
		Game.dataManager.characterData.SaveSpinOffOpenStory(eCharacterType.boy_2, 1);
		// The label is cleared so the next assert reads only the tip written by the second tap.
		room.storyMng.tipMent.tipMentLabel.text = "";
		story.OnStoryBtn();
		Assert.Equal(Localization.Get("HIS_ROOM_TIP_2"), room.storyMng.tipMent.tipMentLabel.text);

		// Entering the same boy's room again goes through OnChangeOtherRoomBtn and keeps the very
		// same scene object.
		EnterRoom(eCharacterType.boy_2);
		Assert.Same(room, Game.sceneManager.curScene);
		Assert.Empty(Debug.Exceptions);
	}

	// ---- mini-stories ----

	MiniStoryBtnUnit[] OpenMiniStories(int attendDays)
	{
		// The callback stores attendDays under SPECIAL_ATTEND_DAY_CHECK as part of the tap on the
		// mini-story button.
		WaitRoomTap(WaitPlaceManager.eWaitPlaceType.MyRoom, "MiniStoryBtn", () => Game.dataManager.SaveCurData(UIData.SPECIAL_ATTEND_DAY_CHECK, attendDays.ToString()));
		return MiniStorySceneManager.Instance.GetComponentInChildren<StoryUnitController>().unitRoot.GetComponentsInChildren<MiniStoryBtnUnit>();
	}

	[Fact]
	public void OpenMiniStoryIsReadPageByPage()
	{
		MiniStoryBtnUnit[] buttons = OpenMiniStories(1);
		Assert.Equal(6, buttons.Length);
		// With 1 attendance day, story 2 on buttons[1] opens, marks IsOpenMiniStory_boy_2 and
		// shows its first page.
		buttons[1].OnSelectStoryBtn(2);
		MiniStoryPageController page = MiniStorySceneManager.Instance.miniStoryPageCtrl;
		Assert.True(page.gameObject.activeSelf);
		Assert.Equal("true", Game.dataManager.GetData("IsOpenMiniStory_boy_2", "false"));
		Assert.Equal("A rainy walk", page.narrationUnit.titleLabel.text);
		Assert.True(page.characterUnit[0].speechBubbleObject.activeSelf);
		Assert.StartsWith("Hey, ", page.characterUnit[0].speechBubbleLabel.text);

		page.OnNextBtn();
		Assert.Equal("We walked home together.", page.narrationUnit.scriptLabel.text);
		// The next page is narration only, so the speaking character's root is hidden.
		Assert.False(page.characterUnit[0].enableRoot.activeSelf);
		Assert.Empty(Debug.Exceptions);
	}

	[Fact]
	public void MiniStoryPastTheAttendanceCountStaysLocked()
	{
		MiniStoryBtnUnit[] buttons = OpenMiniStories(1);
		// With the same 1 day, story 3 on buttons[2] neither opens the page nor sets its flag.
		buttons[2].OnSelectStoryBtn(3);
		Assert.False(MiniStorySceneManager.Instance.miniStoryPageCtrl.gameObject.activeSelf);
		Assert.Equal("false", Game.dataManager.GetData("IsOpenMiniStory_boy_3", "false"));
		Assert.Empty(Debug.Exceptions);
	}

	// ---- record gallery ----

	RecordSceneManager OpenRecord()
	{
		WaitRoomTap(WaitPlaceManager.eWaitPlaceType.MyRoom, "RecordBtn");
		return (RecordSceneManager)Game.sceneManager.curScene;
	}

	[Fact]
	public void RecordShowsOpenedIllustsAndMinicutsAndReplaysAHappyEnding()
	{
		// An opened boy_2 happy-ending illustration and minicut index "2" are saved before the
		// record scene opens, so it builds from them.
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
		// Minicut index "2" lights only the middle of the three units, minicuts[1].
		Assert.Equal(new[] { false, true, false }, minicuts.Select(m => m.minicutSprite.gameObject.activeSelf).ToArray());
		minicuts[1].OnMinicutBtn();
		Assert.True(minicuts[1].showIllustObj.illustRoot.activeSelf);

		record.dateMng.OnShowHappyEndingBtn();
		PlayerLoop.RunUntilIdle(300);
		StoryResourceData story = Game.dataManager.storyData.storyResourceData;
		Assert.Equal("Datas/ConnectingStoryData/EndingData/HappyEnding_boy_2", story.loadFilePath);
		Assert.Equal(eScriptType.HappyEnding, story.scriptType);
		// Replaying from the record sets isShowEndingStoryForce along with the HappyEnding_boy_2
		// path.
		Assert.True(Game.dataManager.storyData.isShowEndingStoryForce);
		Assert.Equal(eScene.Scene_Story, Game.sceneManager.curScene.curSceneType);
		Assert.Empty(Debug.Exceptions);
	}

	[Fact]
	public void NormalEndingReplayWaitsForACompletedEndingAndLockedIllustStaysShut()
	{
		RecordSceneManager record = OpenRecord();
		RecordDateBoyAlbumUnit illust = record.dateMng.albumMng.albumUnit[0];
		// With nothing opened, selecting the illustration leaves it shut.
		illust.OnSelectIllust();
		Assert.False(illust.showIllustObj.illustRoot.activeSelf);
		record.OnShowNormalEnding();
		// Without a completed ending, the normal ending raises NORMAL_ENDING_ALERT instead of
		// loading.
		Assert.Contains(Localization.Get("NORMAL_ENDING_ALERT"), Alert().mentLabel.text);
		record.ShowPrologue();
		PlayerLoop.RunUntilIdle(300);
		Assert.Equal(eScriptType.Prologue, Game.dataManager.storyData.storyResourceData.scriptType);	// the prologue scene hands it to the story scene

		// Once IS_COMPLETE_ENDING is "true", a freshly opened record scene starts the normal
		// ending story.
		Game.dataManager.SaveCurData(StoryData.IS_COMPLETE_ENDING, "true");
		OpenRecord().OnShowNormalEnding();
		PlayerLoop.RunUntilIdle(300);
		Assert.Equal(eScriptType.NormalEnding, Game.dataManager.storyData.storyResourceData.scriptType);
		Assert.Equal(eScene.Scene_Story, Game.sceneManager.curScene.curSceneType);
		Assert.Empty(Debug.Exceptions);
	}
}
