/*
 * Shows a video ad through Unity Ads and raises the static BecomeVideoAdsFinished event when it is
 * watched to the end; ShowVideo tries ShowUnityAd, then ShowVungle, and reports whether one
 * started.
 */
using UnityEngine;
using UnityEngine.Advertisements;

public class BecomeVideoAds : MonoBehaviour
{
    private static BecomeVideoAds _instance;
    public static BecomeVideoAds Instance
    {
        get
        {
            // Searched once and cached; if no instance exists it stays null and the search repeats
            // on each access.
            if (_instance == null)
            {
                _instance = (BecomeVideoAds)FindObjectOfType(typeof(BecomeVideoAds));
            }

            return _instance;
        }
    }

    public static event System.Action BecomeVideoAdsFinished;

    void Start()
    {
    }

    ///<returns>success to show</returns>
    public bool ShowVideo()
    {
        if (ShowUnityAd())
        {
            return true;
        }

        if (ShowVungle())
        {
            return true;
        }

        return false;
    }

    public bool ShowUnityAd()
    {
        if (Advertisement.IsReady())
        {
                // The method returns true right after requesting the show, before any result; only
                // a Finished result raises the event, so skipped or failed views notify no
                // subscriber.
                Advertisement.Show(null, new ShowOptions
                {
                    resultCallback = result =>
                    {
                    if (result == ShowResult.Finished)
                    {
                        if (BecomeVideoAdsFinished != null)
                            BecomeVideoAdsFinished();
                    }
                    }
                });
            return true;
        }
        return false;
    }

    public bool ShowVungle()
    {
        return false;
    }
}
