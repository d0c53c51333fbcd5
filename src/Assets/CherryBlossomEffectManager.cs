/*
 * Switches every leaf tween to play once so the falling-leaf animation winds down, and hides a
 * leaf object on request.
 */
using UnityEngine;

public class CherryBlossomEffectManager : MonoBehaviour
{
    public UITweener[] leavesTweener;

	public void DoLeavesTweenStop()
	{
		for (int i = 0; i < leavesTweener.Length; i++)
		{
			leavesTweener[i].style = UITweener.Style.Once;
		}
	}

	public void OnFinish(GameObject _curLeafObj)
	{
		_curLeafObj.SetActive(false);
	}
}
