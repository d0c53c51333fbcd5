/*
 * An empty MonoBehaviour with no fields or methods, usable only as a component.
 */
using UnityEngine;

public class AdjustScript : MonoBehaviour {
}
