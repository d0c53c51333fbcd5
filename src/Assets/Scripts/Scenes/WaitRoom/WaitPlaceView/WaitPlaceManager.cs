/*
 * Switches the wait room between its place objects and tab toggles, and enables or disables a set
 * of colliders in response to an event. Awake restores the last saved place type. Changing tabs
 * plays a sound, leaves only the matching place object active, saves the type and updates the
 * toggles. InitWaitPlace, called by place layers when they are enabled, records the type and
 * updates the toggles without changing which objects are active.
 */
using UnityEngine;

public class WaitPlaceManager : MonoBehaviour
{
	public enum eWaitPlaceType
	{
		MyRoom,
		OutSide,
		MAXCOUNT,
		Undefine,
	}

	[SerializeField] private WaitPlaceController[] m_WaitPlaceObjs;
	/// <summary>
	/// MAXCOUNT as the starting value differs from both real places, so the first OnChangeTapBtn is
	/// not skipped by its equality check.
	/// </summary>
	[HideInInspector]public eWaitPlaceType curPlaceType = eWaitPlaceType.MAXCOUNT;
	public BoxCollider[] colliderItem;
	public TapToggleController[] toggleObjs;

	void Awake()
	{
		InitTapActive();
	}

	void OnEnable()
	{
		EventManager.EVENT_WAITROOM_COLLIDER_ENABLE += EventColliderEnable;
	}

	void OnDisable()
	{
		EventManager.EVENT_WAITROOM_COLLIDER_ENABLE -= EventColliderEnable;
	}

	private void EventColliderEnable(bool _isEnable)
	{
		SetWaitRoomColliderEnable(_isEnable);
	}

	public void SetWaitRoomColliderEnable(bool _isEnable)
	{
		for(int i = 0; i < colliderItem.Length; i++)
		{
			colliderItem[i].enabled = _isEnable;
		}
	}

	#region Tap Manager

	//InitData
	private void InitTapActive()
	{
		eWaitPlaceType waitroomType = Singleton<GameBase>.Instance.dataManager.UIdata.lastWaitRoomType;
		OnChangeTapBtn(waitroomType);
	}

	public void InitWaitPlace(eWaitPlaceType _type)
	{
		curPlaceType = _type;

		SetBtn(_type);
	}
	//InitData끝

	private void SetTapActiveAll(bool _isActive)
	{
		// The loop runs up to MAXCOUNT, so m_WaitPlaceObjs must hold one object for each real
		// place, indexed by enum value: MyRoom is 0 and OutSide is 1.
		for(int i = 0; i < (int)eWaitPlaceType.MAXCOUNT; i++)
		{
			m_WaitPlaceObjs[i].gameObject.SetActive(_isActive);
		}
	}

	private void SetTapActive(eWaitPlaceType _type)
	{
		curPlaceType = _type;
		// All places are hidden first so that only the chosen one ends up active.
		SetTapActiveAll(false);
		m_WaitPlaceObjs[(int)_type].gameObject.SetActive(true);
		Singleton<GameBase>.Instance.dataManager.UIdata.lastWaitRoomType = _type;
	}

	public void OnChangeTapBtn(eWaitPlaceType _type)
	{
		// A tap on the tab that is already current does nothing, not even the sound.
		if(curPlaceType == _type) return;
		AudioController.Play("effect_moveroom");

		SetTapActive(_type);
		SetBtn(_type);
	}

	public void SetBtn(eWaitPlaceType _type)
	{
		for(int i = 0; i < toggleObjs.Length; i++)
		{
			if(toggleObjs[i].waitPlaceType.Equals(_type))
				toggleObjs[i].OnSetToggleUI(true);
			else
				toggleObjs[i].OnSetToggleUI(false);
		}
	}

	#endregion

}
