/*
 * Grants saved in-app reward packs and opens the change-look popup for each one. On Start, the
 * pending pack keys are copied and handled one at a time. Each handler either grants the reward
 * and opens the popup with InitRewardItemCheck as its callback name, or skips an owned item and
 * moves on. Once the list is empty, all saved packs are cleared and a boy-ticket popup may open.
 * While enabled, it also records the key of each purchase. On reward completion it removes that
 * key from the saved data and grants the rabbit or fairy reward.
 */
using UnityEngine;
using BecomeSDK;
using CommonDefine;

public class WaitRoomPrizeRewardListener : MonoBehaviour
{
	public ChangeLookPop changeLookPopObj;
	private const string LOOK_ITEM_FILEPATH = "JsonDatas/MyLookItemData";
	private const string ATTRACTION_VALUE = "AttractionValue";

	/// <summary>
	/// Key of the latest purchase or queued entry, which decides what EventInappRewardComplete
	/// grants.
	/// </summary>
	private string m_CurItemKey;
	/// <summary>
	/// Queue of pack keys whose first entry becomes the current key through ShowEvent.
	/// </summary>
	private System.Collections.Generic.List<string> m_CurItemKeyList = new System.Collections.Generic.List<string>();
	/// <summary>
	/// Keys found at start, consumed from the front by ShowSaveCompleteObj, one entry per step.
	/// </summary>
	private System.Collections.Generic.List<string> checkInitRewardList = new System.Collections.Generic.List<string>();

	void OnEnable()
	{
		EventManager.EVENT_INAPP_BUY_COMPLETE += EventInappBuyComplete;
		EventManager.EVENT_INAPP_REWARD_COMPLETE += EventInappRewardComplete;
	}

	void OnDisable()
	{
		EventManager.EVENT_INAPP_BUY_COMPLETE -= EventInappBuyComplete;
		EventManager.EVENT_INAPP_REWARD_COMPLETE -= EventInappRewardComplete;
	}

	void Start()
	{
		CheckInit();
	}

	//InAppItem BugFix
	private void CheckInit()
	{
		System.Collections.Generic.List<string> keyList = Singleton<GameBase>.Instance.dataManager.UIdata.GetRewardPack();
		for(int i = 0; i < keyList.Count; i++)
		{
			checkInitRewardList.Add(keyList[i]);
		}

		InitRewardItemCheck();
	}

	private void CheckPackReward()
	{
		// Queues every saved key, makes the first one current, and then clears all saved packs, so
		// the queue holds the keys after the saved data is gone.
		System.Collections.Generic.List<string> keyList = Singleton<GameBase>.Instance.dataManager.UIdata.GetRewardPack();
		for(int i = 0; i < keyList.Count; i++)
		{
			m_CurItemKeyList.Add(keyList[i]);
		}

		ShowEvent();

		Singleton<GameBase>.Instance.dataManager.UIdata.RemoveRewardAllPackItem();
	}
	
	public void ShowEvent()
	{
		// With an empty queue nothing happens. Otherwise the first key becomes current without
		// being removed, since removal happens on reward completion.
		if(m_CurItemKeyList.Count <= 0)
		{
			return;
		}
		
		EventInappBuyComplete(m_CurItemKeyList[0]);
	}
	
	private void EventInappBuyComplete(string _itemKey)
	{
		// The key is stored before the check, so it is recorded even when the queue is empty.
		m_CurItemKey = _itemKey;

		if(m_CurItemKeyList.Count <= 0)
		{
			return;
		}
	}
	
	private void EventInappRewardComplete()
	{
		// The queue head is dropped and the saved entry for the current key is removed before
		// anything is granted.
		if(m_CurItemKeyList.Count > 0)
		{
			m_CurItemKeyList.RemoveAt(0);
		}
		Singleton<GameBase>.Instance.dataManager.UIdata.RemoveRewardPackItem(m_CurItemKey);
		
		// A granted rabbit or fairy reward hands ShowEvent to the popup as its callback name. An
		// owned item makes the handler return false, so ShowEvent runs at once. The couple-look
		// key does nothing here, and any other key moves straight to the next entry.
		switch(m_CurItemKey)
		{
		case "RabbitPK":
			if(!DoRewardRabbitItem("ShowEvent")) ShowEvent();
			break;
		case "FairyCoupon":
			if(!DoRewardFairyItem("ShowEvent")) ShowEvent();
			break;
		case "Couple_boy_2":
			break;
		default:
			ShowEvent();
			break;
		}
	}
	#region RewardPackItemCheck

