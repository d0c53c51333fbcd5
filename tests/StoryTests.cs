/*
 * Plays story episodes through StorySceneManager and checks what they show and save: pages,
 * choices, paid choices and hints, competitions, end panels, the prologue and the final ending.
 * The constructor saves the heroine name Sora, which appears in the script lines. Episode enters
 * the wait room and presses its episode button, Next turns pages, and Shown, Choices and Alert
 * find the objects to tap. Private fields such as m_ScriptLabel are read through Boot.Field by
 * name. Progress is checked in PlayerPrefs keys named per episode, such as StoryIndex_Episode_1_1
 * and alreadyShow_Episode_1.
 */
using System;
using CommonDefine;
using UnityEngine;
using Xunit;

public class StoryTests : GameTest
{
	/// <summary>
	/// Shorthands for the story data and the story scene's singleton, both read again on every
	/// access.
	/// </summary>
	StoryData SD { get { return Game.dataManager.storyData; } }
	StorySceneManager Story { get { return StorySceneManager.Instance; } }

	public StoryTests()
	{
		// Runs before every fact, so the script lines used in the assertions can contain the name.
		PlayerPrefs.SetString(CharacterData.GIRL_NAME, "Sora");
	}

	/// The wait room's episode button: the current episode row, or the ending popup once all are done.
	void Episode()
	{
		WaitRoom();
		WaitRoomSceneManager.Instance.OnEpisodeBtn();
		PlayerLoop.RunUntilIdle(600);
	}

	void Next(int pages = 1)
	{
		// Each page turn is followed by two frames so that the new page's text and objects are set
		// up before the next tap or assertion.
		for (int i = 0; i < pages; i++)
		{
			Story.OnNextEpisodePageBtn();
			PlayerLoop.Frames(2);
		}
	}

	T Shown<T>() where T : Component
	{
		// Returns the last object FindObjectsOfType lists, or null when there is none, so it also
		// serves for checks that nothing is shown.
		T[] all = UnityEngine.Object.FindObjectsOfType<T>();
		return all.Length > 0 ? all[all.Length - 1] : null;
	}

	[Fact]
	public void EpisodeIsReadPageByPage()
	{
		Episode();
		Assert.Equal(eScene.Scene_Story, Game.sceneManager.curScene.curSceneType);
		// The cover must be closed before the first page's text is checked.
		Story.coverMng.OnClose();
		PlayerLoop.Frames(2);
		Assert.Null(Shown<StoryEndObjectController>());	// no end panel before the end
		Assert.Equal("Good morning, Sora.", Boot.Field<UILabel>(Story.scriptMng, "m_ScriptLabel").text);
		Assert.Equal("bg_classroom", PlayerPrefs.GetString("Episode_BGFile_Episode_1"));
		Next();
		// The saved page index is "1" after one turn.
		Assert.Equal("1", PlayerPrefs.GetString("StoryIndex_Episode_1_1"));
		StorySelectionContents[] choices = Boot.Field<GameObject>(Story.selectionMng, "m_SelectionRoot").GetComponentsInChildren<StorySelectionContents>();
		// The first choice point offers three choices; the second one leads to the reply line that
		// is checked next.
		Assert.Equal(3, choices.Length);
		choices[1].OnSelectSelection();
		PlayerLoop.Frames(2);
		Assert.Equal("Oh... all right.", Boot.Field<UILabel>(Story.scriptMng, "m_ScriptLabel").text);
		Next();
		// The text is taken from the second message object of the message list.
		MessageObj message = Boot.Field<GameObject>(Story.messageMng, "messageListRoot").GetComponentInChildren<StoryMessageContents>().messageObjs[1];
		Assert.Equal("Sora, see you at noon!", message.messageLabel.text);
		Next();
		Assert.Equal("3", PlayerPrefs.GetString("RecordMinicutArr"));
		Next();
		Assert.Equal("True", PlayerPrefs.GetString("OpenIllust_Episode_1"));
		Next();
		Assert.Equal("6", PlayerPrefs.GetString("StoryIndex_Episode_1_1"));
		Assert.Empty(Debug.Exceptions);
	}

