/*
 * Stores a target scene type as a serialized field; it has no behavior of its own.
 */
using UnityEngine;

public class ChangeSceneUnit : MonoBehaviour
{
    public CommonDefine.eScene  nextSceneType;
}
