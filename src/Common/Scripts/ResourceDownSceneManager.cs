/*
 * A scene that, on enable, turns off the icon ad view and starts the bundle-loading coroutine.
 * BgChange cycles the background sprites.
 */
using UnityEngine;
using System.Collections;

public class ResourceDownSceneManager : RSceneController {
	
	public UI2DSprite bg;
	private int bgIdx = 0;
	private string[] bgs = {"1","2","3"};
	public UILabel message;

	private BundleManager.BundleLogic bundleLogic = new BundleManager.BundleLogic();

	
	public override void SceneEnable ()
	{
		base.SceneEnable();

        	Singleton<GameBase>.Instance.SDKManager.iconAdView(false);
		if(bundleLogic != null)
		{
			StartCoroutine(bundleLogic.LoadBundles());
		}
	}
	
	private IEnumerator BgChange(float nextTime)
	{
		// bgIdx++ modulo 3 cycles "1", "2", "3" in a loop; each pass waits nextTime and then
		// starts a new coroutine.
		bg.sprite2D = Resources.Load<Sprite>("ResourceScene/png/"+ bgs[(bgIdx++) % bgs.Length]);
		yield return new WaitForSeconds(nextTime);
		StartCoroutine(BgChange(nextTime));
	}
	public void LoadEnd()
	{
	}
}
