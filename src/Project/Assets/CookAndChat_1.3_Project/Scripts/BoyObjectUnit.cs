/*
 * Shows one boy character by switching child objects and sprites to match his state: age group,
 * pose, emotion, look, accessories, scar and band. Each setter stores its value and calls
 * RefreshObject, which redraws everything from the stored state, so the order of setter calls does
 * not matter. While enabled, the unit follows the global look and spin-off accessory events for
 * its own character type and reloads the saved look on enable. SetChangeLookForce turns both off
 * and pins a default look instead.
 */
using UnityEngine;

public class BoyObjectUnit : CharacterObjectController {
	public CommonDefine.eCouplePoseType couplePoseType;       // pose the heroine takes next to this boy

	public GameObject           [] oldTypeObjectArr;        // by eOldType
	public GameObject           [] poseObjectArr;           // by eBoyPoseType
	public GameObject           coupleObject;

	public UI2DSprite           lookSprite;
	public Sprite               [] lookSpriteArr;           // named "{eBoyLookType}_{index}"
	public UI2DSprite           faceSprite;
	public Sprite               [] emotionSpriteArr;        // by emotion number
	public UI2DSprite           highschoolFaceSprite;
	public Sprite               [] highschoolEmotionSpriteArr;

	public GameObject           defaultAccObj;
	public GameObject           spinOffAccObj;
	public GameObject           scarObj;
	public GameObject           bandObj;

	public CommonDefine.eBoyPoseType curPoseType { get; private set; }
	public int curEmotionNum { get; private set; }
	public CommonDefine.eOldType curOldType { get; private set; }
	public CommonDefine.eBoyLookType curLookType { get; private set; }
	public int curLookIndex { get; private set; }
	public bool isCouple { get; private set; }
	public bool isOnDefaultAcc { get; private set; }
	public bool isWearSpinOffAcc { get; private set; }
	public bool isOnScar { get; private set; }
	public bool isOnBand { get; private set; }
	public bool isChangeLookForce { get; private set; }

	void Awake() {
		// Awake runs before the first OnEnable, so the first refresh already shows the default
		// accessory.
		isOnDefaultAcc = true;
	}

	void OnEnable() {
		EventManager.EVENT_SELECT_BOY_LOOK += this.EventSelectBoyLook;
		EventManager.EVENT_WEAR_SPINOFF_ACC += this.EventWearSpinOffAcc;

		// Loaded before refreshing, so the first draw after enabling already shows the saved look.
		LoadSavedLook();
		RefreshObject();
	}

	void OnDisable() {
		EventManager.EVENT_SELECT_BOY_LOOK -= this.EventSelectBoyLook;
		EventManager.EVENT_WEAR_SPINOFF_ACC -= this.EventWearSpinOffAcc;
	}

	void LoadSavedLook() {
		// Character types ordered at or after Jin read no saved look and keep whatever look was
		// last set.
		if (isChangeLookForce || thisCharacterType >= CommonDefine.eCharacterType.Jin) {
			return;
		}

		CharacterData characterData = Singleton<GameBase>.Instance.dataManager.characterData;
		curLookType = characterData.GetSavedBoyLookType(thisCharacterType);
		curLookIndex = characterData.GetSavedBoyLookIndex(thisCharacterType);
		isWearSpinOffAcc = characterData.IsWearSpinOffAcc(thisCharacterType);
	}

	void EventSelectBoyLook(CommonDefine.eCharacterType _boyType, CommonDefine.eBoyLookType _lookType, int _lookIndex) {
		if (isChangeLookForce || !_boyType.Equals(thisCharacterType)) {
			return;
		}

		curLookType = _lookType;
		curLookIndex = _lookIndex;
		RefreshObject();
	}

	void EventWearSpinOffAcc(CommonDefine.eCharacterType _boyType, bool _isWear) {
		if (isChangeLookForce || !_boyType.Equals(thisCharacterType)) {
			return;
		}

		isWearSpinOffAcc = _isWear;
		RefreshObject();
	}

	public void SetPose(CommonDefine.eBoyPoseType _poseType, bool _isCouple = false) {
		curPoseType = _poseType;
		isCouple = _isCouple;
		RefreshObject();
	}

	public void SetEmotion(int _emotionNum) {
		curEmotionNum = _emotionNum;
		RefreshObject();
	}

	public void SetEmotion(CommonDefine.eBoyEmotionType _emotionType) {
		SetEmotion((int)_emotionType);
	}

	public void SetOldGroup(CommonDefine.eOldType _oldType) {
		curOldType = _oldType;
		RefreshObject();
	}

