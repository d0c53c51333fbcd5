using System;
using System.Reflection;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// Each test starts the game as the host does (host/Boot) on a fresh engine, with the server stand-ins answering.
public abstract class GameTest : IDisposable
{
	protected readonly GameBase Game;

	protected GameTest()
	{
		PlayerLoop.Reset();
		PlayerPrefs.FilePath = null;
		PlayerPrefs.DeleteAll();
		Servers.Reset();
		Debug.LogEnabled = false;
		Debug.Exceptions.Clear();
		// A fresh app start: the game's static event hubs hold no handlers of the last test's (destroyed) objects.
		foreach (FieldInfo field in typeof(EventManager).GetFields(BindingFlags.Public | BindingFlags.Static))
			field.SetValue(null, null);
		typeof(BundleManager.BundleLogic).GetField("OnCompleteLoad", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
		Game = Boot.Start();
		PlayerLoop.RunUntilIdle(600);
	}

	public void Dispose()
	{
		PlayerLoop.Reset();
	}
}
