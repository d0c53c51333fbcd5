using UnityEngine;

public class WaitRoomSceneManager : RSceneController
{
	public WaitPlaceManager waitRoomManager;
	public OutSideContents outSideContents;
	public MyRoomContents myRoomContents;
	public InviteBoyManager inviteBoyMng;
	public ScenePopupManager scenePopMng;
	public WaitRoomBuyHintSelectionPop buyHintPop;
	public PackagePop packagePop;

	private static WaitRoomSceneManager _instance;
	public static WaitRoomSceneManager Instance
	{
		get
		{
			if (_instance == null)
			{
				_instance = (WaitRoomSceneManager)FindObjectOfType(typeof(WaitRoomSceneManager));
			}
			return _instance;
		}
	}

	public bool IsCompleteEpisode()
	{
		return Singleton<GameBase>.Instance.dataManager.storyData.IsCompleteEpisode();
	}

	public void OnOpenBuyHintPop()
	{
		Singleton<GameBase>.Instance.popupManager.OpenPopupForce(buyHintPop);
	}

	// 옷장은 바깥 화면에 있음
	public void OnOpenClothBox()
	{
		waitRoomManager.OnChangeTapBtn(WaitPlaceManager.eWaitPlaceType.OutSide);
	}

	public void OpenPackagePop(PackagePop.eTapGroup _tapGroup)
	{
		RPopupManager popupManager = Singleton<GameBase>.Instance.popupManager;
		popupManager.OpenPopupForce(packagePop);
		popupManager.popupRoot.transform.GetComponentInChildren<PackagePop>().OnSelectTapBtn(_tapGroup);
	}
}
