using System;
using System.Collections.Generic;
using CommonDefine;
using UnityEngine;
using UnityEngine.SceneManagement;

/// The story scene as its inspector lays it out: StorySceneManager with its managers, one object prefab per
/// StoryObjectManager animation type and one end panel per StoryEndObjectManager type; the prologue scene that starts it;
/// the characters' prefabs under Resources.
public static partial class Boot
{
	static void RegisterStory()
	{
		// The characters' prefabs, wired as in the project.
		foreach (eCharacterType who in Enum.GetValues(typeof(eCharacterType)))
		{
			eCharacterType type = who;
			if (type < eCharacterType.Jin)
				Resources.Register("Prefabs/Character/Boy/" + type, () => Prefabs<BoyObjectUnit>(typeof(BoyObjectUnit))[0]);
			else if (type != eCharacterType.girl)
				Resources.Register("Prefabs/Character/NPC/" + type, () =>
				{
					// One pose per eOldType; none for the school look, so the default pose shows.
					NPCObjectUnit npc = GameObject.CreatePrefab(type.ToString()).AddComponent<NPCObjectUnit>();
					npc.poseArr = new[] { Part<NPCPoseUnit>(npc.transform, "DefaultPose"), null };
					Fill(npc);
					Serialized(npc.gameObject);
					return npc;
				});
		}
		Resources.Register("Prefabs/Character/Girl/girl", () =>
		{
			GirlObjectUnit girl = Prefab<GirlObjectUnit>("girl", ("setItemTypeArr", new[] { eGirlLookType.CoupleLook, eGirlLookType.SpecialLook }),
				("couplePoseTypeArr", new[] { eCouplePoseType.ShoulderCouple }), ("coupleArmPose", new List<eCouplePoseType> { eCouplePoseType.ShoulderCouple }),
				("objectPose", new List<eCouplePoseType> { eCouplePoseType.ShoulderCouple }));
			Serialized(girl.gameObject);
			return girl;
		});
		SceneManager.RegisterScene(eScene.Scene_Story.ToString(), () => StorySceneLayout().gameObject.SetActive(true));
		// The prologue scene only hands its story to the story scene.
		SceneManager.RegisterScene(eScene.Scene_Prologue.ToString(), () => Scene<PrologueSceneManager>(eScene.Scene_Prologue, eScene.Scene_Story).gameObject.SetActive(true));
	}

	static StorySceneManager StorySceneLayout()
	{
		StorySceneManager story = Scene<StorySceneManager>(eScene.Scene_Story, eScene.Scene_WaitRoom);
		story.End_StoryResetType = new[] { eScriptType.Prologue, eScriptType.Ending };
		story.dontUseSkipBtnObj = new[] { eStoryObjectType.Selection, eStoryObjectType.Competition, eStoryObjectType.Illust_End };
		story.dontUseSkipBtnScript = new[] { eScriptType.Prologue };
		story.DontUseTopBarScriptType = new[] { eScriptType.Prologue };
		story.scriptLikePointBonusValue = Array.ConvertAll(Enum.GetNames(typeof(eScriptType)), n => "0");
		// The cover shows for the stories whose info names a cover illustration; the others start at once.
		eScriptType[] covered = { eScriptType.Episode, eScriptType.Competition, eScriptType.Ending, eScriptType.NormalEnding, eScriptType.HappyEnding };
		story.coverMng.inputUIInfo = Array.ConvertAll((eScriptType[])Enum.GetValues(typeof(eScriptType)),
			t => new CoverUIInfo { scriptType = t, isShowCover = Array.IndexOf(covered, t) >= 0, isShowPrefab = t == eScriptType.Episode });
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
		story.characterMng.showTweener = new UITweener[] { Part<TweenAlpha>(tweens, "ShowTween") };
		Set(story.bgMng, "m_BGTweener", new UITweener[] { Part<TweenAlpha>(tweens, "BGOn"), Part<TweenAlpha>(tweens, "BGOff") });
		story.bgMng.sideBGTweener = Part<TweenAlpha>(tweens, "SideBG");
		StoryCameraController cam = story.objectMng.storyCamController;
		cam.cameraTweener = Part<TweenPosition>(cam.transform, "Shake");
		cam.cameraTweener.enabled = false;
		cam.cameraTweener.onFinished.Add(new EventDelegate(cam, "OnCameraShkeEnd"));
		// Fill shares one label among a hierarchy; the script box has its own two.
		Set(story.scriptMng, "m_ScriptLabel", Part<UILabel>(story.scriptMng.transform, "Script"));
		Set(story.scriptMng, "m_NameLabel", Part<UILabel>(story.scriptMng.transform, "Name"));
		eStoryObjectType[] messages = { eStoryObjectType.Message_Me, eStoryObjectType.Message_Friend, eStoryObjectType.Message_Image_Me, eStoryObjectType.Message_Image_Friend };
		eStoryObjectType[] noScript = { eStoryObjectType.Selection, eStoryObjectType.Selection_Date, eStoryObjectType.Illust_End, eStoryObjectType.Prologue };
		Set(story.messageMng, "m_ThisObjType", messages);
		Set(story.selectionMng, "m_ThisObjType", new[] { eStoryObjectType.Selection, eStoryObjectType.Selection_Date });
		Set(story.phoneStateCtrl, "m_ThisObjType", new[] { eStoryObjectType.Message_Ring_Receive, eStoryObjectType.Message_Ring_Send, eStoryObjectType.Calling_Ring });
		Set(story.scriptMng, "m_ThisObjType", Array.FindAll((eStoryObjectType[])Enum.GetValues(typeof(eStoryObjectType)), t => Array.IndexOf(noScript, t) < 0 && Array.IndexOf(messages, t) < 0));
		foreach (MessageObj message in story.messageMng.messageContents.messageObjs)
			foreach (string label in new[] { "messageLabel", "nameLabel", "anchorLabel" })
				Set(message, label, Part<UILabel>(message.transform, label));
		story.characterMng.girlUnitData = GameBase.Instance.dataManager.characterData.GetGirlUnit();
		Field<UI2DSprite>(story.bgMng, "m_BGSprite").sprite2D = Resources.Load<Sprite>("bg_1");
		Serialized(story.gameObject);
		return story;
	}

