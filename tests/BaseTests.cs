/*
 * Drives the booted game through the managers on GameTest's Game and asserts on the saved
 * PlayerPrefs, the open popups and the UI they change. Most tests act, then step PlayerLoop with
 * Frame, Advance or RunUntilIdle before asserting, because closing popups, tweens and server
 * replies land on later frames. Save data lives in one aggregate string under
 * DataManager.SAVE_DATE, made of "#key@value" pairs, which several tests read directly. Each test
 * ends by asserting that Debug.Exceptions is empty, so any exception the game logs fails it.
 */
using System.Collections.Generic;
using System.Linq;
using CommonDefine;
using SaveDataManager;
using UnityEngine;
using Xunit;

/// Popups, currency, save data, settings and library parts.
public class BaseTests : GameTest
{
	/// The object a popup calls back (a scene object with the handler a designer named in the inspector).
	public class Receiver : MonoBehaviour
	{
		/// <summary>
		/// Records handler names in call order, so a test can check both which callbacks ran and in
		/// what order.
		/// </summary>
		public List<string> calls = new List<string>();
		/// <summary>
		/// The handlers are private, so they can only be reached by a call by name, such as the
		/// popup's handler strings or AnimationEvent's Method.
		/// </summary>
		void OnConfirm() { calls.Add("OnConfirm"); }
		void OnRefuse() { calls.Add("OnRefuse"); }
	}

	public BaseTests()
	{
		// The base constructor has already booted the game, so clearing here means exceptions
		// logged during boot do not fail the final Assert.Empty checks.
		Debug.Exceptions.Clear();
	}

	RPopupManager Popups { get { return Game.popupManager; } }
	DataManager DM { get { return Game.dataManager; } }

	/// <summary>
	/// Sets only the type and count, leaving every other field of Conditions at its default.
	/// </summary>
	static Conditions Condition(eCondition type, int count)
	{
		return new Conditions { conditionType = type, count = count };
	}

	/// <summary>
	/// Each open popup is a child of popupRoot, so 0 means every popup has gone; callers step a
	/// frame first so that destruction has taken effect.
	/// </summary>
	int OpenPopups() { return Game.popupRoot.transform.childCount; }

	/// <summary>
	/// includeInactive is true, so hidden popups are found too; it returns null when none of type T
	/// is open, which the gold test relies on.
	/// </summary>
	T Open<T>() where T : Component { return Game.popupRoot.GetComponentInChildren<T>(true); }

	// A start popup is queued only while each of its inspector conditions holds; opening it counts towards them.
	[Fact]
	public void PopupConditionsFollowTheirSavedCounts()
	{
		RConditionManager conditions = Game.conditionManager;
		Conditions showOnce = Condition(eCondition.ShowCount, 1), openTwice = Condition(eCondition.OpenCount, 2), daily = Condition(eCondition.Day, 0);
		// Worked trace: ShowCount with count 1 passes before any show, and one UpdateCondition
		// makes it fail. The saved key joins the condition type and the popup name.
		Assert.True(conditions.CheckPopupCondition(showOnce, "Reward"));
		conditions.UpdateCondition(showOnce, "Reward");
		Assert.False(conditions.CheckPopupCondition(showOnce, "Reward"));
		Assert.Contains("#ShowCountReward@1", PlayerPrefs.GetString(DataManager.SAVE_DATE));
		// OpenCount 2 still passes after one update and fails after the second.
		conditions.UpdateCondition(openTwice, "Event");
		Assert.True(conditions.CheckPopupCondition(openTwice, "Event"));
		conditions.UpdateCondition(openTwice, "Event");
		Assert.False(conditions.CheckPopupCondition(openTwice, "Event"));

		// The first start counts no day of attendance yet.
		Assert.True(conditions.CheckPopupCondition(Condition(eCondition.AttendanceCount, 0), "Reward"));
		Assert.False(conditions.CheckPopupCondition(Condition(eCondition.AttendanceCount, 1), "Reward"));
		// CurScene compares against the current scene, which right after boot is Scene_Intro.
		Assert.True(conditions.CheckPopupCondition(new Conditions { conditionType = eCondition.CurScene, showSceneType = eScene.Scene_Intro }, "Reward"));
		Assert.False(conditions.CheckPopupCondition(new Conditions { conditionType = eCondition.CurScene, showSceneType = eScene.Scene_Main }, "Reward"));

		// Shown today: not again until the server's day has changed.
		conditions.UpdateCondition(daily, "Daily");
		// Lets the pending work from the update settle before the daily check reads it.
		PlayerLoop.RunUntilIdle(300);
		Assert.False(conditions.CheckPopupCondition(daily, "Daily"));
		// Moving the server clock one day ahead and signalling OnNetworkOK makes the manager pick
		// up the new day, so the daily condition passes again.
		BillingServer.TimeOffset = System.TimeSpan.FromDays(1);
		conditions.OnNetworkOK();
		PlayerLoop.RunUntilIdle(300);
		Assert.True(conditions.CheckPopupCondition(daily, "Daily"));
		Assert.Empty(Debug.Exceptions);
	}

