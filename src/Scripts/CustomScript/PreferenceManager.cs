using UnityEngine;
using UnityEngine.Advertisements;
using Tapjoy;
using CommonDefine;

public class PreferenceManager : MonoBehaviour {

}
