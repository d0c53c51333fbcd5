/*
 * Runs the main menu. Its buttons open popups or start a scene change, and OnChangeScene sends the
 * player to name entry, to the resource download scene, or into a bundle load. The target is kept
 * in m_ForceNextScene for two later uses: OnNextScene replays it after naming, and GoNextScene,
 * attached to the static BundleLogic.OnCompleteLoad in SceneEnable, finishes it. SceneEnable
 * creates the bundleLogic that both OnChangeScene and SceneDisable use, so it must run first.
 */
using BundleManager;
using UnityEngine;
using UnityEngine.Advertisements;

public class MainSceneManager : RSceneController
{

    /// <summary>
    /// Values double as indexes into popupMng.m_CurScenePopup (bookAdPop 0, prevAdPop 1, goodsPop
    /// 2), so that popup list must keep this order.
    /// </summary>
    public enum eMainPop
    {
        bookAdPop,
        prevAdPop,
        goodsPop,
        MAXCOUNT,
        Undefine
    }

    private BundleLogic bundleLogic;
    public GameObject makeNameRoot;
    public MakeNameManager makeNameObj;
    public SettingPopup settingPop;
    public CouponPop couponPop;
    public ScenePopupManager popupMng;
    public LoginManager loginManager;

    [SerializeField]
    private string bannerEventURL = string.Empty;

    private CommonDefine.eScene m_ForceNextScene = CommonDefine.eScene.Undefine;

