using System.Collections.Generic;
using UnityEngine;

public class StoryEndingSelectUnit : MonoBehaviour {
	
	/// <summary>
	/// Resolves to ".../EndingData/NormalEnding" for Normal. Otherwise it is
	/// ".../EndingData/HappyEnding_" plus the eEndingType name.
	/// </summary>
	private const string	STORY_FILE_PATH = "Datas/ConnectingStoryData/EndingData/{0}";
	
	private const string	HAPPY_ENDING_FILE = "HappyEnding_{0}";
	private const string	NORMAL_ENDING_FILE = "NormalEnding";
	
	private const string	HAPPY_ENDING_HEADER = "btn_p22_s{0}";
	private const string	NORMAL_ENDING_HEADER = "btn_p22_f{0}";
	
	private const string	REWARD_GOTYA_TICKET_VALUE = "1";
	
	public UISprite			boyIconSprite;			// 보이 아이콘 스프라이트.
	
	public bool				m_IsHappyEnding;	// 해피엔딩 조건을 충족 했는지.
	public CommonDefine.eCharacterType		m_BoyType = CommonDefine.eCharacterType.Undefine;	// 보이 타입.
	public CommonDefine.eEndingType			m_EndingType;						// 엔딩 타입.
	public StoryEndingSelectPop				m_Parent;							// 팝업 부모.
	
	public void SetSelectUnit(bool _isHappyEnding, CommonDefine.eCharacterType _BoyType, CommonDefine.eEndingType _endingType, StoryEndingSelectPop _parent)
	{
		// 부모 설정.
		m_Parent = _parent;
		
		// 해피 엔딩 조건을 충족 했는지 세팅.
		m_IsHappyEnding = _isHappyEnding;
		
		// 보이 타입 세팅.
		m_BoyType = _BoyType;
		// 엔딩 타입 세팅.
		m_EndingType = _endingType;
		
		// 스프라이트 세팅.
		boyIconSprite.spriteName = string.Format(_isHappyEnding ? HAPPY_ENDING_HEADER : NORMAL_ENDING_HEADER, (int)_BoyType + 1);
	}
	
	public void OnSelectUnit()
	{
		// 노말 엔딩은 체크 할 필요가 없다.
		if(!m_IsHappyEnding)
		{
			return;
		}
		
		string messageText = string.Empty;
		
		// Undefine shows the generic normal-ending text instead of a boy name.
		if(m_BoyType.Equals(CommonDefine.eCharacterType.Undefine))
			messageText = Localization.Get("STORY_NormalEnding");
		else
			messageText = string.Format(Localization.Get("BOY_HAPPY_ENDING"), Singleton<GameBase>.Instance.dataManager.characterData.GetBoyName(m_BoyType));
		
		string resultText = string.Format(Localization.Get("ENDING_SELECT_ALERT"), messageText);
		
		// 선택한 엔딩이 전부 맞는지 다시한번 묻는다.
		Singleton<GameBase>.Instance.popupManager.CreateCommonPopup(gameObject, "OnSelectUnitOK", string.Empty, 
																        Localization.Get("COMMON_ALERT"), resultText,
																        Localization.Get("COMMON_OK"), Localization.Get("COMMON_CANCEL"),
																        false, false);		
	}
	
	
	/// <summary>
	/// Saves the choice, loads the ending story, switches scene, and grants the ticket at most once
	/// per story key.
	/// </summary>
	public void OnSelectUnitOK()
	{
		// 선택한 엔딩 셋.
		Singleton<GameBase>.Instance.dataManager.storyData.SaveEndingStoryType(m_EndingType);
		
		string fileName = string.Empty;
		
		
		if(m_EndingType.Equals(CommonDefine.eEndingType.Normal))
			fileName = NORMAL_ENDING_FILE;
		else
			fileName = string.Format(HAPPY_ENDING_FILE, m_EndingType.ToString());
		
		string path = string.Format(STORY_FILE_PATH, fileName);
		
		List<StoryInfo> storyInfoList = XmlParser.Read<StoryInfo>("Datas/StoryData/SelectEndingStoryInfo");
		// Rows are indexed by eEndingType value, so file order must match the enum.
		StoryInfo endingStoryInfo = storyInfoList[(int)m_EndingType];
		
		// 스크립트 종류 얻기
		CommonDefine.eScriptType scriptType = (CommonDefine.eScriptType)System.Enum.Parse(typeof(CommonDefine.eScriptType), endingStoryInfo.StoryType);
		
		// 스토리 리소스 세팅.
		Singleton<GameBase>.Instance.dataManager.storyData.SetStoryResourceData(
							scriptType, 
							path,
							CommonDefine.eStoryInfoType.SpecialEpisodeStoryInfo, endingStoryInfo);

		
		// 최종 보이 세팅
		Singleton<GameBase>.Instance.dataManager.storyData.SetStoryBoy(m_BoyType);
		
		// 대기실로 돌아가도록 반환 장소 세팅.		
		Singleton<GameBase>.Instance.dataManager.storyData.backScene = CommonDefine.eScene.Scene_Main;
		
		// 스토리 씬으로 이동.
		Singleton<GameBase>.Instance.sceneManager.OnChangeScene(CommonDefine.eScene.Scene_Story);
		
		// 선택된 엔딩의 타입.
		Singleton<GameBase>.Instance.dataManager.storyData.endingBoy = m_BoyType;
		
		// 이미 받은 보상인지 확인.
		bool isAlreadyGetRewardItem = Singleton<GameBase>.Instance.dataManager.storyData.IsAlreadyGetRewardItem(
							scriptType, endingStoryInfo.StoryKey, CommonDefine.eGoodsType.GotyaTicket);
		
		// 보상을 아직 받지 않은 경우에만 저장
		if(!isAlreadyGetRewardItem)
			// 해피 엔딩일 경우 가챠 대폭 증정
			if(scriptType.Equals(CommonDefine.eScriptType.HappyEnding))
				Singleton<GameBase>.Instance.dataManager.storyData.SaveScriptGotyaTicket(scriptType,
					endingStoryInfo.StoryKey, REWARD_GOTYA_TICKET_VALUE);
		
		m_Parent.OnClosePopup();
	}
}
