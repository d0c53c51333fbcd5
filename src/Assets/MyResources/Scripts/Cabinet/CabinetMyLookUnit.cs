/*
 * Drives one cell of the girl's look cabinet list: it shows an outfit item's name, icon, prices
 * and attraction value, and switches its frame, tag sprite and tag text between not owned, owned,
 * worn and set states. InitUnitObject fills the cell from a JSON item record and has to run before
 * the cell is tapped; after that the state is recomputed from character data whenever the cell is
 * enabled and on every EVENT_SELECT_MY_LOOK_ITEM broadcast. OnSelectItem routes a tap to wearing
 * the item, a coupon or pack notice, or BuyItemConfirmPop, whose OK button sends CheckBuyLookItem
 * back to this object to charge gold, equip the item, raise attraction and queue ChangeLookPop.
 */
using UnityEngine;
using BecomeSDK;

public class CabinetMyLookUnit : MonoBehaviour
{
	private const string ORIGIN_PRICE = "OriginPrice";
	private const string SELL_PRICE = "SellPrice";
	private const string ATTRACTION_VALUE = "AttractionValue";
	/// <summary>
	/// Icon sprite name format: {0} is the part enum's name and {1} the look type's integer value,
	/// so part Set with a look type whose value is 3 gives "g_Set_3s".
	/// </summary>
	private const string ICON_FILE_HEADER = "g_{0}_{1}s";
	private const string HAVE_UNIT_SPRITE = "shop_box2_2";
	private const string DONTHAVE_UNIT_SPRITE = "shop_box2_1";
	private const string SET_SPRITE = "shop_box2_3";
	private const string HAVE_UNIT_TAG_SPRITE = "shop_pricetag1_2";
	private const string DONTHAVE_UNIT_TAG_SPRITE = "shop_pricetag1_1";
	private const string SET_TAG_SPRITE = "shop_pricetag1_3";
	/// <summary>
	/// JSON field whose value is handed to BuyItemConfirmPop, which sends a retention call only
	/// when it is non-empty.
	/// </summary>
	private const string ADJUST_KEY = "AdjustKey";

	/// <summary>
	/// Indexed by eColor, so it needs at least two entries: index 0 colours set names and index 1
	/// all other parts.
	/// </summary>
	public Color[] colorArr;

	public UILabel itemNameLabel;
	public UILabel sellPriceLabel;
	public UISprite iconSprite;
	public GameObject devideLine;

	[HideInInspector]
	public CommonDefine.eGirlNormalLookType thisLookType;
	[HideInInspector]
	public CommonDefine.eNormalLookParts thisLookPart;


	public UIDragScrollView dragScrollView;

	public UISprite frameSprite;
	public UISprite frameTagSprite;

	public BuyItemConfirmPop buyItemConfirmPop;



	public GameObject wearStateFrameObj;

	public GameObject moneyUIObj;
	public UILabel originPriceLabel;
	public UILabel attractionLabel;

	public ChangeLookPop changeLookPopObj;

	/// <summary>
	/// Prices and attraction are kept as quote-trimmed strings; CheckBuyLookItem later parses
	/// m_ThisItemPrice with Convert.ToInt32 and m_AttractionValue with Convert.ToSingle.
	/// </summary>
	private string m_AttractionValue = "0";
	private string m_OriginPrice = string.Empty;
	private string m_ThisItemPrice = "0";

	/// <summary>
	/// Filled in InitUnitObject from the inspector arrays below; when both are true, the coupon
	/// case wins in SetStateUI and OnSelectItem.
	/// </summary>
	private bool isCouponItem;
	private bool isPackItem;
	public CommonDefine.eGirlNormalLookType[] couponLookType;
	public CommonDefine.eGirlNormalLookType[] packLookType;
	private string adjustKey;

	/// <summary>
	/// Subscribing here lets a selection in any cell refresh every enabled cell; the refresh also
	/// catches ownership or wear changes made while this cell was disabled.
	/// </summary>
	private void OnEnable ()
	{
		EventManager.EVENT_SELECT_MY_LOOK_ITEM += EventSelectMyLookItem;

		CheckSetItem ();
	}

	private void OnDisable ()
	{
		EventManager.EVENT_SELECT_MY_LOOK_ITEM -= EventSelectMyLookItem;
	}

