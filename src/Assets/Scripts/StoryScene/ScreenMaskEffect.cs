/*
 * Reveals a clipped panel by growing its clip range after a delay, each time the object is
 * enabled. OnEnable hides the panel. The coroutine then waits delayTime, shows the panel and
 * enlarges the clip size until it reaches maskInitVector.
 */
using UnityEngine;
using System.Collections;

public class ScreenMaskEffect : MonoBehaviour
{
    public UIPanel maskPanel = null;
    public Vector4 maskInitVector = Vector4.zero;
    public float delayTime = 0;
    public float startScale = 0;
    public float scaleSpeed = 1;

    private void OnEnable()
    {
        maskPanel.gameObject.SetActive(false);
        StartCoroutine(StartHeartEffect());
    }

    public IEnumerator StartHeartEffect()
    {
        yield return StartCoroutine(DelayTimer());
        StartCoroutine(SetPanelSize());
    }

    private IEnumerator SetPanelSize()
    {
        // Keeps maskInitVector's center and starts both sizes at startScale. Each 0.01 s step adds
        // 10 × scaleSpeed, so startScale 0, a target of 500 and speed 1 take 50 steps. The loop
        // ends only when both sizes reach their targets and can overshoot by up to one step.
        Vector4 changingVector = new Vector4(maskInitVector.x, maskInitVector.y, startScale, startScale);
        while (changingVector.z < maskInitVector.z || changingVector.w < maskInitVector.w)
        {
            changingVector.z += 10f * scaleSpeed;
            changingVector.w += 10f * scaleSpeed;
            maskPanel.clipRange = changingVector;
            yield return new WaitForSeconds(0.01f);
        }
    }

    private IEnumerator DelayTimer()
    {
        yield return new WaitForSeconds(delayTime);
        maskPanel.gameObject.SetActive(true);
    }
}
