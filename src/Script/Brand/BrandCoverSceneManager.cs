/*
 * OnChangeScene advances the scene by calling the inherited OnNextScene with true.
 */
using UnityEngine;

public class BrandCoverSceneManager : RSceneController {

	public void     OnChangeScene()
    {
        OnNextScene(true);
    }
}