	private void CheckSetItem ()
	{
		SetStateUIAndIsHaveItem ();
	}

	public void InitUnitObject (JSONObject _itemInfoJson, CommonDefine.eGirlNormalLookType _lookType, CommonDefine.eNormalLookParts _lookPartType, UIScrollView _scrollView)
	{
		thisLookType = _lookType;
		thisLookPart = _lookPartType;
		dragScrollView.scrollView = _scrollView;

		// Trim strips double quotes at either end of the JSON value, as on the other fields read
		// below.
		adjustKey = _itemInfoJson [ADJUST_KEY].str.Trim (new char[]{'"'});

		string _nameKeyString = "ITEM_{0}_{1}";

		// Builds the localization key "ITEM_{lookType}_{part}" from the two enum names.
		itemNameLabel.text = Localization.Get (string.Format (_nameKeyString, _lookType.ToString (), _lookPartType));

		m_OriginPrice = _itemInfoJson [ORIGIN_PRICE].ToString ().Trim (new char[]{'"'});

		m_AttractionValue = _itemInfoJson [ATTRACTION_VALUE].ToString ().Trim (new char[]{'"'});

		// The original-price label is hidden when the record has no OriginPrice text.
		originPriceLabel.gameObject.SetActive (!string.IsNullOrEmpty (m_OriginPrice));
		attractionLabel.text = m_AttractionValue;

		isCouponItem = GetIsCouponItem (_lookType);
		isPackItem = GetIsPackItem (_lookType);

		if (!string.IsNullOrEmpty (m_OriginPrice))
		{
			originPriceLabel.text = m_OriginPrice;
		}

		string _thisItemPrice = _itemInfoJson [SELL_PRICE].ToString ().Trim (new char[]{'"'});

		// Shows the money group only for a non-empty sell price; the SetStateUI calls below can
		// override this.
		moneyUIObj.SetActive (!string.IsNullOrEmpty (_thisItemPrice));

		CabinetMyLookUnit.eColor _changeColor = (_lookPartType.Equals (CommonDefine.eNormalLookParts.Set)) ? eColor.SetItemName : eColor.NormalItemName;

		itemNameLabel.color = colorArr [(int)_changeColor];			// 세트 아이템 색상 체크

		// itemState Set
		if (!SetStateUIAndIsHaveItem ())
		{
			if (thisLookPart.Equals (CommonDefine.eNormalLookParts.Set))
			{
				SetStateUI (false, SET_SPRITE, SET_TAG_SPRITE, _itemInfoJson [SELL_PRICE].ToString ().Trim (new char[]{'"'}), true);
			}
			else
			{
				SetStateUI (false, DONTHAVE_UNIT_SPRITE, DONTHAVE_UNIT_TAG_SPRITE, _itemInfoJson [SELL_PRICE].ToString ().Trim (new char[]{'"'}), true);
			}
		}

		// Stored for CheckBuyLookItem, which both checks and charges this amount.
		m_ThisItemPrice = _itemInfoJson [SELL_PRICE].ToString ().Trim (new char[]{'"'});

		iconSprite.spriteName = string.Format (ICON_FILE_HEADER, _lookPartType.ToString (), (int)_lookType);
		iconSprite.MakePixelPerfect ();

		// The divider is shown only on set cells.
		devideLine.SetActive (_lookPartType.Equals (CommonDefine.eNormalLookParts.Set));
	}

	/// <summary>
	/// Linear scan of the inspector array; an empty array returns false.
	/// </summary>
	private bool GetIsCouponItem (CommonDefine.eGirlNormalLookType _lookType)
	{
		for (int i = 0; i < couponLookType.Length; i++)
		{
			if (couponLookType [i].Equals (_lookType))
			{
				return true;
			}
		}

		return false;
	}

	private bool GetIsPackItem (CommonDefine.eGirlNormalLookType _lookType)
	{
		for (int i = 0; i < packLookType.Length; i++)
		{
			if (packLookType [i].Equals (_lookType))
			{
				return true;
			}
		}
		
		return false;
	}

