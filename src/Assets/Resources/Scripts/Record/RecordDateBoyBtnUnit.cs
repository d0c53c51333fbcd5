/*
 * A tab button for one character. SetUnit binds the type and writes its name to every label.
 * SelectBoy records the chosen type in shared UI data and lights this button only when the chosen
 * type is its own.
 */
using UnityEngine;

public class RecordDateBoyBtnUnit : MonoBehaviour {
    private const string SELECT_SPRITE_NAME = "tap_p13_1on";
    private const string DESELECT_SPRITE_NAME = "tap_p13_1off";

    public GameObject btnOnObj;
    
    public UILabel[] boyNameLabel;

    public CommonDefine.eCharacterType curBoyType = CommonDefine.eCharacterType.Undefine;

    public void SetUnit(CommonDefine.eCharacterType _boyType) {
        curBoyType = _boyType;
        btnOnObj.SetActive(false);

        for (int i = 0; i < boyNameLabel.Length; i++) {
            boyNameLabel[i].text = GameBase.Instance.dataManager.characterData.GetBoyName(_boyType);
        }
    }

    public void SelectBoy(CommonDefine.eCharacterType _boyType) {
        GameBase.Instance.dataManager.UIdata.selectRecordTapBoy = _boyType;
        // When every button gets the same call, only the buttons bound to that type stay lit.
        btnOnObj.SetActive(_boyType.Equals(curBoyType));
    }

    
}
