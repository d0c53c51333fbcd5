using System;
using System.Collections.Generic;
using System.Reflection;
using CommonDefine;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

/// The story scene as its inspector lays it out: StorySceneManager with its managers, one object prefab per
/// StoryObjectManager animation type and one end panel per StoryEndObjectManager type.
public static class StoryScene
{
	public static void Register()
	{
		// The characters' prefabs, wired as in the project.
		foreach (eCharacterType who in Enum.GetValues(typeof(eCharacterType)))
		{
			eCharacterType type = who;
			if (type < eCharacterType.Jin)
				Resources.Register("Prefabs/Character/Boy/" + type, () => Prefabs<BoyObjectUnit>(typeof(BoyObjectUnit))[0]);
			else if (type != eCharacterType.girl)
				Resources.Register("Prefabs/Character/NPC/" + type, () => Prefabs<NPCObjectUnit>(typeof(NPCObjectUnit))[0]);
		}
		Resources.Register("Prefabs/Character/Girl/girl", () =>
		{
			GirlObjectUnit girl = Prefabs<GirlObjectUnit>(typeof(GirlObjectUnit))[0];
			int parts = Enum.GetNames(typeof(GirlObjectUnit).GetNestedType("eGirlParts", BindingFlags.NonPublic)).Length;
			girl.girlPartArr = new UI2DSprite[parts];
			for (int i = 0; i < parts; i++)
				girl.girlPartArr[i] = Boot.Part<UI2DSprite>(girl.transform, "Part" + i);
			return girl;
		});
		SceneManager.RegisterScene(eScene.Scene_Story.ToString(), () => Build().gameObject.SetActive(true));
	}

