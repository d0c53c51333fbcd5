/*
 * Draws the player's girl character from saved wear data and switches her between normal outfits,
 * set outfits, couple poses and old-type variants. Pose changes come in through SetChangeGirlPose,
 * either from the pose-change event or from a direct call. That method records the look and pose
 * in m_CurLookType and m_CurCouplePoseType and then rebuilds every part. Sprites are loaded
 * through the bundle manager into slots of girlPartArr, indexed by eGirlParts. Deco prefabs are
 * created under one of two roots and destroyed before being replaced, so each part or set look
 * keeps at most one deco.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using System.Linq;
public class GirlObjectUnit : CharacterObjectController {
    public GameObject           [] oldTypeObjectArr;

    /// <summary>
    /// Poses that count as couple poses when choosing between couple and normal arm sprites and
    /// set-cloth sprites; scanned by IsCouplePose.
    /// </summary>
    public CommonDefine.eCouplePoseType       [] couplePoseTypeArr;
    /// <summary>
    /// Look types drawn as a whole-body set outfit instead of separate hair, top, bottom and
    /// accessory parts.
    /// </summary>
    public CommonDefine.eGirlLookType         [] setItemTypeArr;

    /// <summary>
    /// Slots are indexed by casting eGirlParts, so the array order must match that enum's order.
    /// </summary>
    public UI2DSprite           [] girlPartArr;         //캐릭터를 구성하고 있는 파츠배열
    public GameObject           [] lookGroupArr;

    public GameObject           [] partsPoseType;       // normal / couple ------ group(arm)
    public GameObject           normalPartsDecoRoot;
    public GameObject           setDecoRoot;

    public GameObject           [] coupleObject;          // shouldercouple -- group(couple 포즈들)

    public enum eCoupleObj { ShoulderCouple, MAXCOUNT, Undefine }

    /// <summary>
    /// Holds the live deco instance for each normal part, keyed by the part's main slot.
    /// InitDecoRoot removes an entry before SetDecoPrefab adds one, which keeps Dictionary.Add from
    /// throwing on a duplicate key.
    /// </summary>
    private Dictionary<eGirlParts, GameObject> decoObjList = new Dictionary<eGirlParts, GameObject>();
    public List< CommonDefine.eCouplePoseType> defaultPoseType = new List<CommonDefine.eCouplePoseType>();
    
    /// <summary>
    /// Poses that also switch on an extra couple object; each entry's name must match a member of
    /// eCoupleObj, for example ShoulderCouple.
    /// </summary>
    public List< CommonDefine.eCouplePoseType> objectPose = new List<CommonDefine.eCouplePoseType>();
	/// <summary>
	/// Poses that activate the couple arm group; this is separate from couplePoseTypeArr, which
	/// picks the arm sprite.
	/// </summary>
	public List< CommonDefine.eCouplePoseType> coupleArmPose = new List<CommonDefine.eCouplePoseType>();

    /// <summary>
    /// Wear-data strings read for a normal look; indices 1 to 4 hold the accessory, hair, top and
    /// bottom item numbers.
    /// </summary>
    private string [] m_CurGirlWearData;
	private CommonDefine.eGirlLookType m_CurLookType;
	private CommonDefine.eCouplePoseType m_CurCouplePoseType;

    bool isNormalLookWear = false; // NormalWear/SetItem

    private enum eGirlParts {
        NormalArm, NormalArm_Cloth, CoupleArm, SetLook,                 // 전신

        MainHair, BackHair,
        Top, TopPart,
        Bottom, BottomPart,
        Acc,
        Face,
        Highschool_Face,
        Undefine
    }

    public enum eIndividualPartsObjType { NormalPoseArm, CouplePoseArm, Undefine }
    public enum eItemType { SetItem, NormalItem, Undefine }
    public enum eLookGroupType { NormalItemGroup, SetItemGroup, Undefine }

    public EmotionMarkController emotionMarkCtrl;

    /// <summary>
    /// Subscribes before loading the saved look type, so the first pose event already sees the
    /// stored look.
    /// </summary>
    void OnEnable() {
        EventManager.EVENT_CHANGE_GIRL_POSE += this.EventChangeGirlPose;
        EventManager.EVENT_SELECT_COUPLE_BOY += this.EventSelectCoupleBoy;
        EventManager.EVENT_GIRL_WEAR_ITEM += this.EventGirlWearItem;

        InitObject();
    }

    /// <summary>
    /// Unsubscribes so a disabled object stops reacting to pose and couple events.
    /// </summary>
    void OnDisable() {
        EventManager.EVENT_CHANGE_GIRL_POSE -= this.EventChangeGirlPose;
        EventManager.EVENT_SELECT_COUPLE_BOY -= this.EventSelectCoupleBoy;
        EventManager.EVENT_GIRL_WEAR_ITEM -= this.EventGirlWearItem;
    }

    void EventGirlWearItem()
    {
        Debug.Log("???????EventGirlWearItem CALL!!");
        GirlChangeEffect();
    }

	void InitObject() {
		m_CurLookType = Singleton<GameBase>.Instance.dataManager.characterData.GetSavedGirlLookType();
	}

	/// <summary>
	/// Acts only when the couple partner is cleared while a couple look is worn. It restores the
	/// previous look, clears the saved couple look and redraws the girl in a normal look with her
	/// current pose.
	/// </summary>
	void EventSelectCoupleBoy(CommonDefine.eCharacterType _coupleBoyType) {
		if (_coupleBoyType.Equals(CommonDefine.eCharacterType.Undefine) &&
			m_CurLookType.Equals(CommonDefine.eGirlLookType.CoupleLook)) {
            Singleton<GameBase>.Instance.dataManager.characterData.SetGirlPrevLook();
            Singleton<GameBase>.Instance.dataManager.characterData.SaveGirlCoupleLook(CommonDefine.eGirlCoupleLookType.Undefine);

            SetChangeGirlPose(CommonDefine.eGirlLookType.NormalLook, CommonDefine.eCouplePoseType.NowPose, CommonDefine.eOldType.Default);
		}
	}

    public void SetEmotion(int _emotionNum) {
        // Emotion 3, for example, loads the sprite "g1_face_3" into the face slot.
        string spriteName = string.Format("g1_face_{0}", _emotionNum);
        Singleton<GameBase>.Instance.bundleManager.SetSpriteAsset(girlPartArr[(int)eGirlParts.Face], spriteName, BundleManager.BundleName.girl_face);
        if (emotionMarkCtrl != null) {
            emotionMarkCtrl.SetEmotionMark(_emotionNum);
        }
    }

    /// <summary>
    /// NowLook keeps the saved look and NowPose keeps the current pose; any other value replaces
    /// the current one. With NowLook and no saved couple partner, EventSelectCoupleBoy may first
    /// redraw the girl in a normal look, and the look type is then reread from the save.
    /// </summary>
    void SaveNowLook(CommonDefine.eGirlLookType _girlLookType, CommonDefine.eCouplePoseType _girlPoseType) {
        if (!_girlLookType.Equals(CommonDefine.eGirlLookType.NowLook)) {
            m_CurLookType = _girlLookType;
            Singleton<GameBase>.Instance.dataManager.characterData.SaveGirlLookType(_girlLookType);
        }
        else {
            if (Singleton<GameBase>.Instance.dataManager.characterData.GetCoupleLookBoy().Equals(CommonDefine.eCharacterType.Undefine)) {
                this.EventSelectCoupleBoy(CommonDefine.eCharacterType.Undefine);
            }
            m_CurLookType = Singleton<GameBase>.Instance.dataManager.characterData.GetSavedGirlLookType();
        }

        if (!_girlPoseType.Equals(CommonDefine.eCouplePoseType.NowPose)) { 
            m_CurCouplePoseType = _girlPoseType;
        }             
    }

    void SetNoramlItemLook() {
        // Item numbers come from the save; SetAcc handles an empty accessory entry before any
        // number conversion.
        m_CurGirlWearData = Singleton<GameBase>.Instance.dataManager.characterData.GetGirlNormalLookWearDataArr();
        // SetTop chooses the arm sprite from m_CurCouplePoseType, so SaveNowLook must have updated
        // the pose first.
        SetHair(m_CurGirlWearData[2]);
        SetTop(m_CurGirlWearData[3]);
        SetBottom(m_CurGirlWearData[4]);
        SetAcc(m_CurGirlWearData[1]);
    }

    void SetSetItemLook() {
        string CSVName = "Datas/ItemData/Girl{0}Data";
        string fileName = string.Format(CSVName, m_CurLookType.ToString());

        GirlSetLookInfo girlSetLookData = new GirlSetLookInfo();
	
        // Only couple and special looks fill the data; any other set look keeps the empty
        // defaults, so the set slot gets an empty sprite name and no deco.
        switch (m_CurLookType) { 
		    case CommonDefine.eGirlLookType.CoupleLook:
			    CommonDefine.eGirlCoupleLookType coupleLookType = Singleton<GameBase>.Instance.dataManager.characterData.GetSavedGirlCoupleLookType();
			    girlSetLookData = Singleton<GameBase>.Instance.dataManager.characterData.GetGirlCoupleLookData(coupleLookType);
			    break;
		    case CommonDefine.eGirlLookType.SpecialLook:
                CommonDefine.eGirlSpecialLookType specialLookType = Singleton<GameBase>.Instance.dataManager.characterData.GetSavedSpecialLookType();
                girlSetLookData = Singleton<GameBase>.Instance.dataManager.characterData.GetGirlSpecialLookData(specialLookType);
			    break;
	    }

        string resoucePath = string.Empty;

        // In a couple pose, the couple cloth sprite is used if present; otherwise the plain set
        // cloth sprite is used.
        if (IsCouplePose(m_CurCouplePoseType)) {
            resoucePath = girlSetLookData.CoupleClothSprite;
            if(string.IsNullOrEmpty(resoucePath)) { 
                resoucePath = girlSetLookData.SetClothSprite;
            }

            SetSetItemDeco(girlSetLookData.CoupleDeco);
        }
        else {
            resoucePath = girlSetLookData.SetClothSprite;

            SetSetItemDeco(girlSetLookData.BasicDeco);
        }

        Singleton<GameBase>.Instance.bundleManager.SetSpriteAsset(girlPartArr[(int)eGirlParts.SetLook], resoucePath, BundleManager.BundleName.girl_set);
        SetCoupleIndividualParts(girlSetLookData.BasicArm, girlSetLookData.CoupleArm);
    }

    /// <summary>
    /// Clears every child of setDecoRoot first, so an empty prefab name leaves the set look with no
    /// deco.
    /// </summary>
    void SetSetItemDeco(string _prefabName) {
        InitSetItemDecoRoot();

        if (string.IsNullOrEmpty(_prefabName)){ 
            return;
        }

        GameObject decoObj = GetDecoObj(_prefabName, setDecoRoot);
    }    

    void InitSetItemDecoRoot() {
        foreach (Transform node in setDecoRoot.transform) {
            Destroy(node.gameObject); 
        }        
    }
	    
    /// <summary>
    /// Creates the prefab under the given root and resets its local scale to one and its position
    /// to zero, so it lines up with the character.
    /// </summary>
    GameObject GetDecoObj(string _prefabName, GameObject _rootObj) {
        GameObject decoPrefab = Resources.Load<GameObject>(string.Format(DECO_PREFAB_PATH_HEAD, _prefabName));
        GameObject decoObj = Instantiate(decoPrefab);
        decoObj.transform.parent = _rootObj.transform;
        decoObj.transform.localScale = Vector3.one;
        decoObj.transform.localPosition = Vector3.zero;

        return decoObj;
    }
		   
    bool IsSetItem(CommonDefine.eGirlLookType _compareLookType) {
        for(int i = 0; i < setItemTypeArr.Length; i++) {
            if (setItemTypeArr[i].Equals(_compareLookType)) {
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// Turns off all old-type objects and shows the first entry. The high-school face is visible
    /// only if SetSpriteAsset reports success.
    /// </summary>
    public void SetHischoolPose(int _emotionNum) {
        ResetOldTypeObject();

        oldTypeObjectArr[0].SetActive(true);
        string resourcePath = string.Format("g1_face_{0}", _emotionNum);
        girlPartArr[(int)eGirlParts.Highschool_Face].gameObject.SetActive(Singleton<GameBase>.Instance.bundleManager.SetSpriteAsset(girlPartArr[(int)eGirlParts.Highschool_Face], resourcePath, BundleManager.BundleName.highschool_girl));
    }

    /// <summary>
    /// Entry point for redrawing. It clears couple objects and old-type objects, then shows only
    /// the requested old type. Look and pose work runs only for the Default old type. SaveNowLook
    /// runs before the set-item check because it updates m_CurLookType.
    /// </summary>
    public void SetChangeGirlPose(CommonDefine.eGirlLookType _girlLookType, CommonDefine.eCouplePoseType _girlPoseType, CommonDefine.eOldType _oldType = CommonDefine.eOldType.Default) {
		InitCoupleObj();

        oldTypeObjectArr[(int)_oldType].SetActive(true);
        if (_oldType.Equals(CommonDefine.eOldType.Default)) { 
            // Set by pose here, but SetCurPose sets it again below from coupleArmPose, and that
            // later call decides the final arm group.
            SetActiveArm(!_girlPoseType.Equals(CommonDefine.eCouplePoseType.Normal));                    // 팔과 무늬옷 세팅

            SaveNowLook(_girlLookType, _girlPoseType);
            if (IsSetItem(m_CurLookType)) { 
                SetSetItemLook();
                SetLookGroupActive(eLookGroupType.SetItemGroup);
            }
            else {
			    SetNoramlItemLook();
                SetLookGroupActive(eLookGroupType.NormalItemGroup);
            }

            SetCurPose(m_CurCouplePoseType);            // 맵 오브젝트 : 어깨, 팔목, 손 등
        
		    if (m_CurLookType != CommonDefine.eGirlLookType.CoupleLook) {
			    // On this instance the handler does nothing here, because the look is not a couple
			    // look; other subscribers get the partner cleared.
			    EventManager.EVENT_SELECT_COUPLE_BOY(CommonDefine.eCharacterType.Undefine);                  // 전신 의상 비활성화 하고 커플룩 정보 날리기
		    }

        }
	}

    public void GirlChangeEffect()
    {

	}

    void EventChangeGirlPose(CommonDefine.eGirlLookType _girlLookType, CommonDefine.eCouplePoseType _girlPoseType) {
        SetChangeGirlPose(_girlLookType, _girlPoseType);
    }

    /// <summary>
    /// Exactly one group stays active: index 0 for normal items and index 1 for set items.
    /// </summary>
    void SetLookGroupActive(eLookGroupType _lookGroupType) {
        for(int i = 0; i < lookGroupArr.Length; i++) {
            lookGroupArr[i].SetActive(i.Equals((int)_lookGroupType)); 
        }
    }

	void InitCoupleObj() {
		// Walks MAXCOUNT entries, so coupleObject needs at least that many elements.
		for (int i = 0; i < (int)eCoupleObj.MAXCOUNT; i++) {
			coupleObject[i].SetActive(false);
		}
		
		ResetOldTypeObject();
    }

    void ResetOldTypeObject() {
		for (int i = 0; i < oldTypeObjectArr.Length; i++) {
			oldTypeObjectArr[i].SetActive(false);
		}
	}

    /// <summary>
    /// Each slot is shown only when its sprite name is non-empty, and Undefine skips that slot
    /// entirely. The deco is always reset against the main slot, even when _deco is empty.
    /// </summary>
    void SetGirlParts(string _mainSprite, string _partSprite, string _deco, eGirlParts _mainSpriteType, eGirlParts _partSpriteType, BundleManager.BundleName _bundleName) {
        if (!_partSpriteType.Equals(eGirlParts.Undefine)) {
            girlPartArr[(int)_partSpriteType].gameObject.SetActive(!string.IsNullOrEmpty(_partSprite));

            if (!string.IsNullOrEmpty(_partSprite)) { 
                Singleton<GameBase>.Instance.bundleManager.SetSpriteAsset(girlPartArr[(int)_partSpriteType], _partSprite, _bundleName);
            }
        }

        if (!_mainSpriteType.Equals(eGirlParts.Undefine)) {
            girlPartArr[(int)_mainSpriteType].gameObject.SetActive(!string.IsNullOrEmpty(_mainSprite));
            
            if (!string.IsNullOrEmpty(_mainSprite)) { 
                Singleton<GameBase>.Instance.bundleManager.SetSpriteAsset(girlPartArr[(int)_mainSpriteType], _mainSprite, _bundleName);
            }
        }
            
        SetDecoPrefab(_deco, _mainSpriteType);
    }

    void SetHair(string _saveDataIndex) {
	    // Convert.ToInt32 throws FormatException on a non-numeric entry.
	    GirlNormalLookInfo girlHairInfo = Singleton<GameBase>.Instance.dataManager.characterData.GetGirlNormalLookData(Convert.ToInt32(_saveDataIndex));
        SetGirlParts(girlHairInfo.HairSprite, girlHairInfo.HairPartSprite, girlHairInfo.HairDeco, eGirlParts.MainHair, eGirlParts.BackHair, BundleManager.BundleName.girl_hair);
    }

    void SetTop(string _saveDataIndex) {
        GirlNormalLookInfo girlTopInfo = Singleton<GameBase>.Instance.dataManager.characterData.GetGirlNormalLookData(Convert.ToInt32(_saveDataIndex));

        SetGirlParts(girlTopInfo.TopSprite, girlTopInfo.TopPartSprite, girlTopInfo.TopDeco, eGirlParts.Top, eGirlParts.TopPart, BundleManager.BundleName.girl_top);
        SetCoupleIndividualParts(girlTopInfo.BasicArm, girlTopInfo.CoupleArm);
    }

    /// <summary>
    /// Loads the arm sprite for whichever arm group the current pose uses; SetTop and
    /// SetSetItemLook both call this.
    /// </summary>
    void SetCoupleIndividualParts(string _normalArmSpriteName, string _coupleArmSptieName) {
        if (IsCouplePose(m_CurCouplePoseType)) {
            SetArmPose(_coupleArmSptieName, eGirlParts.CoupleArm);
        }
        else {
            SetArmPose(_normalArmSpriteName, eGirlParts.NormalArm_Cloth);
        }
    }

    void SetActiveArm(bool _isCoupleArm) {
        partsPoseType[1].SetActive(_isCoupleArm);               //CoupleArm obj   
        partsPoseType[0].SetActive(!_isCoupleArm);              //NormalArm 및 Norma_ClothArm obj
    }

    void SetArmPose(string _armSprite, eGirlParts _armClothType) {
        girlPartArr[(int)_armClothType].gameObject.SetActive(!string.IsNullOrEmpty(_armSprite));
            
        if (!string.IsNullOrEmpty(_armSprite)) {
            Singleton<GameBase>.Instance.bundleManager.SetSpriteAsset(girlPartArr[(int)_armClothType], _armSprite, BundleManager.BundleName.girl_arm);
        }
    }

    void SetBottom(string _saveDataIndex) {
        GirlNormalLookInfo girlBottomInfo = Singleton<GameBase>.Instance.dataManager.characterData.GetGirlNormalLookData(Convert.ToInt32(_saveDataIndex));
        SetGirlParts(girlBottomInfo.BottomSprite, girlBottomInfo.BottomPartSprite, girlBottomInfo.BottomDeco, eGirlParts.Bottom, eGirlParts.BottomPart, BundleManager.BundleName.girl_bottom);
    }

    void SetAcc(string _saveDataIndex) {
        // An empty entry hides the accessory and removes its deco without looking up any item
        // data.
        girlPartArr[(int)eGirlParts.Acc].gameObject.SetActive(!string.IsNullOrEmpty(_saveDataIndex));
        if (string.IsNullOrEmpty(_saveDataIndex)) {
            InitDecoRoot(eGirlParts.Acc);
            return;
        }

        GirlNormalLookInfo girlAccInfo = Singleton<GameBase>.Instance.dataManager.characterData.GetGirlNormalLookData(Convert.ToInt32(_saveDataIndex));
        SetGirlParts(girlAccInfo.AccSprite, string.Empty, girlAccInfo.AccDeco, eGirlParts.Acc, eGirlParts.Undefine, BundleManager.BundleName.girl_acc);
    }

    /// <summary>
    /// Replaces any existing deco for the part; an empty prefab name just leaves the part with no
    /// deco.
    /// </summary>
    void SetDecoPrefab(string _prefabName, eGirlParts _partType) {
        InitDecoRoot(_partType);

        if (string.IsNullOrEmpty(_prefabName)){ 
            return;
        }
        GameObject decoObj = GetDecoObj(_prefabName, normalPartsDecoRoot);
        decoObjList.Add(_partType, decoObj);
    }

    void InitDecoRoot(eGirlParts _partType) {
        if (decoObjList.ContainsKey(_partType)) {
            Destroy(decoObjList[_partType]);
            decoObjList.Remove(_partType);
        }
    }
	    
    /// <summary>
    /// Enum.Parse throws ArgumentException if a pose in objectPose has no eCoupleObj member with
    /// the same name.
    /// </summary>
    void SetCurPose (CommonDefine.eCouplePoseType _poseType) {
		SetActiveArm(IsCoupleArmPose(_poseType));

        // for AccPose
        if(objectPose.Contains(_poseType)) { 
            string tmpType = _poseType.ToString();
            eCoupleObj objType = (eCoupleObj) System.Enum.Parse(typeof(eCoupleObj), tmpType);
            coupleObject[(int)objType].SetActive(true);
        }
    }

	bool IsCouplePose(CommonDefine.eCouplePoseType _poseType) {
        for(int i = 0; i < couplePoseTypeArr.Length; i++) { 
            if (couplePoseTypeArr[i].Equals(_poseType)) {
                return true;
            }
        }

        return false;
    }

	bool IsCoupleArmPose(CommonDefine.eCouplePoseType _poseType) {
		return coupleArmPose.Contains(_poseType);
	}
				
}
