/*
 * On Start, marks every listed popup for auto-opening and runs the condition check only on those
 * flagged as start popups.
 */
using UnityEngine;

public class ScenePopupManager : MonoBehaviour
{
	public RPopupController[] m_CurScenePopup;

	void Start()
	{
		for(int i = 0; i < m_CurScenePopup.Length; i++)
		{
			m_CurScenePopup[i].isAutoOpen = true;
			
			if(m_CurScenePopup[i].isStartPopup)
			{
				m_CurScenePopup[i].PopupConditionCheck();
			}
		}
	}
}
