/*
 * Drives the game from boot to the first menus through xUnit facts: the start with server time and
 * attendance, the network and permission holds, guest and cloud login, the brand cover, naming the
 * heroine, the resource download and the back key. Each fact calls a button handler and then steps
 * the simulated player loop with PlayerLoop.RunUntilIdle, Advance or Frames, so coroutines and
 * scene loads settle before anything is asserted. Results are read mostly from PlayerPrefs keys
 * and the Game managers' state. Most facts end by checking that Debug.Exceptions stayed empty, so
 * a logged exception fails them even when every other assertion holds.
 */
using System;
using CommonDefine;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class StartTests : GameTest
{
	/// <summary>
	/// Returns one live object of the type via FindObjectOfType, or null when none exists, which
	/// the NotNull and Null assertions rely on.
	/// </summary>
	static T Find<T>() where T : UnityEngine.Object
	{
		return UnityEngine.Object.FindObjectOfType<T>();
	}

	[Fact]
	public void StartUpTakesServerTimeCountsAttendanceAndLoadsTheIntro()
	{
		// The state every fact starts from: the condition check passed, the local clock sits
		// within 5 seconds of the billing server, no attendance has been counted yet, and the
		// intro scene is loaded.
		Assert.True(Game.conditionManager.isSuccess);
		Assert.True(Math.Abs((Game.conditionManager.Now - BillingServer.Now).TotalSeconds) < 5);
		Assert.Equal(0, Game.conditionManager.attendCount);
		Assert.Equal(eScene.Scene_Intro, Game.sceneManager.curScene.curSceneType);
		Assert.Empty(Debug.Exceptions);

		// Quitting must store FinalDate with the server's current date; the next boot compares it
		// with a server clock moved a day on, and that gap is what makes attendCount go from 0 to
		// 1.
		PlayerLoop.Quit();
		Assert.Equal(BillingServer.Now.Date, DateTime.Parse(PlayerPrefs.GetString("FinalDate")).Date);
		BillingServer.TimeOffset = TimeSpan.FromDays(1);	// started again the next day
		PlayerLoop.Reset();
		// Boot.Start returns a fresh GameBase, so the assertion after the restart reads that
		// instance rather than Game.
		GameBase game = Boot.Start();
		PlayerLoop.RunUntilIdle(600);
		Assert.Equal(1, game.conditionManager.attendCount);
	}

	[Fact]
	public void UnreachableServerAndMissingPermissionHoldTheStart()
	{
		PlayerLoop.Reset();
		// Permission is refused before the boot so the agreement object must show; the finally
		// block sets it back to true so the refusal cannot leak into later facts.
		PelraRaLibrary.PermissionGranted = false;
		try
		{
			GameBase game = Boot.Start();
			// Clearing the web hosts after Start makes the network check fail, which raises
			// NETWORK_CHECK_ALERT, leaves isSuccess false and loads no scene at all.
			WebHosts.Clear();
			PlayerLoop.RunUntilIdle(600);
			CommonPop alert = Find<CommonPop>();
			Assert.Contains(Localization.Get("NETWORK_CHECK_ALERT"), alert.mentLabel.text);
			Assert.False(game.conditionManager.isSuccess);
			Assert.True(game.SDKManager.accessPermissionObj.activeSelf);
			Assert.Null(game.sceneManager.curScene);

			// With the servers reinstalled, both the alert's OK and the agreement's OK are given
			// before the loop runs; after that the start completes and reaches the intro.
			Servers.Install();
			alert.OnOK();
			game.SDKManager.OnAgreementOK();
			PlayerLoop.RunUntilIdle(600);
			Assert.True(game.conditionManager.isSuccess);
			Assert.Equal(eScene.Scene_Intro, game.sceneManager.curScene.curSceneType);
		}
		finally
		{
			PelraRaLibrary.PermissionGranted = true;
		}
	}

	[Fact]
	public void GuestLoginThenTapGoesToTheMainScene()
	{
		LoginManager login = Find<LoginManager>();
		Assert.NotNull(Find<LoginPop>());
		// OnCheckGuest only opens the guest confirmation popup; the login itself happens in
		// OnPlayGuest, and the intro tap after it is what moves to the main scene.
		login.OnCheckGuest();
		Assert.NotNull(Find<GuestLoginPop>());
		login.OnPlayGuest();
		Find<IntroSceneManager>().OnGoNextScene();
		PlayerLoop.RunUntilIdle(600);

		Assert.Equal("Guest", PlayerPrefs.GetString("LoginType"));
		Assert.Equal(eScene.Scene_Main, Game.sceneManager.curScene.curSceneType);
		Assert.Empty(Debug.Exceptions);
	}

	[Fact]
	public void BrandCoverAnimationEndLoadsTheIntroAndDropsTheCover()
	{
		BrandCoverSceneManager cover = Boot.BrandCover();

		// At 1.5 seconds the cover is still the current scene; 0.6 seconds more, 2.1 in all, ends
		// its animation, which loads the intro.
		PlayerLoop.Advance(1.5f);
		Assert.Same(cover, Game.sceneManager.curScene);
		PlayerLoop.Advance(0.6f);
		PlayerLoop.RunUntilIdle(600);
		// Unity's overloaded equality makes a destroyed object compare equal to null, so this
		// asserts that the cover was destroyed, not only dereferenced.
		Assert.True(cover == null);
		Assert.IsType<IntroSceneManager>(Game.sceneManager.curScene);
		Assert.Empty(Debug.Exceptions);
	}

	[Fact]
	public void CloudLoginOffersTheSavedGameThenRestoresOrOverwritesIt()
	{
		LoginManager login = Find<LoginManager>();
		// Connect and SaveCloud upload a save holding the name Kim, which the later steps restore
		// from the cloud.
		GooglePlayConnection.Instance.Connect();	// a save made on an earlier install
		Game.dataManager.SaveCurData("GirlFirstlName", "Kim");
		PlayerLoop.RunUntilIdle(600);
		Game.dataManager.SaveCloud();
		PlayerLoop.RunUntilIdle(600);

		PlayerPrefs.DeleteAll();	// reinstalled: the login popup's cloud button
		Game.dataManager.SaveCurData("GirlFirstlName", "Lee");
		login.OnCloud();
		// The loading overlay covers the sign-in and the cloud read, and it is hidden again once
		// the loop is idle.
		Assert.True(Game.loadingObj.objRoot.activeSelf);
		PlayerLoop.RunUntilIdle(600);
		Assert.False(Game.loadingObj.objRoot.activeSelf);
		OpenSaveDataPop savePop = Find<OpenSaveDataPop>();
		// The popup names when the cloud save was made, as two digits, two digits, a four-digit
		// year and a time.
		Assert.Matches(@"from \d\d/\d\d/\d{4} \d+:\d\d:\d\d", savePop.saveDataInfoLabel.text);
		// Taking the cloud save replaces the local name Lee with Kim, writes it into SAVE_DATA as
		// a "#key@value" entry, marks the login as CloudLogin and hides the popup.
		login.OnSaveCloudDataToLocal();
		PlayerLoop.RunUntilIdle(600);
		Assert.Equal("Kim", PlayerPrefs.GetString("GirlFirstlName"));
		Assert.Contains("#GirlFirstlName@Kim", PlayerPrefs.GetString("SAVE_DATA"));
		Assert.Equal("CloudLogin", PlayerPrefs.GetString("LoginType"));
		Assert.False(savePop.gameObject.activeSelf);

		Game.dataManager.SaveCurData("GirlFirstlName", "Park");	// signed in again with a save in the cloud: keep this device's
		login.OnCloud();
		PlayerLoop.RunUntilIdle(600);
		Assert.Contains("Kim", login.cloudStringData);
		Assert.Contains("from ", Find<GuestOpenDataPop>().saveDataInfoLabel.text);
		// Uploading this device's data overwrites the cloud copy; the following OnCloud reads the
		// cloud again to prove that it now holds Park.
		login.OnSaveLocalDataToCloud();
		PlayerLoop.RunUntilIdle(600);
		login.OnCloud();
		PlayerLoop.RunUntilIdle(600);
		Assert.Contains("#GirlFirstlName@Park", login.cloudStringData);
		Assert.Equal("Park", PlayerPrefs.GetString("GirlFirstlName"));
		Assert.Empty(Debug.Exceptions);
	}

	[Fact]
	public void EmptyCloudStartsAsCloudLoginAndFailedSignInAlerts()
	{
		LoginManager login = Find<LoginManager>();
		// A failed sign-in must leave no overlay and no LoginType, and it keeps the login popup
		// open for another try.
		GooglePlayConnection.FailSignInForTest = true;
		login.OnCloud();
		PlayerLoop.RunUntilIdle(600);
		Assert.False(Game.loadingObj.objRoot.activeSelf);
		Assert.Equal("", PlayerPrefs.GetString("LoginType"));
		Assert.NotNull(Find<LoginPop>());

		GooglePlayConnection.FailSignInForTest = false;
		// A successful sign-in to a cloud with no save logs in as CloudLogin straight away and
		// closes the login popup, with no save popup offered.
		login.OnCloud();
		PlayerLoop.RunUntilIdle(600);
		Assert.Equal("CloudLogin", PlayerPrefs.GetString("LoginType"));
		Assert.Null(Find<LoginPop>());
		Find<IntroSceneManager>().OnGoNextScene();
		PlayerLoop.RunUntilIdle(600);
		Assert.Equal(eScene.Scene_Main, Game.sceneManager.curScene.curSceneType);

		GooglePlayConnection.FailSignInForTest = true;	// the next start signs in to Google at the intro, and fails
		Go(eScene.Scene_Intro);
		Assert.Contains(Localization.Get("ANDROID_LOGIN_FAIL"), Find<CommonPop>().mentLabel.text);
		Assert.False(Game.loadingObj.objRoot.activeSelf);
		Assert.Empty(Debug.Exceptions);
	}

	[Fact]
	public void TapBeforeLoginStaysAtTheIntro()
	{
		// Without any login, the intro tap does nothing: the scene stays the intro and the login
		// popup stays open.
		Find<IntroSceneManager>().OnGoNextScene();
		PlayerLoop.RunUntilIdle(600);
		Assert.Equal(eScene.Scene_Intro, Game.sceneManager.curScene.curSceneType);
		Assert.NotNull(Find<LoginPop>());
	}
}

