// The start: `dotnet run --project host` boots the game as its first scene does and runs the player loop until it is idle.
// At the intro's login popup it plays the user's tap "play as guest" (logged), so the next start goes straight to login complete.
using System;
using System.IO;
using UnityEngine;

public static class Program
{
	public static int Main(string[] args)
	{
		PlayerPrefs.FilePath = Path.Combine(AppContext.BaseDirectory, "PlayerPrefs.json");
		bool loggedIn = false;
		EventManager.EVENT_LOGIN_COMPLETE += () => loggedIn = true;
		GameBase game = Boot.Start();
		PlayerLoop.RunUntilIdle(3000);
		Debug.Log(string.Format("Host: boot reached {0} (server time {1}, attendance {2}).", game.sceneManager.curScene != null
			? game.sceneManager.curScene.curSceneType.ToString() : "no scene", game.conditionManager.isSuccess ? game.conditionManager.curServerTime : "not taken",
			game.conditionManager.attendCount));

		LoginPop loginPop = UnityEngine.Object.FindObjectOfType<LoginPop>();
		if (!loggedIn && loginPop != null)
		{
			LoginManager loginManager = UnityEngine.Object.FindObjectOfType<LoginManager>();
			Debug.Log("Host: login popup open; tapping Guest (LoginManager.OnCheckGuest).");
			loginManager.OnCheckGuest();
			PlayerLoop.Frame();
			if (UnityEngine.Object.FindObjectOfType<GuestLoginPop>() != null)
			{
				Debug.Log("Host: tapping OK in GuestLoginPop (LoginManager.OnPlayGuest).");
				loginManager.OnPlayGuest();
			}
			PlayerLoop.RunUntilIdle(3000);
		}
		Debug.Log(loggedIn ? "Host: login step: login complete as " + game.dataManager.GetCurLoginType() + "." : "Host: login step: not logged in.");
		PlayerLoop.Quit();
		PlayerPrefs.Save();
		return 0;
	}
}
