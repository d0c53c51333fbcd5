/*
 * Handles the back action, from the Escape key or a direct call. It first raises
 * EventManager.EVENT_ESCAPE. Then, unless isDontUseESC is set, it closes the top popup, or else
 * steps back one layer, or else goes to the previous scene.
 */
using UnityEngine;

public class RBackManager : MonoBehaviour
{
    public bool isDontUseESC;

    void Update()
    {
        if (Input.GetKeyUp(KeyCode.Escape))
        {
            GoBackPage();
        }
    }


    public void GoBackPage()
    {
        if (EventManager.EVENT_ESCAPE != null)
        {
            EventManager.EVENT_ESCAPE();
        }

        // Listeners to EVENT_ESCAPE are notified even when the built-in back handling is turned
        // off.
        if (isDontUseESC)
        {
            return;
        }

        // Only one step runs per press, and a popup closes before any layer or scene change.
        if (Singleton<GameBase>.Instance.popupManager.IsNullList())
        {
            if (!Singleton<GameBase>.Instance.layerManager.IsNullList())
            {
                Singleton<GameBase>.Instance.layerManager.BackPrevLayer();
                return;
            }
            else
            {
                Singleton<GameBase>.Instance.sceneManager.GoPrevScene();
                return;
            }
        }
        else
        {
            Singleton<GameBase>.Instance.popupManager.RemoveForceCurPop();
        }
        
    }
}
