/*
 * Scene controller for the prologue that at once hands off to the story scene with the prologue
 * script. Instance returns the manager already in the scene; if there is none, it adds one to a
 * GameObject named after the class, creating that object when needed. Every enable of the
 * component repeats the handoff.
 */
using UnityEngine;

public class PrologueSceneManager : RSceneController {

    private static PrologueSceneManager _instance;
    public static PrologueSceneManager Instance {
        get {
            // Unity's overloaded null check also treats a destroyed instance as null, so the
            // lookup runs again.
            if (_instance == null) {
                _instance = (PrologueSceneManager)FindObjectOfType(typeof(PrologueSceneManager));
                
                if (_instance == null) {
                    string _className = typeof(PrologueSceneManager).ToString();

                    GameObject _singleObj = GameObject.Find(_className);
                    if (_singleObj == null) {
                        _singleObj = new GameObject();
                        _singleObj.name = _className;
                    }
                    _instance = _singleObj.AddComponent<PrologueSceneManager>();
                }
            }
            return _instance;
        }
    }

    private void OnEnable() {
        GoStoryPage();
    }

    public void GoStoryPage() {
        string path = "Datas/PrologueData/PrologueStory";
        // The StoryInfo passed along has only StoryType set, to the name "Prologue".
        GameBase.Instance.dataManager.storyData.SetStoryResourceData(CommonDefine.eScriptType.Prologue, path, CommonDefine.eStoryInfoType.SpecialEpisodeStoryInfo, GetCurStoryInfo( ));
        GameBase.Instance.sceneManager.OnChangeScene(CommonDefine.eScene.Scene_Story, true);
    }

    private StoryInfo GetCurStoryInfo() {
        StoryInfo curStoryInfo = new StoryInfo();
        curStoryInfo.StoryType = CommonDefine.eScriptType.Prologue.ToString( );

        return curStoryInfo;
    }
}
