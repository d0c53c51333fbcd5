// The start's scene layout: the engine loads scenes whose objects carry the game's components wired in the inspector.
// No scene file is written; Boot lays out the first scene (GameBase and the managers it declares) and the scenes on the
// start path in code, from the game's own classes, as far as their code reads them. Tests reuse it.
using System;
using System.Reflection;
using CommonDefine;
using UnityEngine;
using UnityEngine.SceneManagement;

public static partial class Boot
{
	/// <summary>
	/// DeclaredOnly returns only the fields a type declares itself, so every lookup here walks
	/// BaseType to reach inherited fields.
	/// </summary>
	const BindingFlags DeclaredFields = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

	/// Lays out the first scene and activates it (Awake/OnEnable run); the player loop does the rest.
	public static GameBase Start(bool isTestMode = false)
	{
		// All scenes are registered before root.SetActive(true), so a load started from an Awake
		// or OnEnable finds its layout.
		Servers.Install();
		PelraRaLibrary.Register();
		SceneManager.RegisterScene(eScene.Scene_Intro.ToString(), IntroScene);
		SceneManager.RegisterScene(eScene.Scene_Main.ToString(), MainScene);
		SceneManager.RegisterScene(eScene.Scene_ResourceDown.ToString(), ResourceDownScene);
		RegisterScenes();

		UnityEngine.Object.DontDestroyOnLoad(new GameObject("Main Camera").AddComponent<Camera>().gameObject);	// the UI camera lives on through scene loads
		GameObject root = new GameObject("GameBase");
		// Root stays inactive while it is wired, so no Awake or OnEnable sees a half-set
		// reference. They all run at root.SetActive(true) below.
		root.SetActive(false);
		GameBase gameBase = root.AddComponent<GameBase>();
		DataManager dataManager = new GameObject("DataManager").AddComponent<DataManager>();	// wired below, after its data components are set
		dataManager.transform.SetParent(root.transform, false);
		dataManager.characterData = dataManager.gameObject.AddComponent<CharacterData>();
		dataManager.storyData = dataManager.gameObject.AddComponent<StoryData>();
		dataManager.UIdata = dataManager.gameObject.AddComponent<UIData>();
		dataManager.goodsData = dataManager.gameObject.AddComponent<GoodsData>();
		// One RConditionManager serves as both dataManager.conditionData and
		// gameBase.conditionManager.
		dataManager.conditionData = gameBase.conditionManager = dataManager.gameObject.AddComponent<RConditionManager>();
		// The data components are set first. Fill only wires fields that are still empty, so it
		// keeps these and wires the rest.
		Fill(dataManager);
		gameBase.dataManager = dataManager;
		gameBase.popupRoot = new GameObject("PopupRoot");
		gameBase.popupRoot.transform.SetParent(root.transform);
		gameBase.testPop = Part<TestPopup>(root.transform, "TestPop").gameObject;	// the test tools (story, goods, date), shown in test mode
		Part<TestScene>(gameBase.testPop.transform, "TestScene");
		// This runs after DataManager, TestPop and TestScene exist under root. Fill reuses
		// components it finds in the hierarchy instead of adding second copies.
		Fill(gameBase);
		// goodsData was added directly and never filled, and Fill(dataManager) does not go into
		// fields already set. It runs after Fill(gameBase) so it can reuse the managers created
		// there.
		Fill(dataManager.goodsData);
		// SDKManager and inAppManager exist only after Fill(gameBase).
		gameBase.SDKManager.inAppManager.boyTicketPop = BoyTicketPrefab();	// a ticket bought outside the wait room
		// The charge popup's event tab: the Twitter share and the landing page, each paying once.
		Transform eventTab = gameBase.goodsManager.goodsPop.chargeTapGroup[(int)eChargeType.eventPage].transform;
		// Each value must match its field's type: rewardValue is an int here and a string on
		// PageLandingUnit. FieldInfo.SetValue throws ArgumentException on a mismatch.
		Make<TwitterShareUnit>(eventTab, "TwitterShare", ("rewardValue", 30));
		Make<PageLandingUnit>(eventTab, "PageLanding", ("rewardKey", "landingReward"), ("landingURL", "https://page.example/"), ("rewardValue", "50"));
		Part<BecomeOfferwallAds>(root.transform, "BecomeOfferwallAds");
		Part<CouponID>(root.transform, "CouponID").packageName = "com.gggg.tierglobal";
		Part<CouponManager>(root.transform, "CouponManager");
		Part<CheckCouponManager>(root.transform, "CheckCouponManager");
		gameBase.popupManager.popupRoot = gameBase.popupRoot;
		// This replaces the ArrayLength entries Fill made with exactly two, OK first.
		gameBase.popupManager.commonPopupObj.btns = new[] { Child(gameBase.popupManager.commonPopupObj, "OkBtn"), Child(gameBase.popupManager.commonPopupObj, "CancelBtn") };
		gameBase.popupManager.commonPopupObj.mentLabel = Part<UILabel>(gameBase.popupManager.commonPopupObj.transform, "MentLabel");
		Transform pageEffect = gameBase.pageEffectManager.transform;
		// The order is fade-in first, then fade-out.
		gameBase.pageEffectManager.effectTweener = new UITweener[] { Part<TweenAlpha>(pageEffect, "FadeIn"), Part<TweenAlpha>(pageEffect, "FadeOut") };
		// Each tween passes itself as the argument, so OnEndEffect can tell which fade ended.
		foreach (UITweener fade in gameBase.pageEffectManager.effectTweener)	// On Finished -> OnEndEffect(this tween)
			fade.onFinished.Add(new EventDelegate(gameBase.pageEffectManager, "OnEndEffect") { parameters = new[] { new EventDelegate.Parameter(fade) } });
		// The canvas stays inactive while AdLib builds, so BC21ADLib's Awake and OnEnable run
		// once, after its windows are hidden.
		GameObject adCanvas = new GameObject("BC21ADCanvas");
		adCanvas.SetActive(false);
		AdLib(adCanvas.transform);
		adCanvas.SetActive(true);
		// This is set before activation, so GameBase starts with the intro as its next scene.
		gameBase.NextScene = eScene.Scene_Intro;
		gameBase.isTestMode = isTestMode;
		root.SetActive(true);
		return gameBase;
	}

