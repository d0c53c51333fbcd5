/*
 * Shop tile for special looks whose ownership comes from characterData.IsHaveBoySpecialLook. Its
 * SetStateUIMenually runs at the end of every base SetStateUI and overwrites the label and frame
 * with the special-look state. Taps on indexes in menuallyItemIndexArr go to SetItemMenually,
 * which toggles wearing, may show a first-wear popup and, through DoWearItem, raises
 * EVENT_SELECT_BOY_LOOK so other tiles of the same character refresh.
 */
using System;
using UnityEngine;

public class SpecialLookShopUnit : ShopLookUnit
{
	protected override void OnUnitEnable()
	{
		base.OnUnitEnable();
		bool isHaveLook = Singleton<GameBase>.Instance.dataManager.characterData.IsHaveBoySpecialLook(this.m_CharacterType, this.m_LookDataIndex);
	}
	/// <summary>
	/// Reacts only for the same character, and only when the event names a different index or look
	/// type; the tile that raised the event updates itself in SetItemMenually.
	/// </summary>
	protected override void EventSelectBoyLook(CommonDefine.eCharacterType _characterType, CommonDefine.eBoyLookType _boyLookType, int _lookIndex)
	{
		if (_characterType.Equals(this.m_CharacterType))
		{
			bool isHaveLook = Singleton<GameBase>.Instance.dataManager.characterData.IsHaveBoySpecialLook(this.m_CharacterType, this.m_LookDataIndex);
			if (!this.m_LookDataIndex.Equals(_lookIndex) || !this.m_BoyLookType.Equals(_boyLookType))
			{
				this.SetStateUI(base.IsWearItem(this.m_CharacterType, this.m_BoyLookType, this.m_LookDataIndex), isHaveLook);
			}
		}
	}
	/// <summary>
	/// After gold is deducted, this raises the selection event so tiles of this character re-read
	/// their state.
	/// </summary>
	protected override void BuyLookItemOK()
	{
		base.BuyLookItemOK();
		EventManager.EVENT_SELECT_BOY_LOOK(this.m_CharacterType, this.m_BoyLookType, this.m_LookDataIndex);
	}
	/// <summary>
	/// An unowned special look shows "COMMON_GOTYA_ITEM" with the Sell frame, replacing any price
	/// text the base set.
	/// </summary>
	protected override void SetStateUIMenually()
	{
		base.SetStateUIMenually();
		if (!Singleton<GameBase>.Instance.dataManager.characterData.IsHaveBoySpecialLook(this.m_CharacterType, this.m_LookDataIndex))
		{
			this.stateLabel.text = Localization.Get("COMMON_GOTYA_ITEM", true);
			this.SetFrameSprite(ShopLookUnit.eCurConsumeType.Sell);
		}
		else
		{
			this.SetSpecialStateUI(base.IsWearItem(this.m_CharacterType, this.m_BoyLookType, this.m_LookDataIndex));
		}
	}
	/// <summary>
	/// Re-checks ownership first, so an unowned look shows the Sell state even when _isPutOn is
	/// true.
	/// </summary>
	private void SetSpecialStateUI(bool _isPutOn)
	{
		if (!Singleton<GameBase>.Instance.dataManager.characterData.IsHaveBoySpecialLook(this.m_CharacterType, this.m_LookDataIndex))
		{
			this.stateLabel.text = Localization.Get("COMMON_GOTYA_ITEM", true);
			this.SetFrameSprite(ShopLookUnit.eCurConsumeType.Sell);
		}
		else if (_isPutOn)
		{
			this.stateLabel.text = Localization.Get("COMMON_PUT_OFF", true);
			this.SetFrameSprite(ShopLookUnit.eCurConsumeType.Wear);
		}
		else
		{
			this.stateLabel.text = Localization.Get("COMMON_PUT_ON", true);
			this.SetFrameSprite(ShopLookUnit.eCurConsumeType.Have);
		}
	}
	protected override void SetItemMenually(CommonDefine.eCharacterType _characterType, CommonDefine.eBoyLookType _boyLookType, int _lookIndex)
	{
		base.SetItemMenually(_characterType, _boyLookType, _lookIndex);
		bool isHaveLook = Singleton<GameBase>.Instance.dataManager.characterData.IsHaveBoySpecialLook(this.m_CharacterType, this.m_LookDataIndex);
		// The marker and label are set to the state after the tap, e.g. tapping a worn look
		// immediately shows PUT_ON and hides the marker.
		bool isWearing = base.IsWearItem(this.m_CharacterType, this.m_BoyLookType, this.m_LookDataIndex);
		this.selectObj.SetActive(!isWearing);
		this.SetSpecialStateUI(!isWearing);
		if (isWearing)
		{
			this.DoWearItem(false);
			this.ChangeLookParticle();
			WaitRoomSceneManager.Instance.outSideContents.ShowClothCabinet();
		}
		else if (isHaveLook)
		{
			this.DoWearItem(true);
			// Builds a key from the character type as an int, the look type name and the index,
			// e.g. "3_SpecialLook_5". The popup appears only on the first wear of that look, after
			// which the key is saved.
			string tempValue = string.Format("{0}_{1}_{2}", (int)_characterType, _boyLookType, _lookIndex);
			if (!Singleton<GameBase>.Instance.dataManager.characterData.IsWearSpecialLook(tempValue))
			{
				this.changeLookPop.itemName.text = this.lookNameLabel.text;
				this.changeLookPop.twitterValue = 50;
				this.changeLookPop.attractionLabel.text = string.Empty;
				this.changeLookPop.changeLookBoyType = this.m_CharacterType;
				this.changeLookPop.showType = ChangeLookPop.eShowType.specialLookBoy;
				Singleton<GameBase>.Instance.popupManager.OpenPopupForce(this.changeLookPop, false);
				Singleton<GameBase>.Instance.dataManager.characterData.SaveWearSpecialLook(tempValue);
			}
			this.ChangeLookParticle();
			WaitRoomSceneManager.Instance.outSideContents.ShowClothCabinet();
		}
		else if (this.curBuyType.Equals(ShopLookUnit.eItemBuyType.gold))
		{
			this.OpenBuyItemConfirmPop();
		}
		else
		{
			this.selectObj.SetActive(false);
			Singleton<GameBase>.Instance.popupManager.CreateCommonPopup(base.gameObject, "OnGoToGoGotyaPage", string.Empty, Localization.Get("COMMON_ALERT", true), Localization.Get("GO_TO_GOTYA", true), Localization.Get("COMMON_OK", true), Localization.Get("COMMON_CANCEL", true), false, false);
		}
	}
	/// <summary>
	/// Putting on saves the HaveBoyLook key, so base IsHaveItem agrees, and broadcasts this look.
	/// Taking off broadcasts DefaultLook with index 0.
	/// </summary>
	protected override void DoWearItem(bool _isPutOn)
	{
		base.DoWearItem(_isPutOn);
		if (_isPutOn)
		{
			base.SaveHaveState();
			EventManager.EVENT_SELECT_BOY_LOOK(this.m_CharacterType, this.m_BoyLookType, this.m_LookDataIndex);
		}
		else
		{
			EventManager.EVENT_SELECT_BOY_LOOK(this.m_CharacterType, CommonDefine.eBoyLookType.DefaultLook, 0);
		}
	}
}