	static StorySceneManager Build()
	{
		StorySceneManager story = Boot.Scene<StorySceneManager>(eScene.Scene_Story, eScene.Scene_WaitRoom);
		story.End_StoryResetType = new[] { eScriptType.Prologue, eScriptType.Ending };
		story.dontUseSkipBtnObj = new[] { eStoryObjectType.Selection, eStoryObjectType.Competition, eStoryObjectType.Illust_End };
		story.dontUseSkipBtnScript = new[] { eScriptType.Prologue };
		story.DontUseTopBarScriptType = new[] { eScriptType.Prologue };
		story.scriptLikePointBonusValue = Array.ConvertAll(Enum.GetNames(typeof(eScriptType)), n => "0");
		story.coverMng.inputUIInfo = Array.ConvertAll((eScriptType[])Enum.GetValues(typeof(eScriptType)),
			t => new CoverUIInfo { scriptType = t, isShowCover = t != eScriptType.Prologue, isShowPrefab = t == eScriptType.Episode });
		story.objectMng.characterActiveFalseObjArr = new[] { eStoryObjectType.Message_Friend, eStoryObjectType.MiniCut, eStoryObjectType.Illust_End, eStoryObjectType.Prologue };
		story.objectMng.scriptGroupActiveFalseObjArr = new[] { eStoryObjectType.Message_Friend, eStoryObjectType.Illust_End, eStoryObjectType.Prologue };
		story.objectMng.noMentGroupArr = new[] { eStoryObjectType.Selection, eStoryObjectType.Answer, eStoryObjectType.Message_Friend, eStoryObjectType.Illust_End, eStoryObjectType.Prologue, eStoryObjectType.Competition };
		story.objectMng.noUseScreenUI = new[] { eStoryObjectType.Illust_End, eStoryObjectType.Prologue };
		// StoryObjectManager.eAniObjectType order.
		story.objectMng.storyObjUnitArr = Prefabs<StoryObjectUnit>(typeof(StoryDoorObject), typeof(StoryDoorObject), typeof(StoryObjectUnit),
			typeof(StoryObjectUnit), typeof(StoryObjectUnit), typeof(StoryImageCutObject), typeof(StoryImageCutObject), typeof(StoryIllustObjectUnit),
			typeof(StoryCompetitionObject), typeof(PrologueGroupController), typeof(StoryBoxMentObject), typeof(StoryHeartOpenScreenEffect),
			typeof(StorySchoolLookWholeBody), typeof(StoryBoyIntroduceObject), typeof(StoryPrologueNineteenObject), typeof(StoryBubbleScript),
			typeof(StoryForceLookBoyObject), typeof(StoryPrologueEndObj), typeof(StoryIllustObjectUnit), typeof(StoryObjectUnit));
		Prologue(story.objectMng.storyObjUnitArr);
		// StoryEndObjectManager.eEndObj order.
		story.storyEndObjMng.endObjArr = Prefabs<StoryEndObjectController>(typeof(StorySpinOffObject), typeof(StoryDateObject),
			typeof(LikePointUpObject), typeof(StoryEndGotyaTicketPop), typeof(StoryEndGetGoldPop), typeof(StoryReviewObject));
		Transform tweens = story.transform;
		story.characterMng.showTweener = new UITweener[] { Boot.Part<TweenAlpha>(tweens, "ShowTween") };
		Boot.Set(story.bgMng, "m_BGTweener", new UITweener[] { Boot.Part<TweenAlpha>(tweens, "BGOn"), Boot.Part<TweenAlpha>(tweens, "BGOff") });
		story.bgMng.sideBGTweener = Boot.Part<TweenAlpha>(tweens, "SideBG");
		StoryCameraController cam = story.objectMng.storyCamController;
		cam.cameraTweener = Boot.Part<TweenPosition>(cam.transform, "Shake");
		cam.cameraTweener.enabled = false;
		cam.cameraTweener.onFinished.Add(new EventDelegate(cam, "OnCameraShkeEnd"));
		// Boot.Fill shares one label among a hierarchy; the script box has its own two.
		Boot.Set(story.scriptMng, "m_ScriptLabel", Boot.Part<UILabel>(story.scriptMng.transform, "Script"));
		Boot.Set(story.scriptMng, "m_NameLabel", Boot.Part<UILabel>(story.scriptMng.transform, "Name"));
		eStoryObjectType[] messages = { eStoryObjectType.Message_Me, eStoryObjectType.Message_Friend, eStoryObjectType.Message_Image_Me, eStoryObjectType.Message_Image_Friend };
		eStoryObjectType[] noScript = { eStoryObjectType.Selection, eStoryObjectType.Selection_Date, eStoryObjectType.Illust_End, eStoryObjectType.Prologue };
		Boot.Set(story.messageMng, "m_ThisObjType", messages);
		Boot.Set(story.selectionMng, "m_ThisObjType", new[] { eStoryObjectType.Selection, eStoryObjectType.Selection_Date });
		Boot.Set(story.phoneStateCtrl, "m_ThisObjType", new[] { eStoryObjectType.Message_Ring_Receive, eStoryObjectType.Message_Ring_Send, eStoryObjectType.Calling_Ring });
		Boot.Set(story.scriptMng, "m_ThisObjType", Array.FindAll((eStoryObjectType[])Enum.GetValues(typeof(eStoryObjectType)), t => Array.IndexOf(noScript, t) < 0 && Array.IndexOf(messages, t) < 0));
		foreach (MessageObj message in story.messageMng.messageContents.messageObjs)
			foreach (string label in new[] { "messageLabel", "nameLabel", "anchorLabel" })
				Boot.Set(message, label, Boot.Part<UILabel>(message.transform, label));
		story.characterMng.girlUnitData = Game().dataManager.characterData.GetGirlUnit();
		Field<UI2DSprite>(story.bgMng, "m_BGSprite").sprite2D = Resources.Load<Sprite>("bg_1");
		Serialized(story.gameObject);
		return story;
	}