	[Fact]
	public void EndPanelsGiveTheRewardsAndCloseTheStory()
	{
		Episode();
		Story.coverMng.OnClose();
		Next();
		// Gold is set to 1000 before the paid first choice; the end value of 700 means a cost of
		// 300, which matches the 500 to 200 drop in the paid choice fact.
		Game.goodsManager.canBuyValue = "1000";
		Boot.Field<GameObject>(Story.selectionMng, "m_SelectionRoot").GetComponentsInChildren<StorySelectionContents>()[0].OnSelectSelection();
		Next(5);
		LikePointUpObject likePanel = Shown<LikePointUpObject>();
		// A close made before 1.4 seconds leaves the panel up; the second close, made after the
		// wait, lets the panels that follow come up.
		likePanel.OnClosePointUpObj();
		// The like-point panel is itself one of the story's end panels.
		Assert.Same(likePanel, Shown<StoryEndObjectController>());
		PlayerLoop.Advance(1.4f);
		likePanel.OnClosePointUpObj();
		PlayerLoop.Frames(2);
		Shown<StoryEndGotyaTicketPop>().OnOkBtn();
		PlayerLoop.Frames(2);
		Shown<StorySpinOffObject>().OnOkBtn();
		PlayerLoop.Frames(2);
		Shown<StoryDateObject>().OnOkBtn();
		PlayerLoop.Frames(2);
		Shown<StoryReviewObject>().OnGoPreview();
		PlayerLoop.Advance(0.3f);
		Shown<ReviewCompletePop>().OnOk();
		PlayerLoop.RunUntilIdle(600);
		// The totals after every end panel has been passed: 700 gold, one gacha ticket, 20
		// attraction for boy_1, the reward and shown flags, and the story number moved to 1.
		Assert.Equal("700", Game.goodsManager.canBuyValue);
		Assert.Equal("1", Game.goodsManager.canGotyaValue);
		Assert.Equal(20f, Game.dataManager.characterData.GetCharacterAttractive(eCharacterType.boy_1));
		Assert.Equal("True", PlayerPrefs.GetString("Reward_Episode_1_LikePoint"));
		Assert.Equal("1", PlayerPrefs.GetString("EpisodeCurStoryNum"));
		Assert.Equal("true", PlayerPrefs.GetString("alreadyShow_Episode_1"));
		Assert.Equal(eScene.Scene_WaitRoom, Game.sceneManager.curScene.curSceneType);
		// The same button now plays the next row: the competition.
		WaitRoomSceneManager.Instance.OnEpisodeBtn();
		PlayerLoop.RunUntilIdle(600);
		Assert.Equal("Competition_1", SD.storyResourceData.fileName);

		// Episode_1 again from the main menu, the review given: no review panel, OK on the last panel frees the back key, and
		// back from the wait room is the main menu.
		Go(eScene.Scene_Main);
		// Sets the current episode back to the first row, so the episode button replays Episode_1.
		SD.SetCurEpisodeNum(0);
		Episode();
		Story.coverMng.OnClose();
		Next();
		Choices()[0].OnSelectSelection();
		Next(5);
		PlayerLoop.Advance(1.4f);
		// Presses OK on whatever end panel is shown, waiting two frames after each, until none is
		// left.
		for (StoryEndObjectController panel; (panel = Shown<StoryEndObjectController>()) != null; PlayerLoop.Frames(2))
			panel.OnOkBtn();
		Assert.Null(Shown<StoryReviewObject>());
		PlayerLoop.RunUntilIdle(600);
		CloseAllPopups();
		Escape();
		Assert.Equal(eScene.Scene_Main, Game.sceneManager.curScene.curSceneType);
		Assert.Empty(Debug.Exceptions);
	}

