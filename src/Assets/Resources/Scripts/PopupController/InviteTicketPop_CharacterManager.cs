/*
 * Ticket version of the invite popup: on enable it lays out InviteTicketPopupContents entries,
 * sets the BoyTicket goods value to "1", takes over escape handling, and subscribes to the
 * ticket-selection and invite events. A selection broadcast from an entry is stored in
 * m_SelectCharType and, in the wait room, mirrored to inviteBoyMng. Confirming with a selection
 * spends the ticket, saves the "<type>_isInvite" flag, saves to the cloud and closes. Confirming
 * with nothing chosen, or pressing escape, shows an alert instead.
 */
using UnityEngine;

public class InviteTicketPop_CharacterManager : RPopupController {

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
	private InviteTicketPopupContents m_ContentsPrefab;

	[SerializeField]
	private Vector2 m_ContentsGrid;

	[SerializeField]
	private int m_LineContentsCount = 3;

	/// <summary>
	/// Stays Undefine until an entry broadcasts a choice; OnUseInviteTiketOK reads Undefine as
	/// "nothing picked".
	/// </summary>
	private CommonDefine.eCharacterType m_SelectCharType = CommonDefine.eCharacterType.Undefine;

	void OnEnable(){
		CreateCharacterContents();
		Singleton<GameBase>.Instance.goodsManager.SetGoodsValue(CommonDefine.eGoodsType.BoyTicket, "1");

		// Raising isDontUseESC and hooking EVENT_ESCAPE go together. OnClosePopup clears both, and
		// EventEscape and OnAlertOK toggle them around the alert.
		Singleton<GameBase>.Instance.backManager.isDontUseESC = true;
		EventManager.EVENT_ESCAPE += EventEscape;
		EventManager.ACTION_SELECT_TICKET_INVITEBOY += ActionSelectInviteBoy;
		EventManager.EVENT_INVITEBOY += EventInviteBoy;
	}

	void OnDisable(){
		EventManager.ACTION_SELECT_TICKET_INVITEBOY -= ActionSelectInviteBoy;
		EventManager.EVENT_INVITEBOY -= EventInviteBoy;
	}

	/// <summary>
	/// Unsubscribes itself, so it runs at most once per enable, including the invoke made from
	/// OnClosePopup.
	/// </summary>
	private void EventInviteBoy(){
		EventManager.EVENT_INVITEBOY -= EventInviteBoy;
	}

	private void ActionSelectInviteBoy(CommonDefine.eCharacterType _boyType){
		if(Singleton<GameBase>.Instance.sceneManager.curScene.curSceneType.Equals(CommonDefine.eScene.Scene_WaitRoom))
		{
			WaitRoomSceneManager.Instance.inviteBoyMng.selectBoyByInvitePop = _boyType;	
		}
		m_SelectCharType = _boyType;
	}

	public override void OnClosePopup ()
	{
		base.OnClosePopup ();
		Singleton<GameBase>.Instance.backManager.isDontUseESC = false;
		EventManager.EVENT_ESCAPE -= EventEscape;
		// The null check skips the invoke when EVENT_INVITEBOY has no subscribers.
		if(EventManager.EVENT_INVITEBOY != null)
			EventManager.EVENT_INVITEBOY.Invoke();
	}

	/// <summary>
	/// Unhooks escape while the alert is up so repeated presses do not stack alerts. The alert is
	/// given this gameObject and the name OnAlertOK, and OnAlertOK re-hooks escape.
	/// </summary>
	private void EventEscape(){
		EventManager.EVENT_ESCAPE -= EventEscape;
		Singleton<GameBase>.Instance.backManager.isDontUseESC = true;
		Singleton<GameBase>.Instance.popupManager.CreateCommonPopup(this.gameObject, "OnAlertOK", string.Empty,Localization.Get("COMMON_ALERT", true),Localization.Get("INVITE_ALERT", true),Localization.Get("COMMON_OK", true),string.Empty, false, false);
	}

	private void OnAlertOK(){
		EventManager.EVENT_ESCAPE += EventEscape;
		Singleton<GameBase>.Instance.backManager.isDontUseESC = false;
	}

	public override bool CheckMenuallyConditionCheck ()
	{
		base.CheckMenuallyConditionCheck ();

		// int.Parse throws on a non-numeric value. "1" allows the popup and "0" refuses it.
		int ticketValue = int.Parse(Singleton<GameBase>.Instance.goodsManager.boyTicketValue);
		if(ticketValue > 0)
			return true;
		else
			return false;
	}

	private void CreateCharacterContents(){

		Vector2 startPt = new Vector2(0f, 0f);
		int lineCount = 0;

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

			InviteTicketPopupContents contents = GameObject.Instantiate(m_ContentsPrefab);
			contents.SetBoyContents(m_InviteBoyInfo[i].boyType, m_InviteBoyInfo[i].spriteName);

			contents.transform.parent = m_CharacterRoot.transform;
			contents.transform.localScale = Vector3.one;

			contents.transform.localPosition = new Vector3(startPt.x, startPt.y, 0f);
		}
	}

	public void OnUseInviteTiketOK(){

		// An OK with no boy chosen falls back to the escape alert and spends nothing.
		if(m_SelectCharType.Equals(CommonDefine.eCharacterType.Undefine))
		{
			EventEscape();
			return;
		}

		Singleton<GameBase>.Instance.goodsManager.SetGoodsValue(CommonDefine.eGoodsType.BoyTicket, "0");
		// For a type named T the saved key is "T_isInvite". The contents classes read the same key
		// back as the parts {T, "_isInvite"}.
		Singleton<GameBase>.Instance.dataManager.SaveCurData(string.Format("{0}{1}",m_SelectCharType, "_isInvite"),"true");
		Singleton<GameBase>.Instance.dataManager.SaveCloud();
		OnClosePopup();
	}
}
