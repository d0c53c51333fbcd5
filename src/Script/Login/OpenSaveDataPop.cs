/*
 * Each time it is enabled, fills the label with REINSTALL_ALERT formatted with the LoginManager's
 * last save description.
 */
using UnityEngine;

public class OpenSaveDataPop : MonoBehaviour
{
    // Field	
	public UILabel saveDataInfoLabel;
	public LoginManager loginManager;

	void OnEnable()
	{
		// Empty until a cloud load has succeeded, because LoginManager sets it only in its
		// load-success handler.
		string lastSaveDataDate = loginManager.lastSaveDataDate;

        saveDataInfoLabel.text = string.Format(Localization.Get("REINSTALL_ALERT"), lastSaveDataDate);

    }
}
