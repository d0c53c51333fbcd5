/*
 * Shows or hides a loading root object, but forces it hidden in any scene listed in dontShowScene.
 * It starts hidden on every enable, and callers turn it on with SetLoading(true).
 */
using UnityEngine;
using CommonDefine;

public class LoadingObject : MonoBehaviour {

    public eScene[] dontShowScene;
    public GameObject objRoot;

    void OnEnable() {
        SetLoading(false);
    }

    public void SetLoading( bool _isVisible ) {
        if (!isShowScene()) {
            objRoot.SetActive(false);
            return;
        }
        objRoot.SetActive( _isVisible );
    }

    private bool isShowScene() {
        // Returns false while GameBase or its current scene is missing, so the root stays hidden
        // during startup.
        if (Singleton<GameBase>.Instance == null)
            return false;
        if (Singleton<GameBase>.Instance.sceneManager.curScene == null)
            return false;
        eScene curScene = Singleton<GameBase>.Instance.sceneManager.curScene.curSceneType;
        for (int i = 0; i < dontShowScene.Length; i++) {
            if (dontShowScene[i].Equals(curScene))
                return false;
        }
        return true;
    }
}
