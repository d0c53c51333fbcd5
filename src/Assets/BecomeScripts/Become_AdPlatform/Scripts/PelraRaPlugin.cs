/*
 * Wraps a native Android library reached through a lazily created AndroidJavaObject. initAd stores
 * a language code and runs a coroutine that calls connectServer up to three times. It then
 * optionally sets up banner views and raises InitAdComplete after a three-second wait.
 * isInitSuccess, set by connectServer, gates every getter and banner call, which return fixed
 * defaults until it is true. The ad-free flag is written to PlayerPrefs and to GameBase's data
 * manager, and the banner show methods check it before doing anything.
 */
using UnityEngine;
using System.Collections;

public class PelraRaPlugin : SA.Common.Pattern.Singleton<PelraRaPlugin>
{
    /// <summary>
    /// Domain codes passed as the first argument to the native startLibrary call.
    /// </summary>
    static public string DOMAIN_7DAY = "A00001";
    static public string DOMAIN_21G = "A00002";
    static public string DOMAIN_QUIZ = "A00003";
    static public string DOMAIN_1SEC = "A00004";

    /// <summary>
    /// Raised once, at the end of initAdForCorutine, with the final isInitSuccess, so it also fires
    /// on failure.
    /// </summary>
    public static event System.Action<bool> InitAdComplete;
    public bool isInitSuccess;    
    public string language { get; private set; }

    /// <summary>
    /// Remaining connection attempts; initAd resets it to 3.
    /// </summary>
    int retry;

    /// <summary>
    /// When false, banner views are never initialized and the show and hide calls return early.
    /// </summary>
    public bool ShowBanner = true;

    /// <summary>
    /// Non-null only on Android, where it is created on first access and cached. The getters call
    /// it without a null check and rely on isInitSuccess, which connectServer sets true only after
    /// it has reached the native object.
    /// </summary>
    public static AndroidJavaObject Android
    {
        get
        {
            if (Application.platform == RuntimePlatform.Android && _android == null)
            {
                _android = new AndroidJavaObject("com.become.library.PelraRaLibrary");
            }
            return _android;
        }
    }
    private static AndroidJavaObject _android = null;

    public void initAd(string domain, SystemLanguage language)
    {
        // Unlisted languages fall back to "KO"; French, for example, yields "KO".
        this.language = GetLanguageCode(language);
        retry = 3;
        StartCoroutine(initAdForCorutine(BecomeSettings.Instance.BannerCaulyKey, BecomeSettings.Instance.BannerAdmobKey, domain));
    }

    private string GetLanguageCode(SystemLanguage language)
    {
        string code = "KO";
        switch (language)
        {
            case SystemLanguage.English: code = "EN"; break;
            case SystemLanguage.ChineseTraditional: code = "ZH-CHT"; break;
            case SystemLanguage.ChineseSimplified: code = "ZH-CHS"; break;
            case SystemLanguage.Japanese: code = "JA"; break;
            case SystemLanguage.Korean: code = "KO"; break;
        }
        return code;
    }

    public void showNotificationWithDownload(string title, int progress, int max)
    {
        if (Android != null) Android.Call("showNotificationWithDownload", new object[3] { title, progress, max });
    }

    public void hideNotificationWithDownload()
    {
        if (Android != null) Android.Call("hideNotificationWithDownload");
    }

    public void endLibrary()
    {
        if (Android != null) Android.Call("endLibrary");
    }

    IEnumerator initAdForCorutine(string keyCauly, string keyAdmob, string domain)
    {
        Debug.Log("initadForCorouine CALL!!");
        while (retry > 0)
        {
            // Waits for connectServer to finish before testing the result. If every attempt times
            // out, three 5 s polls plus three 1 s waits and the final 3 s wait add up to 21 s
            // before InitAdComplete(false).
            yield return StartCoroutine(connectServer(domain));
            retry--;

            if (isInitSuccess)
            {
                break;
            }
            else
            {
                yield return new WaitForSeconds(1.0f);
            }
        }

        if (ShowBanner == true)
        {
            // Banner networks switched off in settings are passed as empty keys. This block runs
            // whether or not init succeeded.
            if (!BecomeSettings.Instance.BannerAdmobAPI)
            {
                keyAdmob = string.Empty;
            }

            if (!BecomeSettings.Instance.BannerCaulyAPI)
            {
                keyCauly = string.Empty;
            }

            if (Android != null) Android.Call("initBannerView", new object[2] { keyCauly, keyAdmob });
        }

        yield return new WaitForSeconds(3.0f);
        if (InitAdComplete != null) InitAdComplete(isInitSuccess);
    }

    public IEnumerator connectServer(string domain)
    {
        if (Android == null)
        {
            isInitSuccess = false;
            yield break;
        }

        // language must already be set by initAd; otherwise null is passed.
        Android.Call("startLibrary", new object[2] { domain, language });

        // Polls once a second for up to five seconds. Status 1 means success, 2 means failure and
        // stops at once, and any other value keeps polling. A timeout leaves isInitSuccess at its
        // previous value.
        float timeOut = 5.0f;
        do
        {
            yield return new WaitForSeconds(1.0f);
            timeOut -= 1.0f;

            int process = 0;
            process = Android.Call<int>("getInitLibrary");
            if (process == 1)
            {
                isInitSuccess = true;
                // In a do-while, continue jumps to the condition, which ends the loop because
                // isInitSuccess is now true.
                continue;
            }
            else if (process == 2)
            {
                isInitSuccess = false;
                yield break;
            }
        } while (timeOut > 0 && !isInitSuccess);
    }

