/*
 * Moves between scenes and keeps a back stack of scene controllers. AddBackScene pushes onto it,
 * and GoPrevScene lets the current scene run its DoMenuallyBack step before popping the stack and
 * calling OnChangeScene for the previous scene. OnChangeScene runs ChangeScene, which clears
 * layers, can wait for the current scene to unload, and starts an async single-mode load while the
 * loading display is on. Scene names come from the eScene value's ToString, so enum names and
 * scene names must match.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using SA.Common.Pattern;
using UnityEngine.SceneManagement;

public class RSceneManager : MonoBehaviour {

	/// <summary> 현재 씬 </summary>
	[HideInInspector]
	public RSceneController curScene;

	/// <summary>
	/// Makes OnChangeScene return at once while ChangeScene holds this flag.
	/// </summary>
	private bool isChange = false;
	
	private List<RSceneController> backSceneList = new List<RSceneController>();

	private CommonDefine.eScene m_NextScene = CommonDefine.eScene.Undefine;
	
	/// <summary>
	/// Read after DoMenuallyBack finishes; GoPrevScene resets it to true, and leaving goes ahead
	/// only if it is still true then.
	/// </summary>
	public bool isBackOK = true;
	
	public void SetNextScene(CommonDefine.eScene _nextScene)
	{
		m_NextScene = _nextScene;
	}

	public CommonDefine.eScene GetNextScene ()
	{
		return m_NextScene;
	}

	public void AddBackScene(RSceneController _curScene)
	{
		// Consecutive entries of the same scene type are collapsed, so pushing Main onto a stack
		// topped by Main does nothing.
		if ( backSceneList.Count > 0 )
		{
			if ( backSceneList[backSceneList.Count-1].curSceneType.Equals(_curScene.curSceneType))
			{
				return;
			}
		}

		backSceneList.Add(_curScene);
	}

	public void GoPrevScene ()
	{
		isBackOK = true;
		StartCoroutine(CheckSceneBack());
	}

	IEnumerator CheckSceneBack ()
	{

		// 씬 다시 체크 .
		yield return StartCoroutine(curScene.DoMenuallyBack());

		
		if ( isBackOK )	// 현재 씬 종료 OK
		{
			// With an empty stack, the current scene becomes the only entry and BC21ADLib.ReqADEnd
			// is called instead of a scene change.
			if ( backSceneList.Count <= 0 )	// 뒤로가기 씬이 없음
			{
				Debug.LogWarning("==============prev IS NULL!!1111111");
				backSceneList.Clear();
				AddBackScene(curScene);

				BC21ADLib.ReqADEnd();
			}
			else if ( backSceneList[backSceneList.Count-1].curSceneType.Equals(curScene.curSceneType))
			{
				// prev, cur 씬 비교 후 같은 씬일 경우 한번 더 이동 .
				Debug.LogWarning("//////////////////////////////////////// curscene : " + curScene.curSceneType);
				// The top matches the current scene, so it is popped and the check repeats; e.g.
				// stack [Main, Story] while in Story pops Story, then the next pass changes to
				// Main and pops it, leaving the stack empty.
				backSceneList.RemoveAt(backSceneList.Count-1);
				StartCoroutine(CheckSceneBack());
			}
			else
			{
				// The change is requested first and the entry is popped afterwards, even if
				// OnChangeScene returned early because a change was running.
				OnChangeScene(backSceneList[backSceneList.Count-1].curSceneType);	// prev scene 으로 이동.
				backSceneList.RemoveAt(backSceneList.Count-1); // 백씬 삭제.
			}
		}
	}

	/// <summary>
	/// 씬 체인지 .
	/// </summary>
	/// <param name="_sceneType"> 이동할 씬 타입 .</param>
	/// <param name="_isDestroyPrevScene"> 현재 씬 Destroy 여부</param>
	public void OnChangeScene(CommonDefine.eScene _sceneType, bool _isDestroyPrevScene = false)
	{
		if ( isChange ) return;

		StartCoroutine(ChangeScene(_sceneType, _isDestroyPrevScene));
		// Runs right after the coroutine starts, before the new scene has loaded.
		Resources.UnloadUnusedAssets();
	}

	IEnumerator ChangeScene(CommonDefine.eScene _sceneType, bool _isDestroyPrevScene = false)
	{
		isChange = true;

		Singleton<GameBase>.Instance.layerManager.ClearLayer();

		if ( _isDestroyPrevScene )
		{
			yield return StartCoroutine(DestroyCurScene());
		}

		// Started without waiting, so isChange drops back to false before the load ends.
		StartCoroutine(ChangeSceneAsync(_sceneType.ToString()));

		isChange = false;
	}

	IEnumerator DestroyCurScene ()
	{
		SceneManager.UnloadScene(curScene.curSceneType.ToString());
		Resources.UnloadUnusedAssets();
		if ( curScene != null)
		{
			CommonDefine.eScene scene;
			do
			{
				// Polls once per frame until no GameObject named after the scene type remains.
				yield return new WaitForEndOfFrame();	// 씬 Destroy 될 때 까지 기다리기 위해서 .
				scene = curScene.curSceneType;
			}while(GameObject.Find(scene.ToString()) != null);
		}
	}

	IEnumerator ChangeSceneAsync (string _sceneName)
	{
		AsyncOperation operation = SceneManager.LoadSceneAsync(_sceneName, LoadSceneMode.Single);				// 비동기 씬 로딩.

		// The icon ad view is hidden for every target except Scene_Main.
		if ( _sceneName.Equals(CommonDefine.eScene.Scene_Main.ToString()) == false )
		{
			Singleton<GameBase>.Instance.SDKManager.iconAdView(false);
		}

		Singleton<GameBase>.Instance.loadingObj.SetLoading(true);

		while(operation.isDone == false)	// 로딩 끝날 때까지 대기.
		{
			yield return new WaitForEndOfFrame();
		}

		Singleton<GameBase>.Instance.loadingObj.SetLoading(false);	// 로딩 off.
	}
}
