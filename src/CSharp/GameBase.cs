using UnityEngine;

/// <summary>
/// Shared holder of the game managers, kept alive across scene loads.
/// </summary>
public class GameBase : Singleton<GameBase> {
    public RSceneManager sceneManager;
    public RBackManager backManager;
    public RPopupManager popupManager;
    public RGoodsManager goodsManager;
    public TopBarManager topBarManager;
    public RBundleResourceLoadManager bundleManager;
    public DataManager dataManager;
    public RPageEffectManager pageEffectManager;
    public PreLoadDataManager preLoadDataManager;
    public RLayerManager layerManager;
    public SoundManager soundManager;
    public LoadingObject loadingObj;
    public RSDKManager SDKManager;
    public RConditionManager conditionManager;
    public CommonParticleManager commonParticleManager;
    public TimeCheckManager timeCheckManager;
    /// <summary>
    /// 다음에 이동할 씬
    /// </summary>
    public CommonDefine.eScene NextScene = CommonDefine.eScene.Scene_WaitRoom;
    /// <summary>
    /// 테스트 팝업
    /// </summary>
    public GameObject testPop;
    public GameObject popupRoot;
    /// <summary>
    /// When set, TimeCheckManager.GetCurDate returns testDateTime instead of server time.
    /// </summary>
    public bool isTestMode;
    /// <summary>
    /// 개발모드 색상 화면
    /// </summary>
    public GameObject BGGroup;

    /// <summary>
    /// 게임 최초 실행시, 프레임값 설정
    /// </summary>
    void Awake() {
        // 개발 시 FPS 설정 리셋 적용
        QualitySettings.vSyncCount = 0;
        // vSyncCount is set to 0 first, because Unity ignores targetFrameRate while vSync is on.
        Application.targetFrameRate = 30;
    }
    /// <summary>
    /// 이미지 초기 세팅
    /// </summary>
    void OnEnable() {
        //개발모드 색상 ON
        BGGroup.SetActive(true);
        // Keeps this object and its managers alive when scenes change.
        DontDestroyOnLoad(transform.gameObject);
        //대기화면 시간 제어
        Screen.sleepTimeout = SleepTimeout.NeverSleep;
        //상단 바 숨기기
        if (topBarManager != null) {
            topBarManager.gameObject.SetActive(false);
            // The test popup shows only in test mode, and only when a top bar manager is assigned.
            testPop.SetActive(isTestMode);
        }
    }
    /// <summary>
    /// 데이터 저장
    /// </summary>
    void OnDisable() {
        // OnDisable also runs when the object is destroyed or the app quits, so save data is
        // written then too.
        dataManager.WriteSaveDatas();
    }

    public void OnChangeScene() {
        //씬 이동
        Instance.sceneManager.OnChangeScene(NextScene, false);
        //개발모드 색상 OFF
        BGGroup.SetActive(false);
    }
}
