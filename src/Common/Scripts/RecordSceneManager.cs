/*
 * The record scene. On enable it activates only the default layer and clears the forced-ending
 * flag; on disable it hides the top bar. OnShowNormalEnding either starts the normal ending story,
 * once the ending is complete, or shows an alert popup. ShowPrologue switches to the prologue
 * scene.
 */
using UnityEngine;
using System.Collections.Generic;

public class RecordSceneManager : RSceneController
{
	private const string STORY_FILE_PATH = "Datas/ConnectingStoryData/EndingData/NormalEnding";
	public enum eRecordSceneObj
	{
		episode,
		date,
		
		MAXCOUNT,
		Undefine,
	};
	
	public RLayerController[] layerObjArr;
	
	public RecordEpisodeManager episodeMng;
	
	public RecordDateManager recordMng;
	
	public RecordDateManager dateMng;
	
	/// <summary>
	/// Its int value indexes layerObjArr: episode is 0 and date is 1.
	/// </summary>
	public eRecordSceneObj defaultObjType = eRecordSceneObj.episode;
	
	public override void SceneEnable()
	{
		base.SceneEnable();
		SetDefaultObj();
		Singleton<GameBase>.Instance.dataManager.storyData.isShowEndingStoryForce = false;
	}
	public override void SceneDisable()
	{
		base.SceneDisable();
		Singleton<GameBase>.Instance.topBarManager.SetTopBarGroup(false);
	}
	
	private void SetDefaultObj()
	{
		for(int i = 0; i < layerObjArr.Length; i++)
		{
			// Each layer is active only if its index equals the default, so exactly one layer
			// shows when the index is in range.
			layerObjArr[i].gameObject.SetActive(i.Equals((int)defaultObjType));
		}
	}
	
	public void OnEpisode()
	{
		episodeMng.gameObject.SetActive(true);
		recordMng.gameObject.SetActive(false);
	}
	
	public void OnShowNormalEnding()
	{
		if(Singleton<GameBase>.Instance.dataManager.storyData.isCompleteEnding)
		{
			// The seventh record (index 6) is used, so the XML needs at least seven entries.
			List<StoryInfo> epilogueList = XmlParser.Read<StoryInfo>("Datas/StoryData/SelectEndingStoryInfo");
			// Set before the scene change; SceneEnable here resets it to false.
			Singleton<GameBase>.Instance.dataManager.storyData.isShowEndingStoryForce = true;
			StoryInfo storyInfo = epilogueList[6];
			CommonDefine.eScriptType scriptType = (CommonDefine.eScriptType)System.Enum.Parse(typeof(CommonDefine.eScriptType), storyInfo.StoryType);
			Singleton<GameBase>.Instance.dataManager.storyData.SetStoryResourceData(scriptType, STORY_FILE_PATH, CommonDefine.eStoryInfoType.SpecialEpisodeStoryInfo, storyInfo);
			// Records this scene as backScene before switching to the story scene.
			Singleton<GameBase>.Instance.dataManager.storyData.backScene = curSceneType;
			Singleton<GameBase>.Instance.sceneManager.OnChangeScene(CommonDefine.eScene.Scene_Story, true);
		}
		else
		{
			Singleton<GameBase>.Instance.popupManager.CreateCommonPopup(gameObject, string.Empty, string.Empty, Localization.Get("COMMON_ALERT"), Localization.Get("NORMAL_ENDING_ALERT"), Localization.Get("COMMON_OK"));
		}
	}
	
	public void ShowPrologue()
	{
		Singleton<GameBase>.Instance.sceneManager.OnChangeScene(CommonDefine.eScene.Scene_Prologue, false);
	}
}