	/// The prologue prefabs' parts: the group's three units, the tweens and animation each one waits on, the boys' introduction
	/// and the end object's two steps (its closing lines, then the illustration).
	static void Prologue(StoryObjectUnit[] units)
	{
		PrologueGroupController group = (PrologueGroupController)units[9];
		PrologueStart start = Part<PrologueStart>(group.transform, "Start");
		start.mentTweener = Tweens(start.mentLabel);
		start.illustTweener = Part<TweenAlpha>(start.transform, "Illust");
		start.groupAlphaTweener = Part<TweenAlpha>(start.transform, "GroupAlpha");
		start.groupAlphaTweener.enabled = false;
		start.groupAlphaTweener.onFinished.Add(new EventDelegate(start, "OnEndPanelVisibleTween"));
		IntroTitleController title = Part<IntroTitleController>(group.transform, "Title");
		Animator titleAni = Part<PrologueAniController>(title.transform, "TitleAni").gameObject.AddComponent<Animator>();
		AnimationClip clip = Clip("Title", 2f, "EndTitleAni");
		clip.AddEvent(0.5f, "ChangeMusic");
		titleAni.states.Add(clip);
		titleAni.defaultState = clip.name;
		HeartScreentEffectObject heart = Part<HeartScreentEffectObject>(group.transform, "Heart");
		heart.maskInitVector = new Vector4(0f, 0f, 300f, 300f);
		group.prologueUnitArr = new PrologueUnit[] { start, title, heart };
		foreach (PrologueUnit unit in group.prologueUnitArr)
			unit.gameObject.SetActive(false);

		StoryBoyIntroduceObject intro = (StoryBoyIntroduceObject)units[13];
		intro.boyTypeArr = new[] { eCharacterType.boy_1, eCharacterType.boy_2 };
		intro.BGColor = intro.starColor = new[] { Color.white, Color.black };
		intro.mentManager = new StoryBoyIntroduceMentManager[] { Part<StoryBoyIntroduceObjMainMent>(intro.transform, "MainMent"),
			Part<StoryBoyIntroduceObjIntroduceMent>(intro.transform, "IntroduceMent") };
		foreach (StoryBoyIntroduceMentManager ment in intro.mentManager)
		{
			ment.jsonKey = ment.name;
			ment.colorArr = new Color[7];
		}

		StoryPrologueNineteenObject nineteen = (StoryPrologueNineteenObject)units[14];
		nineteen.mentTweener = Tweens(nineteen.mentLabel);
		StoryBubbleScript bubble = (StoryBubbleScript)units[15];
		bubble.bubbleClearTweener = Part<TweenAlpha>(bubble.bubbleRoot.transform, "Clear");
		bubble.bubbleClearTweener.enabled = false;
		bubble.bubbleClearTweener.onFinished.Add(new EventDelegate(bubble, "OnEndVisibleTweener"));

		StoryPrologueEndObj end = (StoryPrologueEndObj)units[17];
		PrologueMentUnit endMent = Part<PrologueMentUnit>(end.transform, "EndMent");
		endMent.mentTweener = Tweens(endMent.mentLabel);
		endMent.endCallObj = end.gameObject;
		endMent.endCallMessage = "EndCurObject";
		TweenAlpha illust = Part<TweenAlpha>(end.transform, "EndIllust");
		illust.onFinished.Add(new EventDelegate(end, "OnEndTween"));
		end.showObjArr = new[] { endMent.gameObject, illust.gameObject };
		foreach (GameObject step in end.showObjArr)
			step.SetActive(false);
	}

	static UITweener[] Tweens(UILabel[] labels)
	{
		return Array.ConvertAll(labels, label => (UITweener)label.gameObject.AddComponent<TweenAlpha>());
	}

	/// One prefab asset per type, wired.
	static T[] Prefabs<T>(params Type[] types) where T : Component
	{
		T[] prefabs = new T[types.Length];
		for (int i = 0; i < types.Length; i++)
		{
			GameObject go = GameObject.CreatePrefab(types[i].Name + i);
			prefabs[i] = (T)go.AddComponent(types[i]);
			Fill(prefabs[i]);
			Serialized(go);
		}
		return prefabs;
	}
}