	// A condition set by SetPopupCondition is the one the checks read.
	[Fact]
	public void SetPopupConditionIsReadByTheChecks()
	{
		RConditionManager conditions = Game.conditionManager;
		// The count is passed as the string "1", and a ShowCount 1 check then fails as if the
		// popup had already been shown once.
		conditions.SetPopupCondition(eCondition.ShowCount, "Notice", "1");
		Assert.False(conditions.CheckPopupCondition(Condition(eCondition.ShowCount, 1), "Notice"));
		// The update raises the saved count from 1 to 2, so a check with limit 2 fails too.
		conditions.UpdateCondition(Condition(eCondition.ShowCount, 2), "Notice");
		Assert.False(conditions.CheckPopupCondition(Condition(eCondition.ShowCount, 2), "Notice"));
	}

	[Fact]
	public void CommonPopCallsItsTargetOnOkAndCancel()
	{
		Receiver receiver = new GameObject("Target").AddComponent<Receiver>();
		// The arguments are the target, the OK and cancel handler names, the title key, the
		// message, and the OK and cancel label keys.
		Popups.CreateCommonPopup(receiver.gameObject, "OnConfirm", "OnRefuse", "COMMON_ALERT", "Sure?", "COMMON_YES", "COMMON_NO");
		CommonPop pop = Open<CommonPop>();
		// The message is shown wrapped in NGUI colour markup.
		Assert.Equal("[3e3e3e]Sure?[-]", pop.mentLabel.text);
		// The second button shows because a cancel label was given.
		Assert.True(pop.btns[1].activeSelf);
		pop.OnOK();
		PlayerLoop.Frame();
		Assert.Equal(0, OpenPopups());

		Popups.CreateCommonPopup(receiver.gameObject, "OnConfirm", "OnRefuse", "COMMON_ALERT", "Sure?", "COMMON_YES", "COMMON_NO");
		Open<CommonPop>().OnCancel();
		PlayerLoop.Frame();
		// OK called OnConfirm and cancel called OnRefuse, each exactly once.
		Assert.Equal(new[] { "OnConfirm", "OnRefuse" }, receiver.calls);

		// An alert with no OK handler just closes.
		Popups.CreateCommonPopup(receiver.gameObject, string.Empty, string.Empty, "COMMON_ALERT", "Note", "COMMON_OK");
		pop = Open<CommonPop>();
		// With only an OK label, the second button is hidden.
		Assert.False(pop.btns[1].activeSelf);
		pop.OnOK();
		PlayerLoop.Frame();
		// The count stays at 2 because an empty handler name calls nothing.
		Assert.Equal(2, receiver.calls.Count);
		Assert.Equal(0, OpenPopups());
		// IsNullList is true only when no popup is open or waiting.
		Assert.True(Popups.IsNullList());
		Assert.Empty(Debug.Exceptions);
	}

	[Fact]
	public void ShortGoldPromptsAndOkOpensTheGoldShop()
	{
		RGoodsManager goods = Game.goodsManager;
		// The top bar is shown so that its gold label exists and follows the balance.
		Game.topBarManager.SetTopBarGroup(true);
		goods.SetGoodsValue(eGoodsType.Gold, "50");
		// The gold balance is also stored under CAN_BUY_VALUE.
		Assert.Equal("50", PlayerPrefs.GetString(RGoodsManager.CAN_BUY_VALUE));
		Assert.Equal("50", Game.topBarManager.goodsContents.goldLabel.text);

		// With 50 gold, a cost of 80 returns false and, with the second argument true, opens a
		// shortage alert; its OK then opens the charge shop on the gold tab and leaves the balance
		// untouched.
		Assert.False(goods.IsCanBuyValue("80", true));
		Open<CommonPop>().OnOK();
		PlayerLoop.RunUntilIdle(300);

		ChargeGoodsPop shop = Open<ChargeGoodsPop>();
		Assert.NotNull(shop);
		Assert.Equal(eChargeType.gold, shop.selectChargeType);
		Assert.Null(Open<CommonPop>());
		Assert.Equal("50", goods.canBuyValue);
		Assert.Empty(Debug.Exceptions);
	}

