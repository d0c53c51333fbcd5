// The scenes beyond the start (host/Boot.cs lays out the first scene, Intro, Main and ResourceDown): the story and prologue,
// the wait room and its destinations, laid out as their scene files hold them, with the prefabs and popups they open.
using System;
using System.Collections.Generic;
using System.Linq;
using CommonDefine;
using UnityEngine;
using UnityEngine.SceneManagement;

public static partial class Boot
{
	static void RegisterScenes()
	{
		// Story, then the wait room, then its destinations.
		RegisterStory();
		RegisterWaitRoom();
		RegisterOtherScenes();
	}

	// ---- the story scene, the prologue and the character prefabs ----
	// The story scene as its inspector lays it out: StorySceneManager with its managers, one object prefab per
	// StoryObjectManager animation type and one end panel per StoryEndObjectManager type; the prologue scene that starts it;
	// the characters' prefabs under Resources.
	static void RegisterStory()
	{
		// The characters' prefabs, wired as in the project.
		foreach (eCharacterType type in Enum.GetValues(typeof(eCharacterType)))
		{
			// This compares underlying enum values: every eCharacterType below Jin uses the boy
			// prefab, girl is skipped, and the rest are NPCs.
			if (type < eCharacterType.Jin)
				Resources.Register("Prefabs/Character/Boy/" + type, () => Prefabs<BoyObjectUnit>(typeof(BoyObjectUnit))[0]);
			else if (type != eCharacterType.girl)
				Resources.Register("Prefabs/Character/NPC/" + type, () =>
				{
					// One pose per eOldType; none for the school look, so the default pose shows.
					NPCObjectUnit npc = GameObject.CreatePrefab(type.ToString()).AddComponent<NPCObjectUnit>();
					// Two entries indexed by eOldType; the second is left null.
					npc.poseArr = new[] { Part<NPCPoseUnit>(npc.transform, "DefaultPose"), null };
					Fill(npc);
					// Serialized runs after Fill, so only arrays still null become empty.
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
		Set(story, "m_IsSaveBackScene", false);	// not a back target: its own back leaves it
		story.End_StoryResetType = new[] { eScriptType.Prologue, eScriptType.Ending };
		story.dontUseSkipBtnObj = new[] { eStoryObjectType.Selection, eStoryObjectType.Competition, eStoryObjectType.Illust_End };
		story.dontUseSkipBtnScript = new[] { eScriptType.Prologue };
		story.DontUseTopBarScriptType = new[] { eScriptType.Prologue };
		// This holds one "0" string per eScriptType name.
		story.scriptLikePointBonusValue = Array.ConvertAll(Enum.GetNames(typeof(eScriptType)), n => "0");
		// The cover shows for the stories whose info names a cover illustration; the others start at once.
		eScriptType[] covered = { eScriptType.Episode, eScriptType.Competition, eScriptType.Ending, eScriptType.NormalEnding, eScriptType.HappyEnding };
		// This holds one CoverUIInfo per eScriptType value, in enum order. Only Episode also shows
		// its prefab.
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
		// The heart opening waits a second, then widens its mask.
		StoryHeartOpenScreenEffect heartOpen = (StoryHeartOpenScreenEffect)story.objectMng.storyObjUnitArr[11];
		heartOpen.delayTime = 1f;
		heartOpen.maskInitVector = new Vector4(0f, 0f, 100f, 100f);
		// StoryEndObjectManager.eEndObj order; none shows until the manager opens it.
		foreach (StoryEndObjectController wired in story.storyEndObjMng.endObjArr)
			wired.gameObject.SetActive(false);
		story.likePointUpObj.gameObject.SetActive(false);
		story.storyEndObjMng.endObjArr = Prefabs<StoryEndObjectController>(typeof(StorySpinOffObject), typeof(StoryDateObject),
			typeof(LikePointUpObject), typeof(StoryEndGotyaTicketPop), typeof(StoryEndGetGoldPop), typeof(StoryReviewObject));
		Transform tweens = story.transform;
		story.characterMng.showTweener = new UITweener[] { Part<TweenAlpha>(tweens, "ShowTween") };
		// m_BGTweener[0] turns the background on and [1] turns it off; the Field read below relies
		// on that order.
		Set(story.bgMng, "m_BGTweener", new UITweener[] { Part<TweenAlpha>(tweens, "BGOn"), Part<TweenAlpha>(tweens, "BGOff") });
		// The background fades out, then the new one loads and fades in.
		Field<UITweener[]>(story.bgMng, "m_BGTweener")[1].onFinished.Add(new EventDelegate(story.bgMng, "OnEndBGOFF"));
		story.bgMng.sideBGTweener = Part<TweenAlpha>(tweens, "SideBG");
		StoryCameraController cam = story.objectMng.storyCamController;
		cam.cameraTweener = Part<TweenPosition>(cam.transform, "Shake");
		// A UITweener plays once it is enabled and active, so the shake stays off until started.
		cam.cameraTweener.enabled = false;
		// The string must match the handler's name exactly as spelled.
		cam.cameraTweener.onFinished.Add(new EventDelegate(cam, "OnCameraShkeEnd"));
		// Fill shares one label among a hierarchy; the script box has its own two.
		Set(story.scriptMng, "m_ScriptLabel", Part<UILabel>(story.scriptMng.transform, "Script"));
		Set(story.scriptMng, "m_NameLabel", Part<UILabel>(story.scriptMng.transform, "Name"));
		eStoryObjectType[] messages = { eStoryObjectType.Message_Me, eStoryObjectType.Message_Friend, eStoryObjectType.Message_Image_Me, eStoryObjectType.Message_Image_Friend };
		eStoryObjectType[] noScript = { eStoryObjectType.Selection, eStoryObjectType.Selection_Date, eStoryObjectType.Illust_End, eStoryObjectType.Prologue };
		Set(story.messageMng, "m_ThisObjType", messages);
		Set(story.selectionMng, "m_ThisObjType", new[] { eStoryObjectType.Selection, eStoryObjectType.Selection_Date });
		Set(story.phoneStateCtrl, "m_ThisObjType", new[] { eStoryObjectType.Message_Ring_Receive, eStoryObjectType.Message_Ring_Send, eStoryObjectType.Calling_Ring });
		// The script manager gets every type not in noScript or messages. A new eStoryObjectType
		// lands here unless it is listed above; the phone ring types go to both the script manager
		// and phoneStateCtrl.
		Set(story.scriptMng, "m_ThisObjType", Array.FindAll((eStoryObjectType[])Enum.GetValues(typeof(eStoryObjectType)), t => Array.IndexOf(noScript, t) < 0 && Array.IndexOf(messages, t) < 0));
		// Each message gets its own three labels, because Fill would give them one shared label.
		foreach (MessageObj message in story.messageMng.messageContents.messageObjs)
			foreach (string label in new[] { "messageLabel", "nameLabel", "anchorLabel" })
				Set(message, label, Part<UILabel>(message.transform, label));
		// Each choice button pops in as it shows.
		StorySelectionContents choice = Field<StorySelectionContents>(story.selectionMng, "m_SelectionObj");
		ButtonEffect popIn = choice.gameObject.AddComponent<ButtonEffect>();
		TweenScale scale = choice.gameObject.AddComponent<TweenScale>();
		// The pop-in scales from 80% in x and y.
		scale.from = new Vector3(0.8f, 0.8f, 1f);
		scale.enabled = false;
		popIn.buttonTweener = scale;
		story.characterMng.girlUnitData = GameBase.Instance.dataManager.characterData.GetGirlUnit();
		Field<UI2DSprite>(story.bgMng, "m_BGSprite").sprite2D = Resources.Load<Sprite>("bg_1");
		// This runs last, after every list set by hand, so only lists left unset become empty.
		Serialized(story.gameObject);
		return story;
	}

	/// The prologue prefabs' parts: the group's three units, the tweens and animation each one waits on, the boys' introduction
	/// and the end object's two steps (its closing lines, then the illustration).
	static void Prologue(StoryObjectUnit[] units)
	{
		// Index 9 is PrologueGroupController in the eAniObjectType list.
		PrologueGroupController group = (PrologueGroupController)units[9];
		PrologueStart start = Part<PrologueStart>(group.transform, "Start");
		// One TweenAlpha is added on each label's own object, in label order.
		start.mentTweener = Tweens(start.mentLabel);
		start.illustTweener = Part<TweenAlpha>(start.transform, "Illust");
		start.groupAlphaTweener = Part<TweenAlpha>(start.transform, "GroupAlpha");
		// The tween stays off until the unit starts it; its end calls OnEndPanelVisibleTween.
		start.groupAlphaTweener.enabled = false;
		start.groupAlphaTweener.onFinished.Add(new EventDelegate(start, "OnEndPanelVisibleTween"));
		IntroTitleController title = Part<IntroTitleController>(group.transform, "Title");
		Animator titleAni = Part<PrologueAniController>(title.transform, "TitleAni").gameObject.AddComponent<Animator>();
		AnimationClip clip = Clip("Title", 2f, "EndTitleAni");
		// The title clip raises ChangeMusic at 0.5 s and EndTitleAni at 2 s.
		clip.AddEvent(0.5f, "ChangeMusic");
		titleAni.states.Add(clip);
		titleAni.defaultState = clip.name;
		HeartScreentEffectObject heart = Part<HeartScreentEffectObject>(group.transform, "Heart");
		heart.maskInitVector = new Vector4(0f, 0f, 300f, 300f);
		// The group's order is start, title, heart; all three start hidden.
		group.prologueUnitArr = new PrologueUnit[] { start, title, heart };
		foreach (PrologueUnit unit in group.prologueUnitArr)
			unit.gameObject.SetActive(false);

		StoryBoyIntroduceObject intro = (StoryBoyIntroduceObject)units[13];
		intro.boyTypeArr = new[] { eCharacterType.boy_1, eCharacterType.boy_2 };
		// The chained assignment makes BGColor and starColor the same array, so changing one
		// changes the other.
		intro.BGColor = intro.starColor = new[] { Color.white, Color.black };
		intro.mentManager = new StoryBoyIntroduceMentManager[] { Part<StoryBoyIntroduceObjMainMent>(intro.transform, "MainMent"),
			Part<StoryBoyIntroduceObjIntroduceMent>(intro.transform, "IntroduceMent") };
		foreach (StoryBoyIntroduceMentManager ment in intro.mentManager)
		{
			// The key is the object's name, "MainMent" or "IntroduceMent".
			ment.jsonKey = ment.name;
			// Seven Colors, all left at their default value.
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
		// When its lines end, the ment unit sends EndCurObject to the end object.
		endMent.endCallObj = end.gameObject;
		endMent.endCallMessage = "EndCurObject";
		TweenAlpha illust = Part<TweenAlpha>(end.transform, "EndIllust");
		illust.onFinished.Add(new EventDelegate(end, "OnEndTween"));
		// Step order: the closing lines first, then the illustration.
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
			// The index keeps repeated types apart, e.g. "StoryDoorObject0" and
			// "StoryDoorObject1".
			GameObject go = GameObject.CreatePrefab(types[i].Name + i);
			prefabs[i] = (T)go.AddComponent(types[i]);
			Fill(prefabs[i]);
			Serialized(go);
		}
		return prefabs;
	}

	// ---- the wait room ----

	static void RegisterWaitRoom()
	{
		SceneManager.RegisterScene(eScene.Scene_WaitRoom.ToString(), WaitRoom);
	}

	/// The wait-room scene as its inspector wires it: the two places under WaitPlaceManager, both off until it picks one.
	static void WaitRoom()
	{
		WaitRoomSceneManager w = Scene<WaitRoomSceneManager>(eScene.Scene_WaitRoom, eScene.Scene_Main);
		WaitPlaceManager places = w.waitRoomManager;
		Part<RParticleCam>(w.transform, "ParticleCam");	// my room's deco particles: off while a popup covers them
		// This hides the places Fill put under the manager; only the two named below are used.
		foreach (WaitPlaceController extra in w.waitRoomManager.GetComponentsInChildren<WaitPlaceController>(true))
			extra.gameObject.SetActive(false);
		Set(places, "m_WaitPlaceObjs", new WaitPlaceController[] { w.myRoomContents, w.outSideContents });
		// Only Fill's first two toggles are kept; the others stay in the hierarchy, unreferenced.
		places.toggleObjs = places.toggleObjs.Take(2).ToArray();
		for (int i = 0; i < 2; i++)
		{
			// The toggle index is the place type: 0 and 1.
			places.toggleObjs[i].waitPlaceType = (WaitPlaceManager.eWaitPlaceType)i;
			Set(places.toggleObjs[i], "m_Color", new[] { Color.white, Color.black });
		}
		w.inviteBoyMng.girlPosX = new[] { 0f, -150f };
		// The wired unit is hidden before the reference is replaced. After this the wait manager
		// and my room share the girl unit from characterData.
		w.inviteBoyMng.girlUnit.gameObject.SetActive(false);	// the heroine is the girl prefab
		w.inviteBoyMng.girlUnit = w.myRoomContents.girlUnit = GameBase.Instance.dataManager.characterData.GetGirlUnit();
		// One ChangeLookPop is shared by the cabinets and the prize listener.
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
		// This is read once, at layout; a later change to isShowEndingToast does not show the
		// toast.
		Make<WaitRoomEndingAlertToastPop>(outside, "EndingToast").gameObject.SetActive(GameBase.Instance.dataManager.storyData.isShowEndingToast);	// after an ending
		Make<WaitRoomPrizeRewardListener>(w.transform, "PrizeRewardListener", ("changeLookPopObj", changed));
		MyRoom(w.myRoomContents);
		// The back key: an open cabinet closes its list (it adds itself as it opens); the places are tabs, so back leaves the scene.
		foreach (RLayerController layer in w.GetComponentsInChildren<RLayerController>(true))
		{
			layer.prevLayerObj = null;
			layer.deactiveObj = null;
			layer.isDontUseAutoAddLayer = true;
		}

		// The scene's popups: the start popups first (the special attendance popup joins them), the boy-ticket popup at [12]
		// (WaitRoomPrizeRewardListener opens it by index); the buttons open those only the inspector opens.
		RPopupManager popups = GameBase.Instance.popupManager;
		w.packagePop = Prefab<PackagePop>("PackagePop", ("isStartPopup", true));
		// selectTapGroup[0] relies on the entries Fill made.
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
		// The list holds 12 popups before this. Inserting at 0 pushes albumInducePop to 12; the
		// next insert puts the boy ticket at 12 and moves albumInducePop to 13. Swapping the two
		// inserts would leave the boy ticket at 13.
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
		Button(w.myRoomContents.transform, "GotyaBtn", w.myRoomContents, "OnGotYa");
		Button(w.myRoomContents.transform, "RecordBtn", w.myRoomContents, "OnMemoryBox");
		Button(w.myRoomContents.transform, "MiniStoryBtn", w.myRoomContents, "OnMiniStory");
		// Both places start hidden; the wait manager shows one.
		w.myRoomContents.gameObject.SetActive(false);
		w.outSideContents.gameObject.SetActive(false);
		w.gameObject.SetActive(true);
	}

	/// The boy-ticket popup: one entry per boy (the wait room's popup list holds it; RInappManager.boyTicketPop opens it elsewhere).
	public static InviteTicketPop_CharacterManager BoyTicketPrefab()
	{
		// Every call builds a new prefab, so the in-app manager and the wait room each hold their
		// own boy-ticket popup.
		return Prefab<InviteTicketPop_CharacterManager>("BoyTicketPop", ("m_ContentsPrefab", Prefab<InviteTicketPopupContents>("Boy")),
			("m_InviteBoyInfo", Enumerable.Range(0, 6).Select(i => new InviteTicketPop_CharacterManager.InviteBoyInfo { boyType = (eCharacterType)i }).ToArray()));
	}

	/// A special attendance day, as the special attendance popup lists them: colours per its eColor, the new-day mark's tween.
	public static SpecialAttendanceUnit SpecialAttendanceUnitPrefab()
	{
		// UIColor is the shared Colors array, not a copy.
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
		// The typewriter's end calls the bubble's OnEndTypeWritterEffect.
		typer.onFinished.Add(new EventDelegate(bubble.OnEndTypeWritterEffect));
		Set(bubble, "m_TypeWriterEffect", typer);
		return bubble;
	}

	static Transform[] Children(Transform parent, string name, int count)
	{
		// The children are named name + index, e.g. "ItemPos0" … "ItemPos19".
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
		// The tweens are set before Fill so Fill keeps them; Fill wires only what is still empty.
		cloth.selectTweener = CabinetTweens(cloth);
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
		// Only look 0 is worn by hand.
		spinOff.menuallyItemIndexArr = new[] { 0 };
		spinOff.canWearAccType = new[] { eBoyLookType.DefaultLook, eBoyLookType.SpinOffLook };
		// Tap i has eTapType i. cabinetObjArr below lists my look first and then the three boys'
		// cabinets, which gives the four taps one cabinet each.
		ClothRoomTapUnit[] taps = Enumerable.Range(0, 4).Select(i => Make<ClothRoomTapUnit>(lists, "Tap" + i, ("tapType", (ClothRoomTapController.eTapType)i), ("tapTitleColor", Colors))).ToArray();
		Make<ClothRoomTapController>(lists, "Taps", ("tapUnitArr", taps), ("cabinetObjArr", new[] { myLook.gameObject }.Concat(boys.Select(b => b.gameObject)).ToArray()));
	}

	/// <summary>
	/// These arrays are shared by reference among all units that receive them; changing one element
	/// changes it for all of them.
	/// </summary>
	static readonly ShopLookUnit.eFrameSpriteType[] Frames = { ShopLookUnit.eFrameSpriteType.greenFrame, ShopLookUnit.eFrameSpriteType.blueFrame, ShopLookUnit.eFrameSpriteType.pinkFrame };

	static readonly Color[] Colors = { Color.white, Color.black, Color.black, Color.white };

	/// My room: the deco cabinet (item and interior lists, as the tap controller shows them), the room's items and furniture, the deco
	/// score, the gold toast.
	static void MyRoom(MyRoomContents room)
	{
		MyRoomDecoCabinetManager cabinet = room.myRoomDecoManager.decoCabinetObj;
		// Same pattern as the cloth cabinet: the tweens first, then Fill for what is left.
		cabinet.selectTweener = CabinetTweens(cabinet);
		Fill(cabinet);
		Transform lists = cabinet.cabinetObj.transform;
		MyRoomItemDecoCabinet items = Make<MyRoomItemDecoCabinet>(lists, "Items", ("dataFilePath", "JsonDatas/MyRoomItemDecoValueData"),
			("itemListUnit", Prefab<MyRoomDecoItemListUnit>("ItemUnit", ("UIColor", Colors))));
		MyRoomInteriorDecoCabinet interiors = Make<MyRoomInteriorDecoCabinet>(lists, "Interiors", ("dataFilePath", "JsonDatas/MyRoomInteriorDecoValueData"),
			("interiorListUnit", Prefab<MyRoomDecoInteriorListUnit>("InteriorUnit", ("UIColor", Colors))));
		// The item tap keeps tapType at its default; only the interior tap sets it.
		MyRoomDecoTapUnit[] taps = { Make<MyRoomDecoTapUnit>(lists, "ItemTap", ("tapTitleColor", Colors)), Make<MyRoomDecoTapUnit>(lists, "InteriorTap", ("tapType", MyRoomDecoTapController.eTapType.interior), ("tapTitleColor", Colors)) };
		Make<MyRoomDecoTapController>(lists, "Taps", ("tapUnitArr", taps), ("cabinetObjArr", new[] { items.gameObject, interiors.gameObject }));
		// 20 effect positions match the 20 room items below.
		MyRoomDecoItem roomItems = Make<MyRoomDecoItem>(room.transform, "RoomItems", ("effectPosArr", Children(room.transform, "ItemPos", 20)));
		roomItems.itemArr = Children(roomItems.transform, "Item", 20).Select(t => t.gameObject).ToArray();
		// Five furniture slots: five positions, five sounds left null, five sprites.
		Make<MyRoomDecoInterior>(room.transform, "Interior", ("interiorCabinet", interiors), ("effectPosArr", Children(room.transform, "FurniturePos", 5)),
			("soundEffectArr", new string[5]), ("bedDeco", BedDeco(room.transform)), ("interiorSpriteArr", Enumerable.Range(0, 5).Select(i => Make<UISprite>(room.transform, "Furniture" + i)).ToArray()));
		Make<MyRoomNewMiniStoryChecker>(room.transform, "MiniStoryMark");
		Make<MyRoomShowController>(room.transform, "ShowCtrl", ("characterObj", room.girlRoot));
		Make<DecoSlider>(lists, "DecoSlider");
		Make<MyRoomCheckToastAlert>(room.transform, "ToastAlert", ("goldToastPop", Prefab<WaitRoomGoldToastPop>("GoldToast")));
	}

	/// A cabinet's Disappear and Appear tweens, played by its code; their ends call back as the inspector wires them.
	static UITweener[] CabinetTweens(MonoBehaviour cabinet)
	{
		UITweener disappear = Make<TweenAlpha>(cabinet.transform, "Disappear"), appear = Make<TweenAlpha>(cabinet.transform, "Appear");
		// Both tweens start off so neither plays on enable; the order is Disappear, then Appear.
		disappear.enabled = appear.enabled = false;
		disappear.onFinished.Add(new EventDelegate(cabinet, "OnDisappearTweenEnd"));
		appear.onFinished.Add(new EventDelegate(cabinet, "OnEndTween"));
		return new[] { disappear, appear };
	}

	// ---- the wait room's destinations: gacha, album, dates, his room, mini-stories and the record gallery ----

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
		// The wired child is hidden but stays in the hierarchy. The field then points at a new
		// prefab asset named after the type.
		wired.gameObject.SetActive(false);
		return Prefab<T>(typeof(T).Name);
	}

	/// A page shown over `under`: the back key closes it and shows the page under it.
	static void Over(RLayerController page, RLayerController under)
	{
		// The back key hides this page and returns to under.
		page.deactiveObj = page.gameObject;
		page.prevLayerObj = under;
	}

	/// Five prize managers with equal rates, a turtle and egg animations whose clips carry the events the game's handlers rely on.
	static void GotyaScene()
	{
		GotyaSceneManager gotya = Scene<GotyaSceneManager>(eScene.Scene_Gotya, eScene.Scene_WaitRoom);
		GotyaResultController result = gotya.gotyaResultCtrl;
		// The scene uses the same turtle controller as the result controller.
		gotya.turtleActionCtrl = result.turtleActionCtrl;
		Animator turtle = gotya.turtleActionCtrl.turAni = gotya.turtleActionCtrl.gameObject.AddComponent<Animator>();
		turtle.states.Add(Clip("ResutEggAni", 1f, "EndResultAction"));
		result.m_EggResultObj = Prefab<EggResultAniController>("EggResult");
		Animator egg = result.m_EggResultObj.eggResultAni = result.m_EggResultObj.gameObject.AddComponent<Animator>();
		egg.states.Add(Clip("EggResult", 1f, "OnEndEggAction"));
		egg.states.Add(Clip("EndEggEffect", 1f, "OnEndEggAction"));
		result.resultItemObj = Prefab<GotyaResultItem>("GotyaResultItem");
		result.gotyaItemArr = new GotyaItemController[] { gotya.albumKeyMngr, gotya.decoItemMngr, gotya.inviteTicketMngr, gotya.specialClothMngr, gotya.interiorMngr };
		// The index is the item type: managers 0 to 4 get rate "20" each, 5 × 20 = 100.
		for (int i = 0; i < result.gotyaItemArr.Length; i++)
			Set(result.gotyaItemArr[i], "gotyaRateInfo", new GotyaRateInfo { gotyaItemType = (eGotyaItemType)i, gotyaRate = "20" });
		gotya.bonusCtrl.timerMinute = 10;
		// Both state objects are created at the top level, with no parent.
		gotya.bonusCtrl.btnStateObjArr = new[] { new GameObject("Enable"), new GameObject("Disable") };
		gotya.gameObject.SetActive(true);
	}

	/// Chapter and story pages with their unit prefabs, the puzzles (one piece per boy), the other-album switch.
	static void AlbumScene()
	{
		AlbumSceneManager album = Scene<AlbumSceneManager>(eScene.Scene_Album, eScene.Scene_WaitRoom);
		AlbumChapterSelectController chapters = Field<AlbumChapterSelectController>(album, "m_ChapterSelectPage");
		chapters.chapterUnit = PrefabOf(chapters.chapterUnit);
		// Two colours, both left at their default value.
		chapters.chapterUnit.UIColor = new Color[2];
		AlbumStoryController stories = Field<AlbumStoryController>(album, "m_StorySelectPage");
		stories.storyBtnUnit = PrefabOf(stories.storyBtnUnit);
		stories.storyBtnUnit.btnColor = new Color[2];
		album.ObjGroup = new[] { chapters.gameObject, stories.gameObject };	// eGroupType order
		Over(stories, chapters);
		stories.fullIllustObj.showIllustTweenAni = stories.fullIllustObj.gameObject.AddComponent<TweenAlpha>();
		stories.fullIllustObj.shareValue = "20";	// gold for sharing a chapter's full illustration
		stories.fullIllustObj.gameObject.SetActive(false);
		foreach (AlbumPuzzleController puzzle in stories.puzzleCtrl)
			for (int i = 0; i < puzzle.puzzleUnit.Length; i++)
			{
				// Fill's 8 units get character types 0–5, then 0 and 1 again.
				puzzle.puzzleUnit[i]._puzzleCharacterType = (eCharacterType)(i % 6);
				puzzle.puzzleUnit[i].diableTweener = puzzle.puzzleUnit[i].gameObject.AddComponent<TweenAlpha>();
			}
		OtherAlbumController other = Part<OtherAlbumController>(album.transform, "OtherAlbum");
		// Only the second album unit is set to Album_Twenty.
		other.albumUnitArr[1].thisAlbumType = eAlbumType.Album_Twenty;
		album.gameObject.SetActive(true);
	}

	/// Boy buttons, date tips with illust names and previews, couple looks, the date and character controllers.
	static void DateScene()
	{
		SelectDateSceneManager date = Scene<SelectDateSceneManager>(eScene.Scene_SelectDate, eScene.Scene_WaitRoom);
		DateStoryInfoController info = date.storyInfoCtrl;
		info.boyBtnUnit = PrefabOf(info.boyBtnUnit);
		DateTipBoxController tip = info.GetComponentInChildren<DateTipBoxController>(true);
		tip.illustFileNameHeaderArr = new[] { "date_n1_{0}", "date_n2_{0}", "date_s1_{0}", "date_s2_{0}" };
		// AddRange appends to whatever the list already holds.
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

	/// The room choice popup, the spin-off item prefab, two spin-off stories sharing the tip.
	static void HisRoomScene()
	{
		HisRoomSceneManager room = Scene<HisRoomSceneManager>(eScene.Scene_HisRoom, eScene.Scene_WaitRoom);
		// This is a separate instance from the wait room's his-room popup.
		room.curScenePopArr[0] = ChoiceHisRoomPrefab();
		room.itemUnit = PrefabOf(room.itemUnit);
		room.itemUnit.spinoffAccIndexArr = new[] { 0 };
		room.itemUnit.canWearAccType = new[] { eBoyLookType.DefaultLook, eBoyLookType.SpinOffLook };
		SpinOffStoryManager stories = room.storyMng;
		stories.tipMent.showTweener = stories.tipMent.gameObject.AddComponent<TweenAlpha>();
		stories.spinOffStoryUnit = new SpinOffStoryUnit[2];
		// The two stories share one tip, with m_StoryIndex 0 and 1.
		for (int i = 0; i < 2; i++)
		{
			SpinOffStoryUnit unit = stories.spinOffStoryUnit[i] = Part<SpinOffStoryUnit>(stories.transform, "Story" + i);
			Set(unit, "m_StoryIndex", i);
			unit.tipMent = stories.tipMent;
		}
		room.gameObject.SetActive(true);
	}

	/// The story list page and the story page (characters in their places, speech tweens, camera shake).
	static void MiniStoryScene()
	{
		MiniStorySceneManager mini = Scene<MiniStorySceneManager>(eScene.Scene_MiniStory, eScene.Scene_WaitRoom);
		// The pages Fill made are hidden; the list below replaces them.
		foreach (MiniStoryPageController wired in mini.pageGroupArr)
			wired.gameObject.SetActive(false);
		MiniStoryPageController list = Make<MiniStoryPageController>(mini.transform, "StoryListPage", ("isDontUseAutoAddLayer", true));
		list.pageType = MiniStorySceneManager.ePageType.WaitRoom;
		Over(mini.miniStoryPageCtrl, list);
		StoryUnitController units = Part<StoryUnitController>(list.transform, "StoryUnits");
		units.storyUnit = PrefabOf(units.storyUnit);
		mini.miniStoryPageCtrl.pageType = MiniStorySceneManager.ePageType.MiniStory;
		// pageGroupArr order: the list page, then the story page.
		mini.pageGroupArr = new[] { list, mini.miniStoryPageCtrl };
		for (int i = 0; i < mini.miniStoryPageCtrl.characterUnit.Length; i++)
			mini.miniStoryPageCtrl.characterUnit[i].curTransIndex = i;
		// Every script unit, including inactive ones, gets its own speech tween.
		foreach (MiniStoryScriptUnit unit in mini.GetComponentsInChildren<MiniStoryScriptUnit>(true))
			unit.speechTweenAni = unit.gameObject.AddComponent<TweenAlpha>();
		mini.miniStoryPageCtrl.camCtrl.cameraTweener = mini.miniStoryPageCtrl.camCtrl.gameObject.AddComponent<TweenPosition>();
		mini.gameObject.SetActive(true);
	}

	/// The boys' illust album (one shared full-view), boy buttons, episode minicuts.
	static void RecordScene()
	{
		RecordSceneManager record = Scene<RecordSceneManager>(eScene.Scene_Record, eScene.Scene_WaitRoom);
		// The episode page over the dates page, the scene's own.
		foreach (RLayerController wired in record.layerObjArr)
			wired.gameObject.SetActive(false);
		// Fill's layers are hidden above; only the episode and date pages remain in the list.
		record.layerObjArr = new RLayerController[] { record.episodeMng, record.dateMng };
		Over(record.episodeMng, record.dateMng);
		record.dateMng.isDontUseAutoAddLayer = true;
		// One full view, shown on a tap.
		RecordShowIllustObj show = Make<RecordShowIllustObj>(record.transform, "ShowIllust", ("isDontUseAutoAddLayer", true));
		show.illustRoot.SetActive(false);
		// Each unit's own full view is hidden, and all units point at the one shared view.
		foreach (RecordDateBoyAlbumUnit unit in record.dateMng.albumMng.albumUnit)
		{
			unit.showIllustObj.gameObject.SetActive(false);
			unit.showIllustObj = show;
			unit.illustFileName = new[] { "illust_lock", "illust_open" };
			unit.fullIllustFileNameHeader = "happy_{0}";
		}
		// Only the first unit is set to HappyEnding.
		record.dateMng.albumMng.albumUnit[0].illustType = eScriptType.HappyEnding;
		RecordSelectBoyManager boys = Part<RecordSelectBoyManager>(record.transform, "SelectBoy");
		boys.boyBtnUnit = PrefabOf(boys.boyBtnUnit);
		boys.selectBoyMng.sdTweener = boys.selectBoyMng.gameObject.AddComponent<TweenAlpha>();
		RecordMinicutController minicuts = Part<RecordMinicutController>(record.transform, "Minicuts");
		minicuts.minicutUnit = PrefabOf(minicuts.minicutUnit);
		minicuts.minicutUnit.showIllustObj.gameObject.SetActive(false);
		// The minicut prefab uses the same shared full view.
		minicuts.minicutUnit.showIllustObj = show;
		record.gameObject.SetActive(true);
	}
}
