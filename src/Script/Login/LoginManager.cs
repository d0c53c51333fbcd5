/*
 * Runs the login flow by showing at most one pop from loginPopArr and reacting to CloudSaveManager
 * and EventManager callbacks. While enabled it listens for cloud load results and for
 * EVENT_LOGIN_COMPLETE, and hides every pop when login completes. DoOpenLogin follows the saved
 * login type: cloud login starts a Google login, guest records the guest type and completes at
 * once, and undefined shows the login pop. The cloud path loads cloud data, and the result starts
 * the game, opens a save-data pop or clears loading. The pops' buttons then copy data one way and
 * complete login.
 */
using UnityEngine;

public class LoginManager : MonoBehaviour
{
    // Field
    enum    eLoginPopType
    {
        OpenSaveDataPop,    // 구글 로그인 실패.
        GuestOpenDataPop,   // 게스트 저장 데이터가 있을시.
        LoginPop,           // 구글 로그인시 구글 & 클라우드 선택 팝업
        GuestLoginPop,      // 게스트 로그인할 시 재동의 팝업

        MAXCOUNT,
        Undefine,
    }
    /// <summary>
    /// Indexed by eLoginPopType, so the order of the array must match the order of the enum.
    /// </summary>
    public GameObject[]     loginPopArr;

    // Cloud Save관련
    string      m_CloudStringData   = string.Empty;

    public string       cloudStringData
    {
        get { return m_CloudStringData; }
    }

    string      m_LastSaveDataDate  = string.Empty;

    public string       lastSaveDataDate
    {
        get { return m_LastSaveDataDate; }
    }

    // Method
    void    OnEnable()
    {
        #region Cloud
        CloudSaveManager.ActionGameLoadSuccess      += OnCloudDataLoadSuccess;
        CloudSaveManager.ActionGameLoadFail         += OnCloudDataLoadFail;
        CloudSaveManager.ActionGameLoadEmpty        += OnCloudDataEmpty;

        EventManager.EVENT_LOGIN_COMPLETE           += EventGameStart;
        #endregion

        // Undefine has value 5, which matches no index in an array of five or fewer entries, so
        // every pop starts hidden.
        OpenLoginPop(eLoginPopType.Undefine);

        CommonDefine.eLoginType     loginType   = Singleton<GameBase>.Instance.dataManager.GetCurLoginType();
    }

    /// <summary>
    /// Removes the same handlers added in OnEnable, so a disabled manager gets no cloud or login
    /// callbacks.
    /// </summary>
    void    OnDisable ()
    {
        CloudSaveManager.ActionGameLoadSuccess      -= OnCloudDataLoadSuccess;
        CloudSaveManager.ActionGameLoadFail         -= OnCloudDataLoadFail;
        CloudSaveManager.ActionGameLoadEmpty        -= OnCloudDataEmpty;

        EventManager.EVENT_LOGIN_COMPLETE           -= EventGameStart;
    }


    public void DoOpenLogin()
    {
        OpenCurStateLoginPop();
    }

	void    Start()
    {
	}

    /// <summary>
    /// Activates only the entry whose index equals the enum value and deactivates all the others.
    /// For example, LoginPop (2) shows element 2 only.
    /// </summary>
    void    OpenLoginPop(eLoginPopType _popType)
    {
        for (int i = 0; i < loginPopArr.Length; i++)
        {
            loginPopArr[i].SetActive(i.Equals((int)_popType));;
        }
    }

    /// <summary>
    /// No pop is shown for a login type outside these three cases.
    /// </summary>
    void    OpenCurStateLoginPop()
    {
        switch (Singleton<GameBase>.Instance.dataManager.GetCurLoginType() )
        {
            case CommonDefine.eLoginType.CloudLogin:
                OnLogin();
                break;
            case CommonDefine.eLoginType.Guest:
                OnPlayGuest();
                break;
            case CommonDefine.eLoginType.Undefine:
                OpenLoginPop(eLoginPopType.LoginPop);
                break;
        }
    }

    /// <summary>
    /// Hides every pop when any path raises EVENT_LOGIN_COMPLETE.
    /// </summary>
    void    EventGameStart()
    {
        for (int i = 0; i < loginPopArr.Length; i++)
        {
            loginPopArr[i].SetActive(false);
        }
    }

    /// <summary>
    /// Records the login type as CloudLogin before raising completion, so the next launch takes the
    /// Google login path.
    /// </summary>
    public void        OnStartGame()
    {
        // CloudLogin으로 바꾸고 게임시작
        Singleton<GameBase>.Instance.dataManager.SaveLocalData("LoginType", CommonDefine.eLoginType.CloudLogin.ToString());

        EventManager.EVENT_LOGIN_COMPLETE.Invoke();
    }

    public  void    OnLogin()           // Google
    {
        // Logs out first so that Login starts from a logged-out state.
        if(SA.Common.Pattern.Singleton<CloudSaveManager>.Instance.IsLogin())
            SA.Common.Pattern.Singleton<CloudSaveManager>.Instance.Logout();

        // EventLogin removes itself when called, so this subscription handles one login result.
        CloudSaveManager.ActionLogin    += EventLogin;

        SA.Common.Pattern.Singleton<CloudSaveManager>.Instance.Login();
        Singleton<GameBase>.Instance.loadingObj.SetLoading(true);
    }

