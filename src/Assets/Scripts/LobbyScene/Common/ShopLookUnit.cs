/*
 * A shop tile for one character look. InitLookUnit stores the character, look type, data index,
 * price and key, then SetStateUI reads saved data to decide whether the look is worn, owned or for
 * sale, and sets the label, gold icon, selection marker and frame sprites to match. While enabled,
 * the unit listens to EVENT_SELECT_BOY_LOOK and re-reads its state when a look of the same
 * character changes. A tap goes through OnSelectLookItem, which takes the look off, puts it on,
 * opens a gold purchase confirmation or offers a jump to Scene_Gotya, then saves to cloud.
 * Subclasses hook in through InitIndivisual, SetStateUIMenually, SetItemMenually, DoWearItem and
 * BuyLookItemOK.
 */
using System;
using UnityEngine;

public class ShopLookUnit : MonoBehaviour
{
	public ChangeLookPop changeLookPop;
	/// <summary>
	/// Indexed by (int)eCurConsumeType (Sell 0, Wear 1, Have 2), so it needs at least three
	/// entries; the chosen value becomes the numeric suffix of the frame sprite names.
	/// </summary>
	public ShopLookUnit.eFrameSpriteType[] frameSpriteTypeArr;
	public UISprite frameSprite;
	public UISprite frameTagSprite;
	public BuyItemConfirmPop buyItemConfirmPop;
	/// <summary>
	/// Data indexes listed here skip the base event refresh and base tap handling; their taps go to
	/// SetItemMenually instead.
	/// </summary>
	public int[] menuallyItemIndexArr;
	public UISprite goldIcon;
	public UISprite iconSprite;
	public UILabel lookNameLabel;
	public UILabel stateLabel;
	public GameObject selectObj;
	public UIDragScrollView dragScrollView;
	protected CommonDefine.eCharacterType m_CharacterType;
	protected CommonDefine.eBoyLookType m_BoyLookType;
	protected int m_LookDataIndex;
	private bool m_IsInitUnit;
	/// <summary>
	/// Only gold shows the price and opens the purchase popup for an unowned look; any other value,
	/// including the default Undefine, leads to the Scene_Gotya popup instead.
	/// </summary>
	public ShopLookUnit.eItemBuyType curBuyType = ShopLookUnit.eItemBuyType.Undefine;
	/// <summary>
	/// Kept as text; it is parsed back with Convert.ToInt32 when buying and is passed as text to
	/// IsCanBuyValue.
	/// </summary>
	private string m_BuyValue = "0";
	private string m_AdjustKey = string.Empty;
	/// <summary>
	/// Subscribes on every enable and OnDisable removes the same handler, so at most one
	/// subscription is live. The refresh runs only after InitLookUnit, because before that the
	/// character, look and index fields still hold their defaults.
	/// </summary>
	private void OnEnable()
	{
		EventManager.EVENT_SELECT_BOY_LOOK += new Action<CommonDefine.eCharacterType, CommonDefine.eBoyLookType, int>(this.EventSelectBoyLook);
		if (this.m_IsInitUnit)
		{
			this.RefreshObject();
		}
	}
	/// <summary>
	/// Start runs once, so OnUnitEnable fires only on the first activation, while OnUnitDisable
	/// fires on every disable.
	/// </summary>
	private void Start()
	{
		this.OnUnitEnable();
	}
	private void OnDisable()
	{
		this.OnUnitDisable();
		EventManager.EVENT_SELECT_BOY_LOOK -= new Action<CommonDefine.eCharacterType, CommonDefine.eBoyLookType, int>(this.EventSelectBoyLook);
	}
	protected virtual void OnUnitEnable()
	{
	}
	protected virtual void OnUnitDisable()
	{
	}
	/// <summary>
	/// Double-quote characters are stripped from both ends of the sprite and display names, e.g.
	/// "\"Suit\"" becomes Suit. Setting m_IsInitUnit here lets later OnEnable calls refresh the
	/// tile.
	/// </summary>
	public void InitLookUnit(string _iconSpriteName, string _iconName, UIScrollView _scrollView, CommonDefine.eCharacterType _characterType, CommonDefine.eBoyLookType _lookType, int _dataIndex, int _buyValue, string _adjustKey)
	{
		this.iconSprite.spriteName = _iconSpriteName.Trim(new char[]
		{
			'"'
		});
		this.iconSprite.MakePixelPerfect();
		this.lookNameLabel.text = _iconName.Trim(new char[]
		{
			'"'
		});
		this.dragScrollView.scrollView = _scrollView;
		this.m_LookDataIndex = _dataIndex;
		this.m_CharacterType = _characterType;
		this.m_BoyLookType = _lookType;
		this.m_BuyValue = _buyValue.ToString();
		this.m_AdjustKey = _adjustKey;
		this.m_IsInitUnit = true;
		// SetStateUI runs before InitIndivisual, so subclass setup sees the state UI already
		// applied.
		this.SetStateUI();
		this.InitIndivisual();
	}
	/// <summary>
	/// Example: if frameSpriteTypeArr[1] is blueFrame (2), the Wear state sets sprites
	/// "shop_box2_2" and "shop_pricetag2_2".
	/// </summary>
	protected void SetFrameSprite(ShopLookUnit.eCurConsumeType _consumeType)
	{
		int frameType = (int)this.frameSpriteTypeArr[(int)_consumeType];
		this.frameSprite.spriteName = string.Format("shop_box2_{0}", frameType);
		this.frameSprite.MakePixelPerfect();
		this.frameTagSprite.spriteName = string.Format("shop_pricetag2_{0}", frameType);
		this.frameTagSprite.MakePixelPerfect();
	}
	private void RefreshObject()
	{
		this.SetStateUI();
		this.InitIndivisual();
	}
	protected virtual void InitIndivisual()
	{
	}
	/// <summary>
	/// Whichever look was selected, every non-manual unit of the same character re-reads its worn
	/// and owned state from saved data, so the old worn tile loses its marker and the new one gains
	/// it.
	/// </summary>
	protected virtual void EventSelectBoyLook(CommonDefine.eCharacterType _characterType, CommonDefine.eBoyLookType _boyLookType, int _lookIndex)
	{
		if (this.IsMenuallyItem(this.m_LookDataIndex))
		{
			return;
		}
		if (_characterType.Equals(this.m_CharacterType))
		{
			if (this.m_CharacterType.Equals(_characterType) && this.m_BoyLookType.Equals(_boyLookType) && this.m_LookDataIndex.Equals(_lookIndex))
			{
				this.SetStateUI();
			}
			else
			{
				this.SetStateUI();
			}
		}
	}
	protected virtual void SetItemMenually(CommonDefine.eCharacterType _characterType, CommonDefine.eBoyLookType _boyLookType, int _lookIndex)
	{
	}
	/// <summary>
	/// Linear search; with an empty array, no index counts as manual.
	/// </summary>
	private bool IsMenuallyItem(int _dataIndex)
	{
		for (int i = 0; i < this.menuallyItemIndexArr.Length; i++)
		{
			if (_dataIndex.Equals(this.menuallyItemIndexArr[i]))
			{
				return true;
			}
		}
		return false;
	}
	/// <summary>
	/// Ownership is a saved string under "HaveBoyLook_{character}_{lookType}_{index}" and defaults
	/// to "false". Convert.ToBoolean accepts "true"/"false" in any case and throws FormatException
	/// on other text.
	/// </summary>
	protected bool IsHaveItem(CommonDefine.eCharacterType _characterType, CommonDefine.eBoyLookType _lookType, int _dataIndex)
	{
		string key = string.Format("HaveBoyLook_{0}_{1}_{2}", _characterType, _lookType, _dataIndex);
		string data = Singleton<GameBase>.Instance.dataManager.GetData(key, "false");
		return Convert.ToBoolean(data);
	}
	/// <summary>
	/// The worn look is stored per character as a look type name plus an index string. The defaults
	/// are DefaultLook and "0", so with nothing saved, the DefaultLook tile at index 0 counts as
	/// worn.
	/// </summary>
	protected bool IsWearItem(CommonDefine.eCharacterType _characterType, CommonDefine.eBoyLookType _lookType, int _dataIndex)
	{
		string lookTypeKey = string.Format("LookType_{0}", _characterType);
		string wornLookType = Singleton<GameBase>.Instance.dataManager.GetData(lookTypeKey, CommonDefine.eBoyLookType.DefaultLook.ToString());
		string lookIndexKey = string.Format("LookDataIndex_{0}", _characterType);
		string wornLookIndex = Singleton<GameBase>.Instance.dataManager.GetData(lookIndexKey, "0");
		return wornLookType.Equals(_lookType.ToString()) && wornLookIndex.Equals(_dataIndex.ToString());
	}
	protected void SetStateUI()
	{
		this.SetStateUI(this.IsWearItem(this.m_CharacterType, this.m_BoyLookType, this.m_LookDataIndex), this.IsHaveItem(this.m_CharacterType, this.m_BoyLookType, this.m_LookDataIndex));
	}
	/// <summary>
	/// Priority is worn, then owned, then for sale. The gold icon is hidden first so that only the
	/// gold for-sale case shows it. For a non-gold unowned look, the label keeps its previous text.
	/// SetStateUIMenually runs last, so subclasses can override any of this.
	/// </summary>
	protected void SetStateUI(bool _isWear, bool _isHaveItem)
	{
		this.goldIcon.gameObject.SetActive(false);
		this.selectObj.SetActive(_isWear);
		if (_isWear)
		{
			this.stateLabel.text = Localization.Get("COMMON_PUT_OFF", true);
			this.SetFrameSprite(ShopLookUnit.eCurConsumeType.Wear);
		}
		else if (_isHaveItem)
		{
			this.stateLabel.text = Localization.Get("COMMON_PUT_ON", true);
			this.SetFrameSprite(ShopLookUnit.eCurConsumeType.Have);
		}
		else
		{
			if (this.curBuyType == ShopLookUnit.eItemBuyType.gold)
			{
				this.stateLabel.text = this.m_BuyValue;
				this.goldIcon.gameObject.SetActive(true);
			}
			this.SetFrameSprite(ShopLookUnit.eCurConsumeType.Sell);
		}
		this.SetStateUIMenually();
	}
	protected virtual void SetStateUIMenually()
	{
	}
	/// <summary>
	/// Same priority as SetStateUI: manual items first, then worn, owned and buyable. SaveCloud
	/// runs after every branch, even one that only opened a popup.
	/// </summary>
	public void OnSelectLookItem()
	{
		if (this.IsMenuallyItem(this.m_LookDataIndex))
		{
			this.SetItemMenually(this.m_CharacterType, this.m_BoyLookType, this.m_LookDataIndex);
		}
		else if (this.IsWearItem(this.m_CharacterType, this.m_BoyLookType, this.m_LookDataIndex))
		{
			UnityEngine.Debug.LogFormat("=======================IsWearItem : {0} / {1}\t/\t{2}", new object[]
			{
				this.m_CharacterType,
				this.m_BoyLookType,
				this.m_LookDataIndex
			});
			this.DoWearItem(false);
			this.ChangeLookParticle();
		}
		else if (this.IsHaveItem(this.m_CharacterType, this.m_BoyLookType, this.m_LookDataIndex))
		{
			this.DoWearItem(true);
			UnityEngine.Debug.LogFormat("=======================IsHaveItem : {0} / {1}\t/\t{2}", new object[]
			{
				this.m_CharacterType,
				this.m_BoyLookType,
				this.m_LookDataIndex
			});
			// For the current invite boy the sound and particle play directly; for any other
			// character, ChangeLookParticle decides, and it stays silent for SpinOff and Special
			// looks.
			if (Singleton<GameBase>.Instance.dataManager.characterData.GetCurInviteBoyType().Equals(this.m_CharacterType))
			{
				AudioController.Play("effect_changelook1");
				Singleton<GameBase>.Instance.commonParticleManager.PlaySystemParticle(CommonParticleManager.eCommonParticle.changeLook);
			}
			else this.ChangeLookParticle();
		}
		else if (this.curBuyType.Equals(ShopLookUnit.eItemBuyType.gold))
		{
			this.OpenBuyItemConfirmPop();
		}
		else
		{
			// The popup calls back "OnGoToGoGotyaPage" on this GameObject by name, so that method
			// name must stay in sync.
			Singleton<GameBase>.Instance.popupManager.CreateCommonPopup(base.gameObject, "OnGoToGoGotyaPage", string.Empty, Localization.Get("COMMON_ALERT", true), Localization.Get("GO_TO_GOTYA", true), Localization.Get("COMMON_OK", true), Localization.Get("COMMON_CANCEL", true), false, false);
		}
		Singleton<GameBase>.Instance.dataManager.SaveCloud();
	}
	public void ChangeLookParticle()
	{
		if (this.m_BoyLookType.Equals(CommonDefine.eBoyLookType.SpinOffLook) || this.m_BoyLookType.Equals(CommonDefine.eBoyLookType.SpecialLook))
		{
			if (Singleton<GameBase>.Instance.dataManager.characterData.GetCurInviteBoyType().Equals(this.m_CharacterType))
			{
				AudioController.Play("effect_changelook1");
				Singleton<GameBase>.Instance.commonParticleManager.PlaySystemParticle(CommonParticleManager.eCommonParticle.changeLook);
			}
		}
		else
		{
			AudioController.Play("effect_changelook1");
			Singleton<GameBase>.Instance.commonParticleManager.PlaySystemParticle(CommonParticleManager.eCommonParticle.changeLook);
		}
	}
	protected virtual void OnSelectLookItemIndividual()
	{
	}
	public void OnGoToGoGotyaPage()
	{
		Singleton<GameBase>.Instance.sceneManager.OnChangeScene(CommonDefine.eScene.Scene_Gotya, true);
	}
	/// <summary>
	/// Copies name, price and sprites into the shared confirm popup and clears its original-price
	/// label. The popup calls back "CheckBuyLookItem" by name on this GameObject.
	/// </summary>
	protected void OpenBuyItemConfirmPop()
	{
		this.buyItemConfirmPop.itemNameLabel.text = this.lookNameLabel.text;
		this.buyItemConfirmPop.sellPriceLabel.text = this.m_BuyValue;
		this.buyItemConfirmPop.iconSprite.spriteName = this.iconSprite.spriteName;
		this.buyItemConfirmPop.frameSprite.spriteName = this.frameSprite.spriteName;
		this.buyItemConfirmPop.frameTagSprite.spriteName = this.frameTagSprite.spriteName;
		this.buyItemConfirmPop.originPriceLabel.text = string.Empty;
		this.buyItemConfirmPop.sendMsgObject = base.gameObject;
		this.buyItemConfirmPop.sendMsgMethodName = "CheckBuyLookItem";
		this.buyItemConfirmPop.adjustKey = this.m_AdjustKey;
		Singleton<GameBase>.Instance.popupManager.OpenPopupForce(this.buyItemConfirmPop, false);
	}
	/// <summary>
	/// Private, but reached by name from the confirm popup; nothing is bought unless IsCanBuyValue
	/// allows the price.
	/// </summary>
	private void CheckBuyLookItem()
	{
		if (Singleton<GameBase>.Instance.goodsManager.IsCanBuyValue(this.m_BuyValue, true))
		{
			this.BuyLookItemOK();
		}
	}
	protected virtual void DoWearItem(bool _isPutOn)
	{
		this.CreateBoyLookChangePop(this.m_CharacterType);
	}
	private void CreateBoyLookChangePop(CommonDefine.eCharacterType _boyType)
	{
	}
	/// <summary>
	/// The price is negated before being applied, e.g. "300" becomes "-300" gold. The base version
	/// does not record ownership; SaveHaveState does that.
	/// </summary>
	protected virtual void BuyLookItemOK()
	{
		int value = Convert.ToInt32(this.m_BuyValue) * -1;
		Singleton<GameBase>.Instance.goodsManager.SetGoodsValue(CommonDefine.eGoodsType.Gold, value.ToString());
	}
	/// <summary>
	/// Uses the same key format IsHaveItem reads, so IsHaveItem then returns true for this look.
	/// </summary>
	protected virtual void SaveHaveState()
	{
		string key = string.Format("HaveBoyLook_{0}_{1}_{2}", this.m_CharacterType, this.m_BoyLookType, this.m_LookDataIndex);
		Singleton<GameBase>.Instance.dataManager.SaveCurData(key, "true");
	}
	/// <summary>
	/// Numbering starts at 1: greenFrame 1, blueFrame 2, pinkFrame 3, Undefine 4; these numbers
	/// appear in sprite names.
	/// </summary>
	public enum eFrameSpriteType
	{
		greenFrame = 1,
		blueFrame,
		pinkFrame,
		Undefine
	}
	public enum eItemBuyType
	{
		gold,
		gotya,
		MAXCOUNT,
		Undefine
	}
	/// <summary>
	/// Sell, Wear and Have are used as indexes into frameSpriteTypeArr.
	/// </summary>
	public enum eCurConsumeType
	{
		Sell,
		Wear,
		Have,
		MAXCOUNT,
		Undefine
	}
}
