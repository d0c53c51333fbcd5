/*
 * Base for spawned story objects: stores a target object and method name, and OnEndAnimation sends
 * that message only when both are set.
 */
using UnityEngine;

public class StoryObjectUnit : MonoBehaviour 
{
	protected GameObject	m_CallObject	= null;
	protected string 		m_CallFunc		= string.Empty;
	
	public virtual void InitObjectUnit(GameObject _callObject, string _callFunc)
	{
		m_CallObject	= _callObject;
		m_CallFunc		= _callFunc;
	}
	
	public void OnEndAnimation()
	{
		if(m_CallObject != null && !string.IsNullOrEmpty(m_CallFunc))
			m_CallObject.SendMessage(m_CallFunc);
	}
}
