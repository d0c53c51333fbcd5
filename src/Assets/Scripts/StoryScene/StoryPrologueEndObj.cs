/*
 * Shows a chain of prologue end objects, then leaves the story scene. DoStartPrologueEnd hides
 * every entry and shows the one at m_CurIndex, 0 on a fresh instance. EndCurObject or OnEndObject
 * picks the record scene if the prologue was already completed, else the wait room, and only
 * afterward marks it completed, so a first run goes to the wait room.
 */
using UnityEngine;

public class StoryPrologueEndObj : StoryObjectUnit 
{
	public GameObject[] showObjArr;
	
	private int		m_CurIndex;

	public BoxCollider2D	illustCollider;
	
	bool endPrologue;

	bool isComplete;

	public void DoStartPrologueEnd()
	{
		InitObj();
		SetObj();
	}


	private void InitObj()
	{
		for(int i = 0 ; i < showObjArr.Length ; i ++)
		{
			showObjArr[i].SetActive(false);
		}
	}
	private void SetObj()
	{
		showObjArr[m_CurIndex].SetActive(true);
	}

	public void OnEndTween()
	{
		illustCollider.enabled = true;
	}

	public void OnEndObject()
	{
		illustCollider.enabled = false;
		if(Singleton<GameBase>.Instance.dataManager.storyData.isCompletePrologue)
		{
			Singleton<GameBase>.Instance.sceneManager.OnChangeScene(CommonDefine.eScene.Scene_Record);
		}
		else
		{
			Singleton<GameBase>.Instance.sceneManager.OnChangeScene(CommonDefine.eScene.Scene_WaitRoom);
		}
		Singleton<GameBase>.Instance.dataManager.storyData.isCompletePrologue = true;
		StorySceneManager.Instance.SetNextPageColliderEnable(true);
	}

	public void EndCurObject()
	{
		// endPrologue allows just one more entry to be shown. With three entries: the first call
		// shows entry 1, the second raises the index to 2 without showing it, the third reaches 3
		// and changes scene.
		m_CurIndex ++;
		if(m_CurIndex >= showObjArr.Length)
		{
			if(Singleton<GameBase>.Instance.dataManager.storyData.isCompletePrologue)
			{
				Singleton<GameBase>.Instance.sceneManager.OnChangeScene(CommonDefine.eScene.Scene_Record);
			}
			else
			{
				Singleton<GameBase>.Instance.sceneManager.OnChangeScene(CommonDefine.eScene.Scene_WaitRoom);
			}
			
			Singleton<GameBase>.Instance.dataManager.storyData.isCompletePrologue = true;
			StorySceneManager.Instance.SetNextPageColliderEnable(true);
		}
		else if(!endPrologue)
		{
			endPrologue = true;
			SetObj();
		}
	}
}
