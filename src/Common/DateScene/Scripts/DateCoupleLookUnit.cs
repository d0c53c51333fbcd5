/*
 * One couple-look shop item, showing its icon, name and owned/worn state, which buys the item or
 * toggles wearing it when tapped. SetCoupleLookUnit stores the boy, index, price and adjust key
 * from Shop_Info. SetHaveStateUI then reads ownership from a saved "HaveBoyLook_..." flag and
 * wearing from the character data's saved boy look. OnSelectUnit toggles wearing if the item is
 * owned; otherwise it opens a purchase popup that calls back CheckBuyLookItem by name. A
 * successful purchase deducts gold, saves ownership, puts the look on and shows a change-look
 * popup. Each enabled unit refreshes its UI whenever any boy look is selected.
 */
using UnityEngine;

public class DateCoupleLookUnit : MonoBehaviour
{
	public UISprite iconSprite;
	public UILabel itemNameLabel;
	public UILabel haveStateLabel;
	public string[] frameSpriteName;
	public UISprite haveStateFrameSprite;
	public string[] priceTagSpriteName;
	public UISprite haveStateTagSprite;
	public GameObject selectUIGroup;
	
	public GameObject dontHaveUIGroup;
	public UILabel dontHaveDescLabel;
	
	public BuyItemConfirmPop buyItemConfirmPop;
	
	private string adjustKey;
	private string m_BuyValue;
	private int m_ItemIndex;
	private CommonDefine.eCharacterType m_BoyType;
	
	public ChangeLookPop changeLookPop;
	
	void OnEnable()
	{
		EventManager.EVENT_SELECT_BOY_LOOK += EventSelectLook;
	}
	void OnDisable()
	{
		EventManager.EVENT_SELECT_BOY_LOOK -= EventSelectLook;
	}
	
	#region [Datas]
	/// <summary>
	/// These values index frameSpriteName and priceTagSpriteName: 0 is not owned, 1 is owned and 2
	/// is worn, so both arrays need at least three entries.
	/// </summary>
	private enum eHaveSate
	{
		dontHave,
		have,
		Wear,
		
		Undefine,
	};
	public void SetCoupleLookUnit(CommonDefine.eCharacterType _boyType, BecomeSDK.JSONObject _shopInfoJson, int _itemIndex)
	{
		// Trim('\"') removes double quotes from both ends of the text that ToString returns.
		iconSprite.spriteName = _shopInfoJson["IconSpriteName"].ToString().Trim('\"');
		iconSprite.MakePixelPerfect();
		adjustKey = _shopInfoJson["AdjustKey"].ToString().Trim('\"');
		m_BuyValue = _shopInfoJson["BuyValue"].ToString().Trim('\"');
		m_ItemIndex = _itemIndex;
		m_BoyType = _boyType;
		//////HaveState/////////
		itemNameLabel.text = Localization.Get(string.Format("ITEM_{0}_CoupleLook_{1}", _boyType, _itemIndex));
		SetHaveStateUI();
	}
	
	private void SetHaveStateUI()
	{
		// The not-owned group shows only while the item is unowned. The selected group shows only
		// while this exact item is worn.
		dontHaveUIGroup.SetActive(!IsHaveItem());
			
		selectUIGroup.SetActive(IsWearItem());
		if(IsHaveItem())
		{
			//HaveState////////
			haveStateLabel.text = IsWearItem() ? Localization.Get("COMMON_PUT_OFF") : Localization.Get("COMMON_PUT_ON");
			haveStateFrameSprite.spriteName = IsWearItem() ? frameSpriteName[(int)eHaveSate.Wear] : frameSpriteName[(int)eHaveSate.have];
			haveStateTagSprite.spriteName = IsWearItem() ? priceTagSpriteName[(int)eHaveSate.Wear] : priceTagSpriteName[(int)eHaveSate.have];
		}
		else
		{
			//////DontHaveState///////
			string dateNumber = Localization.Get(string.Format("SPECIAL_DATE_{0}", (m_ItemIndex + 1)));
			dontHaveDescLabel.text = string.Format(Localization.Get("SPECIAL_DATE_ITEM_DESC"), dateNumber);
			//HaveState///////
			haveStateLabel.text = m_BuyValue;
			haveStateFrameSprite.spriteName = frameSpriteName[(int)eHaveSate.dontHave];
			haveStateTagSprite.spriteName = priceTagSpriteName[(int)eHaveSate.dontHave];
		}
	}
	#endregion
	
