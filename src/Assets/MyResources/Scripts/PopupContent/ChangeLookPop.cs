/*
 * Popup shown after a look change: on open it hides every character grid, plays the change sound
 * and particle, then, by showType, instantiates a girl, a boy or both under their roots and builds
 * a localized share message. The caller sets showType, itemName, attractionLabel, twitterValue
 * and, for boy types, changeLookBoyType before it opens. Sharing posts a screenshot with that
 * message to Twitter; a success reported through TwitterManager's event grants twitterValue gold
 * and hides the share button. Closing forwards sendMsgMethodName to sendMsgObject when both are
 * set.
 */
using UnityEngine;
using BecomeSDK;

public class ChangeLookPop : RPopupController
{
	public enum eShowType
	{
		girl,
		boy,
		couple,
		specialLookBoy,
		specialLookGirl,
		MAXCOUNT,
		Undefine
	}

	private enum eGridObjType
	{
		girlGrid,
		boyGrid,
		MAXCOUNT,
		Undefine
	}

	[HideInInspector]
	public CommonDefine.eCharacterType changeLookBoyType;
	[HideInInspector]
	public eShowType showType;


	public GirlObjectUnit girlUnitData;
	public GameObject girlRoot;


	public GameObject boyRoot;
	/// <summary>
	/// Indexed by eGridObjType: element 0 is the girl grid and element 1 the boy grid.
	/// </summary>
	public GameObject[] gridObj;

	public UILabel itemName;
	public UILabel attractionLabel;

	/// <summary>
	/// Gold granted on a successful share, also shown in shareValueLabel.
	/// </summary>
	public int twitterValue;

	public UIGrid characterGrid;

	public GameObject twitterBtn;
	public UILabel shareValueLabel;
	public screenShot shareScreenShot;
	public UIGrid btnGrid;

	private string m_TwitterShareMent;

	/// <summary>
	/// Taken from the instantiated boy so a couple-look girl can match his pose, which is why
	/// SetShowCoupleLookChange builds the boy first.
	/// </summary>
	private CommonDefine.eCouplePoseType curCouplePoseType = CommonDefine.eCouplePoseType.Undefine;

	public override void OnOpenPopup ()
	{
		base.OnOpenPopup ();

		InitObject ();

		AudioController.Play ("effect_changelook1");

		shareValueLabel.text = twitterValue.ToString ();

		Singleton<GameBase>.Instance.commonParticleManager.PlaySystemParticle (CommonParticleManager.eCommonParticle.changeLook);

		// MAXCOUNT and Undefine have no case, so they leave the share message unset and show no
		// character.
		switch (showType)
		{
			case eShowType.girl:
				m_TwitterShareMent = string.Format (Localization.Get ("Share_GirlLook_Normal"), itemName.text, attractionLabel.text);
				SetShowGirlLookChange (false);
				break;

			case eShowType.boy:
				m_TwitterShareMent = string.Format (Localization.Get ("Share_BoyLook_Normal"), itemName.text);
				SetShowBoyLookChange (false);
				break;

			case  eShowType.couple:
				m_TwitterShareMent = string.Format (Localization.Get ("Share_CoupleLook"), itemName.text, attractionLabel.text);
				SetShowCoupleLookChange ();
				break;

			case eShowType.specialLookBoy:
				string _boyName = Singleton<GameBase>.Instance.dataManager.characterData.GetBoyName (changeLookBoyType);
				m_TwitterShareMent = string.Format (Localization.Get ("Share_SpecialLook_Boy"), _boyName, itemName.text);

				SetShowBoyLookChange (false);
				break;

			case eShowType.specialLookGirl:
				m_TwitterShareMent = string.Format (Localization.Get ("Share_SpecialLook_Girl"), itemName.text, attractionLabel.text);

				SetShowGirlLookChange (false);
				break;
		}

		characterGrid.repositionNow = true;
	}

	/// <summary>
	/// Subscribed only while enabled, so only a post that succeeds while the popup is active grants
	/// the reward.
	/// </summary>
	private void OnEnable ()
	{
		Singleton<TwitterManager>.Instance.OnTwitterPostSuccess += OnShareSuccess;
	}

