/*
 * On enable, builds a grid of InvitePopupContents entries, one for each configured boy entry,
 * under m_CharacterRoot. Closing the popup notifies EVENT_INVITEBOY after the base close. The
 * gotya button requests the scene change first and then closes the popup.
 */
using UnityEngine;

public class InvitePop_CharacterManager : RPopupController {

	[System.Serializable]
	public class InviteBoyInfo {
		public CommonDefine.eCharacterType boyType = CommonDefine.eCharacterType.Undefine;
		public string spriteName = string.Empty;
	}

	[SerializeField]
	private InviteBoyInfo[] m_InviteBoyInfo;

	[SerializeField]
	private GameObject m_CharacterRoot;

	[SerializeField]
	private InvitePopupContents m_ContentsPrefab;

	[SerializeField]
	private Vector2 m_ContentsGrid;

	[SerializeField]
	private int m_LineContentsCount = 3;

	void OnEnable(){
		CreateCharacterContents();
	}

	public override void OnClosePopup ()
	{
		base.OnClosePopup ();
		// Raised after the base close, so listeners see the popup already closed.
		EventManager.EVENT_INVITEBOY.Invoke();
	}

	private void CreateCharacterContents(){

		Vector2 startPt = new Vector2(0f, 0f);
		int lineCount = 0;

		// Layout walk with m_LineContentsCount 3: entries 1 and 2 each step right by
		// m_ContentsGrid.x, and entry 3 resets x to 0 and drops y by m_ContentsGrid.y. Entry 4
		// therefore lands at (grid.x, -grid.y). A count of 0 throws DivideByZeroException once a
		// second entry exists.
		for(int i = 0; i < m_InviteBoyInfo.Length; i++)
		{
			if(i != 0)
			{
				if(i % m_LineContentsCount == 0)
				{
					startPt.x = 0f;
					startPt.y -= m_ContentsGrid.y;
					lineCount ++;
				}
				else
				{
					startPt.x += m_ContentsGrid.x;
				}
			}

			InvitePopupContents contents = GameObject.Instantiate(m_ContentsPrefab);
			contents.SetBoyContents(m_InviteBoyInfo[i].boyType, m_InviteBoyInfo[i].spriteName);

			// The parent is set before scale and position so that both are applied relative to the
			// root.
			contents.transform.parent = m_CharacterRoot.transform;
			contents.transform.localScale = Vector3.one;

			contents.transform.localPosition = new Vector3(startPt.x, startPt.y, 0f);
		}
	}

	public void OnGoToGotyaPage(){
		Singleton<GameBase>.Instance.sceneManager.OnChangeScene(CommonDefine.eScene.Scene_Gotya, true);
		OnClosePopup();
	}
}