	static void IntroScene()
	{
		// The intro's next scene is Main.
		IntroSceneManager intro = Scene<IntroSceneManager>(eScene.Scene_Intro, eScene.Scene_Main);
		intro.originSpriteArr = new[] { Part<UI2DSprite>(intro.transform, "OriginIllust") };
		intro.loginManager.loginPopArr = new[] {
			Part<OpenSaveDataPop>(intro.transform, "OpenSaveDataPop").gameObject, Part<GuestOpenDataPop>(intro.transform, "GuestOpenDataPop").gameObject,
			Part<LoginPop>(intro.transform, "LoginPop").gameObject, Part<GuestLoginPop>(intro.transform, "GuestLoginPop").gameObject };
		intro.gameObject.SetActive(true);
	}

	/// The brand cover scene (no eScene of its own, not a back target): the logo animation's last frame calls OnEndAni, which
	/// loads the intro. The start goes to the intro through GameBase (RSDKManager), so Start does not lay the cover out.
	public static BrandCoverSceneManager BrandCover()
	{
		BrandCoverSceneManager cover = Scene<BrandCoverSceneManager>(eScene.Undefine, eScene.Scene_Intro);
		// Set reaches the private field through the base classes; it throws MissingFieldException
		// if no class in the chain declares it.
		Set(cover, "m_IsSaveBackScene", false);
		BrandAniController ani = Part<BrandAniController>(cover.transform, "BrandAni");
		ani.sceneMng = cover;
		Animator animator = ani.gameObject.AddComponent<Animator>();
		// With a 2-second clip, OnEndAni fires at t = 2 s, on the last frame.
		animator.states.Add(Clip("BrandLogo", 2f, "OnEndAni"));
		animator.defaultState = "BrandLogo";
		cover.gameObject.SetActive(true);
		return cover;
	}