	public void SetHighSchool(CommonDefine.eBoyPoseType _poseType, int _emotionNum) {
		curOldType = CommonDefine.eOldType.SchoolLook;
		curPoseType = _poseType;
		curEmotionNum = _emotionNum;
		RefreshObject();
	}

	public void SetBoyDefaultAcc(bool _isOn) {
		isOnDefaultAcc = _isOn;
		RefreshObject();
	}

	public void SetScarObject(bool _isOnScar, bool _isOnBand) {
		isOnScar = _isOnScar;
		isOnBand = _isOnBand;
		RefreshObject();
	}

	// shows the given default look instead of the saved one (story scenes)
	public void SetChangeLookForce(CommonDefine.eCharacterType _boyType, int _index, bool _isOnDefaultAcc = false, int _emotionNum = 0, CommonDefine.eBoyPoseType _poseType = CommonDefine.eBoyPoseType.Pose_0) {
		// Also changes which boy this unit answers to. Nothing in this class clears
		// isChangeLookForce, so saved looks and look events stay ignored from here on.
		thisCharacterType = _boyType;
		isChangeLookForce = true;
		curLookType = CommonDefine.eBoyLookType.DefaultLook;
		curLookIndex = _index;
		isWearSpinOffAcc = false;
		isOnDefaultAcc = _isOnDefaultAcc;
		curEmotionNum = _emotionNum;
		curPoseType = _poseType;
		RefreshObject();
	}

	void RefreshObject() {
		// The high-school group hides the regular face, look and both accessories and shows only
		// the high-school face; scar and band show in every group.
		bool isSchool = curOldType.Equals(CommonDefine.eOldType.SchoolLook);

		SetActiveByIndex(oldTypeObjectArr, (int)curOldType);
		SetActiveByIndex(poseObjectArr, (int)curPoseType);
		SetActive(coupleObject, isCouple);

		SetSprite(faceSprite, isSchool ? null : GetSprite(emotionSpriteArr, curEmotionNum));
		SetSprite(highschoolFaceSprite, isSchool ? GetSprite(highschoolEmotionSpriteArr, curEmotionNum) : null);

		// For DefaultLook and index 2 this looks for a sprite named "DefaultLook_2". If none
		// exists, "DefaultLook_0" is drawn, and if that is missing too the look widget is hidden.
		Sprite look = FindSprite(lookSpriteArr, string.Format("{0}_{1}", curLookType, curLookIndex));
		SetSprite(lookSprite, isSchool ? null : (look ?? FindSprite(lookSpriteArr, "DefaultLook_0")));

		SetActive(defaultAccObj, !isSchool && isOnDefaultAcc);
		SetActive(spinOffAccObj, !isSchool && isWearSpinOffAcc);
		SetActive(scarObj, isOnScar);
		SetActive(bandObj, isOnBand);
	}

	void SetActiveByIndex(GameObject [] _objArr, int _index) {
		if (_objArr == null || _objArr.Length == 0) {
			return;
		}

		// An index past the end, or at an empty slot, falls back to slot 0: pose 5 with three pose
		// objects shows the first one.
		if (_index >= _objArr.Length || _objArr[_index] == null) {
			_index = 0;
		}

		for (int i = 0; i < _objArr.Length; i++) {
			SetActive(_objArr[i], i.Equals(_index));
		}
	}

	void SetActive(GameObject _obj, bool _isActive) {
		if (_obj != null) {
			_obj.SetActive(_isActive);
		}
	}

	void SetSprite(UI2DSprite _target, Sprite _sprite) {
		if (_target == null) {
			return;
		}

		// A null sprite hides the widget without clearing it, so the previous sprite stays
		// assigned.
		_target.gameObject.SetActive(_sprite != null);
		if (_sprite != null) {
			_target.sprite2D = _sprite;
			_target.MakePixelPerfect();
		}
	}

	Sprite GetSprite(Sprite [] _spriteArr, int _index) {
		// An emotion number outside the array gives null, which hides that face widget.
		if (_spriteArr == null || _index < 0 || _index >= _spriteArr.Length) {
			return null;
		}

		return _spriteArr[_index];
	}

	Sprite FindSprite(Sprite [] _spriteArr, string _name) {
		if (_spriteArr == null) {
			return null;
		}

		for (int i = 0; i < _spriteArr.Length; i++) {
			// Returns the first sprite whose name matches exactly, case included.
			if (_spriteArr[i] != null && _spriteArr[i].name == _name) {
				return _spriteArr[i];
			}
		}

		return null;
	}
}
