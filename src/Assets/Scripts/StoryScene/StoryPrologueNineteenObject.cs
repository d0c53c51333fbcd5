/*
 * Plays a timed sequence of captions loaded from XML. StartStory reads the entries, hides every
 * caption slot and, after startDelayTime seconds, shows the first entry. Each later entry appears
 * when OnFinishCurData or OnNextForce advances the index, and running past the last entry moves
 * the story scene to its next page.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class StoryPrologueNineteenObject : StoryObjectUnit 
{
	public enum eBGType
	{
		basicBG,
		blackBG,
		MAXCOUNT,
		Undefine
	}

	private const string STORY_XML_PATH = "Datas/PrologueData/PrologueNineteenStory";	// 프롤로그 19번째 스토리의 xml 경로.

	public float startDelayTime = 2.0f;

	// TextUILabel
	public UILabel[] mentLabel;
	// Tweener
	public UITweener[] mentTweener;

	private int m_CurStoryIndex;
	private UITweener m_CurTweener;
	private float[] m_MentDuration;

	private List<PrologueStoryData> m_StoryDataList = new List<PrologueStoryData>();



	public void StartStory()
	{
		LoadXMLData();
		InitObj();
		StartCoroutine(SetDelayStory(startDelayTime));
	}

	private void InitObj()
	{
		SetMentVisible(false);
	}

	private void LoadXMLData()
	{
		m_StoryDataList = XmlParser.Read<PrologueStoryData>(STORY_XML_PATH, false, false, false);
	}

	private IEnumerator SetDelayStory(float _delayTime)
	{
		yield return StartCoroutine(DoStartDelay(startDelayTime));
	}
	
	private IEnumerator DoStartDelay(float _delayTime)
	{
		yield return new WaitForSeconds(startDelayTime);

		SetDatas();
	}

	private void SetDatas()
	{
		SetCurMent();
	}

	public void OnFinishCurData()
	{
		m_CurStoryIndex++;

		if(m_CurStoryIndex >= m_StoryDataList.Count) 
		{
			StorySceneManager.Instance.OnNextEpisodePageBtn(false, -1);
			return;
		}

		SetDatas();
	}

	private void SetCurMent()
	{
		// A reset entry hides all captions and advances at once, recursing through consecutive
		// reset entries; isResetMent must parse with Convert.ToBoolean or a FormatException is
		// thrown.
		if(StringToBool(m_StoryDataList[m_CurStoryIndex].isResetMent))
		{
			SetMentVisible(false);
			OnFinishCurData();
			return;
		}

		// An entry without text shows nothing and does not advance by itself.
		if(string.IsNullOrEmpty(m_StoryDataList[m_CurStoryIndex].Ment))
			return;

		int mentPosIndex = m_StoryDataList[m_CurStoryIndex].MentPosIndex;

		mentLabel[ mentPosIndex ].text = m_StoryDataList[m_CurStoryIndex].Ment;
		mentLabel[ mentPosIndex ].fontSize = m_StoryDataList[m_CurStoryIndex].FontSize;

		mentTweener[ mentPosIndex ].gameObject.SetActive(true);
		// Base durations are captured once, so the added delay does not accumulate: base 1.5 with
		// delayTime 0.5 gives 2.0 each time, not 2.5 on reuse.
		if (m_MentDuration == null) m_MentDuration = System.Array.ConvertAll(mentTweener, _tween => _tween.duration);
		mentTweener[ mentPosIndex ].duration = m_MentDuration[ mentPosIndex ] + m_StoryDataList[m_CurStoryIndex].delayTime;
		mentTweener[ mentPosIndex ].ResetToBeginning();
		mentTweener[ mentPosIndex ].PlayForward();

		m_CurTweener = mentTweener[ mentPosIndex ];
	}

	public void OnNextForce()
	{
		if(m_CurTweener != null)
			OnFinishCurData();
	}

	private void SetMentVisible(bool _isVisible)
	{
		for(int i = 0; i < mentTweener.Length; ++i)
		{
			mentTweener[i].gameObject.SetActive(_isVisible);
		}
	}

	private bool StringToBool(string _toBoolean)
	{
		return System.Convert.ToBoolean(_toBoolean);
	}
}
