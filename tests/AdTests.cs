using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// Cross-promotion ads (BC21ADLib on the host's ad canvas, ad codes from the PelraRa library stand-in, ads from the ad server stand-in) and ad popups.
public class AdTests : GameTest
{

	DataManager DM { get { return Game.dataManager; } }
	BC21ADLib Lib { get { return UnityEngine.Object.FindObjectOfType<BC21ADLib>(); } }

	static string Img(string name) { return "http://uniad.example/img/" + name; }

	static string Ad(string code, params string[] images)
	{
		return "{\"code\":\"" + code + "\",\"package\":\"com.ad." + code + "\",\"urlSchemes\":\"\",\"img\":["
			+ string.Join(",", images.Select(i => "{\"Path\":\"" + i + "\"}")) + "],\"url\":\"http://store.example/" + code
			+ "\",\"name\":\"Game " + code + "\",\"content\":\"Play " + code + "\"}";
	}

	static string Cached(string file) { return Path.Combine(Application.temporaryCachePath, file); }

	// The library check after boot asks the ad server for the front ad, downloads and caches its image and shows it;
	// closing it (after the library's timer) hides it and shows the main banner through the close delegate.
	[Fact]
	public void FrontAdShowsAndClosingItShowsTheBanner()
	{
		// Deleted so the front image has to be downloaded; the cache check below then proves the
		// download was written to disk.
		File.Delete(Cached("front1.png"));
		PelraRaLibrary.AdCodes["getCPMData"] = new[] { "F1", "F2" };
		AdServer.Ads["F1"] = Ad("F1", Img("front1.png"));

		Game.SDKManager.libaryCheck();
		PlayerLoop.RunUntilIdle(600);

		Assert.True(Lib.front.activeSelf);
		Assert.Equal(AdServer.ImageSize, Lib.front.transform.GetChild(0).GetComponent<RawImage>().texture.width);
		Assert.True(new Texture2D(2, 2).LoadImage(File.ReadAllBytes(Cached("front1.png"))));
		WebRequest post = WebHosts.Requests.Last(r => r.Method == "POST" && r.Url.Host == "uniad.example" && r.Form["type"] == "CPM");
		// The four form fields are joined into one string so a single failure shows them all.
		Assert.Equal("F1|CPM|KO|" + PelraRaPlugin.DOMAIN_7DAY, post.Form["code"] + "|" + post.Form["type"] + "|" + post.Form["lang"] + "|" + post.Form["appCode"]);
		Assert.EndsWith("F1", DM.GetData("front", ""));
		Assert.Equal(string.Empty, PelraRaLibrary.Banner);

		Lib.CloseADFront();
		// One second is not enough for the library's close timer, so the ad is still up until the
		// loop runs on.
		PlayerLoop.Advance(1f);
		Assert.True(Lib.front.activeSelf);
		PlayerLoop.RunUntilIdle(600);
		Assert.False(Lib.front.activeSelf);
		Assert.True(BC21ADLib.IsClosedADFront);
		Assert.Equal("main", PelraRaLibrary.Banner);
		Assert.Empty(Debug.Exceptions);
	}

