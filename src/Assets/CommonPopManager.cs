/*
 * Instantiates a copy of the CommonPop prefab, parents it under poupRoot and resets its local
 * scale to one, because reparenting keeps the world scale.
 */
using UnityEngine;

public class CommonPopManager : MonoBehaviour
{
    public CommonPop commonPopObj;
    public GameObject poupRoot;

    public void CreateCommonPopup(System.Action _okAction, System.Action _cancelAction, string _title, string _ment, string _okBtnKey, string _cancelBtnKey, bool _isUseCloseBtn)
    {
        CommonPop popup = Instantiate(commonPopObj);

        popup.transform.parent = poupRoot.transform;
        popup.transform.localScale = Vector3.one;
    }
}