	[Fact]
	public void SideBackgroundStaysAMessageHidesTheTextBoxAndTheHeartOpensAfterItsDelay()
	{
		// The third row, index 2, is the street episode, whose pages use a side background, a
		// message, a shake and a heart.
		SD.SetCurEpisodeNum(2);
		Game.StartCoroutine(new BundleManager.BundleLogic().LoadBundles());	// as the main menu does before the wait room
		Episode();
		Story.coverMng.OnClose();
		PlayerLoop.RunUntilIdle(600);
		Assert.Equal("Sora, shall we walk home together?", Boot.Field<UILabel>(Story.scriptMng, "m_ScriptLabel").text);
		Assert.Equal("bg_street", Boot.Field<UI2DSprite>(Story.bgMng, "m_BGSprite").sprite2D.name);
		Assert.Equal("bg_park", Boot.Field<UI2DSprite>(Story.bgMng, "m_SideBGSprite").sprite2D.name);
		// The first page shows the street as the main background, with the park as a side
		// background.
		Assert.True(Story.bgMng.sideBGRoot.activeSelf);
		Next();
		// The same background with its side one: no fade-out and in again.
		Assert.False(Boot.Field<UITweener[]>(Story.bgMng, "m_BGTweener")[1].enabled);
		Assert.Equal("bg_street", Boot.Field<UI2DSprite>(Story.bgMng, "m_BGSprite").sprite2D.name);
		// A friend's message with a shake: the message hides the text box, the shake does not bring it back.
		Assert.False(Story.objectMng.scriptGroup.activeSelf);
		Next();
		// The heart opening waits its second before it opens and turns the page.
		PlayerLoop.Advance(0.5f);
		// Half a second into the heart's delay the page is still index 2; one more second and two
		// frames later it is index 3, and the text box is back.
		Assert.Equal(2, Story.storyDataMng.curPageIndex);
		PlayerLoop.Advance(1f);
		PlayerLoop.Frames(2);
		Assert.Equal(3, Story.storyDataMng.curPageIndex);
		Assert.True(Story.objectMng.scriptGroup.activeSelf);
		Assert.Equal("Sure, let's go.", Boot.Field<UILabel>(Story.scriptMng, "m_ScriptLabel").text);
		Assert.Empty(Debug.Exceptions);
	}

	StorySelectionContents[] Choices()
	{
		// The choices currently under the selection root; the array order matches the order in
		// which choices are shown.
		return Boot.Field<GameObject>(Story.selectionMng, "m_SelectionRoot").GetComponentsInChildren<StorySelectionContents>();
	}

	[Fact]
	public void OnlyASeenStoryCanBeSkippedToItsNextChoice()
	{
		Episode();
		Story.coverMng.OnClose();
		Next();
		// The skip button stays hidden for a story not yet seen.
		Assert.False(Story.skipBtnMng.btnObj.activeSelf);
		// Marking the episode as shown makes the skip button appear on the next page.
		PlayerPrefs.SetString("alreadyShow_Episode_1", "true");
		Choices()[1].OnSelectSelection();
		PlayerLoop.Frames(2);
		Assert.True(Story.skipBtnMng.btnObj.activeSelf);
		Story.OnSkipStory();
		PlayerLoop.Frames(2);
		// Skipping stops on page 4 and hides the button again.
		Assert.Equal(4, Story.storyDataMng.curPageIndex);
		Assert.False(Story.skipBtnMng.btnObj.activeSelf);
		Assert.Empty(Debug.Exceptions);
	}

	[Fact]
	public void BackKeyAsksBeforeLeavingTheStory()
	{
		Episode();
		Story.coverMng.OnClose();
		// The key press goes through Input, so the scene's own back handling raises
		// STORY_END_STOP_ALERT.
		Input.PressKey(KeyCode.Escape);
		PlayerLoop.Frames(2);
		Assert.Contains(Localization.Get("STORY_END_STOP_ALERT"), Alert().mentLabel.text);
		// Cancelling keeps the story running.
		Alert().OnCancel();
		PlayerLoop.RunUntilIdle(600);
		Assert.Equal(eScene.Scene_Story, Game.sceneManager.curScene.curSceneType);
		Input.PressKey(KeyCode.Escape);
		PlayerLoop.Frames(2);
		Alert().OnOK();	// asked once: the story is no back target
		PlayerLoop.RunUntilIdle(600);
		Assert.Equal(eScene.Scene_WaitRoom, Game.sceneManager.curScene.curSceneType);
		// Leaving the story resets its saved page index to "0".
		Assert.Equal("0", PlayerPrefs.GetString("StoryIndex_Episode_1_1"));
		Assert.Empty(Debug.Exceptions);
	}