    public  void    OnCloud()           // Cloud
    {
        Debug.Log("================OnCloud CALL!!_1");
        if (SA.Common.Pattern.Singleton<CloudSaveManager>.Instance.IsLogin())
            SA.Common.Pattern.Singleton<CloudSaveManager>.Instance.Logout();

        Debug.Log("================OnCloud CALL!!_2");
        // EventCloudLogin removes itself, so each call handles exactly one login result before
        // loading cloud data.
        CloudSaveManager.ActionLogin    += EventCloudLogin;

        SA.Common.Pattern.Singleton<CloudSaveManager>.Instance.Login();
        Singleton<GameBase>.Instance.loadingObj.SetLoading(true);
    }

    /// <summary>
    /// GuestLoginPop을 Open한다.
    /// </summary>
    public  void    OnCheckGuest()
    {
        OpenLoginPop(eLoginPopType.GuestLoginPop);
    }

    /// <summary>
    /// Used both for the saved guest type at startup and directly from a button; it completes login
    /// without contacting the cloud.
    /// </summary>
    public void    OnPlayGuest()
    {
        Singleton<GameBase>.Instance.dataManager.SaveLocalData("LoginType", CommonDefine.eLoginType.Guest.ToString());
        EventManager.EVENT_LOGIN_COMPLETE.Invoke();
    }

    #region 클라우드 저장
    /// <summary>
    /// The data and description are stored before a pop is opened, because the save-data pops read
    /// lastSaveDataDate in OnEnable. A saved Guest or CloudLogin type opens GuestOpenDataPop, and
    /// Undefine opens OpenSaveDataPop.
    /// </summary>
    void        OnCloudDataLoadSuccess(string _stringData, string _Description, long _LastModifiedTimestamp)
    {
        Singleton<GameBase>.Instance.loadingObj.SetLoading(false);
        m_CloudStringData   = _stringData;
        m_LastSaveDataDate  = _Description;   

        switch (Singleton<GameBase>.Instance.dataManager.GetCurLoginType())
        {
            case CommonDefine.eLoginType.Guest:
                OpenLoginPop(eLoginPopType.GuestOpenDataPop);
                break;

            case CommonDefine.eLoginType.CloudLogin:
                OpenLoginPop(eLoginPopType.GuestOpenDataPop);
                break;

            case CommonDefine.eLoginType.Undefine:
                OpenLoginPop(eLoginPopType.OpenSaveDataPop);
                break;
        }
    }

    /// <summary>
    /// Logs out and clears loading but leaves the visible pops unchanged, so the user can try
    /// again.
    /// </summary>
    void    OnCloudDataLoadFail()
    {
        SA.Common.Pattern.Singleton<CloudSaveManager>.Instance.Logout();
        Singleton<GameBase>.Instance.loadingObj.SetLoading(false);
    }

    /// <summary>
    /// With no cloud save to choose from, the game starts at once as a cloud login.
    /// </summary>
    void    OnCloudDataEmpty()
    {
        Singleton<GameBase>.Instance.loadingObj.SetLoading(false);
        OnStartGame();
    }
    #endregion

    public  void    EventCloudLogin(bool _isSuccess)
    {
        CloudSaveManager.ActionLogin    -= EventCloudLogin;

        // On success, loading stays on until the Load callback arrives through one of the three
        // cloud handlers.
        if (_isSuccess)
            SA.Common.Pattern.Singleton<CloudSaveManager>.Instance.Load();
        else
            Singleton<GameBase>.Instance.loadingObj.SetLoading(false);
    }

    /// <summary>
    /// On success it completes login directly, without loading cloud data. On failure it shows the
    /// Android failure alert and turns loading off.
    /// </summary>
    public  void    EventLogin(bool _isSuccess)
    {
        CloudSaveManager.ActionLogin    -= EventLogin;

        if (_isSuccess)
            EventManager.EVENT_LOGIN_COMPLETE.Invoke();
        else
        {
            string  androidFailMent = string.Empty;
            androidFailMent = Localization.Get("ANDROID_LOGIN_FAIL");

            Singleton<GameBase>.Instance.popupManager.CreateCommonPopup(gameObject, string.Empty, string.Empty, Localization.Get("COMMON_ALERT"), androidFailMent, Localization.Get("COMMON_OK"), string.Empty);
            Singleton<GameBase>.Instance.loadingObj.SetLoading(false);
        }
    }

    /// <summary>
    /// Overwrites local data with the last loaded cloud string, then completes login.
    /// </summary>
    public  void    OnSaveCloudDataToLocal()
    {
        Singleton<GameBase>.Instance.dataManager.SaveLocalDataByCloud(cloudStringData);
        EventManager.EVENT_LOGIN_COMPLETE.Invoke();
    }

    /// <summary>
    /// Pushes local data to the cloud and completes login without waiting for the save to finish.
    /// </summary>
    public  void    OnSaveLocalDataToCloud()
    {
        Singleton<GameBase>.Instance.dataManager.SaveCloud();
        EventManager.EVENT_LOGIN_COMPLETE.Invoke();
    }
}
