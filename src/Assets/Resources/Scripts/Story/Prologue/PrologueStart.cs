/*
 * First prologue stage. It plays entries from an XML script, and each entry sets the background, a
 * line of text, an optional illustration and whether the effect keeps running. On enable it loads
 * the entries and hides the lines, the illustration and the black background. After waiting
 * startDelayTime seconds it applies entry 0. Entries advance through OnFinishCurData, called by
 * OnNextForce or by OnEndPanelVisibleTween. After the last entry the group controller moves to the
 * next stage and this one is hidden.
 */
using System.Collections;
using UnityEngine;

public class PrologueStart : PrologueUnit {

    private const string STORY_XML_PATH = "Datas/PrologueData/PrologueStartStory";
    
	public CherryBlossomEffectManager effectMng;

	public UILabel[] mentLabel;

	public UITweener[] mentTweener;

	public UITweener illustTweener;

    public UISprite blackBG;

    public PrologueGroupController groupController;

    /// <summary>
    /// Member names are matched against the entry's bgType text.
    /// </summary>
    public enum eBGType {
        basicBG,
        blackBG,
        MAXCOUNT,
        Undefine,
    }

    /// <summary>
    /// Matched against ObjectType; only Illust has an effect here.
    /// </summary>
    public enum ePrologueObjType {
        Illust,
        Ment,
        MAXCOUNT,
        Undefine,
    }

    public UITweener groupAlphaTweener;

    public UIPanel groupAlphaPanel;

    public float startDelayTime = 2f;

    private int m_CurStoryIndex;

    /// <summary>
    /// Stays null until an illustration or a line has started, and OnNextForce does nothing before
    /// then.
    /// </summary>
    private UITweener m_CurTweener;
    /// <summary>
    /// Base durations of the line tweeners, captured once so per-entry delays do not accumulate.
    /// </summary>
    private float[] m_MentDuration;

    private System.Collections.Generic.List<PrologueStoryData> m_StoryDataList = new System.Collections.Generic.List<PrologueStoryData>();

    private void OnEnable() {
        LoadXMLData();
        InitObj();
        StartCoroutine(SetDelayStory(startDelayTime));
    }

    private void InitObj() {
        SetMentVisible(false);
        illustTweener.gameObject.SetActive(false);
        blackBG.gameObject.SetActive(false);
    }

    private void LoadXMLData() {
        m_StoryDataList = XmlParser.Read<PrologueStoryData>(STORY_XML_PATH);
    }

    private IEnumerator SetDelayStory(float _delayTime) {
        yield return StartCoroutine(DoStartDelay(startDelayTime));
        SetDatas();
    }

    private IEnumerator DoStartDelay(float _delayTime) {
        yield return new WaitForSeconds(startDelayTime);
    }

    /// <summary>
    /// For the current entry this sets the background, then the line and group fade, then the
    /// illustration, then the effect stop.
    /// </summary>
    private void SetDatas() {
        SetBG();
        SetCurMent();
        SetObjType();
        SetEffect();
    }

    /// <summary>
    /// Stops the group fade tween, hides every line and advances, so the entry after a reset starts
    /// from a cleared screen.
    /// </summary>
    public void OnEndPanelVisibleTween() {
        groupAlphaTweener.enabled = false;

        SetMentVisible(false);

        OnFinishCurData( );
    }

    public void OnFinishCurData() {
        m_CurStoryIndex++;

        // Passing false hides this stage as the group moves on.
        if (m_CurStoryIndex >= m_StoryDataList.Count) {
            groupController.SetEndPrologueUnit(false);
            return;
        }

        SetDatas( );
    }

    private void SetBG() {
        // Parse throws if bgType is not a member; the default "basicBG" hides the black
        // background.
        PrologueStart.eBGType curBgType = (PrologueStart.eBGType)(System.Enum.Parse(typeof(PrologueStart.eBGType), m_StoryDataList[m_CurStoryIndex].bgType));
        blackBG.gameObject.SetActive(curBgType.Equals(eBGType.blackBG));
    }

    private void SetObjType() {
        if (string.IsNullOrEmpty(m_StoryDataList[m_CurStoryIndex].ObjectType)) {
            return;
        }
        
        if (((PrologueStart.ePrologueObjType)(System.Enum.Parse(typeof(PrologueStart.ePrologueObjType), m_StoryDataList[m_CurStoryIndex].ObjectType))).Equals(PrologueStart.ePrologueObjType.Illust)) {
            illustTweener.gameObject.SetActive(true);
            illustTweener.ResetToBeginning( );
            illustTweener.PlayForward();
            m_CurTweener = illustTweener;

            // The star sound plays each time the illustration is shown.
            AudioController.Play("pr_star");
        }
    }

    private void SetEffect() {
		// Only a false value acts here, calling DoLeavesTweenStop; a true value starts nothing.
		if( !StringToBool( m_StoryDataList[m_CurStoryIndex].EffectPlay ) ){
			effectMng.DoLeavesTweenStop();
		}
    }

    private void SetCurMent() {        
		//멘트 리셋 체크
		if ( StringToBool( m_StoryDataList[m_CurStoryIndex].isResetMent ) ) {
            groupAlphaTweener.ResetToBeginning();
            groupAlphaTweener.PlayForward();
        }
        else {

            groupAlphaPanel.alpha = 1;
        }

		// Entries without text leave the lines already shown as they are.
		if(string.IsNullOrEmpty(m_StoryDataList[m_CurStoryIndex].Ment)){
			return;
		}
		
		int curMentPositionIndex = m_StoryDataList[m_CurStoryIndex].MentPosIndex;
		mentLabel[curMentPositionIndex].text = m_StoryDataList[m_CurStoryIndex].Ment;
		mentTweener[curMentPositionIndex].gameObject.SetActive(true);

		if (m_MentDuration == null) m_MentDuration = System.Array.ConvertAll(mentTweener, _tween => _tween.duration);
		// A base of 1.5 plus delayTime 0.5 gives a 2-second tween for this line.
		mentTweener[curMentPositionIndex].duration = m_MentDuration[curMentPositionIndex] + m_StoryDataList[m_CurStoryIndex].delayTime;

		mentTweener[curMentPositionIndex].ResetToBeginning();
		mentTweener[curMentPositionIndex].PlayForward();
		m_CurTweener = mentTweener[curMentPositionIndex];
    }

    public void OnNextForce() {
        // Forcing next is ignored while the group fade is playing, so a tap cannot advance in the
        // middle of it.
        if (groupAlphaTweener.isActiveAndEnabled) {
            return;
        }

		if( m_CurTweener != null){
			OnFinishCurData();
		}
    }
    
	private void SetMentVisible(bool _isVisible){
		for(int i =0; i < mentTweener.Length; i++){
			mentTweener[i].gameObject.SetActive(_isVisible);
		}
	}

    private bool StringToBool(string _toBoolean) {
        return System.Convert.ToBoolean(_toBoolean);
    }

    /// <summary>
    /// Behaves exactly like OnNextForce.
    /// </summary>
    public void OnTest() {
        OnNextForce( );
    }

}