	/// <summary>
	/// Returns true when the cell ends in an owned or blocked state and false when it stays
	/// buyable, in which case only the wear frame is reset (plus the set frame sprites for sets)
	/// and the caller sets the buy UI. For owned items, a couple-look boy other than Undefine
	/// forces "put on" with no wear frame; otherwise a worn item shows the wear frame and "put
	/// off". A set with some but not all parts owned shows "cannot buy" and counts as had, so no
	/// price is offered.
	/// </summary>
	private bool SetStateUIAndIsHaveItem ()
	{
		wearStateFrameObj.SetActive (false);

		bool _isHave = false;

		if (thisLookPart.Equals (CommonDefine.eNormalLookParts.Set))
		{
			frameSprite.spriteName = SET_SPRITE;
			frameTagSprite.spriteName = SET_TAG_SPRITE;

			if (Singleton<GameBase>.Instance.dataManager.characterData.IsHaveAllPartItems (thisLookType))
			{
				CommonDefine.eCharacterType selectedBoyType = Singleton<GameBase>.Instance.dataManager.characterData.GetCoupleLookBoy ();
				if (!selectedBoyType.Equals (CommonDefine.eCharacterType.Undefine))
				{
					SetStateUI (false, SET_SPRITE, SET_TAG_SPRITE, "COMMON_PUT_ON", false);
				}
				else if (Singleton<GameBase>.Instance.dataManager.characterData.IsWearAllSameType (thisLookType))
				{
					SetStateUI (true, SET_SPRITE, SET_TAG_SPRITE, "COMMON_PUT_OFF", false);
				}
				else
				{
					SetStateUI (false, SET_SPRITE, SET_TAG_SPRITE, "COMMON_PUT_ON", false);
				}

				_isHave = true;
			}
			else
			{
				if (IsAlreadyHavePart ())
				{
					SetStateUI (false, SET_SPRITE, SET_TAG_SPRITE, "COMMON_CANNOT_BUY", false);
					_isHave = true;
				}
				else
				{
					_isHave = false;
				}
			}
		}
		else
		{
			if (Singleton<GameBase>.Instance.dataManager.characterData.IsHaveGirlLookItem (thisLookType, thisLookPart))
			{
				if (!Singleton<GameBase>.Instance.dataManager.characterData.GetCoupleLookBoy ().Equals (CommonDefine.eCharacterType.Undefine))
				{
					SetStateUI (false, HAVE_UNIT_SPRITE, HAVE_UNIT_TAG_SPRITE, "COMMON_PUT_ON", false);
				}
				else if (Singleton<GameBase>.Instance.dataManager.characterData.IsGirlWearLook (thisLookType, thisLookPart))
				{
					SetStateUI (true, HAVE_UNIT_SPRITE, HAVE_UNIT_TAG_SPRITE, "COMMON_PUT_OFF", false);
				}
				else
				{
					SetStateUI (false, HAVE_UNIT_SPRITE, HAVE_UNIT_TAG_SPRITE, "COMMON_PUT_ON", false);
				}
			
				_isHave = true;
			}
			else
			{
				_isHave = false;
			}
		}

		return _isHave;
	}

	/// <summary>
	/// Checks part values 1 through 4 of eNormalLookParts for this look type and returns true on
	/// the first owned one.
	/// </summary>
	private bool IsAlreadyHavePart ()
	{
		for (int i = 1; i < 5; i++)
		{
			if (Singleton<GameBase>.Instance.dataManager.characterData.IsHaveGirlNormalItem (thisLookType, (CommonDefine.eNormalLookParts)i))
			{
				return true;
			}
		}

		return false;
	}

	/// <summary>
	/// Applies the frame, tag and text, then, for items not yet owned, replaces the tag text with
	/// the coupon or pack notice and hides the money group.
	/// </summary>
	private void SetStateUI (bool _isWear,string _frameSprite, string _frameTagSprite, string _tagText, bool _isShowMoneyGroup = false)
	{
		moneyUIObj.SetActive (_isShowMoneyGroup);
		wearStateFrameObj.SetActive (_isWear);

		frameSprite.spriteName = _frameSprite;
		frameTagSprite.spriteName = _frameTagSprite;

		sellPriceLabel.text = Localization.Get (_tagText);

		if (!Singleton<GameBase>.Instance.dataManager.characterData.IsHaveGirlLookItem (thisLookType, thisLookPart))
		{
			if (isCouponItem)
			{
				moneyUIObj.SetActive (false);
				sellPriceLabel.text = Localization.Get ("COUPON_ITEM");
			}
			else if(isPackItem)
			{
				moneyUIObj.SetActive (false);
				sellPriceLabel.text = Localization.Get ("PACK_ITEM");
			}
		}
	}

