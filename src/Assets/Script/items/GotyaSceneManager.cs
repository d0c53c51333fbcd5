/*
 * Runs the gacha scene: buttons check and spend tickets, draws are made in a coroutine, and an
 * optional rewarded video gives a redraw. A paid or free request goes through CheckGotyaCount into
 * StartGotya, which checks the network and runs GotyaStart to pick one reward type per draw. Each
 * pick is handed to its manager, then StartGotya raises EVENT_DO_SAVE_GOTYA_RESULT, starts the
 * turtle animation and deducts tickets. After a finished video, GetReward raises
 * EVENT_GOTYA_RMOVE_PREV_RESULT to undo the last round and draws the same count again for free.
 * m_IsUseGotYaBtn blocks new requests until a round ends or fails.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

public class GotyaSceneManager : RSceneController {
	/// <summary>
	/// One draw costs one ticket; the multiple request gives six draws for five tickets.
	/// </summary>
	private const int	GOTYA_ONCE		= 1;
	private const int	GOTYA_MULTIPLE	= 6;
    private const int MULTIPLE_TICKET_COUNT = 5;
    /// <summary>
    /// Set in the inspector; it shows the rate test object and lets each manager's test rate
    /// replace its configured one.
    /// </summary>
    public	bool	isTestMode;

    private static GotyaSceneManager _instance;

    public GotyaResultController gotyaResultCtrl;
    public TurtlActionController turtleActionCtrl;
    public GotyaDecoItemManager decoItemMngr;
    public GotyaAlbumKeyManager albumKeyMngr;
    public GotyaSpecialClothManager specialClothMngr;
    public GotyaInviteTicketManager inviteTicketMngr;
    public GotyaDecoInteriorManager interiorMngr;

    public GotyaDailyBonusController bonusCtrl;

    public GameObject gotyaLoadingObj;

    public bool isShowMovAdBtn = false;

    private bool isUseOkBtnResult = false;

    private List<CommonDefine.eGotyaItemType> curGotyaItemTypeList = new List<CommonDefine.eGotyaItemType>();
    private const string CAN_MULTIPLE = "canMulti";

    public GameObject testRateObj;

    /// <summary>
    /// Draw count of the last paid request, reused by the ad redraw.
    /// </summary>
    private int curGotyaCount;
    private System.Action eventMovComplete;
    private System.Action eventMovCancel;

    public static GotyaSceneManager Instance
    {
        get
        {
            if (_instance == null)
            {
                // An existing scene object is looked up first; only if none is found is a
                // GameObject found by name or created, and the component added to it.
                _instance = (GotyaSceneManager)FindObjectOfType(typeof(GotyaSceneManager));

                if (_instance == null)
                {
                    string className    = typeof(GotyaSceneManager).ToString();
                    GameObject go       = GameObject.Find(className);

                    if (go == null)
                    {
                        go      = new GameObject();
                        go.name = className;
                    }

                    _instance = go.AddComponent<GotyaSceneManager>();
                }
            }

            return _instance;
        }
    }

    public override void SceneEnable()
    {
        base.SceneEnable();
        bonusCtrl.DoCheckBonusTicket();
        gotyaLoadingObj.SetActive(false);
        testRateObj.SetActive(isTestMode);
    }

    private bool IsCanMultipleGotya()
    {
        // bool.Parse accepts only "true" or "false", ignoring case; an unset key reads as "true".
        return bool.Parse(Singleton<GameBase>.Instance.dataManager.GetData(CAN_MULTIPLE, "true"));
    }
    private void SetCanMultipleGotyaState(bool _isCanMultiple)
    {
        Singleton<GameBase>.Instance.dataManager.SaveCurData(CAN_MULTIPLE, _isCanMultiple.ToString());
    }

    public void OnGotyaOnceFreeBtn()
    {
		// Free draws skip the ticket check and set isShowMovAdBtn to false, so no ad redraw is
		// offered and curGotyaCount is left unchanged.
		if (!m_IsUseGotYaBtn)return;
		UseBtnEnable(false);
		CheckGotyaCount(GOTYA_ONCE , true);
        // Blocks the back key while the draw runs; GotyaEnd, the all-owned alert and the ticket
        // alert's OK clear it again.
        Singleton<GameBase>.Instance.backManager.isDontUseESC = true;
    }

	/// <summary>
	/// Determines whether this instance is use gotya button.
	/// </summary>
	/// <returns><c>true</c> if this instance is use gotya button; otherwise, <c>false</c>.</returns>
	public bool IsUseGotyaBtn()
	{
		return m_IsUseGotYaBtn;
	}
	
    public void OnGotyaOnceBtn()
    {
		if (!m_IsUseGotYaBtn)return;
		CheckGotyaCount(GOTYA_ONCE , false);
        UseBtnEnable(false);
        curGotyaCount = GOTYA_ONCE;
        Singleton<GameBase>.Instance.backManager.isDontUseESC = true;
    }
    public void OnGotyaMultipleBtn()
    {
		if (!m_IsUseGotYaBtn)return;
		CheckGotyaCount(GOTYA_MULTIPLE , false);
        curGotyaCount = GOTYA_MULTIPLE;
        UseBtnEnable(false);
        Singleton<GameBase>.Instance.backManager.isDontUseESC = true;
    }
    public void UseBtnEnable (bool _isUse) {
		Debug.Log("===============_isUseBtn : "  + _isUse);
		m_IsUseGotYaBtn = _isUse ; 
	}
	
    public void OnGotyaByMov()
    {        
        // The callbacks are stored in fields so they can be removed after either outcome.
        eventMovComplete = EventMovComplete;
        eventMovCancel = EventMovCancel;
        Singleton<GameBase>.Instance.SDKManager.DoShowVideo(eventMovComplete , eventMovCancel);

    }

    private void EventMovCancel()
    {
        eventMovComplete -= EventMovComplete;
        eventMovCancel -= EventMovCancel;
        UseBtnEnable(true);
        // A cancelled video closes the result as if OK had been pressed.
        gotyaResultCtrl.OnOkBtn();
    }

    private void EventMovComplete()
    {
        eventMovComplete -= EventMovComplete;
        eventMovCancel -= EventMovCancel;
       
        UseBtnEnable(false);
        StartCoroutine(PassNextFrame());
        // GetReward waits one frame, then undoes the shown round and redraws.
        StartCoroutine(GetReward());
    }

    private IEnumerator PassNextFrame()
    {
        yield return 0;
    }

    private IEnumerator GetReward()
    {
        yield return 0;
        Debug.Log("===========GetReward!!??");
        // The undo runs before the redraw, so the previous round's deco items and invite flags are
        // gone before new picks are checked.
        EventManager.EVENT_GOTYA_RMOVE_PREV_RESULT();
        // The redraw is free, so no tickets are spent and no ad button is offered again.
        CheckGotyaCount(curGotyaCount, true);
        Singleton<GameBase>.Instance.backManager.isDontUseESC = true;
    }

    private void OnGotyaAlertPopCancel()
    {
        curGotyaItemTypeList.Clear();
        // Fills the result with the default type once per requested draw, e.g. "6" gives six
        // AlbumKey results.
        for (int i = System.Convert.ToInt32( m_CurGotyaCount); i > 0; i--)
        {
            curGotyaItemTypeList.Add(defaultGotyaItemType);
            SaveGotyaResult(defaultGotyaItemType);
        }

        turtleActionCtrl.DoResultAction(curGotyaItemTypeList);
    }

    private void OnGotyaAlertPopOK()
    {
        OnGotyaAlertOK();
    }

    public CommonDefine.eGotyaItemType defaultGotyaItemType = CommonDefine.eGotyaItemType.AlbumKey;

	private string m_CurGotyaCount = "0";

	private bool m_IsUseGotYaBtn = true;


    public void CheckGotyaCount(int _gotyaCount, bool _isFree)
    {
        // Example: with 3 tickets, a multiple request needs 5 and shows the alert, while a single
        // request needs 1 and starts.
        int canGotyaCount = System.Convert.ToInt32(Singleton<GameBase>.Instance.goodsManager.canGotyaValue);
		m_CurGotyaCount = _gotyaCount.ToString();
        isShowMovAdBtn = !_isFree;
        Debug.Log("=======isShowMovAdBtn : " + isShowMovAdBtn);
        int useGotyaTicketCount = GOTYA_ONCE;
        if (_gotyaCount > GOTYA_ONCE)
            useGotyaTicketCount = MULTIPLE_TICKET_COUNT;

		if (canGotyaCount >= useGotyaTicketCount || _isFree)
        {
            StartCoroutine(StartGotya(_gotyaCount, _isFree));
        }
        else
        {
            // The popup is given this object and the name of OnGotyaAlertOK, which restores the
            // buttons and ESC and opens the ticket charge screen.
            Singleton<GameBase>.Instance.popupManager.CreateCommonPopup(this.gameObject, "OnGotyaAlertOK", null, Localization.Get("COMMON_ALERT", true), Localization.Get("GOTYA_TICKET_ALERT", true), Localization.Get("COMMON_OK", true), string.Empty, false, false);

        }
    }
    private bool IsConnectNetwork()
    {
        // Reports only whether some network interface is up, not whether a server can be reached.
        return System.Net.NetworkInformation.NetworkInterface.GetIsNetworkAvailable();
    }
    // 뽑기 시작.
    private IEnumerator StartGotya(int _gotyaCount, bool _isFree)
    {
        if (!IsConnectNetwork())
        {
            Singleton<GameBase>.Instance.popupManager.CreateCommonPopup(this.gameObject, string.Empty, string.Empty, Localization.Get("COMMON_ALERT", true), Localization.Get("NETWORK_CHECK_ALERT", true), Localization.Get("COMMON_OK", true), string.Empty, false, false);
            // Waits one frame after showing the popup, then ends the round and re-enables the
            // buttons.
            yield return null;
            GotyaEnd();
            UseBtnEnable(true);
            yield break;
        }

        AudioController.Play("effect_gachamachine");

        gotyaLoadingObj.SetActive(true);
        // Waits for all draws, since each draw yields until the end of a frame.
        yield return StartCoroutine(GotyaStart(_gotyaCount));
        gotyaLoadingObj.SetActive(false);

        // No draw produced a type, so every reward is owned out; no save event is raised and no
        // tickets are spent.
        if (curGotyaItemTypeList.Count <= 0)
        {
            Singleton<GameBase>.Instance.popupManager.CreateCommonPopup(this.gameObject, string.Empty, string.Empty, Localization.Get("COMMON_ALERT", true), Localization.Get("GOTYA_HAVE_ALL_ITEM_ALERT", true), Localization.Get("COMMON_OK", true), string.Empty, false, false);
            Singleton<GameBase>.Instance.backManager.isDontUseESC = false;
            UseBtnEnable(true);
            yield break;
        }
        // Managers commit the round's picks to saved data before the animation starts.
        EventManager.EVENT_DO_SAVE_GOTYA_RESULT();
        turtleActionCtrl.DoResultAction(curGotyaItemTypeList);

        if (!_isFree)
        {
            // Negative counts, -1 or -5, are passed to the goods manager for the spent tickets.
            int useGotyaTicketCount = -GOTYA_ONCE;
            if (_gotyaCount > GOTYA_ONCE)
                useGotyaTicketCount = -MULTIPLE_TICKET_COUNT;

            Singleton<GameBase>.Instance.goodsManager.SetGoodsValue(CommonDefine.eGoodsType.GotyaTicket, useGotyaTicketCount.ToString());
        }
        Singleton<GameBase>.Instance.dataManager.characterData.SaveSpecialRewardMissionCount(CommonDefine.eSpecialRewardType.Gotya, _gotyaCount);
        // Pushed to the cloud only after the ticket and mission counts are updated.
        Singleton<GameBase>.Instance.dataManager.SaveCloud();
    }

    public void OnGotyaAlertOK()
    {
		UseBtnEnable(true);
        Singleton<GameBase>.Instance.backManager.isDontUseESC = false;
        Singleton<GameBase>.Instance.goodsManager.OpenChargeGoods(CommonDefine.eChargeType.gotya);
    }
    public IEnumerator GotyaStart(int _gotyaCount)
    {
        curGotyaItemTypeList.Clear();
        // Each pass checks ownership including earlier picks of this round, held in the managers'
        // round lists, so one round never draws the same deco item or invite ticket twice.
        for (int i = 0; i < _gotyaCount; i++)
        {
            CommonDefine.eGotyaItemType curType = gotyaResultCtrl.GetEnableGotya();
            // Undefine draws are dropped, so the list can end up shorter than _gotyaCount.
            if (!curType.Equals(CommonDefine.eGotyaItemType.Undefine))
            {
                curGotyaItemTypeList.Add(curType);
                SaveGotyaResult(curType);
            }
            yield return new WaitForEndOfFrame();
        }
    }
    private void SaveGotyaResult(CommonDefine.eGotyaItemType _gotyaItem)
    {
        // Each case asks the matching manager for an item and adds its result entry; other types
        // add nothing.
        switch (_gotyaItem)
        {
            case CommonDefine.eGotyaItemType.AlbumKey :
                SaveAndCheckAlbumKey();
                break;
            case CommonDefine.eGotyaItemType.DecoItem :
                SaveAndCheckDecoItem();
                break;
            case CommonDefine.eGotyaItemType.InviteTicket :
                SaveAndCheckInviteTicket();
                break;
            case CommonDefine.eGotyaItemType.SpecialCloth :
                SaveAndCheckSpecialCloth();
                break;
            case CommonDefine.eGotyaItemType.DecoInterior :
                SaveAndCheckInteriorItem();
                break;
        }
    }
    private void SaveAndCheckAlbumKey()
    {
        GotyaItemInfo itemInfo = albumKeyMngr.DoAlbumKeyGotya();
        gotyaResultCtrl.SetResultObj(CommonDefine.eGotyaItemType.AlbumKey, itemInfo);
    }
    private void SaveAndCheckDecoItem()
    {
        GotyaItemInfo itemInfo = decoItemMngr.DoDeocoItemGotya();
		gotyaResultCtrl.SetResultObj(CommonDefine.eGotyaItemType.DecoItem , itemInfo);
    }
    private void SaveAndCheckInviteTicket()
    {
		Debug.Log("~~~~~~~~~~~~~~~~~~~~~~~SaveAndCheckInviteTicket CALL!!!!!!!!!!!!");
		GotyaItemInfo itemInfo = inviteTicketMngr.DoInviteTicketGotya() ;

		gotyaResultCtrl.SetResultObj( CommonDefine.eGotyaItemType.InviteTicket, itemInfo);
    }

	private void SaveAndCheckInteriorItem()
	{
       
        GotyaItemInfo itemInfo = interiorMngr.DoInteriorGotya() ;
        gotyaResultCtrl.SetResultObj(CommonDefine.eGotyaItemType.DecoInterior, itemInfo);
	}

    private void SaveAndCheckSpecialCloth()
    {
		GotyaItemInfo itemInfo = specialClothMngr.DoSpecialClothGotya(); ;
        gotyaResultCtrl.SetResultObj(CommonDefine.eGotyaItemType.SpecialCloth, itemInfo);
    }
	
	

    public void DoShowResultEffect()
    {
		UseBtnEnable(true); 
        AudioController.Stop("effect_gachamachine");
        // Stops the machine sound started in StartGotya and shows the results, with the ad button
        // only after a paid request.
        gotyaResultCtrl.ShowResultEffect(curGotyaItemTypeList, isShowMovAdBtn);
    }

	public void GotyaEnd () {
		Singleton<GameBase>.Instance.backManager.isDontUseESC = false;
	}

}
