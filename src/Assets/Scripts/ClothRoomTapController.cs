/*
 * Switches between clothing tabs. A tap sets the localized tip text, tells every tab unit which
 * tab is selected so each one restyles itself, and activates only the cabinet whose index equals
 * the tab's enum value. OnEnable reapplies defaultTapType each time the object becomes active.
 */
using UnityEngine;

public class ClothRoomTapController : MonoBehaviour {


    private const string TIP_STRING_HEADER = "{0}_TIP";


    public enum eTapType
    {
        myLook,
        coupleLook,
        hisLook,
        specialLook,
        Undefine
    }



    public ClothRoomTapUnit[] tapUnitArr;


    /// <summary>
    /// Ordered like eTapType: the cabinet at index i is shown for the tab whose enum value is i,
    /// and all others are hidden.
    /// </summary>
    public GameObject[] cabinetObjArr;


    public eTapType defaultTapType;

    public UILabel tipLabel;





    void OnEnable()
    { 
        OnTapBtn(defaultTapType);
    }


    public void OnTapBtn(eTapType _tapType)
    { 
        // set tip
        tipLabel.text = Localization.Get(string.Format(TIP_STRING_HEADER, _tapType.ToString()));

        // set tap unit
        for (int j=0; j<tapUnitArr.Length; j++)
        {
            tapUnitArr[j].OnSelectTap(_tapType);
        }

        SetShowCurCabinet(_tapType);
    }


    private void SetShowCurCabinet(eTapType _tapType)
    { 
        for (int i=0; i<cabinetObjArr.Length; i++)
        { 
            cabinetObjArr[i].SetActive(i.Equals((int)_tapType));
        }
    }
   


}
