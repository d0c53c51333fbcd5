/*
 * Types a sequence of styled text fragments, one label per fragment, and lays them out left to
 * right in lines. SetMainMent clears old labels, takes the array under jsonKey and calls SetMent.
 * Each fragment's coroutine types its text through writerEffect, then OnEndWriterEffect advances
 * the index and spawns the next fragment, or runs the end callback after the last one. The layout
 * state (x cursor, line y and tallest font on the line) is shared across these steps, so fragments
 * are handled strictly in order.
 */
using UnityEngine;
using System.Collections;
using BecomeSDK;

public class StoryBoyIntroduceMentManager : MonoBehaviour
{
    /// <summary>
    /// Member order must match colorArr: each fragment's Color name is parsed into this enum, and
    /// its value indexes colorArr.
    /// </summary>
    private enum eColorType
    {
        introduce_boy_1 = 0,
        introduce_boy_2,
        introduce_boy_3,
        introduce_boy_4,
        introduce_boy_5,
        introduce_Common,
        normal,
        Undefine
    }

    #region Variable
    public Color[] colorArr = null;

    public UILabel targetLabel = null;
    public GameObject mentLabelRoot = null;
    public RTypeWriterEffect writerEffect = null;

    public string jsonKey = string.Empty;

    public float fontPaddingY = 5f;
    public bool isUseTypingEffectChar = true;
    private int m_MentIndex = 0;
    private int m_CurEffectIndex = 0;

    // 한 줄에서 가장 큰 FontSize를 체크
    private int m_CurLineBigFontSize = 0;
    /// <summary>
    /// Y position of the current line; it only decreases as lines are added, so each new line sits
    /// lower.
    /// </summary>
    private float m_CurLineY = 0;
    private float m_CurLineX = 0;

    private UILabel m_CurLabel = null;
    private JSONObject m_MentGroupJson = null;
    private System.Action m_EndCallAction = null;
    #endregion

    public void SetMainMent(JSONObject _mentGroupJson, System.Action _endCallAction)
    {
        ResetMent();

        m_EndCallAction = _endCallAction;

        m_MentGroupJson = _mentGroupJson[jsonKey];
        SetMent();
    }

    /// <summary> 멘트 관련 변수 리셋 </summary>
    private void ResetMent()
    {
        m_MentIndex = 0;
        m_CurEffectIndex = 0;
        m_CurLineBigFontSize = 0;
        m_CurLineY = 0;
        m_CurLineX = 0;

        foreach (Transform child in mentLabelRoot.transform)
            Destroy(child.gameObject);
    }

    private void SetMent()
    {
        // targetLabel is a template; every fragment gets its own copy under mentLabelRoot, and
        // ResetMent destroys those copies.
        UILabel newLabel = Instantiate(targetLabel);
        newLabel.transform.parent = mentLabelRoot.transform;
        newLabel.transform.localScale = Vector3.one;
        newLabel.transform.localPosition = Vector3.zero;
        newLabel.gameObject.SetActive(true);

        JSONObject curMentInfoJson = m_MentGroupJson[m_MentIndex];
        StartCoroutine(SetCurLabelText(curMentInfoJson, newLabel));

        int paddingX = System.Convert.ToInt32((curMentInfoJson["PosX"].ToString()));
        int paddingY = System.Convert.ToInt32((curMentInfoJson["PosY"].ToString()));

        // PosX, PosY and ChangeLine must hold an integer or boolean text; System.Convert throws
        // otherwise.
        SetLabelPos(newLabel, System.Convert.ToBoolean(curMentInfoJson["ChangeLine"].ToString()), paddingX, paddingY);
    }

    private IEnumerator SetCurLabelText(JSONObject _mentInfoJson, UILabel _label)
    {
        int fontSize = System.Convert.ToInt32((_mentInfoJson["Size"].ToString()));
        _label.fontSize = fontSize;

        // Surrounding double quotes are stripped first; a color name that is not in eColorType
        // makes Enum.Parse throw.
        eColorType colorType = (eColorType)System.Enum.Parse(typeof(eColorType), _mentInfoJson["Color"].ToString().Trim(new char[] { '"' }));

        // Sound Effect
        string sfx = _mentInfoJson["SFX"].ToString().Trim(new char[] { '"' });
        if (!string.IsNullOrEmpty(sfx))
            AudioController.Play(sfx);

        yield return StartCoroutine(writerEffect.StartWriteEffect(_label, _mentInfoJson["Ment"].ToString().Trim(new char[] { '"' }), colorArr[(int)colorType], isUseTypingEffectChar));

        // The tallest font is recorded only after typing finishes, so a later fragment that starts
        // a new line steps down by it.
        if (m_CurLineBigFontSize < fontSize)
        {
            m_CurLineBigFontSize = fontSize;
        }
        m_CurLabel = _label;

        OnEndWriterEffect();
    }

    private void SetLabelPos(UILabel _label, bool _isChangeLine, int _paddingX, int _paddingY)
    {
        if (_isChangeLine)
            InitLine();

        // The offsets shift only this fragment and are not stored; the next fragment's x comes
        // from the width added in OnEndWriterEffect.
        _label.transform.localPosition = new Vector3(m_CurLineX + _paddingX, m_CurLineY + _paddingY, 0);
    }

    private void InitLine()
    {
        // Example: with a tallest font of 40 and fontPaddingY 5, the next line starts 35 units
        // lower, so a larger fontPaddingY packs lines closer together.
        m_CurLineY -= (m_CurLineBigFontSize - fontPaddingY);
        m_CurLineBigFontSize = 0;
        m_CurLineX = 0;
    }

    // 현재 텍스트 효과 끝
    public void OnEndWriterEffect()
    {
        // m_CurLabel is the label just typed, so its width moves the x cursor past it for the next
        // fragment.
        m_CurLineX += m_CurLabel.width;
        m_MentIndex++;

        // After the last fragment, the callback runs and no label is spawned; m_MentIndex then
        // equals Count, which OnNext treats as finished.
        if (m_MentGroupJson.Count <= m_MentIndex)
        {
            m_EndCallAction();
            return;
        }

        SetMent();
    }

    // 넘기기 버튼 클릭 시(스토리팝업 클릭)
    public bool OnNext()
    {
        Debug.LogFormat("jsonCount : {0}\t> mentIndex : {1}", m_MentGroupJson.Count, m_MentIndex);
        // 연출 도중이라면
        if (m_MentGroupJson.Count > m_MentIndex)
        {
            // While fragments remain, a press only stops the current typing and returns false;
            // true means every fragment has been shown.
            writerEffect.StopEffect();
            return false;
        }

        return true;
    }
}
