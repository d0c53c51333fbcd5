/*
 * Plays a random scripted exchange between the girl and the invited boy. On enable, and on
 * EVENT_CHANGE_INVITEBOY, both bubbles are hidden and a script is picked by the current invite
 * boy's type name, or by girl when none is invited. Lines play one at a time: set the speaker's
 * emotion, wait for that bubble's SetMent, then pause CONVERSATION_TERM_TIME.
 */
using UnityEngine;
using System.Collections;
using BecomeSDK;

public class ConversationSet{
	public string mentCharacter = string.Empty;
	public string ment = string.Empty;
	public string emotionNum = string.Empty;
}

public class MentBubbleManager : MonoBehaviour {

	private const string MENT_BOY = "Boy";
	private const string MENT_GIRL = "Girl";
	
	/// <summary>
	/// Values are field positions in a "speaker/text/emotion" line.
	/// </summary>
	private enum eConversationData{
		mentCharacter=0,
		ment,
		emotionNum,
		
		Undefine
	}

	[SerializeField]
	private InviteBoyManager inviteBoyMng;

	[SerializeField]
	private MentBubbleContents m_GirlBubbleContents;
	
	[SerializeField]
	private MentBubbleContents m_BoyBubbleContents;
	private const float CONVERSATION_TERM_TIME = 0.3f;
	
	private void OnEnable(){		
		EventManager.EVENT_CHANGE_INVITEBOY += EventInviteBoy;
		InitBubble();
		SetBubbleMentType();
	}
	
	private void OnDisable(){
		EventManager.EVENT_CHANGE_INVITEBOY -= EventInviteBoy;
	}
	
	public void OnGirlBubbleClose(){
		m_GirlBubbleContents.ReverseTweener();
		// Closing a bubble also resets that speaker's emotion to 0.
		inviteBoyMng.SetGirlEmotion(0);
	}
	
	public void OnBoyBubbleClose(){
		m_BoyBubbleContents.ReverseTweener();
		inviteBoyMng.SetBoyEmotion(0);
	}
	
	private void EventInviteBoy(bool _isChange){
		
		// Cancels the running script, including nested bubble coroutines, which were started on
		// this component.
		StopAllCoroutines();
		InitBubble();
		SetBubbleMentType();
	}


	private void InitBubble(){
		m_GirlBubbleContents.SetBubbleActive(false);
		m_BoyBubbleContents.SetBubbleActive(false);
	}
	
	private void SetBubbleMentType(){
		CommonDefine.eCharacterType curInviteBoyType = Singleton<GameBase>.Instance.dataManager.characterData.GetCurInviteBoyType();
		
		SetMent(!curInviteBoyType.Equals(CommonDefine.eCharacterType.Undefine));
	}
	
	private JSONObject GetJsonData(){
		return Singleton<GameBase>.Instance.dataManager.GetJsonData("JsonDatas/WaitRoom_MentData");
	}
	
	private JSONObject GetRandomMent(string _key){
		JSONObject jsonData = GetJsonData();
		JSONObject mentKey = jsonData[_key];
		
		// The int overload excludes the maximum: a list of 4 scripts yields an index from 0 to 3.
		int randNum = Random.Range(0,mentKey.Count);
		return mentKey[randNum];
	}
	
	private void SetMent(bool _isInviteBoy){

		CommonDefine.eCharacterType mentType;
		if(_isInviteBoy)
		{
			mentType = Singleton<GameBase>.Instance.dataManager.characterData.GetCurInviteBoyType();
		}
		else
		{
			mentType = CommonDefine.eCharacterType.girl;
		}
		StartCoroutine(DoShowMent(GetRandomMent(mentType.ToString())));
	}
	
	private ConversationSet GetConversationSet(string _mentData){

		ConversationSet tmpData = new ConversationSet();
		// "Girl/Hello/2" gives speaker Girl, text Hello, emotion 2. A slash inside the text splits
		// it further, and fewer than three fields throws IndexOutOfRangeException.
		string[] dataSplit = _mentData.Split('/');

		// The trims strip the quotes that the serialized JSON string keeps around its first and
		// last fields.
		tmpData.mentCharacter = dataSplit[(int)eConversationData.mentCharacter].Trim('"');
		tmpData.ment = dataSplit[(int)eConversationData.ment].Trim('"');
		tmpData.emotionNum = dataSplit[(int)eConversationData.emotionNum].Trim('"');
		
		return tmpData;
	}
	
	private IEnumerator DoShowMent(JSONObject _mentJson){

		for(int i = 0 ; i < _mentJson.Count ; i++)
		{
			yield return StartCoroutine(SetConversation(GetConversationSet(_mentJson[i].ToString())));
			// Spaces consecutive lines by 0.3 seconds after each bubble finishes.
			yield return new WaitForSeconds(CONVERSATION_TERM_TIME);
		}
	}

	private IEnumerator SetConversation(ConversationSet _convSet){

		// Only an exact "Girl" uses the girl bubble; any other speaker goes to the boy bubble.
		if(_convSet.mentCharacter.Equals(MENT_GIRL))
		{
			// Convert.ToInt32 throws FormatException when the emotion field is not numeric.
			inviteBoyMng.SetGirlEmotion(System.Convert.ToInt32(_convSet.emotionNum));
			yield return StartCoroutine(m_GirlBubbleContents.SetMent(_convSet.ment));
		}
		else
		{
			inviteBoyMng.SetBoyEmotion(System.Convert.ToInt32(_convSet.emotionNum));
			yield return StartCoroutine(m_BoyBubbleContents.SetMent(_convSet.ment));
		}

	}
	
}
