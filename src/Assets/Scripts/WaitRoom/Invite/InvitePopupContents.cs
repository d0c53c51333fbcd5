/*
 * One boy's entry in the invite popup. It shows the m_Btns object whose index equals the state
 * value: NowApply 0, DontHave 1, CanInvite 2. Pressing an entry broadcasts
 * ACTION_SELECT_INVITEBOY, and every enabled entry updates from that broadcast.
 */
using UnityEngine;

public class InvitePopupContents : MonoBehaviour {

	public enum eInviteType{
		NowApply = 0,
		DontHave,
		CanInvite,
		Undefine
	}

	[SerializeField]
	private UISprite m_CharacterSprite;

	[SerializeField]
	private GameObject[] m_Btns;

	private CommonDefine.eCharacterType m_BoyType;
	private eInviteType m_CurInviteType;
	private GameObject m_CurBoyObject;

	void OnEnable(){
		EventManager.ACTION_SELECT_INVITEBOY += ActionSelectInviteBoy;
	}

	void OnDisable(){
		EventManager.ACTION_SELECT_INVITEBOY -= ActionSelectInviteBoy;
	}

	private void ActionSelectInviteBoy(CommonDefine.eCharacterType _boyType){

		// DontHave entries ignore every broadcast, so a boy who was never invited keeps an
		// unusable button.
		if(m_CurInviteType.Equals(eInviteType.DontHave))
			return;
		
		// The matching entry becomes NowApply and records itself as selectBoyByInvitePop; any
		// other real boy drops to CanInvite.
		if(_boyType.Equals(m_BoyType))
		{
			SetInviteBtn(eInviteType.NowApply);
			WaitRoomSceneManager.Instance.inviteBoyMng.selectBoyByInvitePop = _boyType;
		}
		else if(_boyType.Equals(CommonDefine.eCharacterType.girl))
		{
			WaitRoomSceneManager.Instance.inviteBoyMng.selectBoyByInvitePop = CommonDefine.eCharacterType.girl;
		}
		else
		{
			SetInviteBtn(eInviteType.CanInvite);
		}
	}

	public void SetBoyContents(CommonDefine.eCharacterType _boyType, string _spriteName){
		m_BoyType = _boyType;
		m_CharacterSprite.spriteName = _spriteName;

		// A boy not saved as invited is DontHave. An invited boy is NowApply when he is the
		// current invite boy, and CanInvite otherwise.
		bool isInvite = Singleton<GameBase>.Instance.dataManager.GetBooleanByKey("false", new string[]{_boyType.ToString(), "_isInvite"});
		CommonDefine.eCharacterType curInviteBoyType = Singleton<GameBase>.Instance.dataManager.characterData.GetCurInviteBoyType();
		if(isInvite){
			if(curInviteBoyType.Equals(_boyType))
			{
				SetInviteBtn(eInviteType.NowApply);
			}
			else
			{
				SetInviteBtn(eInviteType.CanInvite);
			}
		}
		else{
			SetInviteBtn(eInviteType.DontHave);
		}
	}

	private void SetInviteBtn(eInviteType _inviteType){
		m_CurInviteType = _inviteType;

		for(int i = 0; i < m_Btns.Length; i++)
		{
			// Exactly one button is active: the one at the state's index. Undefine (3) lights none
			// of the first three.
			m_Btns[i].SetActive(i == (int)_inviteType);
		}
	}

	public void OnInviteBtn(){

		switch(m_CurInviteType){
		case eInviteType.DontHave: break;
		case eInviteType.CanInvite:
			// The broadcast also reaches this entry's own handler, which switches it to NowApply.
			EventManager.ACTION_SELECT_INVITEBOY.Invoke(m_BoyType);
			AudioController.Play("effect_invite");
			break;
		case eInviteType.NowApply:
			AudioController.Play("effect_invite");
			// The girl broadcast is sent first, and then this entry drops back to CanInvite.
			EventManager.ACTION_SELECT_INVITEBOY.Invoke(CommonDefine.eCharacterType.girl);
			SetInviteBtn(eInviteType.CanInvite);
			break;
		}

		Debug.Log("===================inviteBoyType : "+Singleton<GameBase>.Instance.dataManager.characterData.GetCurInviteBoyType());
	}

	public void DestroyCurChild(){
	}
}
