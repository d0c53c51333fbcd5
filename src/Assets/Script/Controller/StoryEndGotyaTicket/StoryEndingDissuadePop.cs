using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Pre-ending popup. It either opens the closet or builds the ending story chain from current like
/// values.
/// </summary>
public class StoryEndingDissuadePop : RPopupController {
	
	/**
	 * 호감도 체크 버튼을 눌렀을 때 발생.
	 */		
	public void OnCheckAttractionBtn()
	{
		// 콜백을 실행 확인할 수 있도록 한다.
		OnClosePopup();
		
		// 호감도 옷장을 열도록 한다.
		EventManager.ACTION_OPEN_CLOTH();
	}	
	
	/**
	 * 엔딩 선택 버튼을 눌렀을 때 발생.
	 */	
	public void OnGoNextStoryBtn()
	{
		// 호감도 체크 이벤트 체크.
		SetNextStory();
	}	
	
	/**
	 * Save. 다음에 볼 스토리 파일경로를 세팅한다.
	 */
	private void SetNextStory()
	{
		// 파일 이름 리스트.
		List<EndingInfo> fileNameList = XmlParser.Read<EndingInfo>("Datas/StoryData/EndingInfoData", false);		
		// 연결 스토리 리스트 경로.
		List<string> connectingStoryList = new List<string>();
		// 경로.
		string path = "EndingData/Ending_{0}";
		
				
		// 해피 엔딩을 획득 했는지 확인.
		List<string> checkHappyEnding = new List<string>();
		for(int i = 0;i < fileNameList.Count;++i)
		{
			// 파일 이름을 이벤트 타입 변환.
			CommonDefine.eCharacterType boyType = (CommonDefine.eCharacterType)System.Enum.Parse(
										typeof(CommonDefine.eCharacterType), fileNameList[i].StoryCharacterType);
			
			bool isHappyEnding = false;
			
			// Only types valued below 6 get the like check; all others stay non-happy.
			if((int)boyType < 6)
			{
				// 캐릭터 정보.
				CharacterInfoData characterInfo = Singleton<GameBase>.Instance.dataManager.characterData.GetCharacterInfo(boyType);
				
				// 캐릭터 호감도 맥스값.
				float maxLikeValue = System.Convert.ToSingle(characterInfo.maxLikeValue);
				// 캐릭터 호감도 값.
				float likeValue = Singleton<GameBase>.Instance.dataManager.characterData.GetCharacterAttractive(boyType);
				
				// 소녀의 호감도 값 추가.
				float girlLikeValue = Singleton<GameBase>.Instance.dataManager.characterData.GetGirlAttractionValue();
				
				// 해피 엔딩 체크.
				isHappyEnding = (likeValue + girlLikeValue) >= maxLikeValue;
				
				if(isHappyEnding)
				{
					checkHappyEnding.Add(boyType.ToString());
					
					// The recorded boys are what StoryEndingSelectPop later reads as happy
					// endings.
					Singleton<GameBase>.Instance.dataManager.storyData.AddHappyEndingBoy(boyType);
				}
			}
			
			// 해피 엔딩 체크.
			if(isHappyEnding || boyType.Equals(CommonDefine.eCharacterType.girl))
			{				
				connectingStoryList.Add(string.Format(path, boyType.ToString()));
			}
		}
		
		List<StoryInfo> storyInfoList = XmlParser.Read<StoryInfo>("Datas/StoryData/EndingStoryInfo");
		
		// 스토리 리소스 세팅.
		Singleton<GameBase>.Instance.dataManager.storyData.SetStoryResourceData(
							CommonDefine.eScriptType.Ending, 
							string.Format("Datas/ConnectingStoryData/{0}", connectingStoryList[0]), 
							CommonDefine.eStoryInfoType.SpecialEpisodeStoryInfo, storyInfoList[0]);
		// 연결 스토리 리스트 세팅.
		Singleton<GameBase>.Instance.dataManager.storyData.SaveConnectingStory(connectingStoryList, 
							CommonDefine.eScriptType.Ending, 
							storyInfoList[0].StoryKey);
		
		// 대기실로 돌아가도록 반환 장소 세팅.		
		Singleton<GameBase>.Instance.dataManager.storyData.backScene = CommonDefine.eScene.Scene_WaitRoom;
		
		// 스토리 씬으로 이동.
		Singleton<GameBase>.Instance.sceneManager.OnChangeScene(CommonDefine.eScene.Scene_Story);
		
		// 창을 닫는다.
		OnClosePopup();
	}
}
