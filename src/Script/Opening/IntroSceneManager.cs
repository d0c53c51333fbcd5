/*
 * Runs the intro scene. It shows a random illustration, opens the login flow on Start, and listens
 * for EVENT_LOGIN_COMPLETE while enabled. The login-complete flag gates OnGoNextScene, so tapping
 * the next-scene collider does nothing until login has completed. After that it disables the
 * collider and changes to the inherited next scene type.
 */
using UnityEngine;
using System.Collections;

public class IntroSceneManager : RSceneController
{
    public float            changeSceneTimer;
    public  UI2DSprite      illustSprite;
    public  UI2DSprite[]    originSpriteArr;
    public  LoginManager    loginManager;
    public  Collider2D nextSceneCollider;

    /// <summary>
    /// Set only by the login-complete handler, and never cleared within this component.
    /// </summary>
    bool    m_IsLoginComplete   = false;

    // Method
    public override void    SceneEnable()
    {
        base.SceneEnable();

        // Subscribed here and removed in SceneDisable, so completion is seen only while the scene
        // is enabled.
        EventManager.EVENT_LOGIN_COMPLETE   += EventCloudLoginComplete;
        SetRandomIllust();
    }

    public override void    SceneDisable()
    {
        base.SceneDisable();

        EventManager.EVENT_LOGIN_COMPLETE   -= EventCloudLoginComplete;
    }

	void    Start()
    {
        SetRandomIllust();

        // The login flow starts from Start, after SceneEnable has subscribed to the completion
        // event.
        loginManager.DoOpenLogin();
	}

    void    EventCloudLoginComplete()
    {
        m_IsLoginComplete   = true;
        if (Camera.current == null)
            return;
    }

    void    SetRandomIllust()
    {
        // The integer overload of Random.Range excludes its upper bound, so the index stays within
        // 0 to Length - 1.
        int _rand = Random.Range(0, originSpriteArr.Length);
        illustSprite.sprite2D   = originSpriteArr[_rand].sprite2D;
    }

    IEnumerator    CheckChangeSceneTime()
    {
        yield return StartCoroutine(StartTimer());
    }

    IEnumerator    StartTimer()
    {
        float   timer   = changeSceneTimer;
        while(timer > 0)
        {
            timer--;
            yield return new WaitForSeconds(1);
        }
    }

    public void OnGoNextScene()
    {
        if (!m_IsLoginComplete)
            return;

        // Disabling the collider first stops further taps from starting a second scene change.
        nextSceneCollider.enabled = false;
        Singleton<GameBase>.Instance.sceneManager.OnChangeScene(nextSceneType, false);
    }
}
