/*
 * Drives one shop entry in the boy's room list: it shows a spin-off item's icon, price, name,
 * owned state and worn state, and lets the player buy, wear or take it off. Items whose index is
 * in spinoffAccIndexArr are accessories, tracked per character under the HaveSpinOffAcc_ and
 * WearSpinOffAcc_ keys. Other items are full looks, tracked under HaveBoyLook_ keys and counted as
 * worn when the saved look is that spin-off index. Buying goes through a confirm popup that calls
 * back BuyLookOK, which charges gold, records the purchase, wears the item and opens the
 * change-look popup.
 */
using UnityEngine;
using System;

public class SpinOffItemUnit : MonoBehaviour {
	
	public GameObject wearGroupObj;

	public UILabel itemNameLabel;
	
	public UILabel itemPriceLabel;
	
	public UILabel itemWearStateLabel;

	public UISprite itemIconSprite;
	
	/// <summary>
	/// Indexed by eHaveType: slot 0 is shown when the item is owned, slot 1 when it is not.
	/// </summary>
	public GameObject[] haveStateGroup;

	private enum eHaveType
	{
		have = 0,
		dontHave,
		Undefine
	}

	private int m_CurIndex;
	
	private string m_BuyValue;

	private CommonDefine.eCharacterType m_CurBoyType;

	private bool m_IsAccType;

	private BoyObjectUnit m_CurBoyUnit;
	
	/// <summary>
	/// Item indexes treated as accessories rather than full looks.
	/// </summary>
	public int[] spinoffAccIndexArr;

	/// <summary>
	/// Look types an accessory can be worn with; any other current look is replaced by the default
	/// look before the accessory goes on.
	/// </summary>
	public CommonDefine.eBoyLookType[] canWearAccType;

	public BuyItemConfirmPop buyItemConfirmPop;

	public ChangeLookPop changeLookPop;
	
	
	private string m_AdjustKey = string.Empty;
	
	public void SetItem (CommonDefine.eCharacterType _boyType, int _itemIndex, string _iconSprite, string _buyValue, BoyObjectUnit _boyUnit, string _adjustKey){
		m_CurIndex = _itemIndex;
		// The price arrives wrapped in quotes from the JSON text. It is stored trimmed so
		// Convert.ToInt32 and IsCanBuyValue get plain digits.
		m_BuyValue = _buyValue.Trim (new char[]{'"'});
		m_CurBoyType = _boyType;
		m_IsAccType = isAccIndex (_itemIndex);
		m_CurBoyUnit = _boyUnit;
		m_AdjustKey = _adjustKey;
		
		itemPriceLabel.text = _buyValue.Trim (new char[]{'"'});

		itemIconSprite.spriteName = _iconSprite.Trim (new char[]{'"'});
		itemIconSprite.MakePixelPerfect ();
		// Name keys are one-based, e.g. item index 0 reads SPINOFF_ITEM_1.
		itemNameLabel.text = Localization.Get(string.Format("SPINOFF_ITEM_{0}", _itemIndex + 1));

		SetHaveStateGroup ();
	}