	#region [Event]
	public void OnSelectUnit()
	{
		if(IsHaveItem())
		{
			Singleton<GameBase>.Instance.commonParticleManager.PlaySystemParticle(CommonParticleManager.eCommonParticle.DateSceneChangeLook);
			DoWearItem(!IsWearItem());
		}
		else
		{
			OpenBuyItemConfirmPop();
		}
	}
	#endregion
	#region [GameLogic]
	#region [상품 구매 관련]
	protected void OpenBuyItemConfirmPop()
	{
		buyItemConfirmPop.itemNameLabel.text = itemNameLabel.text;
		buyItemConfirmPop.sellPriceLabel.text = m_BuyValue;
		buyItemConfirmPop.iconSprite.spriteName = iconSprite.spriteName;
		buyItemConfirmPop.frameSprite.spriteName = haveStateFrameSprite.spriteName;
		buyItemConfirmPop.frameTagSprite.spriteName = haveStateTagSprite.spriteName;
		buyItemConfirmPop.originPriceLabel.text = string.Empty;
		buyItemConfirmPop.sendMsgObject = gameObject;
		// Names this private method, so renaming CheckBuyLookItem also means changing this string.
		buyItemConfirmPop.sendMsgMethodName = "CheckBuyLookItem";
		buyItemConfirmPop.adjustKey = adjustKey;
		Singleton<GameBase>.Instance.popupManager.OpenPopupForce(buyItemConfirmPop);
	}
		
	private void CheckBuyLookItem()
	{
		// When IsCanBuyValue returns false, nothing further happens here.
		if(Singleton<GameBase>.Instance.goodsManager.IsCanBuyValue(m_BuyValue, true))
		{
			BuyLookItemOK();
		}
	}
	
	private void SaveHaveState()
	{
		string dataKey = string.Format("HaveBoyLook_{0}_{1}_{2}", m_BoyType, CommonDefine.eBoyLookType.CoupleLook, m_ItemIndex);
		Singleton<GameBase>.Instance.dataManager.SaveCurData(dataKey, "true");
	}
	
	private void BuyLookItemOK()
	{
		// The price is negated before it is passed: BuyValue "300" becomes "-300". Convert.ToInt32
		// throws FormatException on non-numeric text.
		int resultGoldValue = System.Convert.ToInt32(m_BuyValue) * -1;
		Singleton<GameBase>.Instance.goodsManager.SetGoodsValue(CommonDefine.eGoodsType.Gold, resultGoldValue.ToString());
		
		// Ownership is saved before DoWearItem, so the SetHaveStateUI calls made during wearing
		// already see the item as owned.
		SaveHaveState();
		DoWearItem(true);
		SetHaveStateUI();
		CreateChangeLookPop();
		
		// One purchase adds one to both the BoyLook and the GirlLook special reward missions.
		Singleton<GameBase>.Instance.dataManager.characterData.SaveSpecialRewardMissionCount(CommonDefine.eSpecialRewardType.BoyLook, 1);
		Singleton<GameBase>.Instance.dataManager.characterData.SaveSpecialRewardMissionCount(CommonDefine.eSpecialRewardType.GirlLook, 1);
	}
	#endregion
	
