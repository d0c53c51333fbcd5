/*
 * Outside wait-place panel. While started, it opens the cloth cabinet on ACTION_OPEN_CLOTH and
 * labels the episode button; it also opens the daily mission popup on request. Start opens the
 * cabinet once if UIdata.isOpenCloth was set.
 */
using UnityEngine;

public class OutSideContents : WaitPlaceController {

	public ClothCabinetManager clothCabinetMngr;
	public UILabel episodeBtnTitle;
	public InviteBoyManager inviteBoyMngr;
	public DailyMissionPop dailyMissionPop;

	public override void DoStart(){
		base.DoStart();

		EventManager.ACTION_OPEN_CLOTH += OnClothCabinet;
		CheckEpisodeBtn();
	}

	public override void DoDisable(){
		base.DoDisable();

		EventManager.ACTION_OPEN_CLOTH -= OnClothCabinet;
	}
	
	void Start () {
		CheckOpenWindow();
	}

	void CheckOpenWindow(){
		if(Singleton<GameBase>.Instance.dataManager.UIdata.isOpenCloth){
			// The flag is cleared before opening so the cabinet opens automatically only once per
			// request.
			Singleton<GameBase>.Instance.dataManager.UIdata.isOpenCloth = false;
			OnClothCabinet();
		}
	}

	void CheckEpisodeBtn(){
		// Shows WAITROOM_START_EPISODE until IsCompleteEpisode returns true, then
		// WAITROOM_ENDING_TITLE.
		episodeBtnTitle.text = !WaitRoomSceneManager.Instance.IsCompleteEpisode()? Localization.Get("WAITROOM_START_EPISODE", true):Localization.Get("WAITROOM_ENDING_TITLE", true);
	}

	public void OnClothCabinet(){
		clothCabinetMngr.SetShow(true);
	}

	public void ShowClothCabinet(){
		clothCabinetMngr.OnSelectItemTween();
	}

	public void OnDailyMissionPopOpen(){
		Singleton<GameBase>.Instance.popupManager.OpenPopupForce(dailyMissionPop,false);
	}
}