	/// The prologue prefabs' parts: the group's three units, the tweens and animation each one waits on, the boys' introduction
	/// and the end object's two steps (its closing lines, then the illustration).
	static void Prologue(StoryObjectUnit[] units)
	{
		PrologueGroupController group = (PrologueGroupController)units[9];
		PrologueStart start = Boot.Part<PrologueStart>(group.transform, "Start");
		start.mentTweener = Tweens(start.mentLabel);
		start.illustTweener = Boot.Part<TweenAlpha>(start.transform, "Illust");
		start.groupAlphaTweener = Boot.Part<TweenAlpha>(start.transform, "GroupAlpha");
		start.groupAlphaTweener.enabled = false;
		start.groupAlphaTweener.onFinished.Add(new EventDelegate(start, "OnEndPanelVisibleTween"));
		IntroTitleController title = Boot.Part<IntroTitleController>(group.transform, "Title");
		Animator titleAni = Boot.Part<PrologueAniController>(title.transform, "TitleAni").gameObject.AddComponent<Animator>();
		AnimationClip clip = new AnimationClip("Title", 2f);
		clip.AddEvent(0.5f, "ChangeMusic");
		clip.AddEvent(2f, "EndTitleAni");
		titleAni.states.Add(clip);
		titleAni.defaultState = clip.name;
		HeartScreentEffectObject heart = Boot.Part<HeartScreentEffectObject>(group.transform, "Heart");
		heart.maskInitVector = new Vector4(0f, 0f, 300f, 300f);
		group.prologueUnitArr = new PrologueUnit[] { start, title, heart };
		foreach (PrologueUnit unit in group.prologueUnitArr)
			unit.gameObject.SetActive(false);

		StoryBoyIntroduceObject intro = (StoryBoyIntroduceObject)units[13];
		intro.boyTypeArr = new[] { eCharacterType.boy_1, eCharacterType.boy_2 };
		intro.BGColor = intro.starColor = new[] { Color.white, Color.black };
		intro.mentManager = new StoryBoyIntroduceMentManager[] { Boot.Part<StoryBoyIntroduceObjMainMent>(intro.transform, "MainMent"),
			Boot.Part<StoryBoyIntroduceObjIntroduceMent>(intro.transform, "IntroduceMent") };
		foreach (StoryBoyIntroduceMentManager ment in intro.mentManager)
		{
			ment.jsonKey = ment.name;
			ment.colorArr = new Color[7];
		}

		StoryPrologueNineteenObject nineteen = (StoryPrologueNineteenObject)units[14];
		nineteen.mentTweener = Tweens(nineteen.mentLabel);
		StoryBubbleScript bubble = (StoryBubbleScript)units[15];
		bubble.bubbleClearTweener = Boot.Part<TweenAlpha>(bubble.bubbleRoot.transform, "Clear");
		bubble.bubbleClearTweener.enabled = false;
		bubble.bubbleClearTweener.onFinished.Add(new EventDelegate(bubble, "OnEndVisibleTweener"));

		StoryPrologueEndObj end = (StoryPrologueEndObj)units[17];
		PrologueMentUnit endMent = Boot.Part<PrologueMentUnit>(end.transform, "EndMent");
		endMent.mentTweener = Tweens(endMent.mentLabel);
		endMent.endCallObj = end.gameObject;
		endMent.endCallMessage = "EndCurObject";
		TweenAlpha illust = Boot.Part<TweenAlpha>(end.transform, "EndIllust");
		illust.onFinished.Add(new EventDelegate(end, "OnEndTween"));
		end.showObjArr = new[] { endMent.gameObject, illust.gameObject };
		foreach (GameObject step in end.showObjArr)
			step.SetActive(false);
	}

	static UITweener[] Tweens(UILabel[] labels)
	{
		return Array.ConvertAll(labels, label => (UITweener)label.gameObject.AddComponent<TweenAlpha>());
	}

	public static T Field<T>(object target, string name)
	{
		for (Type type = target.GetType(); type != null; type = type.BaseType)
		{
			FieldInfo field = type.GetField(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly);
			if (field != null)
				return (T)field.GetValue(target);
		}
		throw new MissingFieldException(name);
	}