	static void MainScene()
	{
		MainSceneManager main = Scene<MainSceneManager>(eScene.Scene_Main, eScene.Scene_WaitRoom);
		// worldPositionStays is false, so the name screen keeps its local layout under the new
		// parent.
		main.makeNameObj.transform.SetParent(main.makeNameRoot.transform, false);	// the name screen shows with its root, and goes with it
		main.makeNameObj.deactiveObj = main.makeNameRoot;
		main.makeNameObj.prevLayerObj = null;
		Part<TimeEventCheckManager>(main.transform, "TimeEventCheckManager");
		// The main art strip: at the end of each scroll every unit moves on to the next illustration and the scroll plays again.
		MainIllustController illust = Part<MainIllustController>(main.transform, "MainIllust");
		// Fill gave originSpriteArr 8 entries, so this loads main_illust_0 through main_illust_7.
		for (int i = 0; i < illust.originSpriteArr.Length; i++)
			illust.originSpriteArr[i].sprite2D = Resources.Load<Sprite>("main_illust_" + i);
		illust.scrollTweener = Make<TweenPosition>(illust.transform, "Scroll", ("duration", 5f));
		illust.scrollTweener.onFinished.Add(new EventDelegate(illust, "OnEndMovingScrolling"));
		Set(main, "bannerEventURL", "https://event.example/banner");
		main.settingPop.personalInfoURL = "https://privacy.example/";
		main.settingPop.popupSize = new[] { new Vector2(600, 500), new Vector2(600, 700) };	// per eLoginType: CloudLogin has no cloud button
		Part<SettingNameChanger>(main.settingPop.transform, "SettingNameChanger");
		// MainSceneManager.eMainPop order; the book and goods ads open by themselves.
		main.popupMng.m_CurScenePopup = new RPopupController[] { Prefab<BookAdPop>("BookAdPop", ("isStartPopup", true)),
			Prefab<PrevADPop>("PrevADPop", ("rewardKey", "prevAdReward")), Prefab<CharacterGoodsPop>("CharacterGoodsPop", ("isStartPopup", true),
			("goodsSpriteArr", new Texture[] { new Texture2D(2, 2), new Texture2D(2, 2) }), ("adURLArr", new[] { "http://goods.example/1", "http://goods.example/2" }),
			("adTitleKeyArr", new[] { "GOODS_1", "GOODS_2" })) };
		// ChargeInducePop is a popup, so Part makes it a prefab asset with no parent. The button
		// passes it and false to OpenPopupForce.
		Button(main.transform, "ChargeInduceBtn", GameBase.Instance.popupManager, "OpenPopupForce", Part<ChargeInducePop>(null, "ChargeInducePop"), false);
		main.gameObject.SetActive(true);
	}

	/// The download scene: a stop on the way, not a back target.
	static void ResourceDownScene()
	{
		// Download scene layout; its next scene is Main.
		ResourceDownSceneManager down = Scene<ResourceDownSceneManager>(eScene.Scene_ResourceDown, eScene.Scene_Main);
		Set(down, "m_IsSaveBackScene", false);
		down.gameObject.SetActive(true);
	}

	/// BC21ADLib's ad windows as its code reads them: hidden until an ad shows, the image a RawImage child (alert: Window/Image),
	/// clickable end graphics, and the list-entry prefab (RawImage, name Text, star Image children; Button).
	static void AdLib(Transform canvas)
	{
		GameObject go = new GameObject("BC21ADLib");
		go.transform.SetParent(canvas, false);
		BC21ADLib ad = go.AddComponent<BC21ADLib>();
		ad.iconADPrefab = GameObject.CreatePrefab("ADListItem");
		ad.iconADPrefab.AddComponent<RectTransform>();
		ad.iconADPrefab.AddComponent<UnityEngine.UI.Button>();
		Part<UnityEngine.UI.RawImage>(ad.iconADPrefab.transform, "Image");
		Part<UnityEngine.UI.Text>(ad.iconADPrefab.transform, "Name");
		Part<UnityEngine.UI.Image>(ad.iconADPrefab.transform, "Star");
		Fill(ad);
		// Box is created as the first child of alert, ahead of Window.
		Child(ad.alert.transform, "Box");
		// ad.icon[1] relies on Fill having given icon 8 entries.
		foreach (GameObject window in new[] { ad.front, ad.mid, ad.icon[1], Child(ad.alert.transform, "Window") })
			Part<UnityEngine.UI.RawImage>(window.transform, "Image");
		foreach (UnityEngine.UI.RawImage graphic in ad.endGraphicImage)
			graphic.gameObject.AddComponent<UnityEngine.UI.Button>();
		// The loop above gave icon[1] its first child, the Image RawImage. Moving that loop after
		// this line breaks GetChild(0).
		ad.icon[1].transform.GetChild(0).gameObject.AddComponent<UnityEngine.UI.Button>().onClick.AddListener(ad.OpenURLIngame);	// the in-game ad opens its page
		// Everything is hidden last, after all children are added. The canvas is still inactive at
		// this point.
		foreach (GameObject[] windows in new[] { new[] { ad.front, ad.mid, ad.alert, ad.alert1sec }, ad.icon, ad.end, ad.end1sec })
			foreach (GameObject window in windows)
				window.SetActive(false);
	}

