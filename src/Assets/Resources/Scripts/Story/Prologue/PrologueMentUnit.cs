/*
 * Plays a scripted series of lines and objects read from XML, one entry at a time. On enable it
 * loads the entries, hides all lines and objects, and waits startDelayTime seconds. It then
 * applies the current entry, which may activate an object and tween in a line at a given position.
 * It moves on when OnFinishCurData is called, either directly or through OnNextForce. After the
 * last entry it sends endCallMessage to endCallObj, if both are set, and deactivates itself.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class PrologueMentUnit : MonoBehaviour {

    /// <summary>
    /// Member names are matched as text against ObjectType, and their values index Objs.
    /// </summary>
    private enum eObjType {
        obj_0,
        MAXCOUNT,
        Undefine,
    }

    private const string STORY_XML_PATH = "Datas/PrologueData/PrologueEndStory";

    public GameObject[] Objs;

    public UILabel[] mentLabel;

    public UITweener[] mentTweener;

    public GameObject endCallObj;

    public string endCallMessage;

    public float startDelayTime = 2f;

    /// <summary>
    /// Starts at 0 and is not reset on enable, so a second enable resumes at the stored index.
    /// </summary>
    private int m_CurStoryIndex;

    private UITweener m_CurTweener;
    /// <summary>
    /// Base duration of each line tweener, captured on first use, so each entry's delay is added to
    /// the base and does not pile up across entries.
    /// </summary>
    private float[] m_MentDuration;

    private List<PrologueStoryData> m_StoryDataList = new List<PrologueStoryData>();

    private void OnEnable() {
        LoadXMLData( );
        InitObj( );
        StartCoroutine(SetDelayStory(startDelayTime));
    }

    private void InitObj() {
        SetMentVisible(false);

        for (int i = 0; i < Objs.Length; i++) {
            Objs[i].SetActive(false);
        }
    }

    private void LoadXMLData() {
        m_StoryDataList = XmlParser.Read<PrologueStoryData>(STORY_XML_PATH);
    }

    private IEnumerator SetDelayStory(float _delayTime) {
        yield return StartCoroutine(DoStartDelay(startDelayTime));
        SetDatas( );
    }

    private IEnumerator DoStartDelay(float _delayTime) {
        yield return new WaitForSeconds(startDelayTime);
    }

    private void SetDatas() {
        SetObj( );
        SetCurMent( );
    }

    private void SetObj() {
        // Guards against an empty list or an index past the end.
        if (m_CurStoryIndex >= m_StoryDataList.Count) {
            return;
        }

        if (string.IsNullOrEmpty(m_StoryDataList[m_CurStoryIndex].ObjectType)) {
            return;
        }

        // "obj_0" activates Objs[0]; a name that is not an eObjType member makes Parse throw.
        PrologueMentUnit.eObjType objType = (eObjType)(System.Enum.Parse(typeof(eObjType), m_StoryDataList[m_CurStoryIndex].ObjectType));
        Objs[(int)(objType)].SetActive(true);
    }

    public void OnFinishCurData() {
        m_CurStoryIndex++;

        Debug.Log("========OnFinishCurData CALL!!");

        if (m_CurStoryIndex >= m_StoryDataList.Count) {
            if (endCallObj != null && !string.IsNullOrEmpty(endCallMessage)) {
                endCallObj.SendMessage(endCallMessage);
            }
            gameObject.SetActive(false);
            return;
        }
        SetDatas( );
    }

    private void SetCurMent() {
        // With no entries left, all lines are hidden and finishing ends the sequence.
        if (m_CurStoryIndex >= m_StoryDataList.Count) {
            SetMentVisible(false);
            OnFinishCurData( );
            return;
        }

        //멘트 리셋 체크
        if (StringToBool(m_StoryDataList[m_CurStoryIndex].isResetMent)) {
            // A reset entry hides every line and goes straight to the next entry without waiting
            // for input.
            SetMentVisible(false);

            OnFinishCurData( );
            return;
        }


        // An entry without text shows nothing new and waits for OnFinishCurData.
        if (string.IsNullOrEmpty(m_StoryDataList[m_CurStoryIndex].Ment)) {
            return;
        }

        int curMentPositionIndex = m_StoryDataList[m_CurStoryIndex].MentPosIndex;
        mentLabel[curMentPositionIndex].text = m_StoryDataList[m_CurStoryIndex].Ment;
        mentTweener[curMentPositionIndex].gameObject.SetActive(true);

        if (m_MentDuration == null) m_MentDuration = System.Array.ConvertAll(mentTweener, _tween => _tween.duration);
        // A base duration of 1.5 with delayTime 0.5 plays this entry's tween over 2 seconds.
        mentTweener[curMentPositionIndex].duration = m_MentDuration[curMentPositionIndex] + m_StoryDataList[m_CurStoryIndex].delayTime;

        mentTweener[curMentPositionIndex].ResetToBeginning( );
        mentTweener[curMentPositionIndex].PlayForward( );
        // Marks that a line has started, which OnNextForce requires before it advances.
        m_CurTweener = mentTweener[curMentPositionIndex];
    }

    public void OnNextForce() {
        // Forcing next before the first line appears does nothing.
        if (m_CurTweener != null) {
            OnFinishCurData( );
        }
    }
    
    private void SetMentVisible(bool _isVisible) {
        for (int i = 0; i < mentTweener.Length; i++) {
            mentTweener[i].gameObject.SetActive(_isVisible);
        }
    }

    private bool StringToBool(string _toBoolean) {
        // Accepts "true" or "false" regardless of case; other text throws.
        return System.Convert.ToBoolean(_toBoolean);
    }
}