	static GameBase Game() { return GameBase.Instance; }

	static T[] Prefabs<T>(params Type[] types) where T : Component
	{
		T[] prefabs = new T[types.Length];
		for (int i = 0; i < types.Length; i++)
		{
			GameObject go = GameObject.CreatePrefab(types[i].Name + i);
			prefabs[i] = (T)go.AddComponent(types[i]);
			Boot.Fill(prefabs[i]);
			Serialized(go);
		}
		return prefabs;
	}

	/// Unity serialization never leaves an inspector list null: an unset one is empty.
	public static void Serialized(GameObject root)
	{
		foreach (MonoBehaviour component in root.GetComponentsInChildren<MonoBehaviour>(true))
			for (Type type = component.GetType(); type != null && type != typeof(MonoBehaviour); type = type.BaseType)
				foreach (FieldInfo field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (field.FieldType.IsArray && field.GetValue(component) == null && (field.IsPublic || field.IsDefined(typeof(SerializeField))))
						field.SetValue(component, Array.CreateInstance(field.FieldType.GetElementType(), 0));
	}
}

public class StoryTests : GameTest
{
	StoryData SD { get { return Game.dataManager.storyData; } }
	StorySceneManager Story { get { return StorySceneManager.Instance; } }

	public StoryTests()
	{
		StoryScene.Register();
		PlayerPrefs.SetString(CharacterData.GIRL_NAME, "Sora");
	}

	static StoryInfo Info(string file, int row)
	{
		return XmlParser.Read<StoryInfo>(file)[row];
	}

	void Open(eScriptType type, string path, StoryInfo info)
	{
		SD.SetStoryResourceData(type, path, eStoryInfoType.SpecialEpisodeStoryInfo, info);
		Game.sceneManager.OnChangeScene(eScene.Scene_Story, true);
		PlayerLoop.RunUntilIdle(600);
	}

	void Next(int pages = 1)
	{
		for (int i = 0; i < pages; i++)
		{
			Story.OnNextEpisodePageBtn();
			PlayerLoop.Frames(2);
		}
	}

	T Shown<T>() where T : Component
	{
		T[] all = UnityEngine.Object.FindObjectsOfType<T>();
		return all.Length > 0 ? all[all.Length - 1] : null;
	}

	[Fact]
	public void EpisodeIsReadPageByPage()
	{
		Open(eScriptType.Episode, "Datas/EpisodeData/Episode_1", Info("Datas/EpisodeStoryInfo", 0));
		Assert.Equal(eScene.Scene_Story, Game.sceneManager.curScene.curSceneType);
		Story.coverMng.OnClose();
		PlayerLoop.Frames(2);
		Assert.Equal("Good morning, Sora.", StoryScene.Field<UILabel>(Story.scriptMng, "m_ScriptLabel").text);
		Assert.Equal("bg_classroom", PlayerPrefs.GetString("Episode_BGFile_Episode_1"));
		Next();
		Assert.Equal("1", PlayerPrefs.GetString("StoryIndex_Episode_1_1"));
		StorySelectionContents[] choices = StoryScene.Field<GameObject>(Story.selectionMng, "m_SelectionRoot").GetComponentsInChildren<StorySelectionContents>();
		Assert.Equal(3, choices.Length);
		choices[1].OnSelectSelection();
		PlayerLoop.Frames(2);
		Assert.Equal("Oh... all right.", StoryScene.Field<UILabel>(Story.scriptMng, "m_ScriptLabel").text);
		Next();
		MessageObj message = StoryScene.Field<GameObject>(Story.messageMng, "messageListRoot").GetComponentInChildren<StoryMessageContents>().messageObjs[1];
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
		Open(eScriptType.Episode, "Datas/EpisodeData/Episode_1", Info("Datas/EpisodeStoryInfo", 0));
		Story.coverMng.OnClose();
		Next();
		Game.goodsManager.SetGoodsValue(eGoodsType.Gold, "1000");
		StoryScene.Field<GameObject>(Story.selectionMng, "m_SelectionRoot").GetComponentsInChildren<StorySelectionContents>()[0].OnSelectSelection();
		Next(5);
		LikePointUpObject likePanel = Shown<LikePointUpObject>();
		likePanel.OnClosePointUpObj();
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
		Assert.Equal("700", Game.goodsManager.canBuyValue);
		Assert.Equal("1", Game.goodsManager.canGotyaValue);
		Assert.Equal(20f, Game.dataManager.characterData.GetCharacterAttractive(eCharacterType.boy_1));
		Assert.Equal("True", PlayerPrefs.GetString("Reward_Episode_1_LikePoint"));
		Assert.Equal("1", PlayerPrefs.GetString("EpisodeCurStoryNum"));
		Assert.Equal("true", PlayerPrefs.GetString("alreadyShow_Episode_1"));
		Assert.Equal(eScene.Scene_Intro, Game.sceneManager.curScene.curSceneType);
		Assert.Empty(Debug.Exceptions);
	}

