/*
 * An empty MonoBehaviour with no fields or methods, usable only as a component.
 */
using UnityEngine;
using UnityEngine.Advertisements;
using CommonDefine;

public class PreferenceManager : MonoBehaviour {

}