    private static MainSceneManager _instance;
    /// <summary>
    /// Lazily finds the scene's instance. If none exists, it reuses or creates a GameObject named
    /// after the type and adds a fresh component, whose inspector fields are then unset.
    /// </summary>
    public static MainSceneManager Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = (MainSceneManager)FindObjectOfType(typeof(MainSceneManager));
                if (_instance == null)
                {
                    string goName = typeof(MainSceneManager).ToString();

                    GameObject go = GameObject.Find(goName);
                    if (go == null)
                    {
                        go = new GameObject();
                        go.name = goName;
                    }

                    _instance = go.AddComponent<MainSceneManager>();
                }
            }

            return _instance;
        }
    }

    public override void SceneEnable()
    {
        base.SceneEnable();
        Singleton<GameBase>.Instance.SDKManager.iconAdView(true);

        Singleton<TimeEventManager>.Instance.CheckEvent();

        makeNameRoot.SetActive(false);
        bundleLogic = new BundleLogic();
        // OnCompleteLoad is static, so the handler stays attached after this object goes until
        // SceneDisable removes it. Removing with a new delegate works because delegates compare by
        // target and method.
        BundleLogic.OnCompleteLoad += new EventDelegate.Callback(GoNextScene);
        Singleton<GameBase>.Instance.SDKManager.libaryCheck();

        BecomeOfferwallAds.Instance.ShowPopup("YOUR_OFFERWALL_APP_ID");
    }

    public override void SceneDisable()
    {
        base.SceneDisable();
        if (bundleLogic.CacheCheck() || m_ForceNextScene.Equals(CommonDefine.eScene.Undefine)) // without the cache the download scene's load still ends in GoNextScene to the target
            BundleLogic.OnCompleteLoad -= new EventDelegate.Callback(GoNextScene);
    }

    public void OnChangeScene(CommonDefine.eScene _NextSceneType)
    {
        Singleton<GameBase>.Instance.dataManager.UIdata.selectRecordTapBoy = CommonDefine.eCharacterType.Undefine;

        m_ForceNextScene = _NextSceneType;
        Singleton<GameBase>.Instance.loadingObj.SetLoading(true);
        // No saved family name: loading is cancelled and the name form opens. Its confirm calls
        // OnNextScene, which re-enters here with the same target.
        if (!IsMadeGirlName())
        {
            Singleton<GameBase>.Instance.loadingObj.SetLoading(false);
            Singleton<GameBase>.Instance.SDKManager.iconAdView(false);
            ShowMakeNameObj(true);
        }
        else if (!bundleLogic.CacheCheck())
        {
            // Bundles are not cached, so the player goes to the download scene instead of loading
            // here.
            Singleton<GameBase>.Instance.loadingObj.SetLoading(false);
            Singleton<GameBase>.Instance.sceneManager.OnChangeScene(CommonDefine.eScene.Scene_ResourceDown, true);
        }
        else
        {
            // Bundles are cached and load in a coroutine; GoNextScene runs when BundleLogic raises
            // OnCompleteLoad.
            StartCoroutine(bundleLogic.LoadBundles());
        }
    }

    public void OpenLoginManager()
    {
        // An already active login manager is asked to open again. An inactive one is only switched
        // on, without a call to DoOpenLogin.
        if(loginManager.isActiveAndEnabled)
        {
            loginManager.DoOpenLogin();
        }
        else
        {
            loginManager.gameObject.SetActive(true);
        }
    }
    public void OnNextScene()
    {
        OnChangeScene(m_ForceNextScene);
    }

    public void OnBannerEvent()
    {
        Application.OpenURL(bannerEventURL);
    }

    public void ShowMakeNameObj(bool _isShow)
    {
        makeNameRoot.SetActive(_isShow);

        // Hiding skips InitMakeName. Showing hands this manager to the form so it can call
        // OnNextScene once the name is saved.
        if (!_isShow)
            return;

        makeNameObj.InitMakeName(this);
    }

    private bool IsMadeGirlName()
    {
        // Only the family name is checked, so a saved family name with an empty last name still
        // counts as made.
        string girlName = Singleton<GameBase>.Instance.dataManager.GetData("GirlFirstlName", string.Empty);

        if (!string.IsNullOrEmpty(girlName))
            return true;

        return false;
    }

    private void GoNextScene()
    {
        // A wait-room target is redirected to the prologue until storyData marks it complete,
        // unless test mode is on. backScene is set to Scene_Main first.
        if(m_ForceNextScene.Equals(CommonDefine.eScene.Scene_WaitRoom) && !Singleton<GameBase>.Instance.isTestMode && !Singleton<GameBase>.Instance.dataManager.storyData.isCompletePrologue)
        {
            Singleton<GameBase>.Instance.dataManager.storyData.backScene = CommonDefine.eScene.Scene_Main;
            Debug.Log("====================GoPrologueScene ");
            Singleton<GameBase>.Instance.sceneManager.OnChangeScene(CommonDefine.eScene.Scene_Prologue);
        }
        else
        {
            Singleton<GameBase>.Instance.sceneManager.OnChangeScene(m_ForceNextScene);
        }
    }

    public void OnSettingPopBtn()
    {
        Singleton<GameBase>.Instance.popupManager.OpenPopupForce(settingPop);
    }

    public void OnGoBookLinkBtn()
    {
        Singleton<GameBase>.Instance.popupManager.OpenPopupForce(popupMng.m_CurScenePopup[(int)eMainPop.bookAdPop]);
    }

    public void OnGoPrevAD()
    {
        Singleton<GameBase>.Instance.popupManager.OpenPopupForce(popupMng.m_CurScenePopup[(int)eMainPop.prevAdPop]);
    }
    public void OnGoRecordSceneBtn()
    {
        Singleton<GameBase>.Instance.sceneManager.OnChangeScene(CommonDefine.eScene.Scene_Record);
    }

    public void OnCouponBtn()
    {
        Singleton<GameBase>.Instance.popupManager.OpenPopupForce(couponPop);
    }

    public void OnGoodsBtn()
    {
        Singleton<GameBase>.Instance.popupManager.OpenPopupForce(popupMng.m_CurScenePopup[(int)eMainPop.goodsPop]);
    }

    public void OnEventBtn()
    {
        Singleton<GameBase>.Instance.goodsManager.OpenChargeGoods(CommonDefine.eChargeType.eventPage);
    }
}
