/*
 * Shows a localized gold-received message. When its tween ends, it sends the stored method name to
 * the stored object and destroys itself, so SetGoldToast must run first.
 */
using UnityEngine;

public class WaitRoomGoldToastPop : MonoBehaviour
{
	public UILabel goldLabel;
	private GameObject endCallObj;
	private string sendEndMsg;

	public void SetGoldToast(string _goldValue, GameObject _endCallObj, string _sendMsg)
	{
		endCallObj = _endCallObj;
		sendEndMsg = _sendMsg;

		goldLabel.text = string.Format(Localization.Get("GET_GOLD_VALUE_ALERT", true), _goldValue);
	}
	
	public void OnEndShowTween()
	{
		endCallObj.SendMessage(sendEndMsg);
		Destroy(gameObject);
	}
}
