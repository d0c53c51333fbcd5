/*
 * Switches a tab button between its active and inactive looks by showing exactly one of the two
 * objects.
 */
using UnityEngine;

// 패키지 팝업 탭 버튼
public class PKSelectTapUnit : MonoBehaviour
{
	public bool isStartPop;
	public GameObject activeObj;
	public GameObject deactiveObj;

	public void SetActiveState(bool _isActive)
	{
		activeObj.SetActive(_isActive);
		deactiveObj.SetActive(!_isActive);
	}
}