	private void OnDisable ()
	{
		Singleton<TwitterManager>.Instance.OnTwitterPostSuccess -= OnShareSuccess;
	}

	private void InitObject ()
	{
		for (int i = 0; i < gridObj.Length; i++)
		{
			gridObj [i].SetActive (false);
		}
	}


	public override void OnClosePopup ()
	{
		base.OnClosePopup ();

		if (sendMsgObject != null && !string.IsNullOrEmpty (sendMsgMethodName))
		{
			sendMsgObject.SendMessage (sendMsgMethodName);
		}
	}

	/// <summary>
	/// Clones the boy unit for changeLookBoyType under boyRoot at zero position and unit scale;
	/// couple mode uses the Couple pose.
	/// </summary>
	private BoyObjectUnit SetShowBoyLookChange (bool _isCoupleLook)
	{
		gridObj [(int)eGridObjType.boyGrid].SetActive (true);

		BoyObjectUnit _boyCharacter = Instantiate (Singleton<GameBase>.Instance.dataManager.characterData.GetBoyObjectUnit (changeLookBoyType));
		_boyCharacter.transform.parent = boyRoot.transform;
		_boyCharacter.transform.localPosition = Vector3.zero;
		_boyCharacter.transform.localScale = Vector3.one;
		curCouplePoseType = _boyCharacter.couplePoseType;
		
		_boyCharacter.SetPose ((!_isCoupleLook) ? CommonDefine.eBoyPoseType.Normal : CommonDefine.eBoyPoseType.Couple, _isCoupleLook);
		_boyCharacter.SetEmotion (0);

		return _boyCharacter;
	}

	/// <summary>
	/// Clones girlUnitData under girlRoot; couple mode takes its pose from curCouplePoseType,
	/// otherwise Normal.
	/// </summary>
	private GirlObjectUnit SetShowGirlLookChange (bool _isCoupleLook)
	{
		gridObj [(int)eGridObjType.girlGrid].SetActive (true);

		

		GirlObjectUnit _girlUnit = Instantiate (girlUnitData);
		_girlUnit.transform.parent = girlRoot.transform;
		_girlUnit.transform.localPosition = Vector3.zero;
		_girlUnit.transform.localScale = Vector3.one;

		_girlUnit.SetEmotion (0);
		
		_girlUnit.SetChangeGirlPose (CommonDefine.eGirlLookType.NowLook, (!_isCoupleLook) ? CommonDefine.eCouplePoseType.Normal : curCouplePoseType, CommonDefine.eOldType.Default);
		return _girlUnit;
	}

	private void SetShowCoupleLookChange ()
	{
		BoyObjectUnit _boyCharacter = SetShowBoyLookChange (true);
		GirlObjectUnit _girlUnit = SetShowGirlLookChange (true);
	}

	private void OnShareSuccess ()
	{
		// 트위터 공유 시 재화 획득, fileName,  값은 변경될 수 있음...
		Singleton<GameBase>.Instance.goodsManager.SetGoodsValue (CommonDefine.eGoodsType.Gold, twitterValue.ToString ());
		// GET_GOLD receives the reward amount as {0}.
		string _popupString = string.Format (Localization.Get ("GET_GOLD"), twitterValue);

        Singleton<GameBase>.Instance.popupManager.CreateCommonPopup(this.gameObject, string.Empty, string.Empty, Localization.Get("COMMON_ALERT"), _popupString, Localization.Get("COMMON_OK"), string.Empty, false, false);

		// Hiding the button and repositioning btnGrid closes the gap it leaves.
		twitterBtn.SetActive (false);
		btnGrid.repositionNow = true;
	}

	public void OnShareTwitter ()
	{
		shareScreenShot.takeScreenShotTexture ();
		Singleton<TwitterManager>.Instance.OnTwitterScreenShotPosting (m_TwitterShareMent, shareScreenShot.takeScreenShotTexture());
	}

}
