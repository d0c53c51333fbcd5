/*
 * Posts text or a screen capture to Twitter through the SPTwitter singleton. Handlers are attached
 * in OnEnable and removed in OnDisable, and Start runs Init. While a request is in flight,
 * mIsPostingFlag blocks any new one until an init, auth or post callback clears it. When the user
 * is not yet authenticated, the request is remembered and authentication starts. OnTwitterAuth
 * then replays the remembered text or screenshot post. OnTwitterPost either raises
 * OnTwitterPostSuccess or shows a failure popup.
 */
using UnityEngine;
using System.Collections;

public class TwitterManager : Singleton<TwitterManager>
{
    public System.Action OnTwitterPostSuccess;
    /// <summary>
    /// On the capture path it is called with false before the screen is read and with true
    /// afterwards, with a frame wait in between.
    /// </summary>
    public System.Action<bool> OnActiveObj;

    private string mMessage = string.Empty;
    /// <summary>
    /// This flag is static, so every instance shares it. It is set only when authentication
    /// succeeds and is never reset here.
    /// </summary>
    static bool IsTwitterAuthenticated = false;
    /// <summary>
    /// mIsPosting marks a post waiting for authentication, and mIsScreenPosting chooses which
    /// posting method the auth handler replays.
    /// </summary>
    bool mIsPosting = false;
    bool mIsScreenPosting = false;
    bool mIsPostingFlag = false;

    /// <summary>
    /// Keeps the texture from the last screenshot request so that a replay after authentication can
    /// reuse it.
    /// </summary>
    private Texture2D mIllustTex = null;

    void OnEnable()
    {
        SA.Common.Pattern.Singleton<SPTwitter>.Instance.OnTwitterInitedAction += OnTwitterInit;
        SA.Common.Pattern.Singleton<SPTwitter>.Instance.OnAuthCompleteAction += OnTwitterAuth;
        SA.Common.Pattern.Singleton<SPTwitter>.Instance.OnPostingCompleteAction += OnTwitterPost;
    }

    void OnTwitterInit(TWResult res)
    {
        mIsPostingFlag = false;

        if (res.IsSucceeded)
        {
            Debug.Log("Twitter Init");
        }
        else
        {
            Debug.Log("Twitter Init Fail");
        }
    }

    void OnDisable()
    {
        if (Equals(SA.Common.Pattern.Singleton<SPTwitter>.Instance, null))
        {
            return;
        }
        SA.Common.Pattern.Singleton<SPTwitter>.Instance.OnTwitterInitedAction -= OnTwitterInit;
        SA.Common.Pattern.Singleton<SPTwitter>.Instance.OnAuthCompleteAction -= OnTwitterAuth;
        SA.Common.Pattern.Singleton<SPTwitter>.Instance.OnPostingCompleteAction -= OnTwitterPost;
    }

    /// <summary>
    /// OnEnable runs before Start, so the init handler is already attached when Init is called.
    /// </summary>
    void Start()
    {
        SA.Common.Pattern.Singleton<SPTwitter>.Instance.Init();
    }

    void OnTwitterAuth(TWResult res)
    {
        Debug.Log("OnTwitterAuth : " + res.IsSucceeded);
        // The flag is cleared before the replay below, otherwise the replayed call would hit its
        // own guard and return.
        mIsPostingFlag = false;

        if (res.IsSucceeded)
        {
            IsTwitterAuthenticated = true;
            if (mIsPosting)
            {
                mIsPosting = false;
                if (mIsScreenPosting)
                {
                    OnTwitterScreenShotPosting(this.mMessage, this.mIllustTex);
                }
                else
                {
                    OnTwitterTextPosting(this.mMessage);
                }
            }
        }
        else
        {
            Singleton<GameBase>.Instance.popupManager.CreateCommonPopup(gameObject, string.Empty, string.Empty, Localization.Get("COMMON_ALERT"), Localization.Get("TWITTER_LOGIN_FAIL"), Localization.Get("COMMON_OK"), string.Empty, false, false);
        }
    }

