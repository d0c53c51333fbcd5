/*
 * One shop entry for a special girl outfit. InitSpecialLookUnit stores its index, takes the name
 * from localization and reads the icon sprite and attraction value from a JSON file, keyed by the
 * look's enum name. The entry shows a worn, owned or for-sale state with matching frame sprites,
 * refreshed on enable and whenever the girl's pose changes. Selecting it takes the look off if
 * worn, puts it on if owned, or offers a trip to the gotya scene if not owned. The data is saved
 * to the cloud afterwards.
 */
using UnityEngine;

public class GirlSpecialLookShopUnit : MonoBehaviour {

    private const string AttractionValue = "AttractionValue";
    private const string IconSprite = "IconSprite";
    private const string SpecialLookJsonPath = "JsonDatas/GirlSpecialLookItemData";


    public ChangeLookPop changeLookPop;



    /// <summary>
    /// Indexed by eCurConsumeType; each element's enum value is the number used in both the frame
    /// and tag sprite names for that state.
    /// </summary>
    public ShopLookUnit.eFrameSpriteType[] frameSpriteTypeArr;
    public UISprite frameSprite;
    public UISprite frameTagSprite;
    public BuyItemConfirmPop buyItemConfirmPop;



    public UISprite iconSprite;
    public UILabel lookNameLabel;
    public UILabel stateLabel;

    public GameObject selectObj;

    public UIDragScrollView dragScrollView;

    private int m_ItemIndex = 0;
    /// <summary>
    /// Stays false until InitSpecialLookUnit runs, so OnEnable and pose events before
    /// initialization leave the UI untouched while the index is still unset.
    /// </summary>
    private bool isInitObj = false;

    private string m_AttractiveValue = "0";


    void OnEnable()
    {
        EventManager.EVENT_CHANGE_GIRL_POSE += EventChangeGirlPose;

        InitItems();
    }


    void OnDisable()
    {
        EventManager.EVENT_CHANGE_GIRL_POSE -= EventChangeGirlPose;
    }



    private void InitItems()
    { 
        if(isInitObj) SetStateUI(IsWearSpecialItem(), IsHaveSpecialItem());    
    }


    public void InitSpecialLookUnit(int _itemIndex, UIScrollView _scrollView)
    {
        isInitObj = true;

        m_ItemIndex = _itemIndex;

        InitItems();

        dragScrollView.scrollView = _scrollView;


        // The item index is cast straight to the enum, so entry i stands for the look whose value
        // is i.
        CommonDefine.eGirlSpecialLookType girlSpecialLookType = (CommonDefine.eGirlSpecialLookType)(_itemIndex);

        BecomeSDK.JSONObject jsonData = GameBase.Instance.dataManager.GetJsonData(SpecialLookJsonPath);

        string strKeyHeader = "ITEM_{0}";
        lookNameLabel.text = Localization.Get(string.Format(strKeyHeader, girlSpecialLookType.ToString()));

        // Trim strips any double quotes around the serialized JSON value before it is used as a
        // sprite name.
        iconSprite.spriteName = jsonData[girlSpecialLookType.ToString()][IconSprite].ToString().Trim(new char[] { '"' });
        iconSprite.MakePixelPerfect();

        m_AttractiveValue = jsonData[girlSpecialLookType.ToString()][AttractionValue].ToString().Trim(new char[] { '"' });
    }


    private void SetFrameSprite(ShopLookUnit.eCurConsumeType _consumeType)
    {
        string strFrameSpriteKeyHeader = "shop_box2_{0}";
        string strTagSpriteKeyHeader = "shop_pricetag2_{0}";

        // Two lookups: the consume type picks an element, and that element's value goes into both
        // names, so a value of 3 gives "shop_box2_3" and "shop_pricetag2_3".
        int iFrameType = (int)frameSpriteTypeArr[(int)_consumeType];

        frameSprite.spriteName = string.Format(strFrameSpriteKeyHeader, iFrameType);
        frameSprite.MakePixelPerfect();

        frameTagSprite.spriteName = string.Format(strTagSpriteKeyHeader, iFrameType);
        frameTagSprite.MakePixelPerfect();
    }