	private void InitRewardItemCheck()
	{
		// Handles one start key per call. Each reward handler passes this method's name to the
		// change-look popup as its callback target, so the next key waits for that popup.
		if(checkInitRewardList.Count > 0)
		{
			ShowSaveCompleteObj(checkInitRewardList[0]);
		}
		else
		{
			// Once every key has been consumed, the list and all saved packs are cleared. The
			// ticket popup opens only if the boy ticket value parses to more than zero.
			checkInitRewardList.Clear();
			Singleton<GameBase>.Instance.dataManager.UIdata.RemoveRewardAllPackItem();
			
			if(int.Parse(Singleton<GameBase>.Instance.goodsManager.boyTicketValue) > 0) CheckBoyTicket();
		}
	}
	
	private void ShowSaveCompleteObj(string _key)
	{
		// The entry is removed before dispatch so that a later call sees the next key. For
		// example, [RabbitPK, FairyCoupon] handles RabbitPK and leaves [FairyCoupon].
		checkInitRewardList.RemoveAt(0);
		switch(_key)
		{
		case "RabbitPK":
			DoRewardRabbitItem("InitRewardItemCheck");
			break;
		case "FairyCoupon":
			DoRewardFairyItem("InitRewardItemCheck");
			break;
		case "Couple_boy_2":
			DoRewardCoupleLook("InitRewardItemCheck");
			break;
		// Unknown keys grant nothing and go straight to the next entry.
		default:
			InitRewardItemCheck();
			break;
		}
	}
	
	#endregion
	
	private bool DoRewardFairyItem(string _sendMessageFunc)
	{
		// An owned fairy set is skipped. InitRewardItemCheck runs to continue the start list, and
		// false tells the caller that no popup was opened.
		if(Singleton<GameBase>.Instance.dataManager.characterData.IsHaveGirlLookItem(eGirlNormalLookType.Fairy, eNormalLookParts.Set))
		{
			InitRewardItemCheck();
			return false;
		}
		
		EventManager.EVENT_SELECT_MY_LOOK_ITEM(eGirlNormalLookType.Fairy, eNormalLookParts.Set, true);
		
		// The attraction value read from the look item data is stored through
		// SetGirlAttractionValue and also shown in the popup.
		float attractionValue = GetLookAttractionValue(eGirlNormalLookType.Fairy, eNormalLookParts.Set);
		Singleton<GameBase>.Instance.dataManager.characterData.SetGirlAttractionValue(attractionValue, true);
		SaveGirlHaveItemCount(eNormalLookParts.Set);
		
		CreateChangeLookPop(
			Localization.Get("ITEM_Fairy_Set", true),
			attractionValue.ToString(),
			eNormalLookParts.Set,
			true,
			ChangeLookPop.eShowType.girl,
			_sendMessageFunc);

		return true;
	}
	
	private bool DoRewardCoupleLook(string _sendMessageFunc)
	{
		// Checks whether boy_2 owns the couple look at index 1, and if so continues the same way
		// as the other handlers.
		if(Singleton<GameBase>.Instance.dataManager.characterData.IsHaveBoyItem(eCharacterType.boy_2, eBoyLookType.CoupleLook, 1))
		{
			InitRewardItemCheck();
			return false;
		}
		
		Singleton<GameBase>.Instance.dataManager.characterData.SetBoyHaveItem(eCharacterType.boy_2, eBoyLookType.CoupleLook, 1);
		// The previous look is recorded for the current couple boy before SaveCoupleLookBoy makes
		// boy_2 the couple boy.
		Singleton<GameBase>.Instance.dataManager.characterData.SetBoyPrevLook(Singleton<GameBase>.Instance.dataManager.characterData.GetCoupleLookBoy(), true);
		
		EventManager.EVENT_SELECT_COUPLE_BOY(eCharacterType.boy_2);
		EventManager.EVENT_SELECT_BOY_LOOK(eCharacterType.boy_2, eBoyLookType.CoupleLook, 1);
		
		Singleton<GameBase>.Instance.dataManager.characterData.SaveCoupleLookBoy(eCharacterType.boy_2);

		eGirlCoupleLookType girlCoupleLook;
		// The girl's matching couple look is found by name: boy_2 with index 1 gives boy_2_1,
		// which must exist in eGirlCoupleLookType or Enum.Parse throws.
		string girlCoupleKey = string.Format("{0}_{1}", eCharacterType.boy_2, 1);
		girlCoupleLook = (eGirlCoupleLookType)System.Enum.Parse(typeof(eGirlCoupleLookType), girlCoupleKey);
		
		Singleton<GameBase>.Instance.dataManager.characterData.SaveGirlCoupleLook(girlCoupleLook);
		EventManager.EVENT_CHANGE_GIRL_POSE(eGirlLookType.CoupleLook, eCouplePoseType.NowPose);
		EventManager.EVENT_GIRL_WEAR_ITEM();
		
		// The boys' item count and the girl's item count each go up by one.
		Singleton<GameBase>.Instance.dataManager.characterData.SaveBoysItemCount(1);
		Singleton<GameBase>.Instance.dataManager.characterData.SaveGirlItemCount(1);
		
		// This popup is filled directly, with an empty attraction label, a value of 100 and the
		// couple show type.
		changeLookPopObj.itemName.text = Localization.Get("ITEM_boy_2_CoupleLook_1", true);
		changeLookPopObj.changeLookBoyType = eCharacterType.boy_2;
		changeLookPopObj.attractionLabel.text = string.Empty;
		changeLookPopObj.twitterValue = 100;
		changeLookPopObj.showType = ChangeLookPop.eShowType.couple;
		changeLookPopObj.sendMsgMethodName = _sendMessageFunc;
		changeLookPopObj.sendMsgObject =  gameObject;
		Singleton<GameBase>.Instance.popupManager.OpenPopupForce(changeLookPopObj, false);
		
		return true;
	}
	
