/*
 * Toggles between showing the whole room with the character and showing only the room decoration.
 * Each enable resets every tweener to its start, disabled, and returns to show-all; the button
 * flips the flag, shows or hides characterObj and relabels itself.
 */
using UnityEngine;

public class MyRoomShowController : MonoBehaviour
{
	private const string SHOW_ALL_KEY = "SHOW_All_DECO";
	private const string SHOW_ROOM_KEY = "SHOW_ONLY_DECO";
	public UITweener[] visibleObjTweener;
	public UILabel showBtnLabel;
	public GameObject characterObj;

	private bool m_isShowAll = true;

	private void OnEnable ()
	{
		InitObj ();
	}

	private void InitObj ()
	{
		for (int i = 0; i < visibleObjTweener.Length; i++) {
			visibleObjTweener [i].enabled = false;
			visibleObjTweener [i].ResetToBeginning ();
		}

		m_isShowAll = true;

		ShowBtnToggleControl ();
	}

	public void OnShowCtrlBtn ()
	{
		m_isShowAll = !m_isShowAll;

		ShowBtnToggleControl ();
	}

	private void ShowBtnToggleControl ()
	{
		// The label names the mode a press switches to: while everything is shown it reads
		// SHOW_ONLY_DECO.
		showBtnLabel.text = !m_isShowAll ? Localization.Get (SHOW_ALL_KEY) : Localization.Get (SHOW_ROOM_KEY);
		characterObj.SetActive (m_isShowAll);
	}

	private void DoShowEffect ()
	{
		for (int i = 0; i < visibleObjTweener.Length; i++) {
			visibleObjTweener [i].enabled = true;

			if (!m_isShowAll) {
				visibleObjTweener [i].PlayForward ();
			} else {
				visibleObjTweener [i].PlayReverse ();
			}
		}
	}
}
