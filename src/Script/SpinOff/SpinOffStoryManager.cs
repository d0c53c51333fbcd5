/*
 * Keeps the spin-off story buttons in step with purchases. While enabled it listens for
 * look-purchase events. For a spin-off look it refreshes the matching story unit and stores the
 * boy type and index for ShowToast. SetSpinOffStory refreshes every unit for the character
 * currently shown in the room.
 */
using UnityEngine;

public class SpinOffStoryManager : MonoBehaviour
{
    // Field
    public SpinOffStoryUnit[]   spinOffStoryUnit;
    public HisRoomTip   tipMent;

    CommonDefine.eCharacterType m_boyType;
    int m_Index;
    public ChangeLookPop    changeLookPop;

    // method
    void OnEnable()
    {
        EventManager.EVENT_BUY_BOY_LOOK += EventBuySpinOffItem;
    }

    void OnDisable()
    {
        EventManager.EVENT_BUY_BOY_LOOK -= EventBuySpinOffItem;
    }

    /// <summary>
    /// Other look types are ignored. The event's index picks the unit to refresh and must lie
    /// within spinOffStoryUnit.
    /// </summary>
    void EventBuySpinOffItem(CommonDefine.eCharacterType _boyType, CommonDefine.eBoyLookType _lookType, int _index)
    {
        if (!_lookType.Equals(CommonDefine.eBoyLookType.SpinOffLook))
            return;

        CommonDefine.eCharacterType curBoyType = Singleton<GameBase>.Instance.dataManager.characterData.hisRoomCharacter;
        // The unit is refreshed for the room's current character, not for the event's _boyType.
        spinOffStoryUnit[_index].SetCurStoryBtn(curBoyType);

        m_boyType   = _boyType;
        m_Index     = _index;
    }

    public void ShowToast()
    {
        // The stored index is zero-based, so m_Index + 1 is shown; for example, index 1 appears as
        // 2.
        string toastString = string.Format(Localization.Get("SPINOFF_STORY_OPEN"), Singleton<GameBase>.Instance.dataManager.characterData.GetBoyName(m_boyType), m_Index + 1);
        tipMent.DoShowTipToast(toastString);
    }

    // UI 버튼 클릭 이벤트로 SpinOff스토리 정보를 가져옴.
    public void SetSpinOffStory()
    {
        CommonDefine.eCharacterType curBoyType = Singleton<GameBase>.Instance.dataManager.characterData.hisRoomCharacter;
        for (int i = 0; i < spinOffStoryUnit.Length; i++)
        {
            spinOffStoryUnit[i].SetCurStoryBtn(curBoyType);
        }
    }
}
