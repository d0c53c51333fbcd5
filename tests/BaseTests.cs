using System.Collections.Generic;
using CommonDefine;
using SaveDataManager;
using UnityEngine;
using Xunit;

/// Popups, currency, save data, settings and library parts (J06-J09, J44).
public class BaseTests : GameTest
{
	/// The object a popup calls back (a scene object with the handler a designer named in the inspector).
	public class Receiver : MonoBehaviour
	{
		public List<string> calls = new List<string>();
		void OnConfirm() { calls.Add("OnConfirm"); }
		void OnRefuse() { calls.Add("OnRefuse"); }
		void OnRewardClosed() { calls.Add("OnRewardClosed"); }
	}

	public BaseTests()
	{
		Debug.Exceptions.Clear();
	}

	RPopupManager Popups { get { return Game.popupManager; } }
	DataManager DM { get { return Game.dataManager; } }

	static T Prefab<T>(string name) where T : Component
	{
		return Boot.Part<T>(null, name);
	}

	static Conditions Condition(eCondition type, int count)
	{
		return new Conditions { conditionType = type, count = count };
	}

	int OpenPopups() { return Game.popupRoot.transform.childCount; }

	T Open<T>() where T : Component { return Game.popupRoot.GetComponentInChildren<T>(true); }

	[Fact]
	public void ScenePopupsOpenInTurnAndCountTheirShowings()
	{
		Receiver receiver = new GameObject("BoyPage").AddComponent<Receiver>();
		ItemRewardPop reward = Prefab<ItemRewardPop>("ItemRewardPop");
		reward.isStartPopup = true;
		reward.couponDescTitle = "Gift";
		reward.rewardItemName = "Ring";
		reward.sendMsgObject = receiver.gameObject;
		reward.sendMsgMethodName = "OnRewardClosed";
		Boot.Set(reward, "titleLabel", Boot.Part<UILabel>(reward.transform, "Title"));
		Boot.Set(reward, "m_PrefKey", "Reward");
		Boot.Set(reward, "m_PopupConditions", new[] { Condition(eCondition.ShowCount, 1) });
		GetEventItemRewardPop eventPop = Prefab<GetEventItemRewardPop>("GetEventItemRewardPop");
		eventPop.isStartPopup = true;
		eventPop.getItemInfo = "Event gift";
		Boot.Set(eventPop, "m_PrefKey", "Event");
		Boot.Set(eventPop, "m_PopupConditions", new[] { Condition(eCondition.OpenCount, 3) });
		// The book ad was hidden for today: its own check keeps it out of the queue.
		DM.SaveCurData("isShowBook", "true");
		BookAdPop bookAd = Prefab<BookAdPop>("BookAdPop");
		bookAd.isStartPopup = true;

		ScenePopupManager scenePopups = Boot.Part<ScenePopupManager>(Game.sceneManager.curScene.transform, "ScenePopupManager");
		scenePopups.m_CurScenePopup = new RPopupController[] { reward, bookAd, eventPop };
		PlayerLoop.RunUntilIdle(300);

		Assert.Equal(1, OpenPopups());
		ItemRewardPop shown = Open<ItemRewardPop>();
		Assert.Contains(shown.GetComponentsInChildren<UILabel>(true), label => label.text == "Gift");
		Assert.Equal("1", DM.GetData("ShowCountReward"));
		Assert.Contains("#ShowCountReward@1", PlayerPrefs.GetString(DataManager.SAVE_DATE));

		shown.OnClosePopup();
		PlayerLoop.RunUntilIdle(300);

		Assert.Equal(new[] { "OnRewardClosed" }, receiver.calls);
		Assert.Equal(1, OpenPopups());
		Assert.Equal("Event gift", Open<GetEventItemRewardPop>().itemGetInfoLabel.text);
		Assert.Equal("1", DM.GetData("OpenCountEvent"));
		Assert.Null(Open<ItemRewardPop>());
		Open<GetEventItemRewardPop>().OnClosePopup();
		PlayerLoop.RunUntilIdle(300);
		Assert.Equal(0, OpenPopups());
		Assert.True(Popups.IsNullList());

		// The next scene start: the reward was shown its once; the event opens a second time of three.
		Boot.Part<ScenePopupManager>(Game.sceneManager.curScene.transform, "ScenePopupManager2").m_CurScenePopup = new RPopupController[] { reward, bookAd, eventPop };
		PlayerLoop.RunUntilIdle(300);
		Assert.Null(Open<ItemRewardPop>());
		Assert.NotNull(Open<GetEventItemRewardPop>());
		Assert.Equal("2", DM.GetData("OpenCountEvent"));
		Assert.Empty(Debug.Exceptions);
	}

