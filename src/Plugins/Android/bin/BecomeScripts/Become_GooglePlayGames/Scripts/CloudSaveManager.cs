#define USE_GPS

using System;
using System.Collections;
using BecomeSDK;
using UnityEngine;
using SA.Common.Pattern;



public class CloudSaveManager : Singleton<CloudSaveManager>
{
    public Texture2D TextureIcon;

    const string DATA_NAME = "Day7GamesSaveFile";
    const string DATE_TIME = "DateTime";
    const string CURRENT_TICKS = "CurrentTicks";
    const string DATA = "Data";

    bool _isInit = false;
    const bool LOG = true;

    public static event Action<bool> ActionLogin = delegate { };
    public static event Action<string, string, long> ActionGameLoadSuccess = delegate { };
    public static event Action ActionGameLoadFail = delegate { };
    public static event Action ActionGameLoadEmpty = delegate { };

    //-------------------------------------------------------------------------------------
    //  Public Methods
    //-------------------------------------------------------------------------------------

#if USE_GPS

    public bool IsLogin()
    {
        Debug.Log("IsLogin");
        if (GooglePlayConnection.State == GPConnectionState.STATE_CONNECTED)
        {
            return true;
        }
        return false;
    }

    public void Login()
    {
        Debug.Log("// Login");
        if (GooglePlayConnection.State != GPConnectionState.STATE_CONNECTED)
        {
            GooglePlayConnection.Instance.Connect();
        }
        else
        {
            Debug.Log("GooglePlayConnection.State : " + GooglePlayConnection.State.ToString());
        }
    }

    public void Logout()
    {
        Debug.Log("Logout");
        if (GooglePlayConnection.State == GPConnectionState.STATE_CONNECTED)
        {
            GooglePlayConnection.Instance.Disconnect();
        }
        else
        {
            Debug.Log("GooglePlayConnection.State : " + GooglePlayConnection.State.ToString());
        }
    }

    public void Save(string saveData)
    {
        Debug.Log("Save DataLength : " + saveData.Length);
        if (GooglePlayConnection.State == GPConnectionState.STATE_CONNECTED)
        {
            StartCoroutine(MakeScreenshotAndSaveGameData(saveData));
        }
        else
        {
            Debug.Log("GooglePlayConnection.State : " + GooglePlayConnection.State.ToString());
        }
    }

    public void Load()
    {
        Debug.Log("Loading saved games..");

        if (GooglePlayConnection.State == GPConnectionState.STATE_CONNECTED)
        {
            GooglePlaySavedGamesManager.ActionAvailableGameSavesLoaded += ActionAvailableGameSavesLoaded;
            GooglePlaySavedGamesManager.Instance.LoadAvailableSavedGames();
        }
        else
        {
            Debug.Log("GooglePlayConnection.State : " + GooglePlayConnection.State.ToString());
        }
    }

    void OnEnable()
    {
        GooglePlayConnection.ActionPlayerConnected += OnPlayerConnected;
        GooglePlayConnection.ActionPlayerDisconnected += OnPlayerDisconnected;
        GooglePlayConnection.ActionConnectionResultReceived += OnConnectionResult;

        GooglePlaySavedGamesManager.ActionGameSaveLoaded += ActionGameSaveLoaded;
        GooglePlaySavedGamesManager.ActionConflict += ActionConflict;
    }

    void OnDisable()
    {
        GooglePlayConnection.ActionPlayerConnected -= OnPlayerConnected;
        GooglePlayConnection.ActionPlayerDisconnected -= OnPlayerDisconnected;
        GooglePlayConnection.ActionConnectionResultReceived -= OnConnectionResult;

        GooglePlaySavedGamesManager.ActionGameSaveLoaded -= ActionGameSaveLoaded;
        GooglePlaySavedGamesManager.ActionConflict -= ActionConflict;
    }

    void OnPlayerDisconnected()
    {
        Debug.Log("OnPlayerDisconnected");
    }

    void OnPlayerConnected()
    {
        Debug.Log("OnPlayerConnected");
    }

    void OnConnectionResult(GooglePlayConnectionResult result)
    {
        ActionLogin(result.IsSuccess);
        Debug.Log("ConnectionResul:  " + result.code.ToString());
    }

    void ActionGameSaveResult(GP_SpanshotLoadResult result)
    {
        GooglePlaySavedGamesManager.ActionGameSaveResult -= ActionGameSaveResult;
        Debug.Log("ActionGameSaveResult: " + result.Message);
    }

    void ActionGameSaveLoaded(GP_SpanshotLoadResult result)
    {
        if (result.IsSucceeded)
        {
            ActionGameLoadSuccess(result.Snapshot.stringData, result.Snapshot.meta.Description, result.Snapshot.meta.LastModifiedTimestamp);
        }
        else
        {
            ActionGameLoadFail();
        }

        Debug.Log("ActionGameSaveLoaded: " + result.Message);
    }

    void ActionAvailableGameSavesLoaded(GooglePlayResult res)
    {
        GooglePlaySavedGamesManager.ActionAvailableGameSavesLoaded -= ActionAvailableGameSavesLoaded;

        if (res.IsSucceeded)
        {
            if (GooglePlaySavedGamesManager.Instance.AvailableGameSaves.Count > 0)
            {
                GP_SnapshotMeta meta = GooglePlaySavedGamesManager.Instance.AvailableGameSaves[0];
                GooglePlaySavedGamesManager.Instance.LoadSpanshotByName(meta.Title);
            }
            else
            {
                ActionGameLoadEmpty();
            }
        }
        else
        {
            ActionGameLoadFail();
        }
    }

    void ActionConflict(GP_SnapshotConflict result)
    {
        Debug.Log("Conflict Detected: ");

        GP_Snapshot remoteSnapshot = result.Snapshot;
        GP_Snapshot conflictSnapshot = result.ConflictingSnapshot;

        GP_Snapshot resolved = remoteSnapshot;
        if (remoteSnapshot.meta.LastModifiedTimestamp < conflictSnapshot.meta.LastModifiedTimestamp)
        {
            resolved = conflictSnapshot;
        }

        result.Resolve(resolved);
    }

    IEnumerator MakeScreenshotAndSaveGameData(string saveData)
    {
        yield return new WaitForEndOfFrame();

        DateTime date = System.DateTime.Now;
        string dateTime = date.ToString("MM/dd/yyyy H:mm:ss");
        long currentTime = System.DateTime.Now.Ticks;

        GooglePlaySavedGamesManager.ActionGameSaveResult += ActionGameSaveResult;
        GooglePlaySavedGamesManager.Instance.CreateNewSnapshot(DATA_NAME, dateTime, TextureIcon, saveData, currentTime);
    }

#endif
}
