/*
 * Runs the wait room scene: Inspector fields hold its panels and popups, and its public methods
 * answer the room's buttons. The episode button checks whether episodes are done, then either
 * opens the ending popup or builds the story resource data from the row of the XML episode table
 * at the saved current episode number. After that it switches to the story scene. The other
 * handlers open the hint-purchase or package popup, or switch the place tabs.
 */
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
	public StoryEndingDissuadePop endingDissuadePop;

	private const string EPISODE_INFO_PATH = "Datas/EpisodeStoryInfo";
	private const string EPISODE_FILE_PATH = "Datas/EpisodeData/{0}_{1}";

	private static WaitRoomSceneManager _instance;
	/// <summary>
	/// Looked up in the scene on first access and cached; while no such object exists it stays null
	/// and each access searches again.
	/// </summary>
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

	// 엔딩을 봤거나 남은 에피소드가 없음
	public bool IsCompleteEpisode()
	{
		StoryData storyData = Singleton<GameBase>.Instance.dataManager.storyData;
		// The current episode number is used as a zero-based row index, so with 10 rows a number
		// of 10 or more counts as complete. GetCurEpisodeNum must return digits or int.Parse
		// throws.
		return storyData.IsCompleteEpisode() || int.Parse(storyData.GetCurEpisodeNum()) >= XmlParser.Read<StoryInfo>(EPISODE_INFO_PATH).Count;
	}

	// 에피소드 버튼: 현재 에피소드를 보거나, 다 봤으면 엔딩 팝업을 연다
	public void OnEpisodeBtn()
	{
		if (IsCompleteEpisode())
		{
			Singleton<GameBase>.Instance.popupManager.OpenPopupForce(endingDissuadePop);
			return;
		}
		StoryData storyData = Singleton<GameBase>.Instance.dataManager.storyData;
		// Same index as in IsCompleteEpisode, which has just ruled out a number past the table's
		// last row.
		StoryInfo storyInfo = XmlParser.Read<StoryInfo>(EPISODE_INFO_PATH)[int.Parse(storyData.GetCurEpisodeNum())];
		// StoryType must be an exact eScriptType member name or Enum.Parse throws.
		CommonDefine.eScriptType scriptType = (CommonDefine.eScriptType)System.Enum.Parse(typeof(CommonDefine.eScriptType), storyInfo.StoryType);
		// For StoryType "A" and StoryNum 3 the path becomes "Datas/EpisodeData/A_3".
		storyData.SetStoryResourceData(scriptType, string.Format(EPISODE_FILE_PATH, storyInfo.StoryType, storyInfo.StoryNum), CommonDefine.eStoryInfoType.SpecialEpisodeStoryInfo, storyInfo);
		// Set before the scene change, so the story data holds this scene's type when the story
		// scene starts.
		storyData.backScene = curSceneType;
		Singleton<GameBase>.Instance.sceneManager.OnChangeScene(CommonDefine.eScene.Scene_Story, true);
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
		// GetComponentInChildren skips inactive objects, so this needs the popup just opened to be
		// active under popupRoot; otherwise it returns null and this line throws.
		popupManager.popupRoot.transform.GetComponentInChildren<PackagePop>().OnSelectTapBtn(_tapGroup);
	}
}