	public void OnSelectItem (){
		// Owned items toggle wear; unowned ones open the purchase popup only when IsCanBuyValue
		// accepts the price.
		if (IsHaveItem ()) {
			Singleton <GameBase>.Instance.commonParticleManager.PlaySystemParticle (CommonParticleManager.eCommonParticle.changeLook);
			AudioController.Play ("effect_changelook1");
			if (m_IsAccType) {
				if (!IsWearItem ()) {
					if (IsCanWearAccType (m_CurBoyType)) {
						EventManager.EVENT_WEAR_SPINOFF_ACC (m_CurBoyType, true);
					} else {
						EventManager.EVENT_SELECT_BOY_LOOK (m_CurBoyType, CommonDefine.eBoyLookType.DefaultLook, 0);
						EventManager.EVENT_WEAR_SPINOFF_ACC (m_CurBoyType, true);
						if (Singleton <GameBase>.Instance.dataManager.characterData.GetCoupleLookBoy ().Equals(m_CurBoyType)) {
							EventManager.EVENT_SELECT_COUPLE_BOY (CommonDefine.eCharacterType.Undefine);
						}
					}
				} else {
					// IsWearItem is true on this path, so this passes false and takes the
					// accessory off.
					EventManager.EVENT_WEAR_SPINOFF_ACC (m_CurBoyType, !IsWearItem());
				}
			} else {
				if (!IsWearItem()) {
					EventManager.EVENT_SELECT_BOY_LOOK (m_CurBoyType, CommonDefine.eBoyLookType.SpinOffLook, m_CurIndex);	
				} else {
					EventManager.EVENT_SELECT_BOY_LOOK (m_CurBoyType, CommonDefine.eBoyLookType.DefaultLook, 0);
				}
			}
			// Refreshes the owned and worn display after the wear events.
			SetHaveStateGroup ();
		} else if(Singleton <GameBase>.Instance.goodsManager.IsCanBuyValue(m_BuyValue, true)) {
			CreateBuyConfirmPop();
		}
		// Saves to the cloud after every tap, whichever branch ran.
		Singleton<GameBase>.Instance.dataManager.SaveCloud();
	}

	private void CreateBuyConfirmPop() {
		buyItemConfirmPop.itemNameLabel.text = itemNameLabel.text;
		buyItemConfirmPop.sellPriceLabel.text = m_BuyValue;
		buyItemConfirmPop.iconSprite.spriteName = itemIconSprite.spriteName;
		buyItemConfirmPop.originPriceLabel.text = null;
		buyItemConfirmPop.sendMsgObject = gameObject;
		// The popup calls back by method name, so BuyLookOK must keep exactly that name.
		buyItemConfirmPop.sendMsgMethodName = "BuyLookOK";
		buyItemConfirmPop.adjustKey = m_AdjustKey;
		Singleton<GameBase>.Instance.popupManager.OpenPopupForce(buyItemConfirmPop, false);
	}
	
	private void BuyLookOK (){
		int buyGoodsValue = System.Convert.ToInt32(m_BuyValue);
		// Negated to charge the price, e.g. "300" becomes a gold change of -300.
		buyGoodsValue *= -1;
		Singleton<GameBase>.Instance.goodsManager.SetGoodsValue(CommonDefine.eGoodsType.Gold, buyGoodsValue.ToString ());
		// Accessory purchases are only announced through EVENT_BUY_SPINOFF_ACC. Full looks write
		// their HaveBoyLook_ key here, so IsHaveItem sees them at once.
		if (m_IsAccType) {
			EventManager.EVENT_BUY_SPINOFF_ACC (m_CurBoyType);
		} else {
			SaveHaveState ();
		}

		// Once the item is owned, OnSelectItem takes the wear path, so a new purchase is put on
		// straight away.
		OnSelectItem ();
		SetHaveStateGroup ();
		EventManager.EVENT_BUY_BOY_LOOK (m_CurBoyType, CommonDefine.eBoyLookType.SpinOffLook, m_CurIndex);
		Singleton <GameBase>.Instance.dataManager.characterData.SaveSpecialRewardMissionCount (CommonDefine.eSpecialRewardType.BoyLook, 1);
		OpenChangeLookPop ();

	}

	private void SaveHaveState (){
		string key = string.Format ("HaveBoyLook_{0}_{1}_{2}", m_CurBoyType, CommonDefine.eBoyLookType.SpinOffLook, m_CurIndex);
		Singleton <GameBase>.Instance.dataManager.SaveCurData (key, "true");
	}

	private void OpenChangeLookPop (){
		changeLookPop.itemName.text = itemNameLabel.text;
		changeLookPop.attractionLabel.text = string.Empty;
		changeLookPop.twitterValue = 50;
		changeLookPop.changeLookBoyType = m_CurBoyType;
		changeLookPop.showType = ChangeLookPop.eShowType.boy;
		changeLookPop.sendMsgObject = gameObject;
		// Closing the popup calls ShowStoryToast by name, which shows the room's story toast.
		changeLookPop.sendMsgMethodName = "ShowStoryToast";
		Singleton<GameBase>.Instance.popupManager.OpenPopupForce (changeLookPop, false);
	}

