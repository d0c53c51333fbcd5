/*
 * Tracks the player's goods: gold, Gotya tickets, album keys and boy tickets, each stored as a
 * string in the data manager under the constant keys. SetGoodsValue sends a change to a per-type
 * handler, which adds it to the stored amount, except for boy tickets, which are set directly. The
 * handler saves through the property setter, plays a sound for positive changes where one applies,
 * and raises the matching EventManager event. Gold spending goes through IsCanBuyValue and
 * SetPayCanBuyValue, and a shortfall can open a confirmation popup whose OK method is
 * OpenGoldChargePopup.
 */
using System;

using UnityEngine;

public class RGoodsManager : MonoBehaviour
{
    #region ********** [Public] Memeber Variable Constants ********** 
    /// <summary>
    /// Storage keys for the data manager; values saved earlier can only be read back under the same
    /// key text.
    /// </summary>
    public const string CAN_BUY_VALUE = "CanBuyValue";
    public const string CAN_GOTYA_VALUE = "CanGotyaValue";
    public const string CAN_OPEN_KEY_VALUE = "CanOpenKeyValue";
    public const string BOY_TICKET_VALUE = "boyTicketCount";
    #endregion

    #region ********** [Public] Memeber Variable ********** 
    public ChargeGoodsPop goodsPop;

    #endregion

    #region ********** [SerializeField] Memeber Variable ********** 
    [SerializeField] private GoodsContents m_GoodsContentsArr;
    #endregion

    #region ********** [Private] Memeber Variable ********** 
    /// <summary>
    /// The setters write these fields before saving. The canGotyaValue and canOpenKeyValue getters
    /// also refresh them from the data manager, while the gold and boy ticket getters bypass them.
    /// </summary>
    private string m_CanBuyValue = "-1";
    private string m_CanGotyaValue = "-1";
    private string m_CanOpenKeyValue = "-1";
    private string m_BoyTicketValue = "-1";
    #endregion
    
    //============================================================================================================================

    #region ********** Event ********** 
    private void Start()
    {
    }

    private void InitGoodsContents()
    {
    }
    
    private void OnEnable()
    {
        EventManager.EVENT_CANOPENKEYVALUE += ActionCanOpenKey;
        EventManager.EVENT_CANGOTYAVALUE += ActionCanGotyaValue;
        EventManager.EVENT_CANBUYVALUE += ActionCanBuyValue;
    }

    private void OnDisable()
    {
        EventManager.EVENT_CANOPENKEYVALUE -= ActionCanOpenKey;
        EventManager.EVENT_CANGOTYAVALUE -= ActionCanGotyaValue;
        EventManager.EVENT_CANBUYVALUE -= ActionCanBuyValue;
    }
    #endregion
    

    #region ********** Action ********** 
    private void ActionCanBuyValue(string _changeValue,string _totalValue)
    {

    }

    private void ActionCanOpenKey(string _changeValue,string _totalValue)
    {

    }

    private void ActionCanGotyaValue(string _changeValue, string _totalValue)
    {

    }
    #endregion

    #region ********** [Public] Memeber Method ********** 
    /// <summary>
    /// Goods types not listed in the switch are ignored.
    /// </summary>
    public void SetGoodsValue(CommonDefine.eGoodsType _goodsType,string _value)
    {
        Debug.LogFormat("===========goodsType : {0}\t/\tvalue : {1}", _goodsType,_value);
        switch (_goodsType)
        {
            case CommonDefine.eGoodsType.Gold:
                OnSetCanBuyValue(_value);
                break;

            case CommonDefine.eGoodsType.GotyaTicket:
                OnSetCanGotyaValue(_value);
                break;

            case CommonDefine.eGoodsType.AlbumKey:
                OnSetCanOpenKeyValue(_value);
                break;

            case CommonDefine.eGoodsType.BoyTicket:
                OnSetBoyTicketValue(_value);
                break;
        }
    }

    private void OnSetBoyTicketValue(string _value)
    {
        // Unlike the other handlers, the value replaces the stored count instead of being added to
        // it; a negative value is saved as 0 by the setter.
        int plusValue = Convert.ToInt32(_value);
        boyTicketValue = plusValue.ToString();
        Debug.Log("=====================boyTicValue : " + _value);
    }

    private void OnSetCanBuyValue(string _value)
    {
        // Adds the change to the stored gold. For example, a stored 120 with _value "-30" saves
        // 90, and a total below zero is saved as 0 by the setter. Convert.ToInt32 throws on
        // non-numeric text.
        int plusValue = Convert.ToInt32(canBuyValue) + Convert.ToInt32(_value);
        canBuyValue = plusValue.ToString();

        
        // Only positive changes play the gain sound; spending and zero changes are silent.
        if (int.Parse(_value) > 0)
        {
            //사운드 #4. 골드  획득  효과
            AudioController.Play("effect_getsd");
        }

        // Both the goods display and the event receive the change first and the new total second.
        m_GoodsContentsArr.OnEventSetGold(_value, canBuyValue);
        EventManager.EVENT_CANBUYVALUE(_value, canBuyValue);
        

    }

