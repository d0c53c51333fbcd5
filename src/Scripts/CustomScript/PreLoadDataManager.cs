/*
 * An empty MonoBehaviour with no fields or methods, usable only as a component.
 */
using UnityEngine;
using CommonDefine;

public class PreLoadDataManager : MonoBehaviour {
}
