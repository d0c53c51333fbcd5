/*
 * Popup announcing that a date with a boy has opened. Callers set openDateBoy and dateIndex before
 * it opens, and OnOpenPopup builds the text and portrait from them. Its button stores that boy as
 * the selected date partner, then changes to the date-selection scene and closes.
 */
using UnityEngine;

public class DateOpenAlertPop : RPopupController {

    public UILabel alertLabel;
    public UISprite boySprite;


    [HideInInspector]
    public CommonDefine.eCharacterType openDateBoy;

    [HideInInspector]
    public int dateIndex;



    public void OnGoDatePage()
    { 
        GameBase.Instance.dataManager.characterData.selectDateBoy = openDateBoy;
        GameBase.Instance.sceneManager.OnChangeScene(CommonDefine.eScene.Scene_SelectDate, false);
        OnClosePopup();
    }


    public override void OnOpenPopup()
    {
        base.OnOpenPopup();

        string strBoyName = GameBase.Instance.dataManager.characterData.GetBoyName(openDateBoy);
        string strAlert = string.Format(Localization.Get("SPECIAL_DATE_OPEN_ALERT"), strBoyName, dateIndex);
        alertLabel.text = strAlert;
        boySprite.spriteName = string.Format("ch_p6_{0}", openDateBoy.ToString());
    }
	
}
