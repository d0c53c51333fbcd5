using System;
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
		Game = Boot.Start();
		PlayerLoop.RunUntilIdle(600);
	}

	public void Dispose()
	{
		PlayerLoop.Reset();
	}
}
