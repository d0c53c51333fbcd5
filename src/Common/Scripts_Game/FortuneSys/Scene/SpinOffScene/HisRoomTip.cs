/*
 * Shows a tip toast on enable: the pending spinoffMent from character data if one is set,
 * otherwise the HIS_ROOM_TIP_2 text.
 */
using UnityEngine;

public class HisRoomTip : MonoBehaviour {

	public UITweener showTweener;

	public GameObject activeRoot;

	public string showTipSound;
	
	public UILabel tipMentLabel;

	void OnEnable () {
		string tipMent = Singleton<GameBase>.Instance.dataManager.characterData.spinoffMent;
		if (!string.IsNullOrEmpty (tipMent)) {
			DoShowTipToast (tipMent);
			// Cleared after showing, so the pending message appears only once.
			Singleton<GameBase>.Instance.dataManager.characterData.spinoffMent = string.Empty;
		} else {
			DoShowTipToast (Localization.Get ("HIS_ROOM_TIP_2"));
		}
	}
	
	public void DoShowTipToast (string _ment) {
		activeRoot.SetActive (true);
		// Rewinding first makes the tween replay from its start on every show.
		showTweener.ResetToBeginning ();
		showTweener.PlayForward ();
		tipMentLabel.text = _ment;
		if (!string.IsNullOrEmpty (showTipSound)) {
			AudioController.Play(showTipSound);
		}
	}

	public void OnCloseToast() {
		activeRoot.SetActive (false);
	}
	
}
