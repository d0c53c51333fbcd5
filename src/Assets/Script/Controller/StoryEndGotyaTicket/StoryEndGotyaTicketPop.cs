using UnityEngine;

public class StoryEndGotyaTicketPop : StoryEndObjectController {
	
	public UILabel	ticketCountLabel;	// 티켓이 몇장 들어왔는지 보여주는 라벨.
	public UILabel	ticketInfoLabel;	// 유틸 티켓 정보를 알려주는 라벨.	
	/// <summary>
	/// Script types listed here hide the button that jumps to the gacha scene.
	/// </summary>
	public CommonDefine.eScriptType[]	notUseSceneBtnScriptType;	// 이동 버튼을 가지고 있지 않은 타입 모음.
	
	public UIGrid	btnGrid;			// 버튼 그리드.
	public GameObject	changeSceneBtn;	// 씬 이동 버튼.
	
	/// <summary>
	/// Start runs once per instance, so re-enabling the popup does not replay the sound.
	/// </summary>
	private void Start()
	{
		// 티켓 획득 사운드 출력.
		AudioController.Play("effect_openmarble");
	}
	
	public void SetTicketPop(string _ticketCount, CommonDefine.eScriptType _scriptType)
	{
		// 이동 버튼 출력 여부.
		ticketCountLabel.text = string.Format("+{0}", _ticketCount);
		ticketInfoLabel.text = string.Format(Localization.Get("GET_GOTYA_TICKET_DESC"), _ticketCount);
		
		changeSceneBtn.SetActive(isUseChangeSceneBtn(_scriptType));
		// Reposition after toggling the button so the grid closes the gap a hidden button leaves.
		btnGrid.repositionNow = true;
	}
	
	public void OnGoToGotyaPage()
	{
		// 가챠 페이지로 이동.
		EventManager.EVENT_STORY_END_OBJECT_CLOSE(CommonDefine.eScene.Scene_Gotya);		
	}
	
	/// <summary>
	/// False when _scriptType is in the list. An empty list keeps the button for every type.
	/// </summary>
	private bool isUseChangeSceneBtn(CommonDefine.eScriptType _scriptType)
	{
		for(int i = 0;i < notUseSceneBtnScriptType.Length;++i)
		{
			if(notUseSceneBtnScriptType[i].Equals(_scriptType))
				return false;
		}
		
		return true;
	}
}