	/// <summary>
	/// Not owned: coupon items show an alert and stop, pack items open the package popup on its
	/// story tab, a set with all parts owned is worn directly, a partly owned set shows a
	/// cannot-buy alert, and anything else opens the buy confirmation. Owned items are worn at once
	/// with sound, particle and a cloud save.
	/// </summary>
	public void OnSelectItem ()
	{
        if (!Singleton<GameBase>.Instance.dataManager.characterData.IsHaveGirlLookItem(thisLookType, thisLookPart)) {

            if (isCouponItem) {

                if (SA.Common.Pattern.Singleton<PelraRaPlugin>.Instance.isUsePelraRa ())
                {
                    Singleton<GameBase>.Instance.popupManager.CreateCommonPopup(this.gameObject, string.Empty, string.Empty, Localization.Get("COMMON_ALERT"), Localization.Get("COUPON_ITEM_POP"), Localization.Get("COMMON_OK"), string.Empty, false, false);
                }
                else
                {
                    Singleton<GameBase>.Instance.popupManager.CreateCommonPopup(this.gameObject, string.Empty, string.Empty, Localization.Get("COMMON_ALERT"), Localization.Get("COUPON_ITEM_POP"), Localization.Get("COMMON_OK"), string.Empty, false, false);
                }

				return;
			}
			else if(isPackItem)
			{
				WaitRoomSceneManager.Instance.OpenPackagePop(PackagePop.eTapGroup.StoryTap);
			}
			else
			{
				if (thisLookPart.Equals (CommonDefine.eNormalLookParts.Set))
				{
					if (Singleton<GameBase>.Instance.dataManager.characterData.IsHaveAllPartItems (thisLookType))
					{
						// Resets the saved couple look to Undefine before wearing the complete
						// set.
						Singleton<GameBase>.Instance.dataManager.characterData.SaveGirlCoupleLook (CommonDefine.eGirlCoupleLookType.Undefine);
						SelectItem ();
					}
					else if (IsAlreadyHavePart ())
					{
                        Singleton<GameBase>.Instance.popupManager.CreateCommonPopup(this.gameObject, string.Empty, string.Empty, Localization.Get("COMMON_ALERT"), Localization.Get("CANNOT_BUY_DESC"), Localization.Get("COMMON_OK"), string.Empty, false, false);
					}
					else
					{
						OpenBuyItemConfirmPop ();
					}
				}
				else
				{
					OpenBuyItemConfirmPop ();
				}
			}
		}
		else
		{
			Singleton<GameBase>.Instance.dataManager.characterData.SaveGirlCoupleLook (CommonDefine.eGirlCoupleLookType.Undefine);

			AudioController.Play("effect_changelook1");
			Singleton<GameBase>.Instance.commonParticleManager.PlaySystemParticle(CommonParticleManager.eCommonParticle.changeLook);

			Singleton<GameBase>.Instance.dataManager.SaveCloud();

			SelectItem ();
		}
	}

	/// <summary>
	/// Copies this cell's current visuals into the shared popup, including the tag text as it reads
	/// now, so it has to run after the state UI is set.
	/// </summary>
	private void OpenBuyItemConfirmPop ()
	{
		buyItemConfirmPop.itemNameLabel.text = itemNameLabel.text;
		buyItemConfirmPop.sellPriceLabel.text = sellPriceLabel.text;
		buyItemConfirmPop.iconSprite.spriteName = iconSprite.spriteName;
		buyItemConfirmPop.frameSprite.spriteName = frameSprite.spriteName;
		buyItemConfirmPop.frameTagSprite.spriteName = frameTagSprite.spriteName;
		buyItemConfirmPop.originPriceLabel.text = m_OriginPrice;
		
		// On OK the popup calls SendMessage with this name on this object; Unity's SendMessage
		// reaches private methods, so CheckBuyLookItem needs no public access.
		buyItemConfirmPop.sendMsgObject = this.gameObject;
		buyItemConfirmPop.sendMsgMethodName = "CheckBuyLookItem";
		buyItemConfirmPop.adjustKey = adjustKey;

		Singleton<GameBase>.Instance.popupManager.OpenPopupForce (buyItemConfirmPop);
	}