	[Fact]
	public void PaidChoiceNeedsEnoughGoldAndIsPaidOnce()
	{
		Episode();
		Story.coverMng.OnClose();
		Next();
		Assert.True(Choices()[0].GetComponent<ButtonEffect>().buttonTweener.enabled);	// each choice pops in
		Game.goodsManager.canBuyValue = "100";
		// With 100 gold the paid choice is refused: the page stays at 1 and the gold is not spent.
		Choices()[0].OnSelectSelection();
		PlayerLoop.Frames(2);
		Assert.Equal(1, Story.storyDataMng.curPageIndex);
		Assert.Equal("100", Game.goodsManager.canBuyValue);
		Game.goodsManager.canBuyValue = "500";
		Choices()[0].OnSelectSelection();
		PlayerLoop.Frames(2);
		// With 500 gold the choice costs 300, leaving 200.
		Assert.Equal("200", Game.goodsManager.canBuyValue);
		// A paid choice saves its rewards per episode: one gacha ticket, 20 like points for boy_1,
		// and the chosen index 0.
		Assert.Equal("true", PlayerPrefs.GetString("IsBuyGoldSelection_Episode_1"));
		Assert.Equal("1", PlayerPrefs.GetString("CurScriptGotyaTicket_Episode_1"));
		Assert.Equal("20", PlayerPrefs.GetString("GetStoryLikePoint_Episode_1"));
		Assert.Equal("boy_1", PlayerPrefs.GetString("GetStoryLikePointBoy_Episode_1"));
		Assert.Equal("0", PlayerPrefs.GetString("LastEpisodeSelectionIndex_Episode_1"));
		Assert.Equal(2, Story.storyDataMng.curPageIndex);
		Assert.Empty(Debug.Exceptions);
	}

	[Fact]
	public void HintIsBoughtWithGoldOrThreeAds()
	{
		Episode();
		Story.coverMng.OnClose();
		Next();
		Story.selectionMng.OnBuyHint();
		StorySelectionBuyPop pop = Shown<StorySelectionBuyPop>();
		Game.goodsManager.canBuyValue = "1999";
		pop.OnBuyCurBoySelection();
		// GetString with a null default returns null while the key is absent, so 1999 gold did not
		// buy the hint.
		Assert.Null(PlayerPrefs.GetString("BuySelectionHint_boy_1", null));
		for (int i = 0; i < 3; i++)
		{
			Story.selectionMng.OnBuyHint();
			Shown<StorySelectionBuyPop>().OnShowAD();
			PlayerLoop.RunUntilIdle(600);
		}
		// Each ad watched raises the per-boy count, which reaches 3.
		Assert.Equal("3", PlayerPrefs.GetString("SelectionAdCount_boy_1"));
		Story.selectionMng.OnBuyHint();
		Shown<StorySelectionBuyPop>().OnShowAD();
		CommonPop[] pops = Game.popupRoot.GetComponentsInChildren<CommonPop>();
		// A fourth ad is refused with SELECTION_AD_OVER.
		Assert.Contains(Localization.Get("SELECTION_AD_OVER"), pops[pops.Length - 1].mentLabel.text);
		Game.goodsManager.SetGoodsValue(eGoodsType.Gold, "1");
		Shown<StorySelectionBuyPop>().OnBuyCurBoySelection();
		Assert.Equal("0", Game.goodsManager.canBuyValue);
		Assert.Equal("True", PlayerPrefs.GetString("BuySelectionHint_boy_1"));
		// Once the hint is bought, the first choice's background switches to the hinted sprite.
		Assert.Equal("btn_p15_2", Boot.Field<UISprite>(Choices()[0], "m_SelectionBG").spriteName);
		Assert.Empty(Debug.Exceptions);
	}

