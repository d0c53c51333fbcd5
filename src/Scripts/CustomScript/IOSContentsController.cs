/*
 * Deactivates every GameObject in iosHideObjArr each time this component is enabled.
 */
using UnityEngine;

public class IOSContentsController : MonoBehaviour {

    public GameObject[]     iosHideObjArr;
    public GameObject[]     iosShowObjArr;

    void OnEnable() {
        HideiOSObj();
    }

    private void HideiOSObj() {

        // A null array element throws here and stops the remaining objects from being hidden.
        for (int i = 0; i < iosHideObjArr.Length; i++) {
            iosHideObjArr[i].SetActive(false);
        }
    }
}