	/// A scene root named like the scene (RSceneManager finds and unloads it by that name), inactive until laid out.
	public static T Scene<T>(eScene scene, eScene next) where T : RSceneController
	{
		// The root is named after the scene, e.g. eScene.Scene_Main gives the object name
		// "Scene_Main".
		GameObject root = new GameObject(scene.ToString());
		root.SetActive(false);
		T controller = root.AddComponent<T>();
		// The scene fields are set before Fill, so Fill leaves them alone.
		Set(controller, "m_CurScene", scene);
		Set(controller, "m_NextScene", next);
		Fill(controller);
		return controller;
	}

	/// A child object carrying a T whose inspector references are wired.
	public static T Part<T>(Transform parent, string name) where T : Component
	{
		return (T)Part(parent, name, typeof(T), 0);
	}

	static Component Part(Transform parent, string name, Type type, int depth)
	{
		// Popups are prefabs in the game: RPopupManager Instantiates them.
		GameObject go = typeof(RPopupController).IsAssignableFrom(type) ? GameObject.CreatePrefab(name) : new GameObject(name);
		if (go.transform.parent == null && parent != null && !typeof(RPopupController).IsAssignableFrom(type))
			go.transform.SetParent(parent, false);
		Component component = go.AddComponent(type);
		// depth grows by one per created part; Fill stops once it exceeds 3.
		Fill(component, depth + 1);
		return component;
	}

	static GameObject Child(Component owner, string name)
	{
		GameObject go = new GameObject(name);
		go.transform.SetParent(owner.transform, false);
		return go;
	}

	/// Wires each empty inspector reference (public or [SerializeField]) of the game's component with an object of that
	/// type: one already in the same hierarchy, else a new child; plain game classes two levels down.
	public static void Fill(Component component, int depth = 0)
	{
		// Depth is counted from the starting call. The component passed in at depth 0 and parts at
		// depths 1, 2 and 3 are wired; parts created at depth 3 get Fill(4), which returns.
		// Components outside GameBase's assembly (engine, NGUI) are added bare.
		if (depth > 3 || component.GetType().Assembly != typeof(GameBase).Assembly)
			return;
		// The walk stops at MonoBehaviour, so fields of MonoBehaviour and its bases are never
		// touched.
		for (Type type = component.GetType(); type != typeof(MonoBehaviour) && type != null; type = type.BaseType)
		{
			foreach (FieldInfo field in type.GetFields(DeclaredFields))
			{
				// && binds tighter than ||. A field is skipped when it is neither public nor
				// [SerializeField], or when it is [NonSerialized].
				if (!field.IsPublic && !field.IsDefined(typeof(SerializeField)) || field.IsDefined(typeof(NonSerializedAttribute)))
					continue;
				Type fieldType = field.FieldType;
				// Only an empty array is filled. An array that already has entries is kept as set.
				if (fieldType.IsArray && Wirable(fieldType.GetElementType()) && ((Array)field.GetValue(component)).Length == 0)
				{
					// The inspector's lists: a few entries each, enough for the indexes the code reads; the heroine's parts one each.
					int length = component is GirlObjectUnit && field.Name == "girlPartArr" ? GirlParts : ArrayLength;
					Array array = Array.CreateInstance(fieldType.GetElementType(), length);
					for (int i = 0; i < length; i++)
						array.SetValue(New(component, field.Name + i, fieldType.GetElementType(), depth), i);
					field.SetValue(component, array);
				}
				else if (Wirable(fieldType) && (field.GetValue(component) as UnityEngine.Object) == null)
				{
					// Each label/sprite field is its own widget; managers and other parts are shared.
					Component existing = typeof(Component).IsAssignableFrom(fieldType) && fieldType != typeof(Transform) && !typeof(UIWidget).IsAssignableFrom(fieldType)
						? component.transform.root.GetComponentInChildren(fieldType, true) : null;
					field.SetValue(component, existing != null ? existing : New(component, field.Name, fieldType, depth));
				}
			}
		}
	}

