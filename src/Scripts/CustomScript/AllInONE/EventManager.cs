/*
 * Acts as a global event hub made only of public static Action delegates. Any script subscribes
 * with += and raises an event by invoking the field, without holding a reference to the other
 * side. Because the fields are static, all EventManager instances share every subscription, and
 * nothing here clears a subscription. Each field is null until a handler is added. The type
 * arguments fix each event's payload: a character type, a pair of strings, or a MyRoomDecoManager
 * enum pair.
 */
using UnityEngine;
using System;

public class EventManager : MonoBehaviour {
	/// <summary>
	/// Raised with no payload. Invoking any field here while it is still null throws
	/// NullReferenceException.
	/// </summary>
	public static Action                                        EVENT_ESCAPE;
	/// <summary>
	/// The select and ticket-select fields carry the same character payload but are separate
	/// delegates, so a handler on one never hears the other.
	/// </summary>
	public static Action<CommonDefine.eCharacterType>           ACTION_SELECT_INVITEBOY;
    public static Action<CommonDefine.eCharacterType>           ACTION_SELECT_TICKET_INVITEBOY;
	public static Action                                        EVENT_INVITEBOY;
	public static Action<bool>                                  EVENT_CHANGE_INVITEBOY;
	public static Action<bool>                                  EVENT_BUYHINT;
	/// <summary>
	/// Carries an int, a bool and an int in that order; handlers must match this order exactly.
	/// </summary>
	public static Action<int,bool,int>                          EVENT_SELECTION_PICK;
	public static Action<string[]>                              EVENT_CHANGE_OBJTYPE;
	public static Action<bool>                                  EVENT_WAITROOM_COLLIDER_ENABLE;
	public static Action                                        EVENT_CLOSE_CURPOP;
	public static Action                                        EVENT_GOTYA_EFFECT_END;
	public static Action<CommonDefine.eCharacterType>            EVENT_OPEN_PUZZLE;
	/// <summary>
	/// The payload uses enums nested in MyRoomDecoManager, so handlers depend on that class's
	/// types.
	/// </summary>
	public static Action<MyRoomDecoManager.eDesignType, MyRoomDecoManager.eInteriorType>   EVENT_SELECT_INTERIOR;
	public static Action<MyRoomDecoManager.eItemType>                                      EVENT_SELECT_ITEM;
	/// <summary>
	/// These three pass two strings each, so any number must be formatted by the raiser and parsed
	/// by the handler.
	/// </summary>
	public static Action<string, string>                                        EVENT_CANBUYVALUE;
	public static Action<string, string>                                        EVENT_CANGOTYAVALUE;
	public static Action<string, string>                                        EVENT_CANOPENKEYVALUE;
	public static Action<CommonDefine.eCharacterType>            EVENT_SELECT_DATE_BOY;
    public static Action<CommonDefine.eDateType>                EVENT_SELECT_DATE_TYPE;

    public static Action<CommonDefine.eCharacterType, string>                           EVENT_MINISTORY_SPEECH_CHARACTER;
    /// <summary>
    /// Takes an int before the character type, unlike the speech event, which takes the character
    /// first and then a string.
    /// </summary>
    public static Action<int , CommonDefine.eCharacterType>                        EVENT_MINISTORY_SHOW_CHARACTER;
    public static Action                                                           EVENT_MINISTORY_RESET_CHARACTER;
    public static Action                                                           EVENT_MINISTORY_NEXT_BTN;
   

    public static Action<CommonDefine.eCharacterType>                   EVENT_SELECT_HIS_ROOM;
    public static Action<CommonDefine.eCharacterType>           EVENT_SELECT_COUPLE_BOY;
    public static Action                                        EVENT_GIRL_WEAR_ITEM;
    public static Action<CommonDefine.eCharacterType>           EVENT_BOY_WEAR_ITEM;
    

    /// <summary>
    /// Carries two look enums and a bool, which is the only flag-style argument among the look
    /// events.
    /// </summary>
    public static Action<CommonDefine.eGirlNormalLookType, CommonDefine.eNormalLookParts, bool>             EVENT_SELECT_MY_LOOK_ITEM;
    public static Action<CommonDefine.eGirlLookType, CommonDefine.eCouplePoseType>                          EVENT_CHANGE_GIRL_POSE;
    public static Action<string , string>                                                                   EVENT_CHANGE_ATTRACTION_VALUE;
    public static Action<CommonDefine.eCharacterType, CommonDefine.eBoyLookType, int>                       EVENT_SELECT_BOY_LOOK;
    public static Action<CommonDefine.eCharacterType,bool>                                                  EVENT_WEAR_SPINOFF_ACC;
    public static Action<CommonDefine.eCharacterType>                                                       EVENT_BUY_SPINOFF_ACC;
    
    public static Action<CommonDefine.eCharacterType, CommonDefine.eBoyLookType, int>                       EVENT_BUY_BOY_LOOK;
    public static Action                                                                                    EVENT_REFRESH_GIRL_LOOK;

    public static Action<CommonDefine.eScene> EVENT_STORY_END_OBJECT_CLOSE;

    public static Action ACTION_OPEN_CLOTH;

    public static Action                                                 EVENT_LOGIN_COMPLETE;

    public static Action<CommonDefine.eCharacterType, int>               EVENT_WEAR_SPECIAL_LOOK;

    public static Action<string>                                        EVENT_INAPP_BUY_COMPLETE;
    /// <summary>
    /// GoodsData.SetRewardItem invokes this directly after its last reward popup closes, so a
    /// handler must be attached before rewards are granted.
    /// </summary>
    public static Action                                                EVENT_INAPP_REWARD_COMPLETE;
    public static Action                                                EVENT_DO_SAVE_GOTYA_RESULT;
    public static Action                                                EVENT_GOTYA_RESULT_END;
    public static Action                                                EVENT_GOTYA_RMOVE_PREV_RESULT;

    public static Action EVENT_DO_CHECK_SPECIAL_MISSION;
    public static Action EVENT_DO_CHECK_DAILY_MISSION;

    public static Action                                                EVENT_OPEN_ALBUM_STORY;

    public static Action                                                EVENT_DOING_IN_CHARGE_POP;

    public static Action                                                EVENT_EVRY_GOLD_EVENT_START;

    public static Action                                                EVENT_REFRESH_PURCHASE_LIST;

}
