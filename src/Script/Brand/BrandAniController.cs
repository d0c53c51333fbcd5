/*
 * OnEndAni hands control to the linked BrandCoverSceneManager, which then advances to the next
 * scene.
 */
using UnityEngine;

public class BrandAniController : MonoBehaviour {
    public BrandCoverSceneManager   sceneMng;

	public void     OnEndAni()
    {
        sceneMng.OnChangeScene();
    }
}
