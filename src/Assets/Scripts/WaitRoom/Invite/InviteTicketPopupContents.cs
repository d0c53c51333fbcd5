/*
 * One boy's entry in the ticket popup. Its states index m_Btns: NowApply 0 (already invited),
 * UseInviteTicket 1, Select 2. Pressing an unused entry broadcasts ACTION_SELECT_TICKET_INVITEBOY,
 * so it shows Select while every other enabled, not-yet-invited entry returns to UseInviteTicket.
 */
using UnityEngine;

public class InviteTicketPopupContents : MonoBehaviour {

	public enum eInviteTicketType{
		NowApply=0,
		UseInviteTicket,
		Select,
		Undefine
	}
	
	[SerializeField]
	private UISprite m_CharacterSprite;
	
	[SerializeField]
	private GameObject[] m_Btns;
	
	private CommonDefine.eCharacterType m_BoyType;
	private eInviteTicketType m_CurInviteType;
	private GameObject m_CurBoyObject;
	
	void OnEnable(){
		EventManager.ACTION_SELECT_TICKET_INVITEBOY += ActionSelectInviteBoy;
	}
	
	void OnDisable(){
		EventManager.ACTION_SELECT_TICKET_INVITEBOY -= ActionSelectInviteBoy;
	}
	
	private void ActionSelectInviteBoy(CommonDefine.eCharacterType _boyType){
		// Already-invited entries stay fixed whatever another entry selects.
		if(m_CurInviteType.Equals(eInviteTicketType.NowApply))
			return;
		
		if(m_BoyType.Equals(_boyType))
		{
			SetInviteBtn(eInviteTicketType.Select);
		}
		else
		{
			SetInviteBtn(eInviteTicketType.UseInviteTicket);
		}
	}

	public void SetBoyContents(CommonDefine.eCharacterType _boyType, string _spriteName){
		m_BoyType = _boyType;
		m_CharacterSprite.spriteName = _spriteName;
		
		// The saved "_isInvite" flag alone decides between the invited state and the ticket
		// button.
		bool isInvite = Singleton<GameBase>.Instance.dataManager.GetBooleanByKey("false", new string[]{_boyType.ToString(), "_isInvite"});
		if(isInvite){
			SetInviteBtn(eInviteTicketType.NowApply);
		}
		else{
			SetInviteBtn(eInviteTicketType.UseInviteTicket);
		}
	}
	
	private void SetInviteBtn(eInviteTicketType _inviteType){
		m_CurInviteType = _inviteType;
		
		for(int i = 0; i < m_Btns.Length; i++)
		{
			m_Btns[i].SetActive( i == (int)_inviteType);
		}
	}
	
	public void OnSelect(){
		
		switch(m_CurInviteType){
		case eInviteTicketType.NowApply: break;
		// The popup manager also receives this broadcast and stores it as the pending choice.
		case eInviteTicketType.UseInviteTicket:
			EventManager.ACTION_SELECT_TICKET_INVITEBOY.Invoke(m_BoyType);
			SetInviteBtn(eInviteTicketType.Select);
			AudioController.Play("effect_invite");
			break;
		// Pressing an entry that is already selected only replays the sound.
		case eInviteTicketType.Select:
			AudioController.Play("effect_invite");
			break;
		}
	}
}