	/// <summary>
	/// Runs only when IsCanBuyValue allows the price; otherwise nothing happens here. Example: a
	/// price of "300" becomes -300, passed as "-300" to SetGoodsValue for gold, then the item is
	/// worn, attraction raised, the owned-item count bumped, the change popup queued and the data
	/// saved to the cloud.
	/// </summary>
	private void CheckBuyLookItem ()
	{
		if (Singleton<GameBase>.Instance.goodsManager.IsCanBuyValue (m_ThisItemPrice, true))
		{
			int _changeCost = System.Convert.ToInt32 (m_ThisItemPrice) * -1;
			
			Singleton<GameBase>.Instance.goodsManager.SetGoodsValue (CommonDefine.eGoodsType.Gold, _changeCost.ToString ());

			SelectItem ();

			Singleton<GameBase>.Instance.dataManager.characterData.SetGirlAttractionValue (System.Convert.ToSingle (m_AttractionValue), true);

			SaveGirlHaveItemCount ();
			CreateChangeLookPop ();

			Singleton<GameBase>.Instance.dataManager.SaveCloud();
		}
	}

	/// <summary>
	/// A set adds 4 to the saved item count and a single part adds 1.
	/// </summary>
	private void SaveGirlHaveItemCount ()
	{
		int _itemCount = 1;
		if (thisLookPart.Equals (CommonDefine.eNormalLookParts.Set))
		{
			_itemCount = 4;
		}
		Singleton<GameBase>.Instance.dataManager.characterData.SaveGirlItemCount (_itemCount);
	}

	public void SelectItem ()
	{
		// 착용 아이템은 미리 보내주고, 이벤트 갱신!!!! 중요
		WaitRoomSceneManager.Instance.outSideContents.ShowClothCabinet ();
		// Broadcasts with true for the selected item; the handlers in this class ignore the
		// arguments and recompute their own state.
		EventManager.EVENT_SELECT_MY_LOOK_ITEM (thisLookType, thisLookPart, true);

		// After wearing a single part, if every part of that look is now worn, a second broadcast
		// for the Set part lets the set cell show its worn state.
		if (!thisLookPart.Equals (CommonDefine.eNormalLookParts.Set))
		{
			if (Singleton<GameBase>.Instance.dataManager.characterData.IsWearAllSameType (thisLookType))
			{
				EventManager.EVENT_SELECT_MY_LOOK_ITEM (thisLookType, CommonDefine.eNormalLookParts.Set, false);
			}
		}
	}

	private void ChangeLookEffect ()
	{
		AudioController.Play ("effect_changelook1");
	}

	/// <summary>
	/// twitterValue is the gold ChangeLookPop grants after a successful share: 100 for a set, 50
	/// for a single part.
	/// </summary>
	private void CreateChangeLookPop ()
	{
		changeLookPopObj.itemName.text = itemNameLabel.text;
		changeLookPopObj.attractionLabel.text = string.Format (Localization.Get ("ATTRACTION_ALERT"), attractionLabel.text);
		changeLookPopObj.twitterValue = (thisLookPart.Equals (CommonDefine.eNormalLookParts.Set)) ? 100 : 50;
		changeLookPopObj.showType = ChangeLookPop.eShowType.girl;

		Singleton<GameBase>.Instance.popupManager.AddForcePopup (changeLookPopObj);
	}

	/// <summary>
	/// Ignores the event arguments; every subscribed cell recomputes its own state.
	/// </summary>
	private void EventSelectMyLookItem (CommonDefine.eGirlNormalLookType _lookType, CommonDefine.eNormalLookParts _lookPart, bool _isUseEventCall)
	{
		SetStateUIAndIsHaveItem ();
	}

	/// <summary>
	/// Its integer values index colorArr.
	/// </summary>
	private enum eColor
	{
		SetItemName,
		NormalItemName,
		Undefine,
	}

}