    public void OnSelectItem()
    {
        if (IsHaveSpecialItem())
        {
            if (IsWearSpecialItem())
            {
                // Taking it off sends the girl back to the basic normal set.
                EventManager.EVENT_SELECT_MY_LOOK_ITEM(CommonDefine.eGirlNormalLookType.Basic, CommonDefine.eNormalLookParts.Set, true);

                DoChangeLookEffect();

                GameBase.Instance.dataManager.SaveCloud();
                return;
            }
            else
            {
                // The current look is saved first so it can be restored when this special look
                // comes off.
                GameBase.Instance.dataManager.characterData.SaveGirlPrevLookData();

                GameBase.Instance.dataManager.characterData.SaveGirlSpecialLook((CommonDefine.eGirlSpecialLookType)m_ItemIndex);
                EventManager.EVENT_CHANGE_GIRL_POSE(CommonDefine.eGirlLookType.SpecialLook, CommonDefine.eCouplePoseType.NowPose);

                DoChangeLookEffect();

                // The key is "<GirlSpecial value>_<index>". Once it is saved, the first-wear popup
                // below is not shown again for this item.
                string strSpecialLookData = string.Format("{0}_{1}", (int)CommonDefine.eLookType.GirlSpecial, m_ItemIndex);
                if (!GameBase.Instance.dataManager.characterData.IsWearSpecialLook(strSpecialLookData))
                {
                    changeLookPop.itemName.text = lookNameLabel.text;
                    changeLookPop.twitterValue = 50;
                    changeLookPop.attractionLabel.text = string.Empty;
                    changeLookPop.showType = ChangeLookPop.eShowType.specialLookGirl;

                    GameBase.Instance.popupManager.OpenPopupForce(changeLookPop);

                    GameBase.Instance.dataManager.characterData.SaveWearSpecialLook(strSpecialLookData);
                }
            }

            
        }
        else
        {
            // The popup calls OnGoToGoGotyaPage on this object by name when confirmed, so that
            // method name must stay as it is.
            GameBase.Instance.popupManager.CreateCommonPopup(this.gameObject, "OnGoToGoGotyaPage", 
                                                             string.Empty, Localization.Get("COMMON_ALERT"), 
                                                             Localization.Get("GO_TO_GOTYA"),
                                                             Localization.Get("COMMON_OK"), Localization.Get("COMMON_CANCEL"),
                                                             false, false);
            
        }

        // Reached by the put-on and not-owned paths; the take-off path already saved and returned.
        GameBase.Instance.dataManager.SaveCloud();
    }


    private void DoChangeLookEffect()
    { 
        // Invite Boy
        EventManager.EVENT_SELECT_COUPLE_BOY(CommonDefine.eCharacterType.Undefine);

        AudioController.Play("effect_changelook1");
        // Sending Undefine as the couple boy makes every couple entry reset to not worn.
        GameBase.Instance.commonParticleManager.PlaySystemParticle(CommonParticleManager.eCommonParticle.changeLook);


        WaitRoomSceneManager.Instance.outSideContents.ShowClothCabinet();
    }

    

    public void OnGoToGoGotyaPage()
    {
        GameBase.Instance.sceneManager.OnChangeScene(CommonDefine.eScene.Scene_Gotya, true);
    }


    private void EventChangeGirlPose( CommonDefine.eGirlLookType _lookType, CommonDefine.eCouplePoseType _poseType )
    {
        InitItems();
    }


	public bool IsHaveSpecialItem()
    {
        return GameBase.Instance.dataManager.characterData.IsHaveGirlSpecialLook(m_ItemIndex);
    }


    public bool IsWearSpecialItem()
    {
        // Worn only when the saved girl look type is SpecialLook and the saved special look equals
        // this entry's index.
        if(GameBase.Instance.dataManager.characterData.GetSavedGirlLookType().Equals(CommonDefine.eGirlLookType.SpecialLook))
        { 
            if(GameBase.Instance.dataManager.characterData.GetSavedSpecialLookType().Equals((CommonDefine.eGirlSpecialLookType)m_ItemIndex))
            {
                return true;
            }
        }

        return false;
    }



    /// <summary>
    /// Wearing takes priority over ownership, and a look that is not owned shows the gotya label.
    /// </summary>
    protected void SetStateUI(bool _isWear, bool _isHaveItem)
    {
        selectObj.SetActive(_isWear);

        if (_isWear)
        {
            stateLabel.text = Localization.Get("COMMON_PUT_OFF");
            SetFrameSprite(ShopLookUnit.eCurConsumeType.Wear);
        }
        else if (_isHaveItem)
        {
            stateLabel.text = Localization.Get("COMMON_PUT_ON");
            SetFrameSprite(ShopLookUnit.eCurConsumeType.Have);
        }
        else
        {
            SetFrameSprite(ShopLookUnit.eCurConsumeType.Sell);
            stateLabel.text = Localization.Get("COMMON_GOTYA_ITEM");
        }
    }



}