	[Fact]
	public void CommonPopCallsItsTargetOnOkAndCancel()
	{
		Receiver receiver = new GameObject("Target").AddComponent<Receiver>();
		Popups.CreateCommonPopup(receiver.gameObject, "OnConfirm", "OnRefuse", "COMMON_ALERT", "Sure?", "COMMON_YES", "COMMON_NO");
		CommonPop pop = Open<CommonPop>();
		Assert.Equal("[3e3e3e]Sure?[-]", pop.mentLabel.text);
		Assert.True(pop.btns[1].activeSelf);
		pop.OnOK();
		PlayerLoop.Frame();
		Assert.Equal(0, OpenPopups());

		Popups.CreateCommonPopup(receiver.gameObject, "OnConfirm", "OnRefuse", "COMMON_ALERT", "Sure?", "COMMON_YES", "COMMON_NO");
		Open<CommonPop>().OnCancel();
		PlayerLoop.Frame();
		Assert.Equal(new[] { "OnConfirm", "OnRefuse" }, receiver.calls);

		// An alert with no OK handler just closes.
		Popups.CreateCommonPopup(receiver.gameObject, string.Empty, string.Empty, "COMMON_ALERT", "Note", "COMMON_OK");
		pop = Open<CommonPop>();
		Assert.False(pop.btns[1].activeSelf);
		pop.OnOK();
		PlayerLoop.Frame();
		Assert.Equal(2, receiver.calls.Count);
		Assert.Equal(0, OpenPopups());
		Assert.True(Popups.IsNullList());
		Assert.Empty(Debug.Exceptions);
	}

	[Fact]
	public void ShortGoldPromptsAndOkOpensTheGoldShop()
	{
		RGoodsManager goods = Game.goodsManager;
		Game.topBarManager.SetTopBarGroup(true);
		goods.SetGoodsValue(eGoodsType.Gold, "50");
		Assert.Equal("50", PlayerPrefs.GetString(RGoodsManager.CAN_BUY_VALUE));
		Assert.Equal("50", Game.topBarManager.goodsContents.goldLabel.text);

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
		goods.SetPayCanBuyValue("40");
		Assert.Equal("30", goods.canBuyValue);
		Assert.True(Popups.IsNullList());
		goods.SetPayCanBuyValue("10");
		Assert.Equal("20", goods.canBuyValue);
		goods.SetGoodsValue(eGoodsType.Gold, "-50");
		Assert.Equal("0", goods.canBuyValue);

		goods.SetGoodsValue(eGoodsType.GotyaTicket, "2");
		goods.SetGoodsValue(eGoodsType.GotyaTicket, "-5");
		goods.SetGoodsValue(eGoodsType.AlbumKey, "3");
		goods.SetGoodsValue(eGoodsType.BoyTicket, "4");
		goods.SetGoodsValue(eGoodsType.BoyTicket, "1");
		Assert.Equal("0", PlayerPrefs.GetString(RGoodsManager.CAN_GOTYA_VALUE));
		Assert.Equal("3", PlayerPrefs.GetString(RGoodsManager.CAN_OPEN_KEY_VALUE));
		Assert.Equal("1", goods.boyTicketValue);
		Assert.Empty(Debug.Exceptions);
	}

