/*
 * Shakes the camera by replaying a tween from its start; OnCameraShkeEnd returns the object to its
 * local origin so the shake leaves no offset.
 */
using UnityEngine;

public class StoryCameraController : MonoBehaviour {

    public UITweener cameraTweener = null;

    public void DoCameraShake()
    {
        cameraTweener.enabled = true;
        cameraTweener.ResetToBeginning();
        cameraTweener.PlayForward();
    }

    public void OnCameraShkeEnd()
    {
        gameObject.transform.localPosition = Vector3.zero;
    }
}