	StorySelectionContents[] Choices()
	{
		return StoryScene.Field<GameObject>(Story.selectionMng, "m_SelectionRoot").GetComponentsInChildren<StorySelectionContents>();
	}

	[Fact]
	public void OnlyASeenStoryCanBeSkippedToItsNextChoice()
	{
		Open(eScriptType.Episode, "Datas/EpisodeData/Episode_1", Info("Datas/EpisodeStoryInfo", 0));
		Story.coverMng.OnClose();
		Next();
		Assert.False(Story.skipBtnMng.btnObj.activeSelf);
		PlayerPrefs.SetString("alreadyShow_Episode_1", "true");
		Choices()[1].OnSelectSelection();
		PlayerLoop.Frames(2);
		Assert.True(Story.skipBtnMng.btnObj.activeSelf);
		Story.OnSkipStory();
		PlayerLoop.Frames(2);
		Assert.Equal(4, Story.storyDataMng.curPageIndex);
		Assert.False(Story.skipBtnMng.btnObj.activeSelf);
		Assert.Empty(Debug.Exceptions);
	}

	[Fact]
	public void BackKeyAsksBeforeLeavingTheStory()
	{
		Open(eScriptType.Episode, "Datas/EpisodeData/Episode_1", Info("Datas/EpisodeStoryInfo", 0));
		while (!Game.popupManager.IsNullList())
			Game.popupManager.RemoveForceCurPop();
		Story.coverMng.OnClose();
		Input.PressKey(KeyCode.Escape);
		PlayerLoop.Frames(2);
		CommonPop alert = Game.popupRoot.GetComponentsInChildren<CommonPop>()[Game.popupRoot.GetComponentsInChildren<CommonPop>().Length - 1];
		Assert.Contains("STORY_END_STOP_ALERT", alert.mentLabel.text);
		alert.OnCancel();
		PlayerLoop.RunUntilIdle(600);
		Assert.Equal(eScene.Scene_Story, Game.sceneManager.curScene.curSceneType);
		Input.PressKey(KeyCode.Escape);
		PlayerLoop.Frames(2);
		// The story is in the back list once more, so it asks again.
		for (int i = 0; i < 2; i++)
		{
			CommonPop[] pops = Game.popupRoot.GetComponentsInChildren<CommonPop>();
			pops[pops.Length - 1].OnOK();
			PlayerLoop.RunUntilIdle(600);
		}
		Assert.Equal(eScene.Scene_Intro, Game.sceneManager.curScene.curSceneType);
		Assert.Equal("0", PlayerPrefs.GetString("StoryIndex_Episode_1_1"));
		Assert.Empty(Debug.Exceptions);
	}