	[Fact]
	public void SaveDataKeepsTheAggregateAndGoesToTheCloud()
	{
		PlayerPrefs.SetString(DataManager.SAVE_DATE, "#Old@5");
		DM.ReadSaveDatas();
		DM.SaveCurData("GirlFirstlName", "Kim");
		Assert.Equal("#Old@5#GirlFirstlName@Kim", PlayerPrefs.GetString(DataManager.SAVE_DATE));
		Assert.Equal("Kim", DM.GetData("GirlFirstlName"));
		Assert.Equal("none", DM.GetData("Missing", "none"));

		// An empty aggregate reads as empty: the next save holds only its own key.
		PlayerPrefs.SetString(DataManager.SAVE_DATE, string.Empty);
		DM.ReadSaveDatas();
		DM.SaveCurData("A", "1");
		Assert.Equal("#A@1", PlayerPrefs.GetString(DataManager.SAVE_DATE));

		string cloudData = null;
		System.Action<string, string, long> onLoad = (data, desc, time) => cloudData = data;
		CloudSaveManager.ActionGameLoadSuccess += onLoad;
		try
		{
			DM.SaveCloud();		// not signed in: nothing is stored
			GooglePlayConnection.Instance.Connect();
			PlayerLoop.RunUntilIdle(300);
			CloudSaveManager.Instance.Load();
			PlayerLoop.RunUntilIdle(300);
			Assert.Null(cloudData);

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
		Assert.Equal(2, episode.GetCurIndex());
		Assert.Equal("15", DM.GetData("StoryNum_boy_1"));
		Assert.Contains("#Selection_boy_1@1", PlayerPrefs.GetString(DataManager.SAVE_DATE));
		Assert.Empty(Debug.Exceptions);
	}

	MainSceneManager LoadMain()
	{
		DM.SaveCurData("GirlFirstlName", "Kim");
		Game.sceneManager.OnChangeScene(eScene.Scene_Main);
		PlayerLoop.RunUntilIdle(600);
		return Object.FindObjectOfType<MainSceneManager>();
	}

	[Fact]
	public void SettingsSetVolumesAndVibration()
	{
		MainSceneManager main = LoadMain();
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
		Assert.Equal("0", PlayerPrefs.GetString("BgmVolume"));
		Assert.Equal("0.3", PlayerPrefs.GetString("SfxVolume"));
		Assert.Equal("False", PlayerPrefs.GetString("VibrateState"));
		Assert.False(setting.viberateToggle.toggleUnitArr[0].selectObj.activeSelf);
		Assert.Empty(Debug.Exceptions);
	}

	[Fact]
	public void CloudLoginHidesTheCloudButtonAndEmptyMusicIsIgnored()
	{
		MainSceneManager main = LoadMain();
		DM.SaveLocalData(DataManager.LOGIN_TYPE, eLoginType.CloudLogin.ToString());
		main.OnSettingPopBtn();
		SettingPopup setting = Open<SettingPopup>();
		Assert.False(setting.cloudBtn.activeSelf);
		Assert.Equal(500, setting.popupSprite.height);

		Game.soundManager.PlayBGM("bgm_main");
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
		PlayerLoop.RunUntilIdle(600);
		Assert.False(page.effectRoot.activeSelf);
		Assert.False(page.effectTweener[0].enabled);

		// A popup opened without the particle camera turns the scene's particle camera off.
		GameObject camObj = new GameObject("ParticleCam");
		camObj.SetActive(false);
		RParticleCam cam = camObj.AddComponent<RParticleCam>();
		cam.particleCam = camObj.AddComponent<Camera>();
		camObj.SetActive(true);
		Popups.OpenPopupForce(Prefab<RPopupController>("Notice"));
		Assert.False(cam.particleCam.enabled);

		Game.commonParticleManager.PlaySystemParticle(CommonParticleManager.eCommonParticle.InviteBoy);
		Assert.True(Game.commonParticleManager.commonParticleArr[2].isPlaying);

		// The main illustration strip: each scroll tween's end moves every unit to the next illustration.
		MainIllustController illust = Boot.Part<MainIllustController>(new GameObject("MainIllust").transform, "Illust");
		illust.originSpriteArr = new UI2DSprite[3];
		for (int i = 0; i < illust.originSpriteArr.Length; i++)
			(illust.originSpriteArr[i] = Boot.Part<UI2DSprite>(illust.transform, "Origin" + i)).sprite2D = Resources.Load<Sprite>("main_illust_" + i);
		illust.scrollTweener = Boot.Part<TweenPosition>(illust.transform, "Scroll");
		illust.scrollTweener.onFinished.Add(new EventDelegate(illust, "OnEndMovingScrolling"));
		illust.scrollTweener.PlayForward();
		PlayerLoop.Advance(2.5f);
		Assert.Equal("main_illust_2", illust.scrollSpriteArr[0].illustSprite.sprite2D.name);

		GameObject buttonObj = new GameObject("Button");
		buttonObj.SetActive(false);
		ButtonEffect button = buttonObj.AddComponent<ButtonEffect>();
		button.buttonTweener = buttonObj.AddComponent<TweenScale>();
		button.buttonTweener.enabled = false;
		buttonObj.SetActive(true);
		Assert.True(button.buttonTweener.enabled);
		Assert.Empty(Debug.Exceptions);
	}

	[Fact]
	public void LibraryPartsDoTheirWork()
	{
		GameObject root = new GameObject("Parts");
		root.SetActive(false);
		RTypeWriterEffect writer = root.AddComponent<RTypeWriterEffect>();
		writer.skipWriter = new[] { ' ' };
		writer.typeSound = new[] { "effect_type" };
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
		UILabel label = Boot.Part<UILabel>(root.transform, "Ment");
		root.SetActive(true);

		Game.StartCoroutine(writer.StartWriteEffect(label, "Hi you", Color.white, true));
		PlayerLoop.Frame();
		Assert.Equal("H", label.text);
		PlayerLoop.Advance(1f);
		Assert.Equal("Hi you", label.text);
		Assert.True(AudioController.IsPlaying("effect_type"));
		Assert.Equal(0.4f, alphaGroup.renders[0].GetAlpha());
		Assert.Equal(0.3f, scrollValue.scroll.value);
		root.SendMessage("sendMessage");	// an animation clip's event
		Assert.Equal(new[] { "OnConfirm" }, receiver.calls);

		GObjectPool pool = Boot.Part<GObjectPool>(root.transform, "Pool");
		Transform slot = new GameObject("Slot").transform;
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
		contents.isSettingEnable = true;
		art.SetActive(true);
		Assert.Equal("bg_room.png", artSprite.sprite2D.name);
		Assert.Empty(Debug.Exceptions);
	}
}
