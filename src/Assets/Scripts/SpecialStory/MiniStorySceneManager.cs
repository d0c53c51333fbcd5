/*
 * Controls the mini story scene. Enabling the scene shows the waiting room page. OnStoryBtn
 * switches to the story page and starts the chosen story on miniStoryPageCtrl. A page is shown or
 * hidden by comparing its pageType with the requested type.
 */
using UnityEngine;

public class MiniStorySceneManager : RSceneController
{
    public enum ePageType
    {
        WaitRoom =0,
        MiniStory,
        Undefine
    }
    public enum eScriptType
    {
        Talk = 0,
        Narration,
        Undefine
    }

    private static MiniStorySceneManager _instance = null;
    //페이지 그룹 배열
    public MiniStoryPageController[] pageGroupArr;

    public MiniStoryPageController miniStoryPageCtrl;

    /// <summary>
    /// Looks for the component in the scene first. If none is found, it adds one to a GameObject
    /// named after the type, reusing that object if it already exists.
    /// </summary>
    public static MiniStorySceneManager Instance
    {
        get
        {
            if (_instance == null)
            {
                //씬에서 찾기를 시도한다.
                _instance = (MiniStorySceneManager)FindObjectOfType(typeof(MiniStorySceneManager));

                if (_instance == null)
                {
                    //없으면 새로 만든다.
                    string instanceName = typeof(MiniStorySceneManager).ToString();
                    GameObject instanceObj = GameObject.Find(instanceName);
                    if (instanceObj == null)
                    {
                        instanceObj = new GameObject();
                        instanceObj.name = instanceName;
                    }
                    _instance = instanceObj.AddComponent<MiniStorySceneManager>(); ;
                }
            }
            return _instance;
        }

    }

    //씬이 활성화 될때 실행할 함수
    public override void SceneEnable()
    {
        base.SceneEnable();
        //오브젝트를 초기화시키는 함수
        InitPageObj();
    }

    //오브젝트를 초기화 시킬 때 실행할 함수
    private void InitPageObj()
    {
        SetPageVisible(ePageType.WaitRoom);
    }

    /// <summary>
    /// _storyNum is one-based: the page controller loads MiniStoryScript_{n} and takes title n-1.
    /// </summary>
    public void OnStoryBtn(int _storyNum)
    {
        SetPageVisible(ePageType.MiniStory);
        miniStoryPageCtrl.InitStoryObject(_storyNum);
    }

    //페이지 그룹에 속한 오브젝트를 보이게 하는 함수
    public void SetPageVisible(ePageType _openPageType)
    {
        for (int i = 0; i < pageGroupArr.Length; i++)
        {
            // A page is active only when its pageType matches the request, so a type that no page
            // has hides them all.
            pageGroupArr[i].gameObject.SetActive(pageGroupArr[i].pageType.Equals(_openPageType));
        }
    }
    //뒤로가기 버튼을 누른 경우 사용할 함수
    public void OnBackPage()
    {
        // Going back is left to the shared back manager.
        Singleton<GameBase>.Instance.backManager.GoBackPage();
    }
}