    void OnTwitterPost(TWResult res)
    {
        Debug.Log("OnTwitterPost : " + res.IsSucceeded);
        if (res.IsSucceeded)
        {
            if (!Equals(OnTwitterPostSuccess, null))
            {
                OnTwitterPostSuccess();
            }
        }
        else
        {
            Singleton<GameBase>.Instance.popupManager.CreateCommonPopup(gameObject, string.Empty, string.Empty, Localization.Get("COMMON_ALERT"), Localization.Get("TWITTER_FAIL"), Localization.Get("COMMON_OK"), string.Empty, false, false);
        }
        mIsPostingFlag = false;
    }

    /// <summary>
    /// An empty message reuses the last one stored in mMessage. A new non-empty message replaces it
    /// for later replays.
    /// </summary>
    public void OnTwitterTextPosting(string _message = "")
    {
        if (mIsPostingFlag)
        {
            return;
        }
        mIsPostingFlag = true;
        mIsScreenPosting = false;

        string tmpMessage = string.Empty;
        if (string.IsNullOrEmpty(_message))
        {
            tmpMessage = mMessage;
        }
        else
        {
            tmpMessage = _message;
            mMessage = _message;
        }
        TwitterTextSend(tmpMessage);
    }


    public void OnTwitterScreenShotPosting(string _message = "", Texture2D _tex = null)
    {
        if (mIsPostingFlag)
        {
            return;
        }
        mIsPostingFlag = true;
        mIsScreenPosting = true;

        string tmpMessage = string.Empty;
        if (string.IsNullOrEmpty(_message))
        {
            tmpMessage = mMessage;
        }
        else
        {
            tmpMessage = _message;
            mMessage = _message;
        }
        mIllustTex = _tex;
        StartCoroutine(TwitterScreenShotSend(tmpMessage, _tex));
    }

    void TwitterTextSend(string message)
    {
        if (!IsTwitterAuthenticated)
        {
            mIsPosting = true;
            SA.Common.Pattern.Singleton<SPTwitter>.Instance.AuthenticateUser();
        }
        else
        {
            SA.Common.Pattern.Singleton<SPTwitter>.Instance.Post(message);
        }
    }


    IEnumerator TwitterScreenShotSend(string _message, Texture2D _tex)
    {
        Debug.Log("IsTwitterAuthenticated : " + IsTwitterAuthenticated);

        //URL
        _message = string.Format("{0}{1}", _message, Localization.Get("SHARE_URL_AOS"));

        // Only the local copy receives the URL, and mMessage keeps the text without it, so a
        // replay after authentication adds the URL just once.
        if (!IsTwitterAuthenticated)
        {
            mIsPosting = true;
            SA.Common.Pattern.Singleton<SPTwitter>.Instance.AuthenticateUser();
        }
        else
        {
            // Reading the screen must wait until the frame has finished rendering.
            yield return new WaitForEndOfFrame();
            if (Equals(_tex, null))
            {
                if (!Equals(OnActiveObj, null))
                {
                    OnActiveObj(false);
                    yield return new WaitForEndOfFrame();
                }

                int width = Screen.width;
                int height = Screen.height;
                // This captures everything except the bottom 8 percent, since ReadPixels counts
                // from the bottom-left. For example, at 1080x1920 the cut is 153 px, giving a
                // 1080x1767 texture read from y=153.
                Texture2D tex = (new Texture2D(width, height - ((int)(height * 0.08f)), TextureFormat.RGB24, false));
                tex.ReadPixels(new Rect(0, ((int)(height * 0.08f)), width, height - ((int)(height * 0.08f))), 0, 0);
                tex.Apply();
                SA.Common.Pattern.Singleton<SPTwitter>.Instance.Post(_message, tex);
                Object.Destroy(tex);

                if (!Equals(OnActiveObj, null))
                {
                    yield return new WaitForEndOfFrame();
                    OnActiveObj(true);
                }
            }
            else
            {
                SA.Common.Pattern.Singleton<SPTwitter>.Instance.Post(_message, _tex);
            }

            Debug.Log("==========_message : " + _message);
            // The texture is kept only until an authenticated post has been sent.
            this.mIllustTex = null;
        }
    }
}