	[Fact]
	public void CompetitionIsWonOnlyAboveTheRivalsAttraction()
	{
		// The second row, index 1, is the competition; 200 attraction loses it.
		SD.SetCurEpisodeNum(1);
		Game.dataManager.characterData.SetGirlAttractionValue(200, false);
		Episode();
		Story.coverMng.OnClose();
		Next();
		Shown<StoryCompetitionObject>().OnStoryContinue();
		PlayerLoop.Frames(2);
		StoryCompetitionDissuadePop dissuade = Shown<StoryCompetitionDissuadePop>();
		Assert.Equal("Don't give up yet!", dissuade.dissuadeMentLabel.text);
		dissuade.OnContinueStoryBtn();
		PlayerLoop.Frames(2);
		// Continuing past the dissuade popup loads the lose branch, and that branch saves no gold.
		Assert.Equal("Competition_1_Lose", SD.storyResourceData.fileName);
		Assert.Equal("0", PlayerPrefs.GetString("CurScriptGold_Competition_2", "0"));

		// At 400 attraction the same competition is won, which saves 100 gold and the like points
		// "10,5" for the next competition script.
		Game.dataManager.characterData.SetGirlAttractionValue(400, false);
		Episode();
		Story.coverMng.OnClose();
		Next();
		Shown<StoryCompetitionObject>().OnStoryContinue();
		PlayerLoop.Frames(2);
		Assert.Equal("Competition_1_Win", SD.storyResourceData.fileName);
		Assert.Equal("100", PlayerPrefs.GetString("CurScriptGold_Competition_2"));
		Assert.Equal("10,5", PlayerPrefs.GetString("GetStoryLikePoint_Competition_2"));
		Assert.Equal("You were wonderful, Sora.", Boot.Field<UILabel>(Story.scriptMng, "m_ScriptLabel").text);
		Assert.Empty(Debug.Exceptions);
	}

	[Fact]
	public void PrologueSkipLeadsToTheWaitRoomOnlyTheFirstTime()
	{
		// The prologue runs inside the story scene.
		Go(eScene.Scene_Prologue, true);
		Assert.Equal(eScene.Scene_Story, Game.sceneManager.curScene.curSceneType);
		Assert.NotNull(Shown<PrologueGroupController>());
		Story.OnPrologueSkipOK();
		// The prologue is marked complete as soon as the skip is confirmed, before the scene
		// change.
		Assert.Equal("True", PlayerPrefs.GetString("isCompletePrologue"));
		PlayerLoop.RunUntilIdle(600);
		Assert.Equal(eScene.Scene_WaitRoom, Game.sceneManager.curScene.curSceneType);
		// Once the prologue is complete, skipping it again leads to the record scene instead of
		// the wait room.
		Go(eScene.Scene_Prologue, true);
		Story.OnPrologueSkipOK();
		PlayerLoop.RunUntilIdle(600);
		Assert.Equal(eScene.Scene_Record, Game.sceneManager.curScene.curSceneType);
		Assert.Empty(Debug.Exceptions);
	}