	private void DoWearItem(bool _isPutOn)
	{
		// If no couple-look boy is saved, a take-off request becomes a put-on, so the first tap
		// always wears the item.
		if (Singleton<GameBase>.Instance.dataManager.characterData.GetCoupleLookBoy().Equals(CommonDefine.eCharacterType.Undefine))
		{
			_isPutOn = true;
		}
		AudioController.Play("effect_changelook1");
		if(_isPutOn)
		{
			EventManager.EVENT_SELECT_COUPLE_BOY(m_BoyType);
			EventManager.EVENT_SELECT_BOY_LOOK(m_BoyType, CommonDefine.eBoyLookType.CoupleLook, m_ItemIndex);
			PutOn();
		}
		else
		{
			PutOff();
			// Take-off restores the boy's earlier look from keys such as "PrevLookType_boy_1" and
			// "PrevLookDataIndex_boy_1", falling back to DefaultLook at index 0. Enum.Parse throws
			// if the stored text is not an eBoyLookType name.
			string prevLookTypekey = string.Format("PrevLookType_{0}", m_BoyType);
			string prevLookIndexkey = string.Format("PrevLookDataIndex_{0}", m_BoyType);
			string prevBoyType = Singleton<GameBase>.Instance.dataManager.GetData(prevLookTypekey, CommonDefine.eBoyLookType.DefaultLook.ToString());
			string prevLookIndex = Singleton<GameBase>.Instance.dataManager.GetData(prevLookIndexkey, "0");
			CommonDefine.eBoyLookType dataType = (CommonDefine.eBoyLookType) System.Enum.Parse(typeof(CommonDefine.eBoyLookType), prevBoyType);
			EventManager.EVENT_SELECT_BOY_LOOK(m_BoyType, dataType, System.Convert.ToInt32(prevLookIndex));
		}
		SetHaveStateUI();
	}
	
	private void PutOn()
	{	
		Singleton<GameBase>.Instance.dataManager.characterData.SaveGirlPrevLookData();
		
		CommonDefine.eGirlCoupleLookType dataType;
		// Boy boy_1 with index 2 gives "boy_1_2". Enum.Parse throws ArgumentException if
		// eGirlCoupleLookType has no member with that name.
		string dataTypeString = string.Format("{0}_{1}", m_BoyType, m_ItemIndex);
		dataType = (CommonDefine.eGirlCoupleLookType) System.Enum.Parse(typeof(CommonDefine.eGirlCoupleLookType), dataTypeString);
		Singleton<GameBase>.Instance.dataManager.characterData.SaveGirlCoupleLook(dataType);
		EventManager.EVENT_CHANGE_GIRL_POSE(CommonDefine.eGirlLookType.CoupleLook, CommonDefine.eCouplePoseType.NowPose);
	}
	
	private void PutOff()
	{
		Singleton<GameBase>.Instance.dataManager.characterData.SetGirlPrevLook();
	}
	
	/// <summary>
	/// The arguments are ignored; any look selection, for any boy, re-evaluates this unit's state.
	/// </summary>
	private void EventSelectLook(CommonDefine.eCharacterType _boyType, CommonDefine.eBoyLookType _lookType, int _index)
	{
		SetHaveStateUI();
	}
	#endregion
	#region [Pop]
	private void CreateChangeLookPop()
	{
		changeLookPop.itemName.text = itemNameLabel.text;
		changeLookPop.attractionLabel.text = string.Empty;
		changeLookPop.changeLookBoyType = m_BoyType;
		changeLookPop.twitterValue = 100;
		changeLookPop.showType = ChangeLookPop.eShowType.couple;
		AudioController.Play("effect_changelook1");
		Singleton<GameBase>.Instance.popupManager.AddPopup(changeLookPop);
	}
	#endregion

	private bool IsHaveItem()
	{
		// Must match the key format used in SaveHaveState, e.g. "HaveBoyLook_boy_1_CoupleLook_0".
		string dataKey = string.Format("HaveBoyLook_{0}_{1}_{2}", m_BoyType, CommonDefine.eBoyLookType.CoupleLook, m_ItemIndex);
		string dataValue = Singleton<GameBase>.Instance.dataManager.GetData(dataKey, "false");
		// The stored text, or the "false" fallback, is parsed case-insensitively; any other text
		// makes Convert.ToBoolean throw.
		return System.Convert.ToBoolean(dataValue);
	}
	
	private bool IsWearItem()
	{
		CommonDefine.eBoyLookType saveLookType = Singleton<GameBase>.Instance.dataManager.characterData.GetSavedBoyLookType(m_BoyType);
		int saveLookIndex = Singleton<GameBase>.Instance.dataManager.characterData.GetSavedBoyLookIndex(m_BoyType);
		// An item counts as worn only when all three hold: this boy is the couple-look boy, his
		// saved look type is CoupleLook, and his saved index equals this item's index.
		if(m_BoyType.Equals(Singleton<GameBase>.Instance.dataManager.characterData.GetCoupleLookBoy()) && saveLookType.Equals(CommonDefine.eBoyLookType.CoupleLook) && saveLookIndex.Equals(m_ItemIndex))
		{
			return true;
		}
		
		return false;
	}
}