	/// <summary>
	/// Fill gives every empty inspector list 8 entries, so code that reads index 8 or higher finds
	/// nothing.
	/// </summary>
	public const int ArrayLength = 8;

	/// The heroine's sprite parts: one per GirlObjectUnit.eGirlParts.
	static readonly int GirlParts = Enum.GetNames(typeof(GirlObjectUnit).GetNestedType("eGirlParts", BindingFlags.NonPublic)).Length;

	/// A T under parent (a prefab asset when parent is null) whose listed inspector fields are set before the rest is wired.
	public static T Make<T>(Transform parent, string name, params (string field, object value)[] fields) where T : Component
	{
		GameObject go = parent == null ? GameObject.CreatePrefab(name) : new GameObject(name);
		if (parent != null)
			go.transform.SetParent(parent, false);
		T c = go.AddComponent<T>();
		// The listed fields are set before Fill, so Fill leaves them alone.
		foreach (var f in fields)
			Set(c, f.field, f.value);
		Fill(c);
		return c;
	}

	public static T Prefab<T>(string name, params (string field, object value)[] fields) where T : Component
	{
		return Make<T>(null, name, fields);
	}

	/// An NGUI button whose On Click calls target.method(args), as the inspector wires it.
	public static UIButton Button(Transform parent, string name, MonoBehaviour target, string method, params object[] args)
	{
		UIButton button = Make<UIButton>(parent, name);
		// Each argument becomes one parameter, in order; (popup, false) gives two.
		button.onClick.Add(new EventDelegate(target, method) { parameters = Array.ConvertAll(args, a => new EventDelegate.Parameter(a)) });
		return button;
	}

	/// An animation clip of `length` seconds that raises `evt` at its end.
	public static AnimationClip Clip(string name, float length, string evt)
	{
		AnimationClip clip = new AnimationClip(name, length);
		// The event sits at time == length, on the clip's last frame.
		clip.AddEvent(length, evt);
		return clip;
	}

	/// Unity serialization never leaves an inspector list null: an unset one is empty.
	public static void Serialized(GameObject root)
	{
		// Inactive children are included, and components from every assembly, not only the game's.
		foreach (MonoBehaviour component in root.GetComponentsInChildren<MonoBehaviour>(true))
			for (Type type = component.GetType(); type != null && type != typeof(MonoBehaviour); type = type.BaseType)
				foreach (FieldInfo field in type.GetFields(DeclaredFields))
					if (field.FieldType.IsArray && field.GetValue(component) == null && (field.IsPublic || field.IsDefined(typeof(SerializeField))))
						field.SetValue(component, Array.CreateInstance(field.FieldType.GetElementType(), 0));
	}

	/// Reads an inspector field, private ones too.
	public static T Field<T>(object target, string name)
	{
		// The search runs from the most derived type, so a field declared there hides a base field
		// with the same name.
		for (Type type = target.GetType(); type != null; type = type.BaseType)
		{
			FieldInfo field = type.GetField(name, DeclaredFields);
			if (field != null)
				return (T)field.GetValue(target);
		}
		throw new MissingFieldException(name);
	}

	static bool Wirable(Type type)
	{
		// || binds looser than &&, so GameObject and Transform always pass. Fill never creates a
		// GameBase or a scene controller, so those fields stay empty unless set by hand.
		return type == typeof(GameObject) || type == typeof(Transform) || typeof(Component).IsAssignableFrom(type) && !type.IsAbstract
			&& !typeof(RSceneController).IsAssignableFrom(type) && type != typeof(GameBase);
	}

	static object New(Component owner, string name, Type type, int depth)
	{
		// A GameObject or Transform field gets a bare named child; other types go through Part
		// with the current depth.
		if (type == typeof(GameObject))
			return Child(owner, name);
		if (type == typeof(Transform))
			return Child(owner, name).transform;
		return Part(owner.transform, name, type, depth);
	}

	/// Sets an inspector field, private ones too, as a scene file would.
	public static void Set(object target, string fieldName, object value)
	{
		for (Type type = target.GetType(); type != null; type = type.BaseType)
		{
			FieldInfo field = type.GetField(fieldName, DeclaredFields);
			if (field != null)
			{
				field.SetValue(target, value);
				return;
			}
		}
		throw new MissingFieldException(target.GetType().Name, fieldName);
	}
}
