/*
 * Extends the shop look unit with a spin-off accessory, whose state is kept per character as two
 * saved true/false flags for owning and wearing it. The item at look index 0 counts as the
 * accessory, and other indices act as ordinary boy looks sent through EVENT_SELECT_BOY_LOOK. Units
 * subscribe to the wear and buy events only while enabled. A purchase raises a wear event, and
 * every enabled accessory unit for that character receives it and refreshes its state UI. When the
 * accessory is worn while the character's saved look type is not in canWearAccType, the boy's look
 * is switched to DefaultLook.
 */
using UnityEngine;
using CommonDefine;
using BecomeSDK;

public class SpinOffShopUnit : ShopLookUnit 
{
	/// <summary>
	/// Look types that may be combined with the accessory, matched against the character's saved
	/// LookType_ entry.
	/// </summary>
	public CommonDefine.eBoyLookType[] canWearAccType;
	
	protected override void InitIndivisual()
	{
		base.InitIndivisual();
		
		if(IsThisAccItem())
		{
			// Accessory units take their shown state from the saved flags instead of from the base
			// look data.
			SetStateUI(IsWearAcc(m_CharacterType), IsHaveAcc(m_CharacterType));
			
			CheckCanWearSpinOffAcc();
		}
	}
	
	protected override void OnUnitEnable()
	{
		base.OnUnitEnable();
		
		EventManager.EVENT_WEAR_SPINOFF_ACC += EventWearSpinOffAcc;
		EventManager.EVENT_BUY_SPINOFF_ACC += EventBuySpinOffAcc;
	}
	
	protected override void OnUnitDisable()
	{
		base.OnUnitDisable();
		
		EventManager.EVENT_WEAR_SPINOFF_ACC -= EventWearSpinOffAcc;
		EventManager.EVENT_BUY_SPINOFF_ACC -= EventBuySpinOffAcc;
	}
	
	protected override void SetItemMenually(CommonDefine.eCharacterType _characterType, CommonDefine.eBoyLookType _boyLookType, int _lookIndex)
	{
		base.SetItemMenually(_characterType, _boyLookType, _lookIndex);
		
		// After the base handling, a tap on this unit toggles the accessory for the character.
		SetAccObject(_characterType);
	}
	
	#region Spin-Off Tie Acessory
	
	private void SetAccObject(CommonDefine.eCharacterType _characterType)
	{
		Debug.LogFormat("isWear : {0}\t/ isHave : {1}", IsWearAcc(_characterType), IsHaveAcc(_characterType));
		
		// Wearing is checked first, so an accessory that is both owned and worn is taken off. One
		// that is owned but not worn is put on, and one that is not owned opens the buy popup.
		if(IsWearAcc(_characterType))
		{
			// The cloth cabinet is shown only when this unit's character is the current invited
			// boy.
			if (m_CharacterType.Equals(Singleton<GameBase>.Instance.dataManager.characterData.GetCurInviteBoyType()))
			{
				WaitRoomSceneManager.Instance.outSideContents.ShowClothCabinet();
			}
			EventManager.EVENT_WEAR_SPINOFF_ACC(_characterType, false);
			ChangeLookParticle();
		}
		else if(IsHaveAcc(_characterType))
		{
			if (m_CharacterType.Equals(Singleton<GameBase>.Instance.dataManager.characterData.GetCurInviteBoyType()))
			{
				WaitRoomSceneManager.Instance.outSideContents.ShowClothCabinet();
			}
			EventManager.EVENT_WEAR_SPINOFF_ACC(_characterType, true);
			ChangeLookParticle();
		}
		else
		{
			OpenBuyItemConfirmPop();
		}
		
		// The flags are read again after the events have run, so the UI shows the state as it
		// stands after the listeners.
		SetStateUI(IsWearAcc(m_CharacterType), IsHaveAcc(m_CharacterType));
		
		CheckCanWearSpinOffAcc();
	}
	
	private void DoWearAcc(CommonDefine.eCharacterType _characterType)
	{
		if(!IsCanWearAccType(_characterType))
		{
			EventManager.EVENT_SELECT_BOY_LOOK(_characterType, CommonDefine.eBoyLookType.DefaultLook, 0);
		}
	}
	
	private bool IsWearAcc(CommonDefine.eCharacterType _characterType)
	{
		return GetSavedBooleanData("WearSpinOffAcc_{0}", _characterType);
	}
	
	private bool IsHaveAcc(CommonDefine.eCharacterType _characterType)
	{
		return GetSavedBooleanData("HaveSpinOffAcc_{0}", _characterType);
	}
	
	/// <summary>
	/// Builds the key by inserting the character enum name into the header, so HaveSpinOffAcc_{0}
	/// with boy_2 gives HaveSpinOffAcc_boy_2. Missing data defaults to "false", and
	/// Convert.ToBoolean throws on any text other than true or false in any case.
	/// </summary>
	private bool GetSavedBooleanData(string _keyHeader, CommonDefine.eCharacterType _characterType)
	{
		string saveKeyStr = string.Format(_keyHeader, _characterType);
		string saveData = Singleton<GameBase>.Instance.dataManager.GetData(saveKeyStr, "false");
		return System.Convert.ToBoolean(saveData);
	}
	