	[Fact]
	public void FinalChapterEndsWithTheChosenHappyEnding()
	{
		CharacterData CD = Game.dataManager.characterData;
		CD.SetGirlAttractionValue(100, false);
		// Both boys are given 1400 attraction, and only boy_1 then becomes available for a happy
		// ending.
		CD.SaveCharacterAttractiveForce(eCharacterType.boy_1, 1400f);
		CD.SaveCharacterAttractiveForce(eCharacterType.boy_2, 1400f);
		// With every episode row done, the episode button shows the ending popup instead of a
		// story.
		SD.SetCurEpisodeNum(3);	// all episode rows done
		Episode();
		Shown<StoryEndingDissuadePop>().OnGoNextStoryBtn();
		PlayerLoop.RunUntilIdle(600);
		Assert.Equal("boy_1", PlayerPrefs.GetString("HappyEndingBoyArr"));
		Assert.Equal(eScene.Scene_Story, Game.sceneManager.curScene.curSceneType);
		Story.coverMng.OnClose();
		PlayerLoop.Frames(2);
		Assert.Equal("Sora, I kept waiting for today.", Boot.Field<UILabel>(Story.scriptMng, "m_ScriptLabel").text);
		Next();
		Assert.Equal("Graduation day. Everyone came to say goodbye.", Boot.Field<UILabel>(Story.scriptMng, "m_ScriptLabel").text);
		Next();
		PlayerLoop.RunUntilIdle(600);
		StoryEndingSelectUnit[] units = Shown<StoryEndingSelectPop>().unitRoot.GetComponentsInChildren<StoryEndingSelectUnit>();
		// The ending choice lists six units; the second one does nothing, and the first asks to
		// confirm.
		Assert.Equal(6, units.Length);
		units[1].OnSelectUnit();
		Assert.Empty(Game.popupRoot.GetComponentsInChildren<CommonPop>());
		units[0].OnSelectUnit();
		Alert().OnOK();
		PlayerLoop.RunUntilIdle(600);
		Assert.Equal("boy_1", PlayerPrefs.GetString("EndingStoryType"));
		Assert.Equal("boy_1", PlayerPrefs.GetString("SelectEndingBoy"));
		Story.coverMng.OnClose();
		PlayerLoop.Frames(2);
		Assert.Equal("Stay with me, Sora. Always.", Boot.Field<UILabel>(Story.scriptMng, "m_ScriptLabel").text);
		Next(2);
		Shown<StoryEndGotyaTicketPop>().OnOkBtn();
		PlayerLoop.RunUntilIdle(600);
		// Finishing the ending marks it and the episodes complete, resets the chosen ending and
		// boy to Undefine, grants one gacha ticket and sets boy_1's attraction back to 0.
		Assert.Equal("True", PlayerPrefs.GetString("isCompleteEnding"));
		Assert.Equal("true", PlayerPrefs.GetString("IsCompleteEpisode"));
		Assert.Equal("Undefine", PlayerPrefs.GetString("EndingStoryType"));
		Assert.Equal("Undefine", PlayerPrefs.GetString("SelectEndingBoy"));
		Assert.Equal("1", Game.goodsManager.canGotyaValue);
		Assert.Equal(0f, CD.GetCharacterAttractive(eCharacterType.boy_1));
		Assert.Empty(Debug.Exceptions);
	}

	CommonPop Alert()
	{
		// The last common popup under the popup root, found by index; with no popup the index is
		// -1 and the access throws.
		CommonPop[] pops = Game.popupRoot.GetComponentsInChildren<CommonPop>();
		return pops[pops.Length - 1];
	}

	[Fact]
	public void WaitRoomHintIsBoughtPerBoyWithEnoughGold()
	{
		WaitRoom();
		WaitRoomSceneManager.Instance.OnOpenBuyHintPop();
		PlayerLoop.Frames(2);
		BuyHintUnit[] units = Shown<WaitRoomBuyHintSelectionPop>().unitRoot.GetComponentsInChildren<BuyHintUnit>();
		// One hint unit per boy, six in all; the third, index 2, is boy_3, whose popup names
		// Taeyang.
		Assert.Equal(6, units.Length);
		Game.goodsManager.canBuyValue = "2500";
		units[2].OnBuyHintBtn();
		Assert.Contains("Buy Taeyang's choice hint?", Alert().mentLabel.text);
		Alert().OnOK();
		// From 2500 gold the hint costs 2000, leaving 500.
		Assert.Equal("500", Game.goodsManager.canBuyValue);
		Assert.Equal("true", PlayerPrefs.GetString("BuySelectionHint_boy_3"));
		Assert.Equal(Localization.Get("COMMON_HAVE_ITEM"), units[2].haveStateLabel.text);
		PlayerLoop.Frame();
		units[2].OnBuyHintBtn();	// bought: a second tap asks nothing
		Assert.Empty(Game.popupRoot.GetComponentsInChildren<CommonPop>());
		// With 500 gold the next boy's hint cannot be paid, so confirming asks to buy gold and
		// leaves the gold and the hint unchanged.
		units[3].OnBuyHintBtn();
		Alert().OnOK();
		Assert.Contains(Localization.Get("CHARGE_GOLD_POP_CONFIRM"), Alert().mentLabel.text);
		Assert.Equal("500", Game.goodsManager.canBuyValue);
		Assert.Null(PlayerPrefs.GetString("BuySelectionHint_boy_4", null));
		Assert.Empty(Debug.Exceptions);
	}

