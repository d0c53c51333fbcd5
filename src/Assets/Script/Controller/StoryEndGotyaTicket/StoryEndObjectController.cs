/*
 * Base for story-end popups: OK re-enables ESC and closes without changing scene.
 */
using UnityEngine;

public class StoryEndObjectController : MonoBehaviour {

	public void OnOkBtn()
	{
		// 별다른 행동없이 창을 닫는다.
		Singleton<GameBase>.Instance.backManager.isDontUseESC = false;
		EventManager.EVENT_STORY_END_OBJECT_CLOSE(CommonDefine.eScene.Undefine);
	}	
}
