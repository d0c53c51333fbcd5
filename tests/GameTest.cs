using System;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// Each test starts the game as the host does (host/Boot) on a fresh engine, with the server stand-ins answering.
public abstract class GameTest : IDisposable
{
	protected readonly GameBase Game;

	protected GameTest() : this(RuntimePlatform.Android) { }

	/// The game started on the given device (the Android ad library exists only on Android).
	protected GameTest(RuntimePlatform platform)
	{
		PlayerLoop.Reset();
		PlayerPrefs.FilePath = null;
		PlayerPrefs.DeleteAll();
		Servers.Reset();
		// The stand-ins' test switches and the game's statics as on a fresh install.
		AndroidInAppPurchaseManager.SetPurchaseAnswerForTest(false);
		Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
		Application.QuitRequested = false;
		Application.platform = platform;
		GoogleMobileAds.Api.RewardBasedVideoAd.FillForTest = GoogleMobileAds.Api.RewardBasedVideoAd.WatchToEndForTest = true;
		TnkAd.Plugin.Points = Nas.Plugin.Points = TapjoyUnity.Tapjoy.Points = IgaworksUnityAOS.IgaworksUnityPluginAOS.Adpopcorn.Points = 0;
		PelraRaLibrary.AdCodes.Clear();
		GooglePlayConnection.FailSignInForTest = false;
		typeof(TwitterManager).GetField("IsTwitterAuthenticated", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, false);
		typeof(PelraRaPlugin).GetField("_android", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
		Debug.LogEnabled = false;
		Debug.Exceptions.Clear();
		// A fresh app start: the game's static event hubs hold no handlers of the last test's (destroyed) objects.
		foreach (FieldInfo field in typeof(EventManager).GetFields(BindingFlags.Public | BindingFlags.Static))
			field.SetValue(null, null);
		typeof(BundleManager.BundleLogic).GetField("OnCompleteLoad", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
		foreach (Type type in typeof(GameBase).Assembly.GetTypes())	// no singleton is left quitting by an earlier test's quit
			if (type.BaseType != null && type.BaseType.IsGenericType && type.BaseType.GetGenericTypeDefinition() == typeof(Singleton<>))
				type.BaseType.GetField("applicationIsQuitting").SetValue(null, false);
		Game = Boot.Start();
		// The boot's scene and start popups finish before the test body runs.
		PlayerLoop.RunUntilIdle(600);
	}

	/// Closes the open and waiting popups, top first, as the user does.
	protected void CloseAllPopups()
	{
		// This ends only on an empty list; each removal brings up the next waiting popup, which is
		// then removed in turn.
		while (!Game.popupManager.IsNullList())
			Game.popupManager.RemoveForceCurPop();
	}

	/// Changes to the scene and runs until it has loaded and settled.
	protected void Go(CommonDefine.eScene scene, bool destroyPrev = false)
	{
		Game.sceneManager.OnChangeScene(scene, destroyPrev);
		PlayerLoop.RunUntilIdle(600);
	}

	/// The main menu, its ads (and the day's event rewards) closed.
	protected MainSceneManager MainMenu()
	{
		Go(CommonDefine.eScene.Scene_Main);
		CloseAllPopups();
		return MainSceneManager.Instance;
	}

	/// The wait room, its start popups (special attendance, package) closed as the user closes them (attendance pays its gold).
	protected void WaitRoom()
	{
		Go(CommonDefine.eScene.Scene_WaitRoom);
		CloseAllPopups();
	}

	/// The wait room (my room's first-visit and chapter-unlock alerts seen), then a tap on its button in the given place.
	protected void WaitRoomTap(WaitPlaceManager.eWaitPlaceType place, string button, Action beforeTap = null)
	{
		// Marked seen before entering, so neither alert opens over the button to be tapped.
		Game.dataManager.SaveLocalData("MyRoomFirst", "true");
		Game.dataManager.SaveCurData("NextAlbumOpenIndex", "-1");
		WaitRoom();
		// Runs once the wait room is loaded and its start popups are closed, but before the place
		// changes.
		if (beforeTap != null)
			beforeTap();
		WaitRoomSceneManager.Instance.waitRoomManager.OnChangeTapBtn(place);
		PlayerLoop.RunUntilIdle(300);
		Tap(button);
	}

	/// The back key, and what it starts run to its end.
	protected static void Escape()
	{
		Input.PressKey(KeyCode.Escape);
		// One frame lets the game's update read the pressed key before the loop is run to idle.
		PlayerLoop.Frame();
		PlayerLoop.RunUntilIdle(600);
	}

	/// A tap on the named NGUI button of the wait room (or of root).
	protected static void Tap(string button, Component root = null)
	{
		// A name with no button makes Array.Find return null, and the test then fails with a
		// NullReferenceException; SendMessage calls the NGUI OnClick handler as a click does.
		Array.Find((root ?? WaitRoomSceneManager.Instance).GetComponentsInChildren<UIButton>(), b => b.name == button).gameObject.SendMessage("OnClick");
		PlayerLoop.RunUntilIdle(600);
	}

	/// The popup a tap on the button opens (the main menu's coupon and charge buttons, its ads and the day's event rewards closed).
	protected T Tap<T>(Component button) where T : RPopupController
	{
		button.gameObject.SendMessage("OnClick");
		PlayerLoop.RunUntilIdle(600);
		// This is the newest popup of that type, or null if none opened.
		return Game.popupRoot.GetComponentsInChildren<T>().LastOrDefault();
	}

	public void Dispose()
	{
		// Tests share the game's statics, so they run one at a time and each stops the loop it
		// started.
		PlayerLoop.Reset();
	}
}