	// The icon ad lists every app ad (downloaded image, cached image without a request, unreachable image left blank);
	// tapping one opens its store page; back with no scene to return to shows the end ad, back again closes it.
	// Wrong input: once ad-free, back quits at once.
	[Fact]
	public void IconAndEndAdsListTheAppAds()
	{
		foreach (string f in new[] { "a1.png", "a1big.png", "a3.png" }) File.Delete(Cached(f));
		// A 3x3 image stands in the cache as a2.png. A width of 3 below proves the cached file was
		// used, while a download would have AdServer.ImageSize.
		Texture2D cached = new Texture2D(3, 3);
		File.WriteAllBytes(Cached("a2.png"), cached.EncodeToPNG());
		PelraRaLibrary.AdCodes["getAppsData"] = new[] { "A1", "A2", "A3" };
		AdServer.Ads["A1"] = Ad("A1", Img("a1.png"), Img("a1big.png"));
		// gone.example has no registered server. A2's small image must come from the cache, and
		// A3's fails, so it stays blank and nothing is cached.
		AdServer.Ads["A2"] = Ad("A2", "http://gone.example/a2.png", Img("a2big.png"));
		AdServer.Ads["A3"] = Ad("A3", "http://gone.example/a3.png", Img("a3big.png"));

		Game.SDKManager.iconAdView(true);
		PlayerLoop.RunUntilIdle(600);

		Assert.True(Lib.icon[0].activeSelf);
		Transform[] items = Enumerable.Range(0, Lib.iconParent.childCount).Select(i => Lib.iconParent.GetChild(i)).ToArray();
		Assert.Equal(new[] { "Game A1", "Game A2", "Game A3" }, items.Select(t => t.GetChild(1).GetComponent<Text>().text));
		RawImage[] images = items.Select(t => t.GetChild(0).GetComponent<RawImage>()).ToArray();
		Assert.Equal(AdServer.ImageSize, images[0].texture.width);
		Assert.Equal(3, images[1].texture.width);
		Assert.Null(images[2].texture);
		Assert.DoesNotContain(WebHosts.Requests, r => r.Url.OriginalString.EndsWith("a2.png"));
		Assert.False(File.Exists(Cached("a3.png")));
		items[1].GetComponent<Button>().onClick.Invoke();
		Assert.Equal("http://store.example/A2", Application.OpenedURLs.Last());
		Assert.Contains("appInstallReady A2,com.ad.A2,M", PelraRaLibrary.Log);

		// With no scene to go back to, back shows the end ad instead.
		Game.sceneManager.GoPrevScene();
		PlayerLoop.RunUntilIdle(600);
		Assert.True(Lib.end[0].activeSelf);
		Assert.Equal(3, Lib.endParent[0].childCount);
		Assert.Equal(AdServer.ImageSize, Lib.endGraphicImage[0].texture.width);
		Lib.endGraphicImage[0].GetComponent<Button>().onClick.Invoke();
		Assert.Equal("http://store.example/A1", Application.OpenedURLs.Last());
		Game.sceneManager.GoPrevScene();
		PlayerLoop.RunUntilIdle(600);
		Assert.False(Lib.end[0].activeSelf);
		// Closing the end ad with back must not quit the game.
		Assert.False(Application.QuitRequested);

		// Once ad-free, back skips the end ad and quits.
		PelraRaPlugin.Instance.setAdFree();
		Game.sceneManager.GoPrevScene();
		PlayerLoop.RunUntilIdle(600);
		Assert.True(Application.QuitRequested);
		Assert.Empty(Debug.Exceptions);
	}

	// An in-game ad icon asked for while the app list shows keeps the list: its items still open their own pages, and the
	// in-game icon opens the page of its own ad.
	[Fact]
	public void InGameIconLeavesTheAppList()
	{
		PelraRaLibrary.AdCodes["getAppsData"] = new[] { "A1", "A2", "A3" };
		foreach (string code in PelraRaLibrary.AdCodes["getAppsData"])
			AdServer.Ads[code] = Ad(code, Img(code + ".png"), Img(code + "big.png"));
		Game.SDKManager.iconAdView(true);
		PlayerLoop.RunUntilIdle(600);

		BC21ADLib.ReqADIngameIcon(Vector2.zero);
		PlayerLoop.RunUntilIdle(600);
		// The test does not choose the in-game ad, so its code is read from the last POST to the
		// ad host.
		string ingame = WebHosts.Requests.Last(r => r.Method == "POST" && r.Url.Host == "uniad.example").Form["code"];
		Assert.True(Lib.icon[1].activeSelf);
		// Child 2 still opens A3, so the in-game request left the list as it was.
		Lib.iconParent.GetChild(2).GetComponent<Button>().onClick.Invoke();
		Assert.Equal("http://store.example/A3", Application.OpenedURLs.Last());
		Lib.icon[1].transform.GetChild(0).GetComponent<Button>().onClick.Invoke();
		Assert.Equal("http://store.example/" + ingame, Application.OpenedURLs.Last());
		Assert.Empty(Debug.Exceptions);
	}

	/// <summary>
	/// This is the last match in child order under the popup root, or null when none of that type
	/// is open.
	/// </summary>
	T Opened<T>() where T : RPopupController { return Game.popupRoot.GetComponentsInChildren<T>().LastOrDefault(); }

