/*
 * Copies alpha onto every listed CanvasRenderer in LateUpdate, edit mode included, only when it
 * differs from _lastAlpha, whose -1 start forces a first write for any 0 to 1 value.
 */
using UnityEngine;

[ExecuteInEditMode]
public class AnimatedAlphaGroup : MonoBehaviour
{
    public CanvasRenderer[] renders;

    [Range(0f, 1f)]
    public float alpha = 1f;

    float _lastAlpha = -1f;

    void LateUpdate()
    {
        if (renders != null && renders.Length > 0 && _lastAlpha != alpha)
        {
            for (int i = 0; i < renders.Length; ++i)
                renders[i].SetAlpha(alpha);

            _lastAlpha = alpha;
        }
    }
}
