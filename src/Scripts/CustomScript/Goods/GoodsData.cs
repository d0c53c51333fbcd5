/*
 * Grants rewards described by rows loaded from the Datas/CanGetData XML table, then shows one
 * popup per reward. SetRewardItem drives the flow. For each RewardItemInfo it runs
 * CheckAndSaveData, which turns an item the player already owns into Gold and records it in
 * m_AlreadyItemList. It then runs SetReward, which applies the currency or the boy or girl look
 * item, and ends with one SaveCloud. Popups are shown one at a time, each waiting on the shared
 * isShowPop flag that OnCloseRewardPop clears. For coupons, a second round of alerts lists the
 * items that were converted to Gold.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

/// <summary>
/// One row of the CanGetData table, with every field a raw string from the XML. Which of
/// LookBoyType, SaveKeyAndValue or AddKeyAndValue is filled decides how the row is treated, and
/// they are tested in that order.
/// </summary>
public class CanGetDataInfo {
    public string ItemIndex = string.Empty;       //아이템의 인덱스(String타입이라서 손대지 않음, 사용방법에 대한 내용은 원래 코드 참조)
    public string CanGetType = string.Empty;      //받을 수 있는 보상의 타입 Ex)Ruby : Stamina
    public string IconName = string.Empty;        //아이콘의 경로(돈인 경우 돈의 이름으로)
    public string StringKey = string.Empty;       //메세지를 출력하기 위한 키값
    public string SaveKeyAndValue = string.Empty; //저장되있는 게임에 영향을 주는 키의 이름값 ex)HintNum/0 ->Hint개수를 검사하여 0일 경우
    public string AddKeyAndValue = string.Empty;  //게임데이터를 더해주는 방식일 경우 사용, SaveKeyAndValue와 상호 대조가능 ex)LookIndex/1,2,3... HintNum/35/..
    public string CheckHaveValue = string.Empty;  //AddKeyAndValue를 사용할 경우 검사해볼 수치이다. 검사하는 방식의 차이는 원래 클래스에서 확인
    public string CheckWaitRoomKey = string.Empty;//와이프가 가지는 아이템의 키(Ex)Outfit9Glasses, Bra, Special~)
    public string LookBoyType = string.Empty;     //보이가 지니는 아이템의 LookBoyType
    public string BoyLookType = string.Empty;     //보이가 지니는 아이템의 BoyLookType
    public string LookIndex = string.Empty;       //보이가 지니는 아이템의 LookIndex
}

/// <summary>
/// canGetDataIndex is a position in m_DataInfoList, getValue is the amount (also the Gold paid when
/// the item is already owned), and SetRewardItem passes itemDesc as the popup title.
/// </summary>
public class RewardItemInfo {
    public int canGetDataIndex;
    public int getValue;
    public string itemDesc = string.Empty;
}

public class GoodsData : MonoBehaviour {

    public ItemRewardPop rewardPop;
    public GetEventItemRewardPop basicRewardPop;
    
    /// <summary>
    /// Entries have the form "StringKey/goldValue", added by CheckAndSaveData and split apart again
    /// in the coupon loop. The list is cleared at the start of every SetRewardItem call.
    /// </summary>
    private List<string>                m_AlreadyItemList = new List<string>();
    /// <summary>
    /// Shared wait flag: set true before each popup coroutine and cleared by OnCloseRewardPop,
    /// which ends the wait loop in ShowRewardItemPop.
    /// </summary>
    private bool                        isShowPop = true;
    /// <summary>
    /// Indexed directly by canGetDataIndex; an index past the end throws
    /// ArgumentOutOfRangeException.
    /// </summary>
    private List<CanGetDataInfo>        m_DataInfoList = new List<CanGetDataInfo>();

    /// <summary>
    /// The table is read again on every enable, replacing the previous list.
    /// </summary>
    void OnEnable() {
        SetGetDataInfo();
    }

    private void SetGetDataInfo() {
        //XML 파일로부터 데이터를 읽어온다.
        m_DataInfoList = XmlParser.Read<CanGetDataInfo>("Datas/CanGetData", false, false, false);
    }
    /// <summary>
    /// Passes the amount to goodsManager as a string; goodsManager decides how it is applied to the
    /// stored total.
    /// </summary>
    public void SetGoodsReward(CommonDefine.eGoodsType _goodsType, int _value) {
        Singleton<GameBase>.Instance.goodsManager.SetGoodsValue(_goodsType, _value.ToString());
    }

    /// <summary>
    /// Only one branch runs. When _saveKeyAndValue is filled, CheckAndSaveData has already written
    /// the value, so this branch only registers the wait-room key. Otherwise the values after the
    /// slash in _checkHaveValue are merged into the stored comma list.
    /// </summary>
    private void SetGirlLookItemReward(string _saveKeyAndValue, string _addKeyAndValue, string _checkHaveValue, string _itemName, int _alreadyItemGoldValue, string _waitRoomListenerKey) {
        if (!string.IsNullOrEmpty(_saveKeyAndValue)) { // 기존의 데이터값을 특정 값으로 변화시켜줄 때
            string[] keyAndValue = _saveKeyAndValue.Split('/');
            string dataValue = Singleton<GameBase>.Instance.dataManager.GetData(keyAndValue[0], "NULL");
			if ( !String.IsNullOrEmpty( _waitRoomListenerKey )) {
				Singleton<GameBase>.Instance.dataManager.UIdata.SaveRewardPackItem( _waitRoomListenerKey );
			}
        }
        else if (!string.IsNullOrEmpty(_addKeyAndValue)) {
            // _checkHaveValue has the form "key/values"; without a slash, curDataStr[1] throws
            // IndexOutOfRangeException.
            string[] curDataStr = _checkHaveValue.Split('/');

            string originValue = Singleton<GameBase>.Instance.dataManager.GetData(curDataStr[0], string.Empty);

            if (!string.IsNullOrEmpty(originValue)) {
                // Merge example: a stored "1,3" with values "2,3" appends only 2, giving "1,3,2",
                // because IsContainString skips tokens already present.
                string[] getValue = curDataStr[1].Split(',');
                for (int i = 0; i < getValue.Length; i++) {
                    if (!IsContainString(originValue.Split(','), getValue[i]))
                        originValue += "," + getValue[i];
                }
                Singleton<GameBase>.Instance.dataManager.SaveCurData(curDataStr[0], originValue);

                    if (!string.IsNullOrEmpty(_waitRoomListenerKey)) {
                        Singleton<GameBase>.Instance.dataManager.UIdata.SaveRewardPackItem(_waitRoomListenerKey);
                    }
            }
            else {
                // No stored value yet, so the whole value list is saved as it is.
                Singleton<GameBase>.Instance.dataManager.SaveCurData(curDataStr[0], curDataStr[1]);
                if (!string.IsNullOrEmpty(_waitRoomListenerKey)) {
                    Singleton<GameBase>.Instance.dataManager.UIdata.SaveRewardPackItem(_waitRoomListenerKey);
                }
            }
        }
    }

    private void SetBoyLookReward(string _lookBoyType, string _boyLookType, string _lookIndex, string _waitRoomListenerKey) {
        // Both type strings must be exact enum member names or Enum.Parse throws. This method only
        // registers the wait-room key, and it registers nothing when the look is already owned;
        // CheckAndSaveData has already paid Gold in that case.
        CommonDefine.eCharacterType tmpLookBoyType = (CommonDefine.eCharacterType)System.Enum.Parse(typeof(CommonDefine.eCharacterType), _lookBoyType);
        CommonDefine.eBoyLookType tmpBoyLookType = (CommonDefine.eBoyLookType)System.Enum.Parse(typeof(CommonDefine.eBoyLookType), _boyLookType);
        bool isAlreadyHaveBoyLook = Singleton<GameBase>.Instance.dataManager.characterData.IsHaveBoyItem(tmpLookBoyType, tmpBoyLookType, int.Parse(_lookIndex));
        if (isAlreadyHaveBoyLook) {
            Debug.Log("======isAlreadyHaveBoyLook");
            return;
        }
        Singleton<GameBase>.Instance.dataManager.UIdata.SaveRewardPackItem(_waitRoomListenerKey);
        Debug.Log("======!isAlreadyHaveBoyLook");
    }
    /// <summary>
    /// Matches whole tokens exactly and case-sensitively, so "1" does not match "10".
    /// </summary>
    private bool IsContainString(string[] _checkArr, string _checkString) {
        for (int i = 0; i < _checkArr.Length; i++) {
            if (_checkArr[i].Equals(_checkString))
                return true;
        }
        return false;
    }

    public bool isGoods(CommonDefine.eGoodsType _goodsType) {
        // Enum members before GOODS_MAXCOUNT count as currencies; every later member is handled as
        // a look item by SetReward and the popup code.
        if ((int)_goodsType < (int)CommonDefine.eGoodsType.GOODS_MAXCOUNT ) {
            return true;
        }
        return false;
    }

    IEnumerator ShowRewardItemPop(int _canGetDataIndex, int _getValue, 
                                  string _rewardTitle, string _rewardDesc = "") {
        // Goods rows fill the localized text's {0} with _getValue, while item rows show only the
        // localized name. The loop then waits until isShowPop turns false, so the caller must set
        // it true beforehand or the wait ends at once.
        CanGetDataInfo curRewardInfo = m_DataInfoList[_canGetDataIndex];
        CommonDefine.eGoodsType rewardGoodsType = (CommonDefine.eGoodsType)Enum.Parse(typeof(CommonDefine.eGoodsType), curRewardInfo.CanGetType);
        if (isGoods(rewardGoodsType)) {
            string msg = string.Format(Localization.Get(curRewardInfo.StringKey,true), _getValue);
            ShowRewardPop(curRewardInfo, _rewardTitle, msg, true, _rewardDesc);
        }
        else { 
            string getLookItemName = Localization.Get(curRewardInfo.StringKey, true);
            ShowRewardPop(curRewardInfo, _rewardTitle, getLookItemName, false, _rewardDesc);
        }
        while (isShowPop) {
            yield return null;
        }
    }

    void ShowRewardPop(CanGetDataInfo _curRewardInfo, string _title, string _rewardItemName, bool _isGoods, string _desc = "") {

        rewardPop.iconSpriteName = _curRewardInfo.IconName;
        rewardPop.rewardItemName = _rewardItemName;
        rewardPop.couponDescTitle = _title;
        rewardPop.itemRewardDesc = _desc;
        rewardPop.isGoods = _isGoods;
        // The popup receives this GameObject and the string "OnCloseRewardPop". Nothing else in
        // this class clears isShowPop, so the string must keep naming that method.
        rewardPop.sendMsgObject = this.gameObject;
        rewardPop.sendMsgMethodName = "OnCloseRewardPop";
        Singleton<GameBase>.Instance.popupManager.OpenPopupForce(rewardPop);
    }

    public void OnCloseRewardPop() {
        // Releases whichever ShowRewardItemPop wait loop is running.
        isShowPop = false;
    }


    public IEnumerator SetRewardItem(List<RewardItemInfo> _rewardInfoList, bool _isCoupon) {
        // All grants happen first, then one SaveCloud, then the popups, so data is saved before
        // anything is shown. CheckAndSaveData must run before SetItemData for each entry, because
        // it tests ownership against the data as it was before this reward; SetItemData would
        // already have appended the value.
        m_AlreadyItemList.Clear();
        for (int i = 0; i < _rewardInfoList.Count; i++) {
            // Set Data
            CheckAndSaveData(_rewardInfoList[i]);
            // This runs even when CheckAndSaveData converted the entry to Gold, because that early
            // return only leaves CheckAndSaveData.
            SetItemData(_rewardInfoList[i]);
        }
        Singleton<GameBase>.Instance.dataManager.SaveCloud();

        // Show Reward Item PopUp
        for (int i = 0; i < _rewardInfoList.Count; i++) {
            CanGetDataInfo curRewardInfo = m_DataInfoList[_rewardInfoList[i].canGetDataIndex];
            string itemName = Localization.Get(curRewardInfo.StringKey, true);
            // Reset before each popup so the wait belongs to this popup's own close.
            isShowPop = true;
            // itemDesc is passed in the _rewardTitle position, and the description argument keeps
            // its empty default.
            yield return StartCoroutine(ShowRewardItemPop(_rewardInfoList[i].canGetDataIndex, _rewardInfoList[i].getValue, 
                                                          _rewardInfoList[i].itemDesc));
        }

        
        EventManager.EVENT_INAPP_REWARD_COMPLETE();

        // Coupons also get one alert per converted item. For example, an entry "KEY/500" formats
        // ALREADY_REWARD_ALERT with the localized KEY and "500" as the description. Row 0 of the
        // table supplies the icon, the goods-or-item choice and the main text for these alerts.
        if (_isCoupon) {
            // Show Already Reward
            for (int i = 0; i < m_AlreadyItemList.Count; i++) {
                isShowPop = true;
                string[] alreadyGold = m_AlreadyItemList[i].Split('/');
                string ment = string.Format(Localization.Get("ALREADY_REWARD_ALERT", true), Localization.Get(alreadyGold[0], true), alreadyGold[1]);
                yield return StartCoroutine(ShowRewardItemPop(0, int.Parse(alreadyGold[1]), Localization.Get("COMMON_ALERT", true), ment));
            }
        }
    }

    // 받을 수 있는 아이템이지만 이미 가지고 있으면 Goods형태로 변환해줌
    private void CheckAndSaveData(RewardItemInfo _rewardInfo) {
        // Three exclusive cases are tested in order. A boy look is owned when characterData says
        // so. A fixed target value is owned when the stored value already equals it, and is
        // written now otherwise. An added value is owned when the checked token is already in the
        // stored list. Each owned case pays getValue as Gold and records "StringKey/getValue".
        CanGetDataInfo canGetData = m_DataInfoList[_rewardInfo.canGetDataIndex];
        if (!string.IsNullOrEmpty(canGetData.LookBoyType)) {
            CommonDefine.eCharacterType tmpLookBoyType = (CommonDefine.eCharacterType)System.Enum.Parse(typeof(CommonDefine.eCharacterType), canGetData.LookBoyType);
            CommonDefine.eBoyLookType tmpBoyLookType = (CommonDefine.eBoyLookType)System.Enum.Parse(typeof(CommonDefine.eBoyLookType), canGetData.BoyLookType);
            bool isAlreadyHaveBoyLook = Singleton<GameBase>.Instance.dataManager.characterData.IsHaveBoyItem(tmpLookBoyType, tmpBoyLookType, int.Parse(canGetData.LookIndex));
            if (isAlreadyHaveBoyLook) {
                Singleton<GameBase>.Instance.goodsManager.SetGoodsValue(CommonDefine.eGoodsType.Gold, _rewardInfo.getValue.ToString());
                m_AlreadyItemList.Add(string.Format("{0}/{1}", canGetData.StringKey, _rewardInfo.getValue));
                return;
            }
        }
        else if (!string.IsNullOrEmpty(canGetData.SaveKeyAndValue)) {
            string[] curDataStr = canGetData.SaveKeyAndValue.Split('/');
            // A missing key reads as "NULL", so in practice the target value is written.
            string curDataVal = Singleton<GameBase>.Instance.dataManager.GetData(curDataStr[0], "NULL");
            if (curDataVal.Equals(curDataStr[1])) {
                // A zero or negative amount is neither paid nor listed, so no "already" alert
                // appears for it.
                if (_rewardInfo.getValue <= 0) {
                    return;    
                }
                Singleton<GameBase>.Instance.goodsManager.SetGoodsValue(CommonDefine.eGoodsType.Gold, _rewardInfo.getValue.ToString());
                m_AlreadyItemList.Add(string.Format("{0}/{1}", canGetData.StringKey, _rewardInfo.getValue));
            }
            else {
                Singleton<GameBase>.Instance.dataManager.SaveCurData(curDataStr[0], curDataStr[1]);
            }
        }
        else if (!string.IsNullOrEmpty(canGetData.AddKeyAndValue)) {
            string[] curDataStr = canGetData.CheckHaveValue.Split('/');
            // With the "NULL" default, a missing key gives the one-token list ["NULL"], so the
            // item counts as not owned. Example: CheckHaveValue "LookIndex/3" against a stored
            // "1,3" pays Gold.
            string curDataVal = Singleton<GameBase>.Instance.dataManager.GetData(curDataStr[0], "NULL");
            if (!string.IsNullOrEmpty(curDataVal)) {
                string[] curDataValArr = curDataVal.Split(',');
                if (IsContainString(curDataValArr, curDataStr[1])) {
                    Singleton<GameBase>.Instance.goodsManager.SetGoodsValue(CommonDefine.eGoodsType.Gold, _rewardInfo.getValue.ToString());
                    m_AlreadyItemList.Add(string.Format("{0}/{1}", canGetData.StringKey, _rewardInfo.getValue));
                }
            }
        }
    }

    private void SetItemData(RewardItemInfo _rewardItemInfo) {
        SetReward(_rewardItemInfo.canGetDataIndex, _rewardItemInfo.getValue);
    }

    private void SetReward(int _canGetDataIndex, int _getValue) {
        // CanGetType must be an eGoodsType member name or Enum.Parse throws. Currency rows go to
        // SetGoodsReward. Item rows take the boy path when LookBoyType is filled and the girl path
        // otherwise.
        CanGetDataInfo curRewardInfo = m_DataInfoList[_canGetDataIndex];
        CommonDefine.eGoodsType rewardGoodsType = (CommonDefine.eGoodsType)System.Enum.Parse(typeof(CommonDefine.eGoodsType), curRewardInfo.CanGetType);
        Debug.Log("===========CheckWaitRoomKey : " + curRewardInfo.CheckWaitRoomKey);
        Debug.Log("===========CheckWaitRoomKey : " + curRewardInfo.LookBoyType);
        if (isGoods(rewardGoodsType)) {
            SetGoodsReward(rewardGoodsType, _getValue);
        }
        else {
            if (!string.IsNullOrEmpty(curRewardInfo.LookBoyType)) { // 보이에게 선물을 주는 경우
                SetBoyLookReward(curRewardInfo.LookBoyType, curRewardInfo.BoyLookType,
                                 curRewardInfo.LookIndex, curRewardInfo.CheckWaitRoomKey);
            }
            else { // 와이프의 아이템에 대한 경우
                string stringKey = Localization.Get(curRewardInfo.StringKey, true);
                SetGirlLookItemReward(curRewardInfo.SaveKeyAndValue, curRewardInfo.AddKeyAndValue, curRewardInfo.CheckHaveValue,
                                                      stringKey, _getValue, curRewardInfo.CheckWaitRoomKey);
            }
        }
    }

	public void GoodsChargeVideoCount() {
	}


}
