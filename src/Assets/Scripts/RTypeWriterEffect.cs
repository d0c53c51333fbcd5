/*
 * Reveals a string in a label one character per step, optionally playing a random typing sound
 * each step. OnEnable fills m_SkipList from skipWriter, and StartWriteEffect waits skipEffectSpeed
 * after those characters and writeEffectSpeed after the others, stopping once the label text
 * equals the full string. StopEffect writes the full string, which ends a running effect at its
 * next check.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Text;

public class RTypeWriterEffect : MonoBehaviour {

	public float writeEffectSpeed = 0.1f;
	public char[] skipWriter;
	public float skipEffectSpeed = 0.1f;
	List<char> m_SkipList = new List<char>();

	public string[] typeSound;

	UILabel m_CurLabel;
	string m_CompleteMent;

	void OnEnable ()
	{
		// Runs on each enable and appends again; the duplicates don't change what Contains
		// returns.
		for ( int i = 0 ; i < skipWriter.Length ; i ++ )
		{
			m_SkipList.Add(skipWriter[i]);
		}
	}

	/// <summary>
	///  글씨 효과. (사운드X) 
	/// </summary>
	/// <returns>The write effect.</returns>
	/// <param name="_label">Label.</param>
	/// <param name="_ment">Ment.</param>
	/// <param name="_isUseChar">If set to <c>true</c> is use character.</param>
	public IEnumerator StartWriteEffect (UILabel _label, string _ment, Color _color, bool _isUseChar)
	{
		m_CurLabel = _label;
		m_CompleteMent = _ment;
		char[] mentArr = _ment.ToCharArray();
		m_CurLabel.color = _color;

		int mentCount = 0;

		StringBuilder sb = new StringBuilder();

		float skipTimer = writeEffectSpeed;
		
		while(m_CurLabel.text.Equals(_ment) == false)
		{
			if ( typeSound.Length > 0 )
			{
				int ranNum = Random.Range(0, typeSound.Length);
				if ( string.IsNullOrEmpty(typeSound[ranNum]) == false )
				{
					AudioController.Play(typeSound[ranNum]);
				}
			}
			// Without _isUseChar, or once past the last character, the full string is set in one
			// step.
			if ( _isUseChar && mentCount < mentArr.Length )
			{
				// The wait after each character depends on that character: for "Hi." with '.'
				// listed, the waits are writeEffectSpeed twice and then skipEffectSpeed, after
				// which the text matches and the loop ends.
				if ( m_SkipList.Contains(mentArr[mentCount]) == false )
				{
					skipTimer = writeEffectSpeed;
				}
				else
				{
					skipTimer = skipEffectSpeed;
				}
				sb.Append(mentArr[mentCount]);
				m_CurLabel.text = sb.ToString();
			}
			else
			{
				m_CurLabel.text = _ment;
			}
			yield return new WaitForSeconds(skipTimer);
			mentCount ++;
		}

		yield break;
	}

	public void StopEffect ()
	{
		m_CurLabel.text = m_CompleteMent;
	}
}