	[Fact]
	public void PaidChoiceNeedsEnoughGoldAndIsPaidOnce()
	{
		Open(eScriptType.Episode, "Datas/EpisodeData/Episode_1", Info("Datas/EpisodeStoryInfo", 0));
		Story.coverMng.OnClose();
		Next();
		Game.goodsManager.SetGoodsValue(eGoodsType.Gold, "100");
		Choices()[0].OnSelectSelection();
		PlayerLoop.Frames(2);
		Assert.Equal(1, Story.storyDataMng.curPageIndex);
		Assert.Equal("100", Game.goodsManager.canBuyValue);
		Game.goodsManager.SetGoodsValue(eGoodsType.Gold, "500");
		Choices()[0].OnSelectSelection();
		PlayerLoop.Frames(2);
		Assert.Equal("300", Game.goodsManager.canBuyValue);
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
		Open(eScriptType.Episode, "Datas/EpisodeData/Episode_1", Info("Datas/EpisodeStoryInfo", 0));
		Story.coverMng.OnClose();
		Next();
		Story.selectionMng.OnBuyHint();
		StorySelectionBuyPop pop = Shown<StorySelectionBuyPop>();
		Game.goodsManager.SetGoodsValue(eGoodsType.Gold, "1999");
		pop.OnBuyCurBoySelection();
		Assert.Null(PlayerPrefs.GetString("BuySelectionHint_boy_1", null));
		for (int i = 0; i < 3; i++)
		{
			Story.selectionMng.OnBuyHint();
			Shown<StorySelectionBuyPop>().OnShowAD();
			PlayerLoop.RunUntilIdle(600);
		}
		Assert.Equal("3", PlayerPrefs.GetString("SelectionAdCount_boy_1"));
		Story.selectionMng.OnBuyHint();
		Shown<StorySelectionBuyPop>().OnShowAD();
		CommonPop[] pops = Game.popupRoot.GetComponentsInChildren<CommonPop>();
		Assert.Contains("SELECTION_AD_OVER", pops[pops.Length - 1].mentLabel.text);
		Game.goodsManager.SetGoodsValue(eGoodsType.Gold, "1");
		Shown<StorySelectionBuyPop>().OnBuyCurBoySelection();
		Assert.Equal("0", Game.goodsManager.canBuyValue);
		Assert.Equal("True", PlayerPrefs.GetString("BuySelectionHint_boy_1"));
		Assert.Equal("btn_p15_2", StoryScene.Field<UISprite>(Choices()[0], "m_SelectionBG").spriteName);
		Assert.Empty(Debug.Exceptions);
	}

	[Fact]
	public void CompetitionIsWonOnlyAboveTheRivalsAttraction()
	{
		StoryInfo info = Info("Datas/EpisodeStoryInfo", 1);
		Game.dataManager.characterData.SetGirlAttractionValue(200, false);
		Open(eScriptType.Competition, "Datas/EpisodeData/Competition_1", info);
		Story.coverMng.OnClose();
		Next();
		Shown<StoryCompetitionObject>().OnStoryContinue();
		PlayerLoop.Frames(2);
		StoryCompetitionDissuadePop dissuade = Shown<StoryCompetitionDissuadePop>();
		Assert.Equal("Don't give up yet!", dissuade.dissuadeMentLabel.text);
		dissuade.OnContinueStoryBtn();
		PlayerLoop.Frames(2);
		Assert.Equal("Competition_1_Lose", SD.storyResourceData.fileName);
		Assert.Equal("0", PlayerPrefs.GetString("CurScriptGold_Competition_2", "0"));

		Game.dataManager.characterData.SetGirlAttractionValue(400, false);
		SD.SetStoryResourceData(eScriptType.Competition, "Datas/EpisodeData/Competition_1", eStoryInfoType.SpecialEpisodeStoryInfo, info);
		Story.storyDataMng.InitStorySceneInfo(true);
		Story.SetStoryStart();
		Next();
		Shown<StoryCompetitionObject>().OnStoryContinue();
		PlayerLoop.Frames(2);
		Assert.Equal("Competition_1_Win", SD.storyResourceData.fileName);
		Assert.Equal("100", PlayerPrefs.GetString("CurScriptGold_Competition_2"));
		Assert.Equal("10,5", PlayerPrefs.GetString("GetStoryLikePoint_Competition_2"));
		Assert.Equal("You were wonderful, Sora.", StoryScene.Field<UILabel>(Story.scriptMng, "m_ScriptLabel").text);
		Assert.Empty(Debug.Exceptions);
	}

