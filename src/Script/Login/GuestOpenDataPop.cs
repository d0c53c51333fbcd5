/*
 * Each time it is enabled, fills the label with GUEST_LOGIN_ALERT formatted with the
 * LoginManager's last save description.
 */
using UnityEngine;

public class GuestOpenDataPop : MonoBehaviour
{
    // Field	
	public UILabel saveDataInfoLabel;
	public LoginManager loginManager;

    void OnEnable()
	{
		// Holds the description from the most recent cloud load, or an empty string if none has
		// arrived.
		string lastSaveDataDate = loginManager.lastSaveDataDate;

		saveDataInfoLabel.text = string.Format(Localization.Get("GUEST_LOGIN_ALERT"), lastSaveDataDate);

    }
}
