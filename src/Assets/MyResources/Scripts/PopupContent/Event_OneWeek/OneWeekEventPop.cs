/*
 * Subscribes to in-app purchase completion only while enabled and, for each completed purchase,
 * compares the reported item key with the data key that the in-app manager maps from this popup's
 * inappKey.
 */
using UnityEngine;

public class OneWeekEventPop : RPopupController
{
	public string inappKey;

	void OnEnable ()
	{
		EventManager.EVENT_INAPP_BUY_COMPLETE += InAppSuccess;
	}

	private void OnDisable ()
	{
		EventManager.EVENT_INAPP_BUY_COMPLETE -= InAppSuccess;
	}

	private void InAppSuccess (string _itemKey)
	{
		if (Singleton<GameBase>.Instance.SDKManager.inAppManager.GetDataKeyByInAppKey (inappKey).Equals (_itemKey)) {
						
		}
	}
}