	public void ShowStoryToast (){
		HisRoomSceneManager.Instance.ShowStoryOpenToast ();
	}
	
	private bool IsWearItem (){
		bool isWear = false;
		if (m_IsAccType) {
			// Accessories are tracked per boy rather than per index, and count as not worn when
			// nothing is saved.
			isWear = GetBooleanBySaveData (string.Format ("WearSpinOffAcc_{0}", m_CurBoyType), "false");
		} else {
			CommonDefine.eBoyLookType curLookType = Singleton<GameBase>.Instance.dataManager.characterData.GetSavedBoyLookType (m_CurBoyType);
			int curIndex = Singleton<GameBase>.Instance.dataManager.characterData.GetSavedBoyLookIndex (m_CurBoyType);
			// A full look counts as worn only when the boy's saved look type is SpinOffLook and
			// the saved index matches this unit's.
			if (CommonDefine.eBoyLookType.SpinOffLook.Equals (curLookType) && m_CurIndex.Equals(curIndex)) {
				isWear = true;
			} else {
				isWear = false;
			}
		}
		return isWear;
	}
	
	private bool IsCanWearAccType (CommonDefine.eCharacterType _characterType){
		string key = string.Format("LookType_{0}", _characterType);
		// Reads the boy's saved look type by name, defaulting to DefaultLook; Enum.Parse throws on
		// a name the enum lacks.
		string curBoyLookType = Singleton<GameBase>.Instance.dataManager.GetData (key, CommonDefine.eBoyLookType.DefaultLook.ToString ());
		CommonDefine.eBoyLookType lookType = (CommonDefine.eBoyLookType)Enum.Parse(typeof(CommonDefine.eBoyLookType), curBoyLookType);
		for (int i = 0; i < canWearAccType.Length; i++) {
			if(lookType.Equals (canWearAccType[i])){
				return true;
			}
		}
		return false;
	}
	
	private bool IsHaveItem (){
		bool isHave = false;
		string specialLookKey = string.Empty;
		if (!m_IsAccType) {
			specialLookKey = string.Format ("HaveBoyLook_{0}_{1}_{2}", m_CurBoyType, CommonDefine.eBoyLookType.SpinOffLook, m_CurIndex);
		} else {
			specialLookKey = string.Format ("HaveSpinOffAcc_{0}", m_CurBoyType);
		}
		string specialLook = Singleton <GameBase>.Instance.dataManager.GetData (specialLookKey, "false");
		// Ownership is saved as the text "true" or "false". Convert.ToBoolean turns it back,
		// giving false when nothing is saved.
		isHave = System.Convert.ToBoolean (specialLook);

		return isHave;
	}
	
	private bool GetBooleanBySaveData (string _key, string _saveDefault){
		string savedValue = Singleton <GameBase>.Instance.dataManager.GetData (_key, _saveDefault);
		return System.Convert.ToBoolean(savedValue);
	}
	
	private void SetHaveStateGroup() {
		haveStateGroup[(int)eHaveType.have].SetActive (IsHaveItem ());
		haveStateGroup[(int)eHaveType.dontHave].SetActive (!IsHaveItem ());
		if (IsHaveItem ()) {
			SetHaveGroup();
		}
	}

	private void EventBuySpinOffAcc (CommonDefine.eCharacterType _characterType){
		EventManager.EVENT_WEAR_SPINOFF_ACC (_characterType, true);
	}

	/// <summary>
	/// Called only for owned items. The wear group and its label follow the currently saved wear
	/// state.
	/// </summary>
	private void SetHaveGroup() {
		wearGroupObj.SetActive (IsWearItem());
		if (IsWearItem ()) {
			itemWearStateLabel.text = Localization.Get ("COMMON_PUT_OFF");
		} else {
			itemWearStateLabel.text = Localization.Get ("COMMON_PUT_ON");
		}
	}
	
	private bool isAccIndex (int _itemIndex){
		for (int i = 0; i < spinoffAccIndexArr.Length; i++) {
			if(spinoffAccIndexArr[i].Equals(_itemIndex)){
				return true;
			}
		}
		return false;
	}
	
}
