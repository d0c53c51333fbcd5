using UnityEngine;

public class WaitRoomEndingAlertToastPop : MonoBehaviour
{
	// Use this for initialization
	void Start ()
	{
		//Ending Toast팝업의 가동이 완료되었을 때 출력 체크bool을 false로 돌림
		Singleton<GameBase>.Instance.dataManager.storyData.isShowEndingToast = false;
	}
	
	/// <summary>
	/// Destroys the toast once its tween ends, so each toast shows once.
	/// </summary>
	public void OnEndShowTween()
	{
		Destroy(gameObject);
	}
}