	MainSceneManager Main()
	{
		Go(CommonDefine.eScene.Scene_Main);
		return MainSceneManager.Instance;
	}

	// Popups: the main menu's book and goods ads open by themselves, open their pages and, with "hide today" checked, stay
	// shut until the server day changes; without the ad contract they never open. PrevADPop's link saves its reward flag.
	[Fact]
	public void AdPopupsOpenTheirPagesAndHideForTheDay()
	{
		Main();
		BookAdPop openBook = Opened<BookAdPop>();
		Assert.False(openBook.checkBox.value);
		openBook.GoNetwork();
		Assert.StartsWith("https://ref.ad-brix.com/", Application.OpenedURLs.Last());
		openBook.OnDontShowTodayCheck(true);
		// Closing the book popup lets the goods popup open next.
		Game.popupManager.RemoveForceCurPop();
		PlayerLoop.RunUntilIdle(600);

		CharacterGoodsPop openGoods = Opened<CharacterGoodsPop>();
		// OnNextAD moves to the second goods ad, which is why the page and title asserted below
		// end in 2.
		openGoods.OnNextAD();
		openGoods.OnGoADPage();
		Assert.Equal("http://goods.example/2", Application.OpenedURLs.Last());
		Assert.Equal(Localization.Get("GOODS_2"), openGoods.adTitleLabel.text);
		openGoods.OnDontShowTodayCheck(true);
		Game.popupManager.RemoveForceCurPop();
		PlayerLoop.RunUntilIdle(600);
		// The hide flags are stored as "True".
		Assert.Equal("True|True", DM.GetData("isShowBook", "") + "|" + DM.GetData("isShowGoods", ""));

		Main();
		Assert.Null(Opened<BookAdPop>());
		Assert.Null(Opened<CharacterGoodsPop>());

		// A day is added to the server clock so the game sees a new server day.
		BillingServer.TimeOffset = TimeSpan.FromDays(1);
		Game.conditionManager.OnNetworkOK();
		PlayerLoop.RunUntilIdle(600);
		Main();
		for (int i = 0; i < 5 && Opened<BookAdPop>() == null; i++)	// the day's event rewards come first
		{
			Game.popupManager.RemoveForceCurPop();
			PlayerLoop.RunUntilIdle(600);
		}
		Assert.NotNull(Opened<BookAdPop>());
		// The new day resets the book flag to "False".
		Assert.Equal("False", DM.GetData("isShowBook", ""));
		// Two closes are needed, one for the book popup and one for the goods popup.
		Game.popupManager.RemoveForceCurPop();
		Game.popupManager.RemoveForceCurPop();
		PlayerLoop.RunUntilIdle(600);

		// With isInitSuccess cleared, the ad popups stay shut, and OnGoPrevAD opens PrevADPop
		// instead.
		PelraRaPlugin.Instance.isInitSuccess = false;
		Main().OnGoPrevAD();
		Assert.Null(Opened<BookAdPop>());
		Assert.Null(Opened<CharacterGoodsPop>());

		PrevADPop prev = Opened<PrevADPop>();
		prev.GoNetwork();
		Assert.StartsWith("https://ref.ad-brix.com/", Application.OpenedURLs.Last());
		// This reward flag is saved as lowercase "true", unlike the "True" hide flags above.
		Assert.Equal("true", DM.GetData("prevAdReward", ""));
		Assert.Empty(Debug.Exceptions);
	}
}

/// Start and cross-promotion ads on an iPhone: the Android ad library is not there.
public class IOSAdTests : GameTest
{
	/// <summary>
	/// The platform is passed to the base, so the game starts as on an iPhone.
	/// </summary>
	public IOSAdTests() : base(RuntimePlatform.IPhonePlayer) { }

	// The ad start ends without the library (no banner, no permission to ask) and the game goes on to the intro.
	[Fact]
	public void WithoutTheAndroidLibraryTheStartGoesOn()
	{
		Assert.False(PelraRaPlugin.Instance.isInitSuccess);
		Assert.False(Game.SDKManager.accessPermissionObj.activeSelf);
		Assert.Equal(CommonDefine.eScene.Scene_Intro, Game.sceneManager.curScene.curSceneType);
		Assert.Empty(Debug.Exceptions);
	}
}