/// <summary>
/// Facts that start from the main menu: naming the heroine, routing through the download, the order
/// in which the back key closes things, cleanup of left scenes, and input that arrives while locked
/// or mid-change.
/// </summary>
public class StartMenuTests : GameTest
{
	static T Find<T>() where T : UnityEngine.Object
	{
		return UnityEngine.Object.FindObjectOfType<T>();
	}

	[Fact]
	public void NamingTheHeroineSavesTheNameThenGoesOn()
	{
		MainSceneManager main = MainMenu();
		// No heroine name has been saved yet, so asking for the wait room opens the name screen
		// instead of changing scene.
		main.OnChangeScene(eScene.Scene_WaitRoom);
		Assert.True(main.makeNameRoot.activeSelf);
		// Empty names raise ALERT_NAME_NULL and save nothing.
		main.makeNameObj.OnOKBtn("", "");
		Assert.Contains(Localization.Get("ALERT_NAME_NULL"), Find<CommonPop>().mentLabel.text);
		Assert.Equal("", PlayerPrefs.GetString("GirlFirstlName"));
		Find<CommonPop>().OnOK();
		PlayerLoop.RunUntilIdle(600);

		main.makeNameObj.OnOKBtn("Kim", "Minji");
		// The confirmation joins the first and last name with no space between them, so "Kim" and
		// "Minji" show as KimMinji.
		Assert.Contains("Is your name KimMinji?", Find<CommonPop>().mentLabel.text);
		Find<CommonPop>().OnOK();
		PlayerLoop.RunUntilIdle(600);
		Assert.Equal("Kim", PlayerPrefs.GetString("GirlFirstlName"));
		Assert.Equal("Minji", PlayerPrefs.GetString("GirlLastlName"));
		Assert.Equal(eScriptType.Prologue, Game.dataManager.storyData.storyResourceData.scriptType);	// the prologue scene hands on to its story
		Assert.Equal(eScene.Scene_Story, Game.sceneManager.curScene.curSceneType);
		// Skipping the prologue story leads on to the wait room.
		StorySceneManager.Instance.OnPrologueSkipOK();
		PlayerLoop.RunUntilIdle(600);
		CloseAllPopups();	// the wait room's start popups
		Escape();	// back from the wait room: the main menu, not the story
		Assert.Equal(eScene.Scene_Main, Game.sceneManager.curScene.curSceneType);

		MainMenu().OnSettingPopBtn();
		// An empty first name in the settings changer keeps the saved one, so only the last name
		// changes, from Minji to Yuna.
		Find<SettingNameChanger>().OnOKBtn("", "Yuna");
		Find<CommonPop>().OnOK();
		PlayerLoop.RunUntilIdle(600);
		Assert.Equal("Kim", PlayerPrefs.GetString("GirlFirstlName"));
		Assert.Equal("Yuna", PlayerPrefs.GetString("GirlLastlName"));
		Assert.Contains(Localization.Get("CHANGE_NAME_COMPLETE"), Find<CommonPop>().mentLabel.text);
		Assert.Empty(Debug.Exceptions);
	}

