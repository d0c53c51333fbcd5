/*
 * Shop entry for a couple outfit tied to one boy, built on ShopLookUnit. Buying saves ownership,
 * puts the outfit on, shows the change-look popup and queues a popup announcing a newly opened
 * date. The entry listens for the couple-boy event, so when another boy becomes the partner it
 * falls back to a not-worn state. Putting it on broadcasts the boy look, saves the partner and
 * derives the girl's matching couple look. Taking it off restores the girl's previous look and the
 * boy's stored previous look.
 */
using UnityEngine;

public class CoupleLookShopUnit : ShopLookUnit {

    public DateOpenAlertPop dateOpenAlertPop;


    protected override void OnUnitEnable()
    {
        EventManager.EVENT_SELECT_COUPLE_BOY += EventSelectCoupleBoy;
    }


    protected override void OnUnitDisable()
    {
        EventManager.EVENT_SELECT_COUPLE_BOY -= EventSelectCoupleBoy;
    }


    protected override void BuyLookItemOK()
    {
        base.BuyLookItemOK();

        SaveHaveState();
        DoWearItem(true);
        CreateChangeLookPop();

        GameBase.Instance.dataManager.characterData.SaveGirlAndBoyItemCount();
        dateOpenAlertPop.openDateBoy = m_CharacterType;
        // Stored one-based, so the first look (data index 0) announces date 1.
        dateOpenAlertPop.dateIndex = m_LookDataIndex + 1; 
        GameBase.Instance.popupManager.AddPopup(dateOpenAlertPop);
    }


    protected override void InitIndivisual()
    {
        base.InitIndivisual();

        // If another boy is the current couple partner, this entry shows as not worn but keeps its
        // owned or for-sale state.
        if (!GameBase.Instance.dataManager.characterData.GetCoupleLookBoy().Equals(m_CharacterType))
        { 
            SetStateUI(false, IsHaveItem(m_CharacterType, m_BoyLookType, m_LookDataIndex));
        }
    }


    private void EventSelectCoupleBoy(CommonDefine.eCharacterType _coupleBoyType)
    {
        // The newly selected partner's own entry keeps its state, and only the other boys' entries
        // reset.
        if (m_CharacterType.Equals(_coupleBoyType)) return;

        SetStateUI(false, IsHaveItem(m_CharacterType, m_BoyLookType, m_LookDataIndex));        
    }


    protected override void DoWearItem(bool _isPutOn)
    {
        base.DoWearItem(_isPutOn);

        WaitRoomSceneManager.Instance.outSideContents.ShowClothCabinet();

        // When the girl is not currently in the couple look, every call becomes a put-on, so this
        // path never removes a look that is not being worn.
        if(!GameBase.Instance.dataManager.characterData.GetSavedGirlLookType().Equals(CommonDefine.eGirlLookType.CoupleLook))
        {
            _isPutOn = true;
        }

        if (_isPutOn)
        {
            // The outgoing partner's look is recorded before the partner changes, so it can be
            // restored later.
            GameBase.Instance.dataManager.characterData.SetBoyPrevLook(GameBase.Instance.dataManager.characterData.GetCoupleLookBoy(), true);
            EventManager.EVENT_SELECT_COUPLE_BOY(m_CharacterType);
            EventManager.EVENT_SELECT_BOY_LOOK(m_CharacterType, m_BoyLookType, m_LookDataIndex);

            GameBase.Instance.dataManager.characterData.SaveCoupleLookBoy(m_CharacterType);
            
            CommonDefine.eGirlCoupleLookType girlCoupleLookType;
            // The enum member name is "<character>_<index>", so character X with index 2 parses
            // "X_2"; Enum.Parse throws if eGirlCoupleLookType has no such member.
            string strGirlCoupleData = string.Format("{0}_{1}", m_CharacterType, m_LookDataIndex);
            girlCoupleLookType = (CommonDefine.eGirlCoupleLookType)System.Enum.Parse(typeof(CommonDefine.eGirlCoupleLookType),strGirlCoupleData);
            GameBase.Instance.dataManager.characterData.SaveGirlCoupleLook(girlCoupleLookType);
            
            EventManager.EVENT_CHANGE_GIRL_POSE(CommonDefine.eGirlLookType.CoupleLook, CommonDefine.eCouplePoseType.NowPose);
            EventManager.EVENT_GIRL_WEAR_ITEM();
        }
        else
        { 
            ResetGirlLook();
            EventManager.EVENT_CHANGE_GIRL_POSE(CommonDefine.eGirlLookType.NormalLook, CommonDefine.eCouplePoseType.NowPose);

            string strPrevBoyLookKey = string.Format("PrevLookType_{0}", m_CharacterType);
            string strPrevLookDataKey = string.Format("PrevLookDataIndex_{0}", m_CharacterType);

            // Falls back to the default look and index "0" when nothing was stored for this boy; a
            // stored value that is not an eBoyLookType name or an integer makes the parse below
            // throw.
            string strPrevBoyLookType = GameBase.Instance.dataManager.GetData(strPrevBoyLookKey, CommonDefine.eBoyLookType.DefaultLook.ToString());
            string strPrevLookDataIndex = GameBase.Instance.dataManager.GetData(strPrevLookDataKey, "0");


            CommonDefine.eBoyLookType boyLookType = (CommonDefine.eBoyLookType)System.Enum.Parse(typeof(CommonDefine.eBoyLookType), strPrevBoyLookType);
            EventManager.EVENT_SELECT_BOY_LOOK(m_CharacterType, boyLookType, System.Convert.ToInt32(strPrevLookDataIndex));
        }
    } // do wear


    private void CreateChangeLookPop()
    {
        changeLookPop.itemName.text = lookNameLabel.text;
        changeLookPop.changeLookBoyType = m_CharacterType;
        changeLookPop.attractionLabel.text = string.Empty;
        changeLookPop.twitterValue = 100;
        changeLookPop.showType = ChangeLookPop.eShowType.couple;
        ChangeLookEffect();
        GameBase.Instance.popupManager.AddPopup(changeLookPop);
    }


    private void ChangeLookEffect()
    {
        AudioController.Play("effect_changelook1");
    }


    private void ResetGirlLook()
    { 
        GameBase.Instance.dataManager.characterData.SetGirlPrevLook();    
    }

}
