/*
 * Shows one selectable room entry for a character. InitSelectUnit fills in the localized room name
 * and the character sprite. The button callback raises the shared select-room event, and every
 * enabled unit listens to it and lights its own highlight only when the selected type equals its
 * own. The highlight is hidden on enable, so nothing looks selected until an event arrives.
 */
using UnityEngine;

public class ChoiceHisRoomUnit : MonoBehaviour {


    private const string BOY_NAME_HEADER = "FRIENDLY_NAME_{0}";

    private const string BOY_SPRITE_HEADER = "sel_p11_{0}";

    public UISprite selectSprite;
    public UILabel roomNameLabel;

    public UISprite characterSprite;

    [HideInInspector]
    public CommonDefine.eCharacterType thisCharacterType = CommonDefine.eCharacterType.Undefine;



    void OnEnable()
    {
        EventManager.EVENT_SELECT_HIS_ROOM += EventSelectUnit;

        selectSprite.gameObject.SetActive(false);
    }

    void OnDisable()
    {
        EventManager.EVENT_SELECT_HIS_ROOM -= EventSelectUnit;
    }


    public void InitSelectUnit(CommonDefine.eCharacterType _characterType)
    { 
        thisCharacterType = _characterType;

        // The key is built from the enum name: a type named X looks up "FRIENDLY_NAME_X", and that
        // name then fills {0} in the localized room text.
        string strName = Localization.Get(string.Format(BOY_NAME_HEADER, _characterType.ToString()));

        string strRoomName = string.Format(Localization.Get("HIS_ROOM_NAME"), strName);
        roomNameLabel.text = strRoomName;

        // Sprite names are one-based while the enum value is used as is, so enum value 0 maps to
        // "sel_p11_1".
        int iCharSpriteIndex = (int)_characterType + 1;
        characterSprite.spriteName = string.Format(BOY_SPRITE_HEADER, iCharSpriteIndex);
    }


    // btn callback
    public void OnSelectUnit(CommonDefine.eCharacterType _characterType)
    { 
        EventManager.EVENT_SELECT_HIS_ROOM(_characterType);
    }


    private void EventSelectUnit(CommonDefine.eCharacterType _characterType)
    {
        selectSprite.gameObject.SetActive(thisCharacterType.Equals(_characterType));
    }

}