	[Fact]
	public void BalancesNeverGoBelowZeroAndShortPaymentsTakeNothing()
	{
		RGoodsManager goods = Game.goodsManager;
		goods.SetGoodsValue(eGoodsType.Gold, "30");
		// A payment of 40 from 30 takes nothing and opens no popup; a payment of 10 then leaves
		// 20.
		goods.SetPayCanBuyValue("40");
		Assert.Equal("30", goods.canBuyValue);
		Assert.True(Popups.IsNullList());
		goods.SetPayCanBuyValue("10");
		Assert.Equal("20", goods.canBuyValue);
		// A result below zero is stored as "0".
		goods.SetGoodsValue(eGoodsType.Gold, "-50");
		Assert.Equal("0", goods.canBuyValue);

		goods.SetGoodsValue(eGoodsType.GotyaTicket, "2");
		goods.SetGoodsValue(eGoodsType.GotyaTicket, "-5");
		goods.SetGoodsValue(eGoodsType.AlbumKey, "3");
		goods.SetGoodsValue(eGoodsType.BoyTicket, "4");
		// The BoyTicket pair reads back only the last value, 1.
		goods.SetGoodsValue(eGoodsType.BoyTicket, "1");
		Assert.Equal("0", PlayerPrefs.GetString(RGoodsManager.CAN_GOTYA_VALUE));
		Assert.Equal("3", PlayerPrefs.GetString(RGoodsManager.CAN_OPEN_KEY_VALUE));
		Assert.Equal("1", goods.boyTicketValue);
		Assert.Empty(Debug.Exceptions);
	}

	[Fact]
	public void SaveDataKeepsTheAggregateAndGoesToTheCloud()
	{
		// ReadSaveDatas must run before SaveCurData so that the new pair is appended to the
		// existing aggregate instead of replacing it.
		PlayerPrefs.SetString(DataManager.SAVE_DATE, "#Old@5");
		DM.ReadSaveDatas();
		DM.SaveCurData("GirlFirstlName", "Kim");
		Assert.Equal("#Old@5#GirlFirstlName@Kim", PlayerPrefs.GetString(DataManager.SAVE_DATE));
		Assert.Equal("Kim", DM.GetData("GirlFirstlName"));
		// The second argument is what GetData returns for a missing key.
		Assert.Equal("none", DM.GetData("Missing", "none"));

		// An empty aggregate reads as empty: the next save holds only its own key.
		PlayerPrefs.SetString(DataManager.SAVE_DATE, string.Empty);
		DM.ReadSaveDatas();
		DM.SaveCurData("A", "1");
		Assert.Equal("#A@1", PlayerPrefs.GetString(DataManager.SAVE_DATE));

		string cloudData = null;
		// The load event is static, so the lambda is removed in finally to keep it from firing
		// into later tests.
		System.Action<string, string, long> onLoad = (data, desc, time) => cloudData = data;
		CloudSaveManager.ActionGameLoadSuccess += onLoad;
		try
		{
			// Before Connect, SaveCloud stores nothing, so the first Load leaves cloudData null.
			DM.SaveCloud();		// not signed in: nothing is stored
			GooglePlayConnection.Instance.Connect();
			PlayerLoop.RunUntilIdle(300);
			CloudSaveManager.Instance.Load();
			PlayerLoop.RunUntilIdle(300);
			Assert.Null(cloudData);

			// Once connected, the save and a later load return the local aggregate unchanged.
			DM.SaveCloud();
			PlayerLoop.RunUntilIdle(300);
			CloudSaveManager.Instance.Load();
			PlayerLoop.RunUntilIdle(300);
		}
		finally
		{
			CloudSaveManager.ActionGameLoadSuccess -= onLoad;
		}
		Assert.Equal("#A@1", cloudData);

		// The data files are read through GetJsonData.
		Assert.Equal("BOY_NAME_0", DM.GetJsonData("JsonDatas/CharacterInfoData")["boy_1"]["nameKey"].str);
		Assert.Empty(Debug.Exceptions);
	}

	[Fact]
	public void EpisodeInfoSavesUnderItsKeys()
	{
		EpisodeSaveInfoManager episode = Boot.Part<EpisodeSaveInfoManager>(Game.transform, "EpisodeSaveInfo");
		episode.SaveEpisodeIndex("EpisodeIndex_boy_1", "2");
		episode.SaveStoryNum("StoryNum_boy_1", "15");
		episode.SaveLastSelectionIndex("Selection_boy_1", "1");
		// GetCurIndex reads back the saved episode index as an int.
		Assert.Equal(2, episode.GetCurIndex());
		Assert.Equal("15", DM.GetData("StoryNum_boy_1"));
		Assert.Contains("#Selection_boy_1@1", PlayerPrefs.GetString(DataManager.SAVE_DATE));
		Assert.Empty(Debug.Exceptions);
	}