	[Fact]
	public void MainMenuDownloadsFirstThenThePrologueThenGoesStraight()
	{
		// A saved name makes the menu skip the name screen and go to the requested scene.
		Game.dataManager.SaveCurData("GirlFirstlName", "Kim");
		MainSceneManager main = MainMenu();
		main.OnChangeScene(eScene.Scene_Record);
		PlayerLoop.Frames(3);
		// Three frames after the request, the current scene is the resource download, which the
		// first visit passes through before the record scene.
		Assert.Equal(eScene.Scene_ResourceDown, Game.sceneManager.curScene.curSceneType);
		PlayerLoop.RunUntilIdle(600);
		Assert.Equal(eScene.Scene_Record, Game.sceneManager.curScene.curSceneType);
		Escape();	// the download scene is no stop on the way back
		Assert.Equal(eScene.Scene_Main, Game.sceneManager.curScene.curSceneType);

		// On the first wait room request the prologue runs, so the scene becomes the story with a
		// prologue script.
		Find<MainSceneManager>().OnChangeScene(eScene.Scene_WaitRoom);
		PlayerLoop.RunUntilIdle(600);
		Assert.Equal(eScriptType.Prologue, Game.dataManager.storyData.storyResourceData.scriptType);	// the prologue scene hands on to its story
		Assert.Equal(eScene.Scene_Story, Game.sceneManager.curScene.curSceneType);
		// With the download already done, the record button opens the record scene directly.
		MainMenu().OnGoRecordSceneBtn();
		PlayerLoop.RunUntilIdle(600);
		Assert.Equal(eScene.Scene_Record, Game.sceneManager.curScene.curSceneType);
		Assert.Empty(Debug.Exceptions);
	}

