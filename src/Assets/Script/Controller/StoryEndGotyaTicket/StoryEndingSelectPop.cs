using System.Collections.Generic;
using UnityEngine;

/**
 * @brief 최종화의 선택지를 선택할 수 있는 팝업창
 **/
public class StoryEndingSelectPop : RPopupController {
	
	public StoryEndingSelectUnit	endingSelectUnit;		// 엔딩 유닛.
	public GameObject				unitRoot;				// 유닛 루트.
	public UIGrid					unitGrid;				// 유닛 그리드.
	
	public override void OnOpenPopup()
	{
		// 해피 엔딩 획득 리스트를 가져온다.
		List<CommonDefine.eCharacterType> happyEndingList = Singleton<GameBase>.Instance.dataManager.storyData.GetHappyEndingBoyList();
		
		// One unit per value 0 to 5. The index is cast to both eCharacterType and eEndingType, so
		// both enums must line up on these values.
		for(int i = 0;i < 6;++i)
		{
			// 캐릭터 정보.
			CharacterInfoData characterInfo = Singleton<GameBase>.Instance.dataManager.characterData.GetCharacterInfo((CommonDefine.eCharacterType)i);
			
			// 캐릭터 호감도 맥스값.
			float maxLikeValue = System.Convert.ToSingle(characterInfo.maxLikeValue);
			// 캐릭터 호감도 값.
			float likeValue = Singleton<GameBase>.Instance.dataManager.characterData.GetCharacterAttractive((CommonDefine.eCharacterType)i);
			// 소녀쪽 호감도 값
			float girlLikeValue = Singleton<GameBase>.Instance.dataManager.characterData.GetGirlAttractionValue();
			
			
			// 유닛 생성.
			StoryEndingSelectUnit selectUnit = Instantiate(endingSelectUnit);
			selectUnit.transform.parent = unitRoot.transform;
			selectUnit.transform.localScale = Vector3.one;
			selectUnit.transform.localPosition = Vector3.zero;
			
			// 해피 엔딩 체크.
			bool isHappyEnding;
			
			// With no recorded list, every unit shows as non-happy.
			if(happyEndingList != null)
			{
				isHappyEnding = happyEndingList.Contains((CommonDefine.eCharacterType)i);
			}
			else
				isHappyEnding = false;
			
			// 유닛 세팅.			
			selectUnit.SetSelectUnit(isHappyEnding, (CommonDefine.eCharacterType)i, (CommonDefine.eEndingType)i, this);
		}
		
		// Reposition once, after all units are parented.
		unitGrid.repositionNow = true;
	}
}
