/*
 * Handles in-app purchases: OnEnable hooks the purchase manager's success event and two game
 * events, and a success starts BuyInAppComplete. That coroutine looks the product up in sell data
 * loaded from JsonDatas/SellInfoData, records the purchase in saved data, may turn on ad-free
 * mode, turns the product's Items into rewards and raises the buy-complete event. The buy-complete
 * event stores the item key in m_ItemKey, and the reward-complete handler later reads it to pick a
 * follow-up such as the ticket popup. The other methods are helpers over saved data, with keys
 * built from the buy_ and ItemDay_ formats, and time spans measured against the game's current
 * date.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using SA.Common.Pattern;
using BecomeSDK;

public class RInappManager : MonoBehaviour {

	public const string BUY_REMOVE_AD = "BuyRemoveAD";
	/// <summary>
	/// Saved-key format for bought items, e.g. item key BoyTicketPK gives buy_BoyTicketPK, which
	/// holds true once bought.
	/// </summary>
	public const string IS_BUY_HEAD = "buy_{0}";
	public const string LIMITED_ITEM_DAY = "ItemDay_{0}";

	/// <summary>
	/// Values of an Items entry's GetType field; SetItems parses the text by name, so the JSON must
	/// spell these exactly.
	/// </summary>
	enum eGetType
	{
		Immediate,
		LimitedDay
	}

    public ItemRewardPop rewardPop;

	JSONObject m_SellData;

	/// <summary>
	/// Keeps the latest bought item key so that EventInappRewardComplete, raised later, knows which
	/// purchase it follows up.
	/// </summary>
	void EventInappBuyComplete(string _itemKey)
	{
		m_ItemKey = _itemKey;
	}

	void EventInappRewardComplete ()
	{
		// Only the BoyTicketPK key has a follow-up; any other key, or the empty starting value,
		// does nothing.
		switch ( m_ItemKey )
		{
		case "BoyTicketPK" :
			CheckBoyTicket();
			break;
		}
	}

	public InviteTicketPop_CharacterManager boyTicketPop;

	List<string> m_AlreadyItemList = new List<string>();

	void CheckBoyTicket ()
	{
		// The ticket popup is forced open in every scene except the wait room.
		if ( Singleton<GameBase>.Instance.sceneManager.curScene.curSceneType.Equals(CommonDefine.eScene.Scene_WaitRoom) == false )
		{
            Singleton<GameBase>.Instance.popupManager.OpenPopupForce(boyTicketPop);
		}
	}
	
	void Start ()
	{
		// Unity runs Start after the first OnEnable, so m_SellData stays null until this call, and
		// every lookup into it depends on it.
		LoadSellData();
	}

	void LoadSellData ()
	{
		m_SellData = Singleton<GameBase>.Instance.dataManager.GetJsonData("JsonDatas/SellInfoData");
	}

	bool isShowPop = true;

	void OnEnable ()
	{
		// Handlers are added on each enable and removed in OnDisable, so each event has one
		// handler while the object is active; InitManager also runs on each enable.
		EventManager.EVENT_INAPP_BUY_COMPLETE += EventInappBuyComplete;
		EventManager.EVENT_INAPP_REWARD_COMPLETE += EventInappRewardComplete;

        BecomeInappManager.PurchaseSucceedEvent += InAppSuccess;

        InitManager();
	}
	
	void OnDisable ()
	{
		EventManager.EVENT_INAPP_BUY_COMPLETE -= EventInappBuyComplete;
		EventManager.EVENT_INAPP_REWARD_COMPLETE -= EventInappRewardComplete;

        BecomeInappManager.PurchaseSucceedEvent -= InAppSuccess;
	}

	void InitManager ()
	{
        Debug.Log("================!!!!!!!!!!!!!!!!!!!!!! InitManager CALL!!");
		SA.Common.Pattern.Singleton<BecomeInappManager>.Instance.Init();
	}

    void InAppSuccess(BecomeInappManager.Product _product)
    {
        // The product id doubles as the key into the sell data.
        StartCoroutine(BuyInAppComplete(_product.product_id));
    }

	public void InAppPurchase (string _id)
	{
		SA.Common.Pattern.Singleton<BecomeInappManager>.Instance.InappPurchase(_id);
	}

	List<CanGetDataInfo> m_DataInfoList = new List<CanGetDataInfo>();

	string m_ItemKey = string.Empty;

	public string GetDataKeyByInAppKey (string _inAppKey)
	{
		return ToString(m_SellData[_inAppKey]["key"]);
	}

	public IEnumerator BuyInAppComplete (string _inAppKey)
	{
        // Waits one frame, so the purchase is handled on the frame after the success callback.
        yield return null;

        Singleton<GameBase>.Instance.loadingObj.SetLoading(false);
        
		JSONObject curItemData = m_SellData[_inAppKey];
		
        string itemKey = ToString(curItemData["key"]);

        // Marks the item bought and records the reward pack before any reward is granted, then
        // pushes saved data to the cloud.
        SaveBuyCompleteItem(itemKey);

        Singleton<GameBase>.Instance.dataManager.UIdata.SaveRewardPackItem(itemKey);

        Singleton<GameBase>.Instance.dataManager.SaveCloud();

		// IsRemoveAD is read only while ad-free is still off, and its text must be true or false
		// for bool.Parse.
		if ( SA.Common.Pattern.Singleton<PelraRaPlugin>.Instance.getAdFree() == false )
		{
			string isRemoveAD = ToString(curItemData["IsRemoveAD"]);
			if ( bool.Parse(isRemoveAD) )
			{
				SA.Common.Pattern.Singleton<PelraRaPlugin>.Instance.setAdFree();
			}
		}
        
		JSONObject items = curItemData["Items"];
		
		List<RewardItemInfo> rewardItemInfoList = new List<RewardItemInfo>();

		// Each Items entry yields at most one reward; SetItems returns null for LimitedDay
		// entries, and those are dropped.
		for ( int i = 0; i < items.Count; i ++ )
		{
			RewardItemInfo rewardInfo = new RewardItemInfo();
			rewardInfo = SetItems(itemKey, items[i]);
			if ( rewardInfo != null )
			{
				rewardItemInfoList.Add(rewardInfo);
			}
		}

		// Rewards are granted in a separate coroutine, so the event below fires without waiting
		// for it.
		StartCoroutine(Singleton<GameBase>.Instance.dataManager.goodsData.SetRewardItem(rewardItemInfoList, false));

		EventManager.EVENT_INAPP_BUY_COMPLETE(itemKey);

		BecomeOfferwallAds.Instance.SendBuy(_inAppKey);
	}

	RewardItemInfo SetItems (string _itemKey, JSONObject _curItemData)
	{
		string continueKind = ToString(_curItemData["GetType"]);
		// Enum.Parse needs an exact eGetType name such as Immediate; unknown text throws.
		eGetType continueType = (eGetType)System.Enum.Parse(typeof(eGetType), continueKind);
		switch ( continueType )
		{
		case eGetType.Immediate :
			RewardItemInfo rewardInfo = new RewardItemInfo();
			// CanGetDataIndex and GetValue must be integer text for int.Parse.
			rewardInfo.canGetDataIndex = int.Parse(ToString(_curItemData["CanGetDataIndex"]));
			rewardInfo.getValue = int.Parse(ToString(_curItemData["GetValue"]));
			rewardInfo.itemDesc = Localization.Get("INAPP_REWARD_TITLE");
			return rewardInfo;
		case eGetType.LimitedDay :
			break;
		}

		return null;
	}

	string ToString(JSONObject _data)
	{
		// A JSON value stored with surrounding double quotes comes back without them.
		return _data.str.Trim(new char[]{'"'});
	}

	public string GetSellTime(string _inAppKey)
	{
		return ToString(m_SellData[_inAppKey]["Sell_Time"]);
	}

	public System.TimeSpan GetRemainLimitedTimeSpan (System.DateTime _checkDate)
	{
		System.DateTime _curDate = Singleton<GameBase>.Instance.timeCheckManager.GetCurDate();
		// Check date minus now, positive while the check date is ahead, e.g. 10:00 against 09:30
		// gives 30 minutes.
		System.TimeSpan gabDate = _checkDate - _curDate;
		return gabDate;
	}

	public System.TimeSpan GetRemainDailyTime(System.DateTime _checkDate)
	{
		System.DateTime _curDate = Singleton<GameBase>.Instance.timeCheckManager.GetCurDate();
		// Reversed order, now minus the check date, giving time elapsed since it, e.g. 09:30
		// against 09:00 gives 30 minutes.
		System.TimeSpan gabDate = _curDate - _checkDate;
		return gabDate;
	}

	public void SaveItemDay(string _key, string _date, bool _isSaveOnceData)
	{
		// With _isSaveOnceData, an existing non-empty date is kept, so the first saved date wins.
		if ( _isSaveOnceData && string.IsNullOrEmpty(GetItemDay(_key)) == false )
			return;

		string saveKey = string.Format(LIMITED_ITEM_DAY, _key);
		Singleton<GameBase>.Instance.dataManager.SaveCurData(saveKey, _date);
	}

	public string GetItemDay (string _key)
	{
		string saveKey = string.Format(LIMITED_ITEM_DAY, _key);
		return Singleton<GameBase>.Instance.dataManager.GetData(saveKey, string.Empty);
	}

	public bool IsHaveRemoveADItem ()
	{
		string hasRemoveAD = Singleton<GameBase>.Instance.dataManager.GetData(BUY_REMOVE_AD, "false");
		return bool.Parse(hasRemoveAD);
	}
	
	public void SetHaveRemoveADItem (bool _isHave)
	{
		// Only true is ever written, so passing false leaves a stored true in place.
		if ( _isHave == false)
			return;
		
		Singleton<GameBase>.Instance.dataManager.SaveCurData(BUY_REMOVE_AD, _isHave.ToString());
	}
	
	public bool GetIsBuyCompleteItem(string _itemKey)
	{
		// Defaults to false when nothing was saved for the item.
		string isBuy = Singleton<GameBase>.Instance.dataManager.GetData(string.Format(IS_BUY_HEAD, _itemKey), "false");
		return bool.Parse(isBuy);
	}
	
	public void SaveBuyCompleteItem (string _itemKey)
	{
		Singleton<GameBase>.Instance.dataManager.SaveCurData(string.Format(IS_BUY_HEAD, _itemKey), "true");
	}
}
