/*
 * Plays a prologue scene of speech bubbles and props driven by an XML list of StoryBubbleInfo
 * rows. SetBubbleScript loads the rows, hides bubbles and props, shows the first row and disables
 * the scene's next-page collider. Each OnNextBtn call advances one row. A row flagged
 * isClearBubbles instead plays bubbleClearTweener, and OnEndVisibleTweener then hides all bubbles
 * and moves on. After the last row, the story advances to the next episode page once, guarded by
 * isEnd.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Every field is a string as read from XML; SetData converts the booleans, numbers and enum names,
/// so values that don't match those formats make parsing throw.
/// </summary>
public class StoryBubbleInfo
{
    public string BubbleType = string.Empty;
    public string Script = string.Empty;
    public string SFX = string.Empty;
    public string BubblePosType = string.Empty;
    public string isClearBubbles = "false";
    public string FontSize = "30";
    public string BubbleScale = "1";
    public string ObjectType = string.Empty;
    public string isUseCamEffect = "false";
}

public class StoryBubbleScript : StoryObjectUnit {

    #region Enum
    /// <summary>
    /// Values index bubbleUnitArr; Undefine appears only when every unit is being hidden.
    /// </summary>
    public enum eBubblePosType
    {
        Pos_0 = 0,
        Pos_1,
        Pos_2,
        Pos_3,
        Pos_4,
        Pos_5,
        Pos_6,
        Pos_7,
        MAXCOUNT,
        Undefine
    }

    public enum eBubbleType
    {
        Orange = 0,
        Green,
        White,
        MAXCOUNT,
        Undefine
    }

    /// <summary>
    /// Values index ObjArr, so ObjArr needs an entry for every member the data uses.
    /// </summary>
    public enum eObjectType
    {
        Obj_1 = 0,
        Obj_2,
        Obj_3,
        Obj_4,
        MAXCOUNT,
        Undefine
    }

    private const string SCRIPT_PATH = "Datas/PrologueData/BubbleStory/{0}";
    #endregion

    #region Variable
    public GameObject[] ObjArr = null;
    public BubbleScriptUnit[] bubbleUnitArr = null;
    public GameObject bubbleRoot = null;
    public UITweener bubbleClearTweener = null;

    private List<StoryBubbleInfo> m_BubbleInfoList = new List<StoryBubbleInfo>();
    private int m_CurIndex = 0;
    /// <summary>
    /// Set once the rows run out; later next calls return at once, so the page advance fires only
    /// once.
    /// </summary>
    private bool isEnd = false;
    #endregion

    public void SetBubbleScript(string _filePath)
    {
        m_BubbleInfoList = XmlParser.Read<StoryBubbleInfo>(
            string.Format(SCRIPT_PATH, _filePath), false, false, false
        );
        InitObj();
        InitObjArr();
        SetData();
        StorySceneManager.Instance.SetNextPageColliderEnable(false);
    }

    private void InitObj()
    {
        // With the second argument true, every bubble unit is hidden and the position argument is
        // ignored.
        SetUnitVisible(eBubblePosType.Undefine, true);
        // Rewinds the clear tween so the next clear row plays it from the start.
        bubbleClearTweener.ResetToBeginning();
    }

    private void InitObjArr()
    {
        for (int i = 0; i < ObjArr.Length; i++)
            ObjArr[i].SetActive(false);
    }

    private void SetData()
    {
        // A clear row stops here with no sound, bubble or prop; progress resumes only through
        // OnEndVisibleTweener.
        bool isClearTextBox = System.Convert.ToBoolean(m_BubbleInfoList[m_CurIndex].isClearBubbles);

        // 텍스트 박스 클리어
        if (isClearTextBox)
        {
            bubbleClearTweener.enabled = true;
            bubbleClearTweener.PlayForward();
            return;
        }

        AudioController.Play(m_BubbleInfoList[m_CurIndex].SFX);

        bool isUseCamEffect = System.Convert.ToBoolean(m_BubbleInfoList[m_CurIndex].isUseCamEffect);
        if (isUseCamEffect)
            StorySceneManager.Instance.objectMng.DoCameraShake();

        if (!string.IsNullOrEmpty(m_BubbleInfoList[m_CurIndex].BubbleType))
        {
            // Print Bubble (Text)
            eBubbleType bubbleType = (eBubbleType)System.Enum.Parse(typeof(eBubbleType), m_BubbleInfoList[m_CurIndex].BubbleType);
            // Example: BubblePosType "Pos_2" gives index 2, so bubbleUnitArr[2] shows the text,
            // and earlier bubbles stay visible because SetUnitVisible only turns one unit on.
            eBubblePosType bubblePosType = (eBubblePosType)System.Enum.Parse(typeof(eBubblePosType), m_BubbleInfoList[m_CurIndex].BubblePosType);
            // Scale and font size may carry surrounding quotes, which are trimmed; the field
            // defaults are "1" and "30".
            float bubbleScale = float.Parse(m_BubbleInfoList[m_CurIndex].BubbleScale.Trim(new char[] { '"' }));
            int bubbleFontSize = int.Parse(m_BubbleInfoList[m_CurIndex].FontSize.Trim(new char[] { '"' }));
            bubbleUnitArr[(int)bubblePosType].SetBubble(m_BubbleInfoList[m_CurIndex].Script, bubbleType, bubbleScale, bubbleFontSize);
            SetUnitVisible(bubblePosType);
        }

        if (!string.IsNullOrEmpty(m_BubbleInfoList[m_CurIndex].ObjectType))
        {
            // Print Object
            eObjectType objType = (eObjectType)System.Enum.Parse(typeof(eObjectType), m_BubbleInfoList[m_CurIndex].ObjectType.Trim(new char[] { '"' }));
            ObjArr[(int)objType].SetActive(true);
        }
    }

    public void SetUnitVisible(eBubblePosType _posType, bool _totalVisibleFalse = false)
    {
        for (int i = 0; i < bubbleUnitArr.Length; i++)
        {
            if (_totalVisibleFalse)
                bubbleUnitArr[i].gameObject.SetActive(false);
            else
            {
                // The loop stops at the matching unit, and the other units keep their current
                // state.
                if (((int)_posType).Equals(i))
                {
                    bubbleUnitArr[i].gameObject.SetActive(true);
                    break;
                }
            }
        }
    }

    public void OnEndVisibleTweener()
    {
        InitObj();
        OnNextBtn();
    }

    public void OnNextBtn()
    {
        if (isEnd)
            return;

        // Example: with 3 rows, the first two calls show rows 1 and 2; the third reaches 3, sets
        // isEnd and advances the page.
        m_CurIndex++;

        if (m_CurIndex >= m_BubbleInfoList.Count)
            isEnd = true;
        else
        {
            SetData();
            return;
        }

        StorySceneManager.Instance.OnNextEpisodePageBtn(false, -1);
    }

    public void OnTest()
    {
        Debug.Log("OnTest!!");
    }
}
