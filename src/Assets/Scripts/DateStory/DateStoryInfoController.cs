/*
 * Builds the boy selection buttons and makes the initial boy choice when the date scene opens.
 * Each later choice goes to the saved character data, EventManager listeners and the couple look
 * controller.
 */
using System;
using UnityEngine;

public class DateStoryInfoController : MonoBehaviour
{
    public DateCharacterInfo boyBtnUnit;
    public GameObject btnRoot;
    public UIGrid btnGrid;

    public CommonDefine.eCharacterType defaultBoyType;

    private CommonDefine.eCharacterType m_CurSelectBoyType;

    [SerializeField]
    private DateTipBoxController tipBoxCtrl;

    public string dateTitleName;

    public DateCoupleLookController coupleLookCtrl;

    public void InitObject()
    {
        // Creates six buttons, one for each eCharacterType value 0 to 5, obtained by casting the
        // loop index.
        for (int i = 0; i < 6; i++ )
        {
            var boyBtn = Instantiate(this.boyBtnUnit);
            boyBtn.gameObject.SetActive(true);
            boyBtn.SetBoyInfo((CommonDefine.eCharacterType)i);
            boyBtn.transform.parent = this.btnRoot.transform;
            boyBtn.transform.localPosition = Vector3.zero;
            boyBtn.transform.localScale = Vector3.one;
        }

        this.btnGrid.repositionNow = true;

        var newBoyType = Singleton<GameBase>.Instance.dataManager.characterData.selectDateBoy;
        // Restores the boy saved in characterData.selectDateBoy, or falls back to defaultBoyType
        // when the saved value is Undefine.
        this.OnSelectBoyBtn(!newBoyType.Equals(CommonDefine.eCharacterType.Undefine) ? newBoyType : this.defaultBoyType);



        if (!newBoyType.Equals(CommonDefine.eCharacterType.Undefine))
        {
            // When a saved boy exists, the tip box is told directly, in addition to the broadcast
            // sent by OnSelectBoyBtn.
            this.tipBoxCtrl.EventSelectDateBoy(newBoyType);
        }
    }

    private void LoadStoryTitleData()
    {
    }

    public void OnSelectBoyBtn(CommonDefine.eCharacterType _selectBoyType)
    {
        // The choice is saved before broadcasting, so the next InitObject restores it.
        Singleton<GameBase>.Instance.dataManager.characterData.selectDateBoy = _selectBoyType;
        this.m_CurSelectBoyType = _selectBoyType;


        EventManager.EVENT_SELECT_DATE_BOY(_selectBoyType);
        this.coupleLookCtrl.SelectDateBoy(_selectBoyType);
    }
}
