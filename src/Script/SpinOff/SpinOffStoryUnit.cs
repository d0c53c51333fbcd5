/*
 * Drives one spin-off story button for a character. SetCurStoryBtn stores the character and
 * redraws the button from two saved checks: whether the story is open, and whether the matching
 * spin-off item is owned. Pressing the button opens the story scene only when both checks pass, or
 * in test mode. Otherwise it shows a tip for the first missing condition. Opening loads the story
 * script path and the matching info entry, and sets the room as the scene to return to.
 */
using UnityEngine;
using System.Collections.Generic;

public class SpinOffStoryUnit : MonoBehaviour
{
    // 방송 스토리.
    // Field
    const   int STORY_COUNT = 2;

    [SerializeField]
    private int m_StoryIndex;
    public  UISprite[]      BtnSpriteArr;

    const   string  STORY_OPEN_SPRITE   = "btn_p11_1";
    const   string  STORY_CLOSE_SPRITE  = "btn_p11_1_lock";

    public HisRoomTip   tipMent;

    // Field
    CommonDefine.eCharacterType m_CurBoyType;
    bool        m_IsOpenStory;
    bool        m_IsHaveSpinOffLook;

    // Method
    public void SetCurStoryBtn(CommonDefine.eCharacterType _curBoyType)
    {
        m_CurBoyType    = _curBoyType;

        SetStoryBtnUI();
    }

    void SetStoryBtnUI()
    {
        // BtnSpriteArr is indexed by eSpriteType: element 0 is the button and element 1 is the
        // lock image shown while the item is not owned.
        BtnSpriteArr[(int)eSpriteType.button].spriteName    = isOpenStory() ? STORY_OPEN_SPRITE : STORY_CLOSE_SPRITE;
        BtnSpriteArr[(int)eSpriteType.lockImage].gameObject.SetActive(!isHaveCurSpinOffItem());
    }

    public void OnStoryBtn()
    {
        // Test mode skips both checks. Otherwise a closed story is reported before a missing item.
        if ((isOpenStory() && isHaveCurSpinOffItem()) || Singleton<GameBase>.Instance.isTestMode)
        {
            GoStoryPage();
        }
        else if (!isOpenStory())
        {
            tipMent.DoShowTipToast(Localization.Get("HIS_ROOM_TIP_3"));
        }
        else if (!isHaveCurSpinOffItem())
        {
            tipMent.DoShowTipToast(Localization.Get("HIS_ROOM_TIP_2"));
        }
    }

    public void GoStoryPage()
    {
        string spinOffStoryPath     = "Datas/SpinOffStory/SpinOffStory_{0}_{1}";
        // The enum value formats as its name. For example, story index 1 gives SpinOffStory_
        // followed by the character's name and _1.
        string storyScriptPath      = string.Format(spinOffStoryPath, m_CurBoyType, m_StoryIndex);

		Singleton<GameBase>.Instance.dataManager.storyData.SetStoryBoy(m_CurBoyType);    
        Singleton<GameBase>.Instance.dataManager.storyData.SetStoryResourceData(CommonDefine.eScriptType.SpinOffStory, storyScriptPath, CommonDefine.eStoryInfoType.SpecialEpisodeStoryInfo, GetCurStoryInfo());
        // backScene is set before the scene change so the story scene can return to the room.
        Singleton<GameBase>.Instance.dataManager.storyData.backScene    = CommonDefine.eScene.Scene_HisRoom;
        Singleton<GameBase>.Instance.sceneManager.OnChangeScene(CommonDefine.eScene.Scene_Story, true);
    }

    StoryInfo GetCurStoryInfo()
    {
        List<StoryInfo>     storyList   = new List<StoryInfo>();
        // Reads the whole info list again on each call.
        storyList   = XmlParser.Read<StoryInfo>("Datas/SpinOffStory/SpinOffStoryInfo", false, false, false);

        // Rows are grouped STORY_COUNT per character. For example, character value 3 with story
        // index 1 gives row 2 * 3 + 1 = 7.
        int curStoryIndex   = STORY_COUNT * (int)m_CurBoyType + m_StoryIndex;

        return  storyList[curStoryIndex];
    }

    bool        isOpenStory()
    {
        return  Singleton<GameBase>.Instance.dataManager.characterData.IsHaveSpinOffStory( m_CurBoyType, m_StoryIndex);
    }

    bool        isHaveCurSpinOffItem()
    {
        bool    isHaveCurSpinOff    = false;

        // Story 0 checks the spin-off accessory key. Any other index checks the owned-look key for
        // that character, SpinOffLook and the index.
        string  key = !m_StoryIndex.Equals(0) ? string.Format("HaveBoyLook_{0}_{1}_{2}", m_CurBoyType, CommonDefine.eBoyLookType.SpinOffLook, m_StoryIndex) : string.Format("HaveSpinOffAcc_{0}", m_CurBoyType);
        // A missing key defaults to "false", so unsaved items count as not owned.
        string  savedValue        = Singleton<GameBase>.Instance.dataManager.GetData(key, "false");
        isHaveCurSpinOff    = System.Convert.ToBoolean(savedValue);

        return  isHaveCurSpinOff;
    }

    /// <summary>
    /// Position names for BtnSpriteArr; only button and lockImage are used as indices.
    /// </summary>
    private enum   eSpriteType
    {
        button,
        lockImage,

        MAXCOUNT,
        Undefine,
    }
}
