/*
 * Draws invite tickets for six character types and records each win as a "true" flag under the key
 * made from the type name plus "_isInvite". A draw rebuilds the candidate list from types that are
 * not yet invited and not already drawn this round. It then picks one at random, fills the shared
 * item info and adds the type to compGotyaInviteBoyTypeList. The save event writes the flags for
 * that round list, the remove event sets them back to "false" before an ad redraw, and the end
 * event clears the list.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Text;
public class GotyaInviteTicketManager : GotyaItemController
{
    private const string TICKET_SPRITE_NAME = "ticket_{0}";

	private List<CommonDefine.eCharacterType>	inviteBoyTypeList		= new List<CommonDefine.eCharacterType>();
	private GotyaItemInfo m_GotyaItemInfo = new GotyaItemInfo();
    private List<CommonDefine.eCharacterType>	compGotyaInviteBoyTypeList	= new List<CommonDefine.eCharacterType>();
    
    protected override void EventSaveGotyaItem()
    {
        base.EventSaveGotyaItem();
        Debug.Log("==========================compGotyaInviteBoyTypeList Count : " + compGotyaInviteBoyTypeList.Count);
        for (int i = 0; i < compGotyaInviteBoyTypeList.Count; i++)
        {
            CommonDefine.eCharacterType type = compGotyaInviteBoyTypeList[i];
            // Types already flagged as invited are skipped, leaving their stored value as it is.
            bool isInvite = Singleton<GameBase>.Instance.dataManager.GetBooleanByKey("false", type.ToString(), "_isInvite");
            if (isInvite) continue;


            StringBuilder inviteKeyName = new StringBuilder();
            inviteKeyName.Append(compGotyaInviteBoyTypeList[i]);
            inviteKeyName.Append("_isInvite");
            Singleton<GameBase>.Instance.dataManager.SaveCurData(inviteKeyName.ToString(), "true");
        }
    }

    protected override void EventResetSaveGotyaItem()
    {
        base.EventResetSaveGotyaItem();
        compGotyaInviteBoyTypeList.Clear();
    }

    protected override void EventRemoveResultItem()
    {
        base.EventRemoveResultItem();
        RemovePrevItems();
    }

    private void RemovePrevItems()
    {
        if (compGotyaInviteBoyTypeList.Count > 0)
        {
            for (int i = 0; i < compGotyaInviteBoyTypeList.Count; i++)
            {
                StringBuilder inviteKeyName = new StringBuilder();
                inviteKeyName.Append(compGotyaInviteBoyTypeList[i]);
                inviteKeyName.Append("_isInvite");
                // Round types were only drawn while not yet invited, so resetting them to "false"
                // restores their state from before the draw.
                Singleton<GameBase>.Instance.dataManager.SaveCurData(inviteKeyName.ToString(), "false");
            }
            compGotyaInviteBoyTypeList.Clear();
        }
    }

    public override bool CheckHaveAllItem ()
    {
        base.CheckHaveAllItem();
		SetInviteManager();
        // Reports all owned when no type is left to draw, which disables this reward in the rate
        // table.
        if(inviteBoyTypeList.Count <= 0)
        {
            return true;
        }
        return false;
	}

	public GotyaItemInfo DoInviteTicketGotya()
	{
		SetInviteManager();
		// The index runs from 0 to Count - 1, so the list must be non-empty; that holds when this
		// reward is drawn only while CheckHaveAllItem is false.
		int randTicketIndex = UnityEngine.Random.Range(0 , inviteBoyTypeList.Count );
        // The sprite name uses the enum's number, e.g. type 2 gives "ticket_2".
        m_GotyaItemInfo.iconSpriteName = string.Format(TICKET_SPRITE_NAME , (int)inviteBoyTypeList[randTicketIndex]);
        m_GotyaItemInfo.itemName = string.Format(Localization.Get("INVITE_TICKET_NAME", true), Singleton<GameBase>.Instance.dataManager.characterData.GetBoyName(inviteBoyTypeList[randTicketIndex]));
        m_GotyaItemInfo.typeName = Localization.Get("ITEM_TYPE_1", true);
		Debug.Log("=============!!!!!!!!!!!!!!!!!!!!!!!!! randTicketIndex : " + randTicketIndex);
        compGotyaInviteBoyTypeList.Add(inviteBoyTypeList[randTicketIndex]);
		return m_GotyaItemInfo;
	}

	private void SetInviteManager()
	{
		inviteBoyTypeList.Clear();
        // Only enum values 0 to 5 are considered as candidates.
        for (int i = 0; i < 6; i++)
        {
            CommonDefine.eCharacterType type = (CommonDefine.eCharacterType)i;
            bool isInvite = Singleton<GameBase>.Instance.dataManager.GetBooleanByKey("false", type.ToString(), "_isInvite");
            if (!isInvite && !compGotyaInviteBoyTypeList.Contains(type))
            {
                inviteBoyTypeList.Add(type);
            }
        }
    }
}