	/// <summary>
	/// Reads the character's saved look type, with DefaultLook as the fallback, and returns true
	/// only when that type appears in canWearAccType, so an empty array always gives false.
	/// Enum.Parse throws if the saved text is not a member name.
	/// </summary>
	private bool IsCanWearAccType(CommonDefine.eCharacterType _characterType)
	{
		string lookTypeKey = string.Format("LookType_{0}", _characterType);
		string lookTypeStr = Singleton<GameBase>.Instance.dataManager.GetData(lookTypeKey, CommonDefine.eBoyLookType.DefaultLook.ToString());
		CommonDefine.eBoyLookType lookType = (CommonDefine.eBoyLookType)System.Enum.Parse(typeof(CommonDefine.eBoyLookType), lookTypeStr);
		
		for(int i = 0; i < canWearAccType.Length; i++)
		{
			if(lookType.Equals(canWearAccType[i]))
			{
				return true;
			}
		}
		
		return false;
	}
	
	protected override void DoWearItem(bool _isPutOn)
	{
		// Accessory items raise the wear event. Other items select either this look when put on,
		// or DefaultLook at index 0 when taken off.
		base.DoWearItem(_isPutOn);
		
		if (m_CharacterType.Equals(Singleton<GameBase>.Instance.dataManager.characterData.GetCurInviteBoyType()))
		{
			WaitRoomSceneManager.Instance.outSideContents.ShowClothCabinet();
		}
		
		if(IsThisAccItem())
		{
			EventManager.EVENT_WEAR_SPINOFF_ACC(m_CharacterType, _isPutOn);
		}
		else
		{
			if(_isPutOn)
			{
				EventManager.EVENT_SELECT_BOY_LOOK(m_CharacterType, m_BoyLookType, m_LookDataIndex);
			}
			else
			{
				EventManager.EVENT_SELECT_BOY_LOOK(m_CharacterType, CommonDefine.eBoyLookType.DefaultLook, 0);
			}
		}
	}
	
	private void EventWearSpinOffAcc(CommonDefine.eCharacterType _characterType, bool _isWear)
	{
		// Only the accessory unit of the same character reacts. The shown wear state comes
		// straight from the event argument, while ownership is read from the saved flag.
		if(IsThisAccItem() && m_CharacterType.Equals(_characterType))
		{
			if(_isWear)
			{
				DoWearAcc(_characterType);
			}
			
			SetStateUI(_isWear, IsHaveAcc(_characterType));
		}
	}
	
	private void EventBuySpinOffAcc(CommonDefine.eCharacterType _characterType)
	{
		// A purchase is answered by asking for the accessory to be worn at once.
		EventManager.EVENT_WEAR_SPINOFF_ACC(_characterType, true);
	}
	
	private void CheckCanWearSpinOffAcc()
	{
		// While the accessory is worn, the wear event is raised again with true only if the
		// current look type allows it, so listeners see it as taken off otherwise.
		if(IsWearAcc(m_CharacterType))
		{
			EventManager.EVENT_WEAR_SPINOFF_ACC(m_CharacterType, IsCanWearAccType(m_CharacterType));
		}
	}
	
	protected override void BuyLookItemOK()
	{
		base.BuyLookItemOK();
		
		// The change-look popup is filled before the alert and is then opened with this item's
		// name and boy type.
		changeLookPop.itemName.text = lookNameLabel.text;
		changeLookPop.twitterValue = 50;
		changeLookPop.attractionLabel.text = string.Empty;
		changeLookPop.changeLookBoyType = m_CharacterType;
		changeLookPop.showType = ChangeLookPop.eShowType.boy;
		
		if(IsThisAccItem())
		{
			EventManager.EVENT_BUY_SPINOFF_ACC(m_CharacterType);
		}
		else
		{
			// A plain look is recorded as owned before it is selected. The accessory path instead
			// goes through the buy event.
			SaveHaveState();
			EventManager.EVENT_SELECT_BOY_LOOK(m_CharacterType, m_BoyLookType, m_LookDataIndex);
		}
		
		Singleton<GameBase>.Instance.dataManager.characterData.SaveBoysItemCount(1);
		
		//Popup -> 새로운 스토리가 등장하였습니다.
		//이제부터 '~~' 호감도를 잠금 해제할 수 있습니다.
		string msg = string.Format(Localization.Get("SPINOFF_STORY_OPEN", true), Singleton<GameBase>.Instance.dataManager.characterData.GetBoyName(m_CharacterType), (m_LookDataIndex+1));
		Singleton<GameBase>.Instance.popupManager.CreateCommonPopup(gameObject, string.Empty, string.Empty,
			Localization.Get("COMMON_ALERT", true), msg, Localization.Get("COMMON_OK", true), string.Empty, false, false);
		
		Singleton<GameBase>.Instance.popupManager.OpenPopupForce(changeLookPop, false);
	}
	
	private bool IsThisAccItem()
	{
		// Look index 0 is the accessory slot for every spin-off unit.
		return m_LookDataIndex.Equals(0);
	}
	
	#endregion
}