	[Fact]
	public void PrologueRunsThroughItsPartsToTheEndObject()
	{
		Go(eScene.Scene_Prologue, true);
		PrologueStart start = Shown<PrologueStart>();
		Assert.Equal("Spring came early that year.", start.mentLabel[0].text);
		// Each prologue text unit needs two forced taps, and the 3 seconds let its part end and
		// the script label take over.
		start.OnNextForce();
		start.OnNextForce();
		PlayerLoop.Advance(3f);
		Assert.Equal("A new school, a new start.", Boot.Field<UILabel>(Story.scriptMng, "m_ScriptLabel").text);

		Next();
		PlayerLoop.RunUntilIdle(600);
		StoryPrologueNineteenObject nineteen = Shown<StoryPrologueNineteenObject>();
		Assert.Equal("Nineteen: not a child, not yet grown up.", nineteen.mentLabel[0].text);
		nineteen.OnNextForce();
		Assert.Equal("Everything was about to change.", nineteen.mentLabel[1].text);
		nineteen.OnNextForce();
		PlayerLoop.Frames(2);

		StoryBubbleScript bubble = Shown<StoryBubbleScript>();
		Assert.Equal("Is that the new girl?", bubble.bubbleUnitArr[0].scriptLabel.text);
		bubble.OnNextBtn();
		bubble.OnNextBtn();
		PlayerLoop.RunUntilIdle(600);
		Assert.Equal("Welcome to our school!", bubble.bubbleUnitArr[1].scriptLabel.text);
		bubble.OnNextBtn();
		PlayerLoop.RunUntilIdle(600);

		StoryBoyIntroduceObject intro = Shown<StoryBoyIntroduceObject>();
		// The introduction splits its line across several labels, so their texts are joined to
		// compare it.
		Assert.Equal("Class president, always on time.", string.Concat(Array.ConvertAll(intro.mentManager[1].mentLabelRoot.GetComponentsInChildren<UILabel>(), l => l.text)));
		intro.OnNextClick();
		PlayerLoop.RunUntilIdle(600);
		intro.OnNextClick();
		PlayerLoop.Frames(2);
		Assert.Equal("Let's go.", Boot.Field<UILabel>(Story.scriptMng, "m_ScriptLabel").text);

		Next();
		PlayerLoop.RunUntilIdle(600);
		PrologueMentUnit endMent = Shown<PrologueMentUnit>();
		Assert.Equal("That was how my story began.", endMent.mentLabel[0].text);
		endMent.OnNextForce();
		endMent.OnNextForce();
		PlayerLoop.RunUntilIdle(600);
		// The end object's collider is enabled only at the end, and tapping it completes the
		// prologue and goes to the wait room.
		Assert.True(Shown<StoryPrologueEndObj>().illustCollider.enabled);
		Shown<StoryPrologueEndObj>().OnEndObject();
		PlayerLoop.RunUntilIdle(600);
		Assert.Equal("True", PlayerPrefs.GetString("isCompletePrologue"));
		Assert.Equal(eScene.Scene_WaitRoom, Game.sceneManager.curScene.curSceneType);
		Assert.Empty(Debug.Exceptions);
	}
}
