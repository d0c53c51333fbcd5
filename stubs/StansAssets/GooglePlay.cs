// Stand-in for Stan's Assets Android Native Google Play sign-in (GooglePlayConnection) and saved games
// (GooglePlaySavedGamesManager), plain stand-in: sign-in succeeds (a test may set GooglePlayConnection.FailSignInForTest
// to have it answer a failed connection); saved games keep the snapshots written in the run, so
// save then load gives them back, and an empty store answers empty. Answers come on the next frame through the events.
using System;
using System.Collections.Generic;
using System.Text;
using SA.Common.Pattern;
using UnityEngine;

public enum GPConnectionState { STATE_UNCONFIGURED, STATE_CONNECTED, STATE_DISCONNECTED, STATE_CONNECTING }

public class GooglePlayResult
{
	public readonly bool IsSucceeded;
	public readonly string Message;

	public GooglePlayResult(bool succeeded, string message)
	{
		IsSucceeded = succeeded;
		Message = message;
	}
}

public class GooglePlayConnectionResult
{
	public int code;	// 0 = SUCCESS

	public bool IsSuccess { get { return code == 0; } }
}

public class GooglePlayConnection : Singleton<GooglePlayConnection>
{
	public static event Action ActionPlayerConnected = delegate { };
	public static event Action ActionPlayerDisconnected = delegate { };
	public static event Action<GooglePlayConnectionResult> ActionConnectionResultReceived = delegate { };

	GPConnectionState state = GPConnectionState.STATE_DISCONNECTED;

	/// Test switch: the next sign-ins fail (result code 4, SIGN_IN_REQUIRED) and the player stays disconnected.
	public static bool FailSignInForTest;

	public static GPConnectionState State { get { return Instance.state; } }

	public void Connect()
	{
		if (state == GPConnectionState.STATE_CONNECTED || state == GPConnectionState.STATE_CONNECTING)
			return;
		state = GPConnectionState.STATE_CONNECTING;
		NextFrame.Run(this, () =>
		{
			if (FailSignInForTest)
			{
				state = GPConnectionState.STATE_DISCONNECTED;
				ActionConnectionResultReceived(new GooglePlayConnectionResult { code = 4 });
				return;
			}
			state = GPConnectionState.STATE_CONNECTED;
			ActionPlayerConnected();
			ActionConnectionResultReceived(new GooglePlayConnectionResult { code = 0 });
		});
	}

	public void Disconnect()
	{
		state = GPConnectionState.STATE_DISCONNECTED;
		NextFrame.Run(this, () => ActionPlayerDisconnected());
	}
}

public class GP_SnapshotMeta
{
	public string Title;
	public string Description;
	public long LastModifiedTimestamp;	// ms since 1970
	public long PlayedTime;
}

public class GP_Snapshot
{
	public GP_SnapshotMeta meta = new GP_SnapshotMeta();
	public byte[] bytes = new byte[0];

	public string stringData { get { return Encoding.UTF8.GetString(bytes); } }
}

public class GP_SpanshotLoadResult : GooglePlayResult
{
	public readonly GP_Snapshot Snapshot;

	public GP_SpanshotLoadResult(bool succeeded, string message, GP_Snapshot snapshot) : base(succeeded, message)
	{
		Snapshot = snapshot;
	}
}

public class GP_SnapshotConflict
{
	public readonly GP_Snapshot Snapshot;
	public readonly GP_Snapshot ConflictingSnapshot;

	public GP_SnapshotConflict(GP_Snapshot snapshot, GP_Snapshot conflictingSnapshot)
	{
		Snapshot = snapshot;
		ConflictingSnapshot = conflictingSnapshot;
	}

	// Keeps the chosen version and answers it as the loaded snapshot.
	public void Resolve(GP_Snapshot snapshot)
	{
		GooglePlaySavedGamesManager.Instance.Store(snapshot);
		GooglePlaySavedGamesManager.Instance.LoadSpanshotByName(snapshot.meta.Title);
	}
}

public class GooglePlaySavedGamesManager : Singleton<GooglePlaySavedGamesManager>
{
	public static event Action<GooglePlayResult> ActionAvailableGameSavesLoaded = delegate { };
	public static event Action<GP_SpanshotLoadResult> ActionGameSaveLoaded = delegate { };
	public static event Action<GP_SpanshotLoadResult> ActionGameSaveResult = delegate { };
	/// <summary>
	/// Nothing here raises this event, because saves simply overwrite by title; Google Play reports
	/// a conflict when two copies of a save were changed apart.
	/// </summary>
	public static event Action<GP_SnapshotConflict> ActionConflict = delegate { };

	readonly List<GP_Snapshot> store = new List<GP_Snapshot>();

	public List<GP_SnapshotMeta> AvailableGameSaves { get; private set; } = new List<GP_SnapshotMeta>();

	static bool SignedIn { get { return GooglePlayConnection.State == GPConnectionState.STATE_CONNECTED; } }

	public void LoadAvailableSavedGames()
	{
		NextFrame.Run(this, () =>
		{
			if (SignedIn)
				AvailableGameSaves = store.ConvertAll(s => s.meta);
			ActionAvailableGameSavesLoaded(new GooglePlayResult(SignedIn, SignedIn ? "Success" : "Not signed in"));
		});
	}

	public void LoadSpanshotByName(string name)
	{
		NextFrame.Run(this, () =>
		{
			GP_Snapshot snapshot = SignedIn ? store.Find(s => s.meta.Title == name) : null;
			ActionGameSaveLoaded(new GP_SpanshotLoadResult(snapshot != null, snapshot != null ? "Success" : "Snapshot not found", snapshot));
		});
	}

	public void CreateNewSnapshot(string name, string description, Texture2D coverImage, string data, long playedTime)
	{
		CreateNewSnapshot(name, description, coverImage, Encoding.UTF8.GetBytes(data ?? ""), playedTime);
	}

	/// <summary>
	/// The cover image is ignored here, while Google Play stores it with the snapshot.
	/// </summary>
	public void CreateNewSnapshot(string name, string description, Texture2D coverImage, byte[] data, long playedTime)
	{
		GP_Snapshot snapshot = new GP_Snapshot { bytes = data };
		snapshot.meta.Title = name;
		snapshot.meta.Description = description;
		snapshot.meta.PlayedTime = playedTime;
		snapshot.meta.LastModifiedTimestamp = DateTimeOffset.UtcNow.ToUnixTimeMilliseconds();
		bool signedIn = SignedIn;
		if (signedIn)
			Store(snapshot);
		NextFrame.Run(this, () => ActionGameSaveResult(new GP_SpanshotLoadResult(signedIn, signedIn ? "Snapshot saved" : "Not signed in", snapshot)));
	}

	internal void Store(GP_Snapshot snapshot)
	{
		store.RemoveAll(s => s.meta.Title == snapshot.meta.Title);
		store.Add(snapshot);
	}
}