	MainSceneManager LoadMain()
	{
		DM.SaveCurData("GirlFirstlName", "Kim");
		Go(eScene.Scene_Main);
		return Object.FindObjectOfType<MainSceneManager>();
	}

	[Fact]
	public void SettingsSetVolumesAndVibration()
	{
		MainSceneManager main = LoadMain();
		// The volume is saved before the popup opens so the slider shows it; the unsaved SFX
		// volume shows 1.
		DM.SaveCurData("BgmVolume", "0.5");
		main.OnSettingPopBtn();
		SettingPopup setting = Open<SettingPopup>();
		Assert.Equal(0.5f, setting.volumeSlider[0].value);
		Assert.Equal(1f, setting.volumeSlider[1].value);
		Assert.True(setting.viberateToggle.toggleUnitArr[0].GetToggleValue());
		Assert.True(setting.cloudBtn.activeSelf);

		setting.OnBGMVolumeChange(0f);
		setting.OnSFXVolumeChange(0.3f);
		setting.viberateToggle.OnToggle();
		Assert.Equal("progressbar_p1_4", setting.BGMThumb.spriteName);
		Assert.Equal("progressbar_p1_3", setting.SFXThumb.spriteName);
		// Volumes are stored as strings, and turning vibration off stores "False".
		Assert.Equal("0", PlayerPrefs.GetString("BgmVolume"));
		Assert.Equal("0.3", PlayerPrefs.GetString("SfxVolume"));
		Assert.Equal("False", PlayerPrefs.GetString("VibrateState"));
		Assert.False(setting.viberateToggle.toggleUnitArr[0].selectObj.activeSelf);
		setting.OnPersonalInfoLinkBtn();
		Assert.Equal("https://privacy.example/", Application.OpenedURLs.Last());
		Assert.Empty(Debug.Exceptions);
	}

	[Fact]
	public void CloudLoginHidesTheCloudButtonAndEmptyMusicIsIgnored()
	{
		MainSceneManager main = LoadMain();
		// With CloudLogin saved as the login type, the popup hides its cloud button and is 500
		// high.
		DM.SaveLocalData(DataManager.LOGIN_TYPE, eLoginType.CloudLogin.ToString());
		main.OnSettingPopBtn();
		SettingPopup setting = Open<SettingPopup>();
		Assert.False(setting.cloudBtn.activeSelf);
		Assert.Equal(500, setting.popupSprite.height);

		Game.soundManager.PlayBGM("bgm_main");
		// An empty music id keeps the current track playing.
		Game.soundManager.PlayBGM(string.Empty);
		Assert.Equal("bgm_main", AudioController.GetCurrentMusic().audioID);
		Assert.Empty(Debug.Exceptions);
	}

	[Fact]
	public void PageFadeEndsThroughItsTweenAndParticlesPlay()
	{
		RPageEffectManager page = Game.pageEffectManager;
		page.StartEffect(RPageEffectManager.eEffectType.FadeIn);
		Assert.True(page.effectRoot.activeSelf);
		// When the fade tween ends, the effect root is hidden and the tweener disabled.
		PlayerLoop.RunUntilIdle(600);
		Assert.False(page.effectRoot.activeSelf);
		Assert.False(page.effectTweener[0].enabled);

		// The wait room's particles hide behind a popup and show again once it is closed.
		WaitRoomTap(WaitPlaceManager.eWaitPlaceType.OutSide, "InviteBtn");
		Camera particleCam = Object.FindObjectOfType<RParticleCam>().particleCam;
		Assert.False(particleCam.enabled);
		CloseAllPopups();
		Assert.True(particleCam.enabled);

		Game.commonParticleManager.PlaySystemParticle(CommonParticleManager.eCommonParticle.InviteBoy);
		Assert.True(Game.commonParticleManager.commonParticleArr[2].isPlaying);
		Assert.Empty(Debug.Exceptions);
	}