	[Fact]
	public void PrologueSkipLeadsToTheWaitRoomOnlyTheFirstTime()
	{
		SceneManager.RegisterScene(eScene.Scene_Prologue.ToString(), () => Boot.Scene<PrologueSceneManager>(eScene.Scene_Prologue, eScene.Scene_Story).gameObject.SetActive(true));
		Game.sceneManager.OnChangeScene(eScene.Scene_Prologue, true);
		PlayerLoop.RunUntilIdle(600);
		Assert.Equal(eScene.Scene_Story, Game.sceneManager.curScene.curSceneType);
		Assert.NotNull(Shown<PrologueGroupController>());
		Story.OnPrologueSkipOK();
		Assert.Equal("True", PlayerPrefs.GetString("isCompletePrologue"));
		PlayerLoop.RunUntilIdle(600);
		Assert.Null(GameObject.Find("Scene_Story"));
		Game.sceneManager.OnChangeScene(eScene.Scene_Prologue, true);
		PlayerLoop.RunUntilIdle(600);
		SceneManager.RegisterScene(eScene.Scene_Record.ToString(), () => new GameObject("RecordMarker"));
		Story.OnPrologueSkipOK();
		PlayerLoop.RunUntilIdle(600);
		Assert.NotNull(GameObject.Find("RecordMarker"));
		Assert.Empty(Debug.Exceptions);
	}

	[Fact]
	public void FinalChapterEndsWithTheChosenHappyEnding()
	{
		CharacterData CD = Game.dataManager.characterData;
		CD.SetGirlAttractionValue(100, false);
		CD.SaveCharacterAttractiveForce(eCharacterType.boy_1, 1400f);
		CD.SaveCharacterAttractiveForce(eCharacterType.boy_2, 1400f);
		Game.popupManager.OpenPopupForce(Boot.Part<StoryEndingDissuadePop>(null, "EndingDissuadePop"));
		Shown<StoryEndingDissuadePop>().OnGoNextStoryBtn();
		PlayerLoop.RunUntilIdle(600);
		Assert.Equal("boy_1", PlayerPrefs.GetString("HappyEndingBoyArr"));
		Assert.Equal(eScene.Scene_Story, Game.sceneManager.curScene.curSceneType);
		Story.coverMng.OnClose();
		PlayerLoop.Frames(2);
		Assert.Equal("Sora, I kept waiting for today.", StoryScene.Field<UILabel>(Story.scriptMng, "m_ScriptLabel").text);
		Next();
		Assert.Equal("Graduation day. Everyone came to say goodbye.", StoryScene.Field<UILabel>(Story.scriptMng, "m_ScriptLabel").text);
		Next();
		PlayerLoop.RunUntilIdle(600);
		StoryEndingSelectUnit[] units = Shown<StoryEndingSelectPop>().unitRoot.GetComponentsInChildren<StoryEndingSelectUnit>();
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
		Assert.Equal("Stay with me, Sora. Always.", StoryScene.Field<UILabel>(Story.scriptMng, "m_ScriptLabel").text);
		Next(2);
		Shown<StoryEndGotyaTicketPop>().OnOkBtn();
		PlayerLoop.RunUntilIdle(600);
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
		CommonPop[] pops = Game.popupRoot.GetComponentsInChildren<CommonPop>();
		return pops[pops.Length - 1];
	}