    private void OnSetCanGotyaValue(string _value)
    {
        int plusValue = Convert.ToInt32(canGotyaValue) + Convert.ToInt32(_value);
        canGotyaValue = plusValue.ToString();

        m_GoodsContentsArr.OnEventSetGotyaTicket(_value,canGotyaValue);
        
        if (int.Parse(_value) > 0)
        {
            //사운드 #6. 가챠 오픈 시
            AudioController.Play("effect_openmarble");
        }

        EventManager.EVENT_CANGOTYAVALUE(_value,canGotyaValue);
    }

    private void OnSetCanOpenKeyValue(string _value)
    {
        // Unlike gold and Gotya tickets, a negative total is saved as is, because this setter has
        // no clamp, and no sound plays.
        int plusValue = Convert.ToInt32(canOpenKeyValue) + Convert.ToInt32(_value);
        canOpenKeyValue = plusValue.ToString();

        EventManager.EVENT_CANOPENKEYVALUE(_value, canOpenKeyValue);
    }
    #endregion

    #region ********** Property ********** 
    public string boyTicketValue
    {
        // Reads the stored string on every access, passing "0" as the fallback value.
        get { return GameBase.Instance.dataManager.GetData(BOY_TICKET_VALUE, "0"); }
        set
        {
            m_BoyTicketValue = value;
            // Negative totals are clamped to 0 before saving; int.Parse throws on non-numeric
            // input, and then nothing is saved.
            if (int.Parse(m_BoyTicketValue) < 0)
            {
                m_BoyTicketValue = "0";
            }
            GameBase.Instance.dataManager.SaveCurData(BOY_TICKET_VALUE, m_BoyTicketValue);
        }
    }

    public string canBuyValue
    {
        get { return GameBase.Instance.dataManager.GetData(CAN_BUY_VALUE, "0"); }
        set
        {
            m_CanBuyValue = value;
            if (int.Parse(m_CanBuyValue) < 0)
            {
                m_CanBuyValue = "0";
            }
            GameBase.Instance.dataManager.SaveCurData(CAN_BUY_VALUE, m_CanBuyValue);
        }
    }

    public bool IsCanBuyValue(string _goodsPrice,bool _openChargePop = false)
    {
        int goodsPrice = Convert.ToInt32(_goodsPrice);
        int ownPrice = Convert.ToInt32(canBuyValue);

        // The popup opens only when requested and the price exceeds the balance, and the result is
        // returned either way. The popup names OpenGoldChargePopup as the OK method on this
        // GameObject.
        if (_openChargePop && goodsPrice > ownPrice)
        {
            GameBase.Instance.popupManager.CreateCommonPopup(gameObject, "OpenGoldChargePopup", string.Empty, 
                                                            Localization.Get("COMMON_ALERT",true), 
                                                            Localization.Get("CHARGE_GOLD_POP_CONFIRM",true),
                                                            Localization.Get("COMMON_YES",true),
                                                            Localization.Get("COMMON_NO",true),false,false);
        }
        // An equal price and balance counts as affordable: a price of 100 with a balance of 100
        // returns true.
        return (goodsPrice <= ownPrice);
    }

    public void CreateChargeGoldAlertPop()
    {
        GameBase.Instance.popupManager.CreateCommonPopup(gameObject, "OpenGoldChargePopup", string.Empty,
                                                        Localization.Get("COMMON_ALERT",true),
                                                       Localization.Get("CHARGE_GOLD_POP_CONFIRM",true),
                                                       Localization.Get("COMMON_YES",true),
                                                       Localization.Get("COMMON_NO",true),false,false);
    }

    public void OpenGoldChargePopup()
    {
        OpenChargeGoods(CommonDefine.eChargeType.gold);
    }

    public string canGotyaValue
    {
        get {
            m_CanGotyaValue = GameBase.Instance.dataManager.GetData(CAN_GOTYA_VALUE, "0");
            return m_CanGotyaValue;
        }
        set
        {
            m_CanGotyaValue = value;
            if (int.Parse(m_CanGotyaValue) < 0)
            {
                m_CanGotyaValue = "0";
            }
            GameBase.Instance.dataManager.SaveCurData(CAN_GOTYA_VALUE, m_CanGotyaValue);
        }
    }

    public string canOpenKeyValue
    {
        get {

            m_CanOpenKeyValue = GameBase.Instance.dataManager.GetData(CAN_OPEN_KEY_VALUE, "0");
            
            return m_CanOpenKeyValue;
        }
        set
        {
            m_CanOpenKeyValue = value;
            GameBase.Instance.dataManager.SaveCurData(CAN_OPEN_KEY_VALUE, m_CanOpenKeyValue);
        }
    }
    #endregion

    #region ********** [Public] Memeber Method ********** 
    public void SetPayCanBuyValue(string _buyValue)
    {
        if (IsCanBuyValue(_buyValue))
        {
            // Subtracts only after IsCanBuyValue confirms the balance, without opening the charge
            // popup; the event then gets the price as its change value and the remaining gold as
            // its total.
            int remainValue = Convert.ToInt32(canBuyValue) - Convert.ToInt32(_buyValue);
            canBuyValue = remainValue.ToString();
            EventManager.EVENT_CANBUYVALUE(_buyValue, canBuyValue);
        }
        
    }

    public void OpenChargeGoods(CommonDefine.eChargeType _chargeType)
    {
        goodsPop.selectChargeType = _chargeType;
        // The charge type is set on the shared template, which OpenPopupForce then instantiates
        // without going through the waiting list.
        GameBase.Instance.popupManager.OpenPopupForce(goodsPop);
    }
    
    #endregion
}
