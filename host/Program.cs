// The start: `dotnet run --project host` boots the game as its first scene does and runs the player loop until it is idle.
using System;
using System.IO;
using UnityEngine;

public static class Program
{
	public static int Main(string[] args)
	{
		PlayerPrefs.FilePath = Path.Combine(AppContext.BaseDirectory, "PlayerPrefs.json");
		Boot.Start();
		bool idle = PlayerLoop.RunUntilIdle(3000);
		Debug.Log(idle ? "Host: the loop is idle, stopping." : "Host: frame limit reached, stopping.");
		PlayerLoop.Quit();
		PlayerPrefs.Save();
		return 0;
	}
}
