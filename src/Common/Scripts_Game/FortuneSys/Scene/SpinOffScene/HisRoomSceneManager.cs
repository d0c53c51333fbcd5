/*
 * Sets up the room scene for the boy saved as hisRoomCharacter: title, background, music, the boy
 * model, one shop unit per spin-off look, the speech bubble and the spin-off story. SceneEnable
 * runs InitObject. InitObject creates the boy first, because the item units and the bubble manager
 * both act on that instance.
 */
using UnityEngine;

public class HisRoomSceneManager : RSceneController {
	
	private const string BG_FILE_HEADER = "room_p11_{0}";
	private const string BOY_NAME_HEADER = "FRIENDLY_NAME_{0}";
	private const string BOY_SPRITE_HEADER = "sel_p11_{0}";
	
	private static HisRoomSceneManager _instance;
	public UI2DSprite roomBG;
	
	public RPopupController[] curScenePopArr;
	
	public UILabel roomNameLabel;
	
	public GameObject boyRoot;

	private CommonDefine.eCharacterType m_CurCharacterType;

	private enum eScenePopType
	{
		SelectHisRoomPop = 0,
		Undefine
	}

	/// <summary>
	/// Lazy lookup: first any HisRoomSceneManager in the scene, then a GameObject named after the
	/// type. If neither exists it creates that GameObject, and then adds the component to it.
	/// </summary>
	public static HisRoomSceneManager Instance {
		get {
			if (_instance == null) {
				_instance = (HisRoomSceneManager) FindObjectOfType (typeof(HisRoomSceneManager));
				if (_instance == null) {
					string goName = typeof(HisRoomSceneManager).ToString ();
					GameObject go = GameObject.Find (goName);
					if (go == null) {
						go = new GameObject ();
						go.name = goName;
					}
					_instance = go.AddComponent<HisRoomSceneManager> ();
				}
			}
			return _instance;
		}
	}
	
	public override void SceneEnable ()
	{
		base.SceneEnable ();
		InitObject ();
	}
	
	private void InitObject() {
		AudioController.Play ("wooddoor");
		m_CurCharacterType = Singleton<GameBase>.Instance.dataManager.characterData.hisRoomCharacter;
		string boyName = Localization.Get (string.Format(BOY_NAME_HEADER, m_CurCharacterType.ToString ()));

		// HIS_ROOM_NAME is a format string whose {0} receives the localized boy name.
		string roomName = string.Format (Localization.Get ("HIS_ROOM_NAME"), boyName);
		roomNameLabel.text = roomName;

		// Background names are one-based, e.g. character value 0 gives room_p11_1.
		string bgSpriteName = string.Format(BG_FILE_HEADER, (int)m_CurCharacterType + 1);
		Singleton <GameBase>.Instance.bundleManager.SetSpriteAsset (roomBG, bgSpriteName, BundleManager.BundleName.bg, true);
		BoyObjectUnit curBoyUnit = SetBoyObject ();
		SetItemUnit(curBoyUnit);
		boyMentMng.SetBoyMent (m_CurCharacterType, curBoyUnit);
		SetHisBGM ();
		storyMng.SetSpinOffStory();
	}
	
	public void ShowStoryOpenToast() {
		storyMng.ShowToast();
	}

	private void SetHisBGM (){
		AudioController.PlayMusic (Singleton<GameBase>.Instance.dataManager.characterData.GetBoyBGM (m_CurCharacterType), 1f, 0f, 0f);
	}

	public void OnChangeOtherRoomBtn (){
		// curScenePopArr is indexed by eScenePopType, so slot 0 must hold the room selection
		// popup.
		Singleton<GameBase>.Instance.popupManager.OpenPopupForce(curScenePopArr[(int)eScenePopType.SelectHisRoomPop], false);
	}

	public SpinOffItemUnit itemUnit;
	public GameObject spinOffUnitRoot;
	public UIGrid spinOffUnitGrid;

	private void SetItemUnit (BoyObjectUnit _curBoyUnit){
		// Reads JsonDatas/BoySpinOffLook/SpinOffLook_<type>. Each entry's position becomes that
		// unit's item index.
		string spinOffJsonPath = string.Format ("JsonDatas/Boy{0}/{1}_{2}", CommonDefine.eBoyLookType.SpinOffLook, CommonDefine.eBoyLookType.SpinOffLook, m_CurCharacterType);
		BecomeSDK.JSONObject spinoffJsonObj = Singleton <GameBase>.Instance.dataManager.GetJsonData (spinOffJsonPath);
		for (int i = 0; i < spinoffJsonObj.Count; i++) {
			SpinOffItemUnit tmpUnit = Object.Instantiate (itemUnit);
			tmpUnit.transform.parent = spinOffUnitRoot.transform;
			tmpUnit.transform.localPosition = Vector3.zero;
			tmpUnit.transform.localScale = Vector3.one;
			// Icon and price keep their surrounding quotes here and SpinOffItemUnit trims them,
			// while the adjust key is trimmed before it is passed.
			string iconSprite = spinoffJsonObj[i]["Shop_Info"]["IconSpriteName"].ToString ();
			string buyValue = spinoffJsonObj [i] ["Shop_Info"] ["BuyValue"].ToString ();
			string adjustKey = spinoffJsonObj [i] ["Shop_Info"] ["AdjustKey"].ToString ().Trim('"');
			tmpUnit.SetItem (m_CurCharacterType, i, iconSprite, buyValue, _curBoyUnit, adjustKey);
		}
		// Tells the grid to lay out the newly added children.
		spinOffUnitGrid.repositionNow = true;
	}
	
	private BoyObjectUnit SetBoyObject (){
		// Clones the character data's prefab for this boy, parents it under boyRoot at the origin
		// and unit scale, and starts it in Pose_0.
		BoyObjectUnit curBoyUnit = Object.Instantiate (Singleton <GameBase>.Instance.dataManager.characterData.GetBoyObjectUnit(m_CurCharacterType));

		curBoyUnit.transform.parent = boyRoot.transform;
		curBoyUnit.transform.localScale = Vector3.one;
		curBoyUnit.transform.localPosition = Vector3.zero;
		curBoyUnit.SetPose (CommonDefine.eBoyPoseType.Pose_0, false);
		return curBoyUnit;
	}

	public HisRoomBoyMentManager boyMentMng;
	public SpinOffStoryManager storyMng;
}