	[Fact]
	public void EscapeClosesThePopupThenTheNameScreenThenTheScene()
	{
		MainSceneManager main = MainMenu();
		main.OnChangeScene(eScene.Scene_WaitRoom);	// no name yet: the name screen
		// A common popup is stacked over the name screen, so there are three things for the back
		// key to close in order.
		Game.popupManager.CreateCommonPopup(main.gameObject, "", "", "COMMON_ALERT", "X", "COMMON_OK");
		PlayerLoop.RunUntilIdle(600);

		Escape();
		// The first escape closes only the popup, while the name screen stays in the layer list.
		Assert.True(Game.popupManager.IsNullList());
		Assert.Contains(main.makeNameObj, Game.layerManager.layerList);

		Escape();
		Assert.False(main.makeNameRoot.activeSelf);
		Assert.Empty(Game.layerManager.layerList);

		// With no popup and no layer left, the escape leaves the main scene for the intro.
		Escape();
		Assert.Equal(eScene.Scene_Intro, Game.sceneManager.curScene.curSceneType);
		Assert.Empty(Debug.Exceptions);
	}

	// The main menu makes the managers it asks for; the intro, left, drops its login handler; the record scene's hidden
	// tab leaves the layer list, so the back key leaves the scene.
	[Fact]
	public void LeftSceneCleansUpAndHiddenLayersLeaveTheBackList()
	{
		MainSceneManager main = MainMenu();
		Assert.NotNull(Find<TimeEventManager>());
		// The event is null when it has no subscribers, so the null-conditional and the empty
		// array make the check pass in that case instead of throwing.
		Assert.DoesNotContain(EventManager.EVENT_LOGIN_COMPLETE?.GetInvocationList() ?? new Delegate[0], d => d.Target is IntroSceneManager);
		main.OnGoRecordSceneBtn();
		PlayerLoop.RunUntilIdle(600);
		Assert.Equal(eScene.Scene_Record, Game.sceneManager.curScene.curSceneType);
		// Every layer still in the list must be active and enabled; a hidden tab left in it would
		// make the next escape close that tab instead of leaving the scene.
		Assert.DoesNotContain(Game.layerManager.layerList, layer => !layer.isActiveAndEnabled);
		Escape();
		Assert.Equal(eScene.Scene_Main, Game.sceneManager.curScene.curSceneType);
		Assert.Empty(Debug.Exceptions);
	}

	[Fact]
	public void EscapeWhileLockedAndChangeDuringAChangeAreIgnored()
	{
		int escapes = 0;
		// The counter proves that the escape is still raised while locked, and the finally block
		// unsubscribes it so later facts are not counted.
		Action onEscape = () => escapes++;
		EventManager.EVENT_ESCAPE += onEscape;
		try
		{
			// With isDontUseESC set, the escape fires once but neither closes the login popup nor
			// leaves the intro.
			Game.backManager.isDontUseESC = true;
			Escape();
			Assert.Equal(1, escapes);
			Assert.NotNull(Find<LoginPop>());
			Assert.Equal(eScene.Scene_Intro, Game.sceneManager.curScene.curSceneType);
		}
		finally
		{
			EventManager.EVENT_ESCAPE -= onEscape;
		}

		// A change to Main is started, and the record request made during that change is ignored,
		// so the scene ends as Main.
		Game.sceneManager.OnChangeScene(eScene.Scene_Main, true);
		Go(eScene.Scene_Record);
		Assert.Equal(eScene.Scene_Main, Game.sceneManager.curScene.curSceneType);
	}
}