	[Fact]
	public void WaitRoomHintIsBoughtPerBoyWithEnoughGold()
	{
		Boot.Scene<WaitRoomSceneManager>(eScene.Scene_WaitRoom, eScene.Scene_Main).OnOpenBuyHintPop();
		PlayerLoop.Frames(2);
		BuyHintUnit[] units = Shown<WaitRoomBuyHintSelectionPop>().unitRoot.GetComponentsInChildren<BuyHintUnit>();
		Assert.Equal(6, units.Length);
		Game.goodsManager.SetGoodsValue(eGoodsType.Gold, "2500");
		units[2].OnBuyHintBtn();
		Assert.Contains("BUY_HINT_CONFIRM", Alert().mentLabel.text);
		Alert().OnOK();
		Assert.Equal("500", Game.goodsManager.canBuyValue);
		Assert.Equal("true", PlayerPrefs.GetString("BuySelectionHint_boy_3"));
		Assert.Equal("COMMON_HAVE_ITEM", units[2].haveStateLabel.text);
		PlayerLoop.Frame();
		units[2].OnBuyHintBtn();	// bought: a second tap asks nothing
		Assert.Empty(Game.popupRoot.GetComponentsInChildren<CommonPop>());
		units[3].OnBuyHintBtn();
		Alert().OnOK();
		Assert.Contains("CHARGE_GOLD_POP_CONFIRM", Alert().mentLabel.text);
		Assert.Equal("500", Game.goodsManager.canBuyValue);
		Assert.Null(PlayerPrefs.GetString("BuySelectionHint_boy_4", null));
		Assert.Empty(Debug.Exceptions);
	}

	[Fact]
	public void PrologueRunsThroughItsPartsToTheEndObject()
	{
		SceneManager.RegisterScene(eScene.Scene_Prologue.ToString(), () => Boot.Scene<PrologueSceneManager>(eScene.Scene_Prologue, eScene.Scene_Story).gameObject.SetActive(true));
		SceneManager.RegisterScene(eScene.Scene_WaitRoom.ToString(), () => new GameObject("WaitRoomMarker"));
		Game.sceneManager.OnChangeScene(eScene.Scene_Prologue, true);
		PlayerLoop.RunUntilIdle(600);
		PrologueStart start = Shown<PrologueStart>();
		Assert.Equal("Spring came early that year.", start.mentLabel[0].text);
		start.OnNextForce();
		start.OnNextForce();
		PlayerLoop.Advance(3f);
		Assert.Equal("A new school, a new start.", StoryScene.Field<UILabel>(Story.scriptMng, "m_ScriptLabel").text);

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
		Assert.Equal("Class president, always on time.", string.Concat(Array.ConvertAll(intro.mentManager[1].mentLabelRoot.GetComponentsInChildren<UILabel>(), l => l.text)));
		intro.OnNextClick();
		PlayerLoop.RunUntilIdle(600);
		intro.OnNextClick();
		PlayerLoop.Frames(2);
		Assert.Equal("Let's go.", StoryScene.Field<UILabel>(Story.scriptMng, "m_ScriptLabel").text);

		Next();
		PlayerLoop.RunUntilIdle(600);
		PrologueMentUnit endMent = Shown<PrologueMentUnit>();
		Assert.Equal("That was how my story began.", endMent.mentLabel[0].text);
		endMent.OnNextForce();
		endMent.OnNextForce();
		PlayerLoop.RunUntilIdle(600);
		Assert.True(Shown<StoryPrologueEndObj>().illustCollider.enabled);
		Shown<StoryPrologueEndObj>().OnEndObject();
		PlayerLoop.RunUntilIdle(600);
		Assert.Equal("True", PlayerPrefs.GetString("isCompletePrologue"));
		Assert.NotNull(GameObject.Find("WaitRoomMarker"));
		Assert.Empty(Debug.Exceptions);
	}
}
