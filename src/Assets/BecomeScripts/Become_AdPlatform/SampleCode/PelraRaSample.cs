/*
 * Drives the ad plugin and the cloud-save manager from a test screen. Start initializes the ad
 * library for one domain with Korean text and asks for permission only when the check reports it
 * missing. OnEnable and OnDisable pair up subscriptions to static events. OnGUI draws a column of
 * buttons, each calling one method on one of the two singletons, and the handlers only log what
 * comes back.
 */
using UnityEngine;

public class PelraRaSample : MonoBehaviour {

	// Use this for initialization
	void Start ()
    {
        // initAd only starts a retrying coroutine; its outcome arrives later through
        // InitAdComplete, so data buttons pressed before then return empty strings.
        PelraRaPlugin.Instance.initAd(PelraRaPlugin.DOMAIN_7DAY, SystemLanguage.Korean);

        // checkPermission returns true when there is no Android bridge, so the request is only
        // made on an Android device.
        if (!PelraRaPlugin.Instance.checkPermission())
        {
            PelraRaPlugin.Instance.requestPermission();
        }
    }
	
	// Update is called once per frame
	void Update () {
	
	}

    void OnEnable()
    {
        // These events are static, so removing each handler in OnDisable stops them from calling
        // back into a disabled or destroyed object.
        PelraRaPlugin.InitAdComplete += initAdComplete;

        CloudSaveManager.ActionLogin += OnCloudLoin;
        CloudSaveManager.ActionGameLoadSuccess += OnCloudDataLoadSuccess;
        CloudSaveManager.ActionGameLoadFail += OnCloudDataLoadFail;
    }

    void OnDisable()
    {
        PelraRaPlugin.InitAdComplete -= initAdComplete;

        CloudSaveManager.ActionLogin -= OnCloudLoin;
        CloudSaveManager.ActionGameLoadSuccess -= OnCloudDataLoadSuccess;
        CloudSaveManager.ActionGameLoadFail -= OnCloudDataLoadFail;
    }

    /// <summary>
    /// Receives the connection result that CloudSaveManager raises after Login.
    /// </summary>
    void OnCloudLoin(bool isSuccess)
    {
        Debug.Log("OnCloudLoin : " + isSuccess);
    }


    /// <summary>
    /// The arguments are the snapshot's string data, its description (the save time text) and its
    /// last-modified timestamp; the timestamp is not logged here.
    /// </summary>
    void OnCloudDataLoadSuccess(string data, string date, long time)
    {
        Debug.Log("OnCloudDataLoadSuccess");
        Debug.Log(data);
        Debug.Log(date);
    }

    void OnCloudDataLoadFail()
    {
        Debug.Log("OnCloudDataLoadFail");
    }

    void initAdComplete(bool isSuccess)
    {
        Debug.Log("initAdComplete : " + isSuccess);
    }

    void OnGUI()
    {
        // The area stops 50 pixels above the bottom edge of the screen.
        GUILayout.BeginArea(new Rect(0, 0, Screen.width, Screen.height - 50));

        if (GUILayout.Button("Login", GUILayout.Height(100)))
        {
            CloudSaveManager.Instance.Login();
        }

        if (GUILayout.Button("Logout", GUILayout.Height(100)))
        {
           CloudSaveManager.Instance.Logout();
        }

        if (GUILayout.Button("SaveGame", GUILayout.Height(100)))
        {
            // Builds a JSON list of three strings and saves its text; Save only logs unless Google
            // Play is connected.
            BecomeSDK.JSONObject data = new BecomeSDK.JSONObject();
            data.Add("data1");
            data.Add("data2");
            data.Add("data3");

            CloudSaveManager.Instance.Save(data.ToString());
        }

        if (GUILayout.Button("LoadGame", GUILayout.Height(100)))
        {
            // Results come back through the load success or fail events subscribed above; an empty
            // save list raises ActionGameLoadEmpty, which this sample does not subscribe to.
            CloudSaveManager.Instance.Load();
        }

        if (GUILayout.Button("getAlertData", GUILayout.Height(100)))
        {
            Debug.Log("aaa : " + PelraRaPlugin.Instance.getAlertData());
        }

        if (GUILayout.Button("getCPMData", GUILayout.Height(100)))
        {
            Debug.Log("aaa : " + PelraRaPlugin.Instance.getCPMData());
        }

        if (GUILayout.Button("getLiveCPMData", GUILayout.Height(100)))
        {
            Debug.Log("aaa : " + PelraRaPlugin.Instance.getLiveCPMData());
        }

        if (GUILayout.Button("getAppsData", GUILayout.Height(100)))
        {
            Debug.Log("aaa : " + PelraRaPlugin.Instance.getAppsData());
        }

        if (GUILayout.Button("getOfferwall", GUILayout.Height(100)))
        {
            Debug.Log("aaa : " + PelraRaPlugin.Instance.getOfferwall());
        }

        if (GUILayout.Button("getOfferwallVersion", GUILayout.Height(100)))
        {
            Debug.Log("aaa : " + PelraRaPlugin.Instance.getOfferwallVersion());
        }

        if (GUILayout.Button("showBannerMain", GUILayout.Height(100)))
        {
            // true/false is the only argument pair for which the plugin forwards the show call to
            // the native side.
            PelraRaPlugin.Instance.showBannerMain(true, false);
        }

        if (GUILayout.Button("showBannerInGame", GUILayout.Height(100)))
        {
            PelraRaPlugin.Instance.showBannerInGame(true, false);
        }

        if (GUILayout.Button("hideBanner", GUILayout.Height(100)))
        {
            PelraRaPlugin.Instance.hideBanner();
        }
        GUILayout.EndArea();
    }
}