	// The main art strip: each scroll's end moves every unit to the next illustration, and the scroll goes on.
	[Fact]
	public void MainArtScrollsOnToTheNextIllustration()
	{
		MainSceneManager main = LoadMain();
		main.OnBannerEvent();
		Assert.Equal("https://event.example/banner", Application.OpenedURLs.Last());
		MainIllustController illust = main.GetComponentInChildren<MainIllustController>();
		Assert.Equal("main_illust_1", illust.scrollSpriteArr[0].illustSprite.sprite2D.name);
		// Five seconds finish one scroll; the units then show the next illustration and the tween
		// is enabled again.
		PlayerLoop.Advance(5f);
		Assert.Equal("main_illust_2", illust.scrollSpriteArr[0].illustSprite.sprite2D.name);
		Assert.True(illust.scrollTweener.enabled);
		Assert.Empty(Debug.Exceptions);
	}

	[Fact]
	public void LibraryPartsDoTheirWork()
	{
		GameObject root = new GameObject("Parts");
		// The root stays inactive while fields are set, so the components' enable-time code runs
		// with them set when it is activated; the frame then lets them apply.
		root.SetActive(false);
		AnimatedAlphaGroup alphaGroup = root.AddComponent<AnimatedAlphaGroup>();
		alphaGroup.renders = new[] { root.AddComponent<CanvasRenderer>() };
		alphaGroup.alpha = 0.4f;
		root.AddComponent<UnityEngine.UI.Scrollbar>();
		AnimatedScrollbarValue scrollValue = root.AddComponent<AnimatedScrollbarValue>();
		scrollValue.value = 0.3f;
		Receiver receiver = root.AddComponent<Receiver>();
		AnimationEvent animEvent = root.AddComponent<AnimationEvent>();
		animEvent.target = new List<GameObject> { root };
		animEvent.Method = "OnConfirm";
		root.SetActive(true);
		PlayerLoop.Frame();

		Assert.Equal(0.4f, alphaGroup.renders[0].GetAlpha());
		Assert.Equal(0.3f, scrollValue.scroll.value);
		// Sending "sendMessage" makes AnimationEvent call Method, here OnConfirm, on each target.
		root.SendMessage("sendMessage");	// an animation clip's event
		Assert.Equal(new[] { "OnConfirm" }, receiver.calls);

		GObjectPool pool = Boot.Part<GObjectPool>(root.transform, "Pool");
		Transform slot = new GameObject("Slot").transform;
		// UseObject returns the pooled object with that name and moves it under the slot;
		// UnUseAllObject moves it back under poolObj.
		Assert.Same(pool.gObjs[1], pool.UseObject(slot, pool.gObjs[1].name));
		Assert.Same(slot, pool.gObjs[1].transform.parent);
		pool.UnUseAllObject();
		Assert.Same(pool.poolObj, pool.gObjs[1].transform.parent);
		Assert.Null(pool.getObject("none"));
		ImagePool images = Boot.Part<ImagePool>(root.transform, "Images");
		images.sprites = new[] { Resources.Load<Sprite>("icon_gold") };
		Assert.Same(images.sprites[0], images.getImage("icon_gold"));

		// A sprite that loads its bundle art when enabled; a missing bundle name leaves it blank.
		Game.StartCoroutine(new BundleManager.BundleLogic().LoadBundles());
		PlayerLoop.RunUntilIdle(300);
		GameObject art = new GameObject("Art");
		art.SetActive(false);
		UI2DSprite artSprite = art.AddComponent<UI2DSprite>();
		RAssetResourceContents contents = art.AddComponent<RAssetResourceContents>();
		Boot.Set(contents, "loadType", eLoadResourceType.Sprite);
		Boot.Set(contents, "bundleType", "bg");
		Boot.Set(contents, "assetName", "bg_room");
		// With isSettingEnable true, the asset loads when the object is enabled.
		contents.isSettingEnable = true;
		art.SetActive(true);
		Assert.Equal("bg_room", artSprite.sprite2D.name);
		Assert.Empty(Debug.Exceptions);
	}

	// The bundle loader hands out a sprite on its own object and sets the caller's target to the bundle's asset.
	[Fact]
	public void BundleLoaderGivesAUsableSpriteAndSetsTheTarget()
	{
		Game.StartCoroutine(new BundleManager.BundleLogic().LoadBundles());
		PlayerLoop.RunUntilIdle(300);
		UI2DSprite sprite = Game.bundleManager.GetSpriteBundle("bg_room", BundleManager.BundleName.bg);
		Assert.True(sprite != null);
		Assert.Equal("bg_room", sprite.sprite2D.name);

		UI2DSprite target = sprite;
		// The target is passed by ref and is replaced by a different object named after the asset.
		Game.bundleManager.SetResourceBundle(ref target, "bg_room", BundleManager.BundleName.bg);
		Assert.NotSame(sprite, target);
		Assert.Equal("bg_room", target.name);
		Assert.Empty(Debug.Exceptions);
	}
}