    public string getAlertData()
    {
        if (!isInitSuccess)
        {
            return string.Empty;
        }
        return Android.Call<string>("getAlertData");
    }

    public string getCPMData()
    {
        if (!isInitSuccess)
        {
            return string.Empty;
        }
        return Android.Call<string>("getCPMData");
    }

    public string getLiveCPMData()
    {
        if (!isInitSuccess)
        {
            return string.Empty;
        }
        return Android.Call<string>("getLiveCPMData");
    }

    public string getAppVersion()
    {
        if (!isInitSuccess)
        {
            // Before init this returns "1", unlike the getters that return an empty string.
            return "1";
        }
        return Android.Call<string>("getAppVersion");
    }

    public string getAppsData()
    {
        if (!isInitSuccess)
        {
            return string.Empty;
        }
        return Android.Call<string>("getAppsData");
    }

    public string getOfferwall()
    {
        if (!isInitSuccess)
        {
            return string.Empty;
        }
        return Android.Call<string>("getOfferwall");
    }

    public string getOfferwallVersion()
    {
        if (!isInitSuccess)
        {
            return string.Empty;
        }
        return Android.Call<string>("getOfferwallVersion");
    }

    public bool isUsePelraRa()
    {
        if (!isInitSuccess)
        {
            return false;
        }

        return true;
    }
    public string getAppCode()
    {
        if (!isInitSuccess)
        {
            return string.Empty;
        }
        return Android.Call<string>("getAppCode");
    }

    public long getCPMTimer()
    {
        if (!isInitSuccess)
        {
            // Before init both timer getters return 2.
            return 2;
        }
        return Android.Call<long>("getCPMTimer");
    }

    public long getLiveCPMTimer()
    {
        if (!isInitSuccess)
        {
            return 2;
        }
        return Android.Call<long>("getLiveCPMTimer");
    }

    public int dpToPixel(int dp = 50)
    {
        return 100;
    }

    public void appInstallReady(string code, string packageName, string stType)
    {
        if (!isInitSuccess)
        {
            return;
        }

        Android.Call("appInstallReady", new object[3] { code, packageName, stType });
    }

    public void showBannerMain(bool isClosedFrontAd, bool IsActiveADMid)
    {
        if (ShowBanner == false)
        {
            return;
        }

        if (getAdFree())
        {
            return;
        }

        if (!isInitSuccess)
        {
            return;
        }

        // The native call runs only after the ShowBanner, ad-free and init checks pass, and only
        // when the front ad is closed and the mid ad is inactive.
        if (isClosedFrontAd && !IsActiveADMid)
        {
            Android.Call("showBannerMain");
        }
    }

    public void showBannerInGame(bool isClosedFrontAd, bool IsActiveADMid)
    {
        if (ShowBanner == false)
        {
            return;
        }

        if (getAdFree())
        {
            return;
        }

        if (!isInitSuccess)
        {
            return;
        }

        if (isClosedFrontAd && !IsActiveADMid)
        {
            Android.Call("showBannerInGame");
        }
    }

    /// <summary>
    /// Unlike the show methods, this does not check ad-free, so setAdFree can still hide a visible
    /// banner.
    /// </summary>
    public void hideBanner()
    {
        if (ShowBanner == false)
        {
            return;
        }

        if (!isInitSuccess)
        {
            return;
        }

        Android.Call("hideBanner");
    }

    void OnApplicationPause(bool pause)
    {
        if (pause)
        {
        }
    }


    /*------------------------광고제거 추가----------------------*/

    private static string PelraRa_Free = "PelraRa_Free";
    /// <summary>
    /// Writes the flag to both stores and then hides any banner that is showing.
    /// </summary>
    public void setAdFree()
    {
        PlayerPrefs.SetInt(PelraRa_Free, 1);
        Singleton<GameBase>.Instance.dataManager.SaveCurData(PelraRa_Free, 1.ToString());

        hideBanner();
    }

    public bool getAdFree()
    {
        int isAdFree = PlayerPrefs.GetInt(PelraRa_Free, 0);
        // The result depends on the data manager's value, and int.Parse throws a FormatException
        // if that stored text is not an integer.
        isAdFree = int.Parse(Singleton<GameBase>.Instance.dataManager.GetData(PelraRa_Free, 0.ToString()));

        if (isAdFree == 1)
        {
            return true;
        }
        return false;
    }

    public bool checkPermission()
    {
        // Returns true when there is no Android object, so other platforms report the permission
        // as granted.
        return Android == null || Android.Call<bool>("checkPermission");
    }

    public void requestPermission()
    {
        if (Android != null) Android.Call("requestPermission");
    }
}
