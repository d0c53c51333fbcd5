/*
 * Moves a background back and forth with one TweenPosition. Each call either returns an offset
 * background to the origin or sends a centred one to a randomly chosen preset. OnEndBGPos starts
 * the next leg, producing an endless out-and-back cycle.
 */
using UnityEngine;

public class MovingBGController : MonoBehaviour {
    public TweenPosition    bgTweenPosition;

    public Vector3[]        bgPosArr;

    public Transform        bgTransform;

    private float           lastDuration;

    void OnEnable() {
        SetBGPos();
    }

    
    private void SetBGPos() {
        // Random.Range with ints excludes the upper bound, so the index lies in [0, Length); an
        // empty array makes bgPosArr[0] throw.
        int settingIdx = UnityEngine.Random.Range(0, bgPosArr.Length);
        Vector3 fromPos = Vector3.zero;
        Vector3 toPos = Vector3.zero;
        float duration = 0f;

        // The background counts as away from the origin when x or y is nonzero; the return leg
        // reuses the duration of the outward leg.
        if (bgTransform.localPosition.x != 0f || bgTransform.localPosition.y != 0f) {
            fromPos = bgTransform.localPosition;
            toPos = Vector3.zero;
            duration = lastDuration;
        }
        else {
            fromPos = Vector3.zero;
            toPos = bgPosArr[settingIdx];
            // z holds the duration: a preset (100, 50, 4) moves from the origin to (100, 50, 4)
            // over 4 seconds, and z also becomes the target z.
            duration = bgPosArr[settingIdx].z;
            lastDuration = duration;
        }

        ResetAndPlayTweener(fromPos, toPos, duration);
    }

    private void ResetAndPlayTweener(Vector3 _from, Vector3 _to, float _duration) {
        bgTweenPosition.enabled = true;
        // Rewound before from, to and duration are set so the new leg starts from its own
        // beginning.
        bgTweenPosition.ResetToBeginning();
        bgTweenPosition.from = _from;
        bgTweenPosition.to = _to;
        bgTweenPosition.duration = _duration;
        bgTweenPosition.PlayForward();
    }

    public void OnEndBGPos() {
        SetBGPos();
    }
}
