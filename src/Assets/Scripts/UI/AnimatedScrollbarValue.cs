/*
 * Drives a Scrollbar's value from an animatable field; Awake finds the Scrollbar on the same
 * GameObject if unset, and LateUpdate writes the value only when the field changed.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Scrollbar))]
[ExecuteInEditMode]
public class AnimatedScrollbarValue : MonoBehaviour
{
    public Scrollbar scroll;

    [Range(0f, 1f)]
    public float value = 1f;

    float _lastValue = -1f;

    void Awake(){
        if(scroll == null){
            scroll = GetComponent<Scrollbar>();
        }
    }

    void LateUpdate()
    {
        if(scroll != null){
            if (_lastValue != value)
            {
                scroll.value = value;
                _lastValue = value;
            }
        }
    }
}