	private bool DoRewardRabbitItem(string _sendMessageFunc)
	{
		if(Singleton<GameBase>.Instance.dataManager.characterData.IsHaveGirlLookItem(eGirlNormalLookType.Premium, eNormalLookParts.Set))
		{
			InitRewardItemCheck();
			return false;
		}
		
		EventManager.EVENT_SELECT_MY_LOOK_ITEM(eGirlNormalLookType.Premium, eNormalLookParts.Set, true);
		
		float attractionValue = GetLookAttractionValue(eGirlNormalLookType.Premium, eNormalLookParts.Set);
		Singleton<GameBase>.Instance.dataManager.characterData.SetGirlAttractionValue(attractionValue, true);
		SaveGirlHaveItemCount(eNormalLookParts.Set);
		
		
		CreateChangeLookPop(
			Localization.Get("ITEM_Premium_Set", true),
			attractionValue.ToString(),
			eNormalLookParts.Set,
			true,
			ChangeLookPop.eShowType.girl,
			_sendMessageFunc);
		
		return true;
	}
	
	private void CreateChangeLookPop(string _itemName, string _attractionValue, eNormalLookParts _lookParts, bool _isOpenForcePop, ChangeLookPop.eShowType _showType, string _sendMessageFunc)
	{
		changeLookPopObj.itemName.text = _itemName;
		changeLookPopObj.attractionLabel.text = string.Format(Localization.Get("ATTRACTION_ALERT", true), _attractionValue);
		// twitterValue is 100 for a full set and 50 for any single part. Both girl rewards here
		// pass Set, which gives 100.
		changeLookPopObj.twitterValue = !_lookParts.Equals(eNormalLookParts.Set) ? 50 : 100;
		changeLookPopObj.showType = _showType;
		changeLookPopObj.sendMsgObject =  gameObject;
		changeLookPopObj.sendMsgMethodName = _sendMessageFunc;
		
		if(_isOpenForcePop)
		{
			Singleton<GameBase>.Instance.popupManager.OpenPopupForce(changeLookPopObj, false);
		}
		else
		{
			Singleton<GameBase>.Instance.popupManager.OpenPopupForce(changeLookPopObj, false);
		}
	}
	
	private float GetLookAttractionValue(eGirlNormalLookType _lookType, eNormalLookParts _lookParts)
	{
		JSONObject jsonData = Singleton<GameBase>.Instance.dataManager.GetJsonData(LOOK_ITEM_FILEPATH);
		
		// Looks up look type, then part, then AttractionValue (for example Fairy, then Set), trims
		// the quotes and converts the text with Convert.ToSingle, which throws on text that is not
		// a number.
		string attractionStr = jsonData[_lookType.ToString()][_lookParts.ToString()][ATTRACTION_VALUE].str.Trim('"');
		
		return System.Convert.ToSingle(attractionStr);
	}
	
	private void SaveGirlHaveItemCount(eNormalLookParts _lookParts)
	{
		// A set counts as four girl items and any single part as one.
		int lookCount = 1;
		
		if(_lookParts.Equals(eNormalLookParts.Set))
		{
			lookCount = 4;
		}
		
		Singleton<GameBase>.Instance.dataManager.characterData.SaveGirlItemCount(lookCount);
	}
	
	private void CheckBoyTicket()
	{
		// The ticket popup is taken from the scene popup list at position 12, so that list needs
		// at least thirteen entries.
		RPopupController _ticketPop = WaitRoomSceneManager.Instance.scenePopMng.m_CurScenePopup[12];
		Singleton<GameBase>.Instance.popupManager.OpenPopupForce(_ticketPop, false);
	}
}
