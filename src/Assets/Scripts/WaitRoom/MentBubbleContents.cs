/*
 * Speech bubble that SetMent fills and plays. The coroutine restarts the tweens, shows the bubble
 * with a sound and sets the text, then stays alive until OnEndTypeWritterEffect is called.
 * OnDisable rewinds the typewriter and tweens.
 */
using UnityEngine;
using System.Collections;

public class MentBubbleContents : MonoBehaviour {

	private const string BUBBLE_SOUND = "effect_textballon";

	[SerializeField]
	private UILabel	m_MentLabel;

	[SerializeField]
	private TypewriterEffect m_TypeWriterEffect;

	[SerializeField]
	private UITweener[] m_BubbleTween;

	[SerializeField]
	private GameObject m_CurObjRoot;

	/// <summary>
	/// True from SetMent until OnEndTypeWritterEffect; while it is true, SetMent keeps yielding.
	/// </summary>
	private bool m_IsSendEvent = false;

	void OnDisable()
	{
		m_TypeWriterEffect.ResetToBeginning();
		ResetTweener();
	}
	
	public void OnEndTypeWritterEffect()
	{
		m_IsSendEvent = false;
	}
	
	public IEnumerator SetMent(string _text)
	{
		m_IsSendEvent = true;
		
		ResetTweener();
		
		SetBubbleActive(true);	
		SetTextEffect(_text);
		
		// If OnEndTypeWritterEffect is never called, this loop never ends and a caller yielding on
		// it stalls.
		while(m_IsSendEvent)
		{
			yield return null;
		}
	}
	
	private void SetTextEffect(string _text)
	{
		// Turns literal backslash-n pairs in the data into real line breaks.
		m_MentLabel.text = _text.Replace("\\n","\n");
	}
	
	private void ResetTweener()
	{
		for(int i =0 ; i < m_BubbleTween.Length; i++)
		{
			// Re-enabled first so a tween that finished and disabled itself plays again.
			m_BubbleTween[i].enabled = true;
			m_BubbleTween[i].ResetToBeginning();
			m_BubbleTween[i].PlayForward();
		}
	}
	
	public void ReverseTweener()
	{
		for(int i =0 ; i < m_BubbleTween.Length; i++)
		{
			m_BubbleTween[i].enabled = true;
			m_BubbleTween[i].PlayReverse();
		}
	}

	public void SetBubbleActive(bool _isActive){
		m_CurObjRoot.SetActive(_isActive);

		if(_isActive)
		{
			AudioController.Play(BUBBLE_SOUND);
		}
	}
}
