/*
 * Popup for choosing whose room to visit: on each enable it spawns six ChoiceHisRoomUnit cells for
 * character types 0 to 5 under unitRoot and shows the Select button. When a cell raises
 * EVENT_SELECT_HIS_ROOM the chosen type is stored and the Enter button replaces Select; entering
 * saves the type as hisRoomCharacter and loads the his-room scene, unless that character is
 * already the current one.
 */
using UnityEngine;

public class ChoiceHisRoomPop : RPopupController
{
	/// <summary>
	/// Indexed by eSelectState: element 0 is the Select button and element 1 the Enter button.
	/// </summary>
	public GameObject[] selectBtnArr;
	private CommonDefine.eCharacterType m_CurSelectRoomType;

	public UIGrid unitGrid;
	public GameObject unitRoot;

	public ChoiceHisRoomUnit roomUnit;

	enum eSelectState
	{
		Select,
		Enter,
		Undefine
	}

	void OnEnable ()
	{
		EventManager.EVENT_SELECT_HIS_ROOM += EventSelectHisRoom;
		InitObject ();
	}
	
	private void OnDisable ()
	{
		EventManager.EVENT_SELECT_HIS_ROOM -= EventSelectHisRoom;
	}

	private void InitObject ()
	{
		SetSelectBtn (eSelectState.Select);
		
		for (int i = 0; i < 6; i++)
		{
			ChoiceHisRoomUnit _roomUnit = Instantiate (roomUnit);
			_roomUnit.InitSelectUnit ((CommonDefine.eCharacterType)i);
			_roomUnit.transform.parent = unitRoot.transform;
			_roomUnit.transform.localScale = Vector3.one;
			_roomUnit.transform.localPosition = Vector3.zero;
		}
		unitGrid.repositionNow = true;
	}

	private void SetSelectBtn (eSelectState _selectState)
	{
		for (int i = 0; i < selectBtnArr.Length; i++)
		{
			selectBtnArr [i].SetActive (i.Equals ((int)_selectState));
		}
	}

	public void OnEnterHisRoom ()
	{
		// The popup closes first, so picking the current character just closes it without a scene
		// change.
		OnClosePopup ();

		if (Singleton<GameBase>.Instance.dataManager.characterData.hisRoomCharacter.Equals (m_CurSelectRoomType))
		{
			return;
		}
		Singleton<GameBase>.Instance.dataManager.characterData.hisRoomCharacter = m_CurSelectRoomType;
		Singleton<GameBase>.Instance.sceneManager.OnChangeScene (CommonDefine.eScene.Scene_HisRoom);
	}

	private void EventSelectHisRoom (CommonDefine.eCharacterType _characterType)
	{
		m_CurSelectRoomType = _characterType;
		SetSelectBtn (eSelectState.Enter);
	}

}
