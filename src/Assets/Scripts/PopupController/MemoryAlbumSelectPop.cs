/*
 * Album choice popup. Each button stores its album type in UIdata, requests the album scene,
 * closes the popup, then clears prevAlbumInfo and plays the "paper" sound.
 */
using UnityEngine;

public class MemoryAlbumSelectPop :RPopupController{

	public override void OnClosePopup ()
	{
		base.OnClosePopup ();
	}

	public void OnNineteenBtn(){
		SetAndGoAlbumScene(CommonDefine.eAlbumType.Album_Nineteen);
		Singleton<GameBase>.Instance.dataManager.UIdata.prevAlbumInfo = null;
		AudioController.Play("paper");
	}

	public void OnTwentyBtn(){
		SetAndGoAlbumScene(CommonDefine.eAlbumType.Album_Twenty);
		Singleton<GameBase>.Instance.dataManager.UIdata.prevAlbumInfo = null;
		AudioController.Play("paper");
	}

	private void SetAndGoAlbumScene(CommonDefine.eAlbumType _albumType){
		// The album type is written before OnChangeScene is requested.
		Singleton<GameBase>.Instance.dataManager.UIdata.curAlbumType = _albumType;
		Singleton<GameBase>.Instance.sceneManager.OnChangeScene(CommonDefine.eScene.Scene_Album,true);
		OnClosePopup();
	}
}
