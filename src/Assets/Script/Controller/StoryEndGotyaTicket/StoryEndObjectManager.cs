using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Queues end-of-story popups by handler name and shows one at a time. Each popup's close event
/// opens the next.
/// </summary>
public class StoryEndObjectManager : MonoBehaviour {
	
	/// <summary>
	/// IsHaveAllCoupleLook checks look indices 0 to COUPLE_LOOK_COUNT - 1.
	/// </summary>
	private const int	COUPLE_LOOK_COUNT = 2;	// 커플 룩 개수.
	
	public StoryEndObjectController[]	endObjArr;	// UI 모음.
	public GameObject	endObjRoot;					// 엔드 오브젝트 루트.
		
	/// <summary>
	/// Names are called through SendMessage, so each must match a method of this class exactly. A
	/// misspelt name fails only at runtime.
	/// </summary>
	private List<string>		m_EndObjCallFuncList = new List<string>();	// 엔드 오브젝트 콜 펑션 리스트.
	
	private enum eEndObj
	{
		spinOff,		// 스핀 오프.
		date,			// 데이트.
		likePointObj,	// 좋아 포인트 업 창.
		getGotyaTicket,	// 가챠 티켓 획득 창.
		getGoldObj,		// 골드 획득 창.
		ReviewObj,		// 복습 창.
		MAXCOUNT,
		Undefine
	}

	private void OnEnable()
	{
		// Handled only while enabled. The -= in OnDisable still removes this handler, because
		// delegates compare by target and method.
		EventManager.EVENT_STORY_END_OBJECT_CLOSE += new System.Action<CommonDefine.eScene>(EventCloseEndObject);
	}

	private void OnDisable()
	{
		EventManager.EVENT_STORY_END_OBJECT_CLOSE -= new System.Action<CommonDefine.eScene>(EventCloseEndObject);
	}

	private void EventCloseEndObject(CommonDefine.eScene _changeScene)
	{ 
		// A real scene means leaving at once, and no further queued popups are opened.
		if(!_changeScene.Equals(CommonDefine.eScene.Undefine))
		{
			// 전체 읽기 시점 갱신.
			StorySceneManager.Instance.DoUpdateStoryPoint();
			// 스토리 초기화.
			StorySceneManager.Instance.InitForNexStory();
			
			// The story point is saved and the story reset before the scene change is requested.
			Singleton<GameBase>.Instance.sceneManager.OnChangeScene(_changeScene);
			
			return;
		}
		else
		{
			// 더 보여줘야 하는 오브젝트 들이 있는지 확인.
			if(m_EndObjCallFuncList.Count > 0)
				OpenEndObjByList();
			else
			{
				// 전체 읽기 시점 갱신.
				StorySceneManager.Instance.DoUpdateStoryPoint();		
				// 스토리 초기화.
				StorySceneManager.Instance.InitForNexStory();
				// 스토리 끝남.				
				StorySceneManager.Instance.EndStory();
			}
		}		
	}
	
	/// <summary>
	/// Shows the head of the queue. Clearing the root first keeps at most one popup under it.
	/// </summary>
	private void OpenEndObjByList()
	{
		// 보여줘야할 이벤트가 없다면 스토리를 종료 시킨다.
		if(m_EndObjCallFuncList.Count <= 0)
		{
			// 스토리 초기화.
			StorySceneManager.Instance.InitForNexStory();
			// 스토리 끝남.
			StorySceneManager.Instance.EndStory();
		}
		else
		{
			// 루트 초기화.
			ResetRoot();
			// 첫번째 영역함수를 호출한다.
			gameObject.SendMessage(m_EndObjCallFuncList[0]);		
			// 실행한 영역 함수를 리스트에서 제거.
			m_EndObjCallFuncList.RemoveAt(0);
		}
	}
	
	/// <summary>
	/// Add order is display order: like points, gold, ticket, spin-off, date, review. The queue is
	/// skipped when the ending story is forced, but the album check runs either way. With nothing
	/// queued, the story ends straight away.
	/// </summary>
	public void CheckAndCreateLastObject()
	{
		// 강제로 스토리 보기가 체크 되어 있다면 엔드 오브젝트 창은 보지 않도록 한다.		
		if(!Singleton<GameBase>.Instance.dataManager.storyData.isShowEndingStoryForce)
		{
			// 좋아 포인트 상승 체크.
			if(IsOpenLikePointObj())
				m_EndObjCallFuncList.Add("CreateLikePointObj");
			// 골드 획득 체크.
			if(IsOpenGetGoldObj())
				m_EndObjCallFuncList.Add("CreateGoldObj");
			// 가챠 티켓 획득 체크.
			if(IsOpenGetGotyaObj())
				m_EndObjCallFuncList.Add("CreateGotyaObj");
			// 스핀오프 선택창 체크.
			if(IsOpenSpinOffObject())
				m_EndObjCallFuncList.Add("CreateSpinOffObj");
			// 데이트 선택 체크.
			if(IsOpenDateObject())
				m_EndObjCallFuncList.Add("CreateDateobj");
			// 복습하기 선택 창 체크.
			if(IsOpenReviewObject())
				m_EndObjCallFuncList.Add("CreateReviewObj");
		}
		
		// 앨범 튜토리얼 연출(인덕션) 여부 체크.
		CheckAlbumInducePop();
		
		OpenEndObjByList();
	}
	
	/// <summary>
	/// Convert.ToInt32 gives 0 for null and throws on non-numeric text.
	/// </summary>
	private bool IsOpenGetGoldObj()
	{		
		// 스크립트 종류와 키를 이용해 데이터를 불러온다.
		string getGoldValue = Singleton<GameBase>.Instance.dataManager.storyData.GetScriptGold(
												Singleton<GameBase>.Instance.dataManager.storyData.storyResourceData.scriptType,
												StorySceneManager.Instance.storyDataMng.CurStoryInfo.StoryKey);
		// 골드 획득.	
		return System.Convert.ToInt32(getGoldValue) > 0 ? true : false;
	}
	
	/// <summary>
	/// A ticket reward already recorded for this story suppresses the popup, whatever the script
	/// value.
	/// </summary>
	private bool IsOpenGetGotyaObj()
	{		
		// 이전에 보상으로 가챠 티켓을 획득 한 적이 있다면 리턴.
		if(Singleton<GameBase>.Instance.dataManager.storyData.IsAlreadyGetRewardItem(
						Singleton<GameBase>.Instance.dataManager.storyData.storyResourceData.scriptType, 
						StorySceneManager.Instance.storyDataMng.CurStoryInfo.StoryKey, 
						CommonDefine.eGoodsType.GotyaTicket))
			return false;
		
		// 스크립트 종류와 키를 이용해 데이터를 불러온다.
		string getGotyaTicketValue = Singleton<GameBase>.Instance.dataManager.storyData.GetScriptGotyaTicket(
												Singleton<GameBase>.Instance.dataManager.storyData.storyResourceData.scriptType,
												StorySceneManager.Instance.storyDataMng.CurStoryInfo.StoryKey);
		
		// 가챠 티켓 획득.
		return System.Convert.ToInt32(getGotyaTicketValue) > 0 ? true : false;
	}
	
	private bool isOpenEndObj()
	{
		// 스핀 오프 체크.
		bool isOpenSpinOff = IsOpenSpinOffObject();
		// 데이트 선택 체크.
		bool isOpenDate = IsOpenDateObject();
		
		// True only when both the spin-off and the date popups apply.
		return isOpenSpinOff && isOpenDate;
	}
	
	private void CreateLikePointObj()
	{
		// 좋아 포인트 업 창을 띄워준다.
		LikePointUpObject	likePointUpObject = (LikePointUpObject)GetCreateStoryEndObj(eEndObj.likePointObj);
		likePointUpObject.InitObj();		
	}
	
	private void CreateGoldObj()
	{
		// 획득한 골드 창을 띄워 준다.
		StoryEndGetGoldPop	getGoldObj = (StoryEndGetGoldPop)GetCreateStoryEndObj(eEndObj.getGoldObj);
		getGoldObj.SetGetGold(
						Singleton<GameBase>.Instance.dataManager.storyData.GetScriptGold(
						Singleton<GameBase>.Instance.dataManager.storyData.storyResourceData.scriptType,
						StorySceneManager.Instance.storyDataMng.CurStoryInfo.StoryKey));
	}
		
	private void CreateGotyaObj()
	{
		// 스크립트 종류를 획득.
		CommonDefine.eScriptType scriptType = Singleton<GameBase>.Instance.dataManager.storyData.storyResourceData.scriptType;;
		
		// 뽑기 티켓 획득 창을 띄워준다.
		StoryEndGotyaTicketPop	getGotyaObj = (StoryEndGotyaTicketPop)GetCreateStoryEndObj(eEndObj.getGotyaTicket);
		
		// 획득한 아이템을 보여 줬음을 셋해준다.
		Singleton<GameBase>.Instance.dataManager.storyData.SetStoryRewardItem(
						Singleton<GameBase>.Instance.dataManager.storyData.storyResourceData.scriptType,
						StorySceneManager.Instance.storyDataMng.CurStoryInfo.StoryKey,
						CommonDefine.eGoodsType.GotyaTicket, true);
		
		getGotyaObj.SetTicketPop(
						Singleton<GameBase>.Instance.dataManager.storyData.GetScriptGotyaTicket(scriptType,
						StorySceneManager.Instance.storyDataMng.CurStoryInfo.StoryKey), scriptType);
	}
	
	private void CreateSpinOffObj()
	{
		// 스핀 오프 페이지를 만든다.
		StorySpinOffObject	spinOffObject = (StorySpinOffObject)GetCreateStoryEndObj(eEndObj.spinOff);
		spinOffObject.SetSpinOffObj(StringToCharacterType(
											StorySceneManager.Instance.storyDataMng.CurStoryInfo.SpinOffBoy), Singleton<GameBase>.Instance.dataManager.storyData.storyResourceData.scriptType);
	}
	
	private void CreateReviewObj()
	{
		// 복습하기 페이지를 만든다.
		StoryReviewObject	reviewObject = (StoryReviewObject)GetCreateStoryEndObj(eEndObj.ReviewObj);
		reviewObject.SetReviewObj(StringToCharacterType(
											StorySceneManager.Instance.storyDataMng.CurStoryInfo.ReviewBoy));
	}
	
	private void CreateDateobj()
	{
		// 데이트 페이지를 만든다.
		StoryDateObject	dateObject = (StoryDateObject)GetCreateStoryEndObj(eEndObj.date);
		dateObject.SetDateObj(StringToCharacterType(
											StorySceneManager.Instance.storyDataMng.CurStoryInfo.DateBoy));
	}
	
	/// <summary>
	/// endObjArr must follow eEndObj order. Callers cast the result to the popup type expected for
	/// that slot.
	/// </summary>
	private StoryEndObjectController GetCreateStoryEndObj(eEndObj _objType)
	{
		// 입력 받은 오브젝트를 생성해 준다.
		StoryEndObjectController storyEndObject = Instantiate(endObjArr[(int)_objType]);		
		storyEndObject.transform.parent = endObjRoot.transform;		
		storyEndObject.transform.localPosition = Vector3.zero;
		storyEndObject.transform.localScale = Vector3.one;
		
		return storyEndObject;
	}
	
	private bool IsOpenLikePointObj()
	{
		// 좋아 포있트가 상승되는 것이 없다면 리턴.
		return (Singleton<GameBase>.Instance.dataManager.storyData.GetStoryLikePointList(
							Singleton<GameBase>.Instance.dataManager.storyData.storyResourceData.scriptType,
							StorySceneManager.Instance.storyDataMng.CurStoryInfo.StoryKey).Count) > 0;
	}
	
	/// <summary>
	/// Null or empty gives Undefine. Any other text must be an exact eCharacterType name, or
	/// Enum.Parse throws.
	/// </summary>
	private CommonDefine.eCharacterType StringToCharacterType(string _CharacterString)
	{
		if(string.IsNullOrEmpty(_CharacterString))
			return CommonDefine.eCharacterType.Undefine;
		
		// 캐릭터 타입으로 변환.
		return (CommonDefine.eCharacterType)System.Enum.Parse(typeof(CommonDefine.eCharacterType), _CharacterString);
	}
	
	private bool IsOpenSpinOffObject()
	{
		// 스핀 오프 데이터가 있다면 스핀 오프 창을 열도록 한다.
		string spinOffBoy = StorySceneManager.Instance.storyDataMng.CurStoryInfo.SpinOffBoy;
		if(!string.IsNullOrEmpty(spinOffBoy))
			return true;
		
		return false;
	}
	
	private void CheckAlbumInducePop()
	{
		/**
		 * 숨겨진 앨범 튜토리얼 연출(인덕션)이 등장한다.
		 */

		// 스크립트 데이터에서 앨범 인덕션 창을 오픈할지 여부 확인
		string albumInduceIndex = StorySceneManager.Instance.storyDataMng.CurStoryInfo.AlbumInduceIndex;
		if(!string.IsNullOrEmpty(albumInduceIndex))
		{
			// 앨범으로 들어가서 이후에 확인 할 수 있도록 값을 세팅.
			Singleton<GameBase>.Instance.dataManager.UIdata.lastWaitRoomType = WaitPlaceManager.eWaitPlaceType.MyRoom;
			// int.Parse throws if the script value is not an integer.
			Singleton<GameBase>.Instance.dataManager.UIdata.albumInduceIndex = int.Parse(albumInduceIndex);
		}
	}
	
	private bool IsOpenReviewObject()
	{
		// 스크립트 데이터가 있고 복습 중이 아닌 경우에만 복습 창을 보여주도록 한다.
		string reviewBoy = StorySceneManager.Instance.storyDataMng.CurStoryInfo.ReviewBoy;
		if(!string.IsNullOrEmpty(reviewBoy) && !Singleton<GameBase>.Instance.dataManager.UIdata.GetIsDoingReview())
			return true;
		
		return false;	
	}
	
	private bool IsOpenDateObject()
	{
		// 스크립트 데이터가 있는지 확인. - 마지막 영역 스크립트 데이터 체크.
		string dateBoy = StorySceneManager.Instance.storyDataMng.CurStoryInfo.DateBoy;
		if(!string.IsNullOrEmpty(dateBoy))
		{
			// A date is offered only while the boy still lacks at least one couple look.
			if(!IsHaveAllCoupleLook(StringToCharacterType(dateBoy)))
				return true;
		}		
		
		return false;
	}
	
	private bool IsHaveAllCoupleLook(CommonDefine.eCharacterType _boyType)
	{	
		string checkKey = string.Empty;
		string checkValue = string.Empty;
		
		// 커플룩 2개를 전부 가지고 있는지 확인한다.		
		for(int i = 0;i < COUPLE_LOOK_COUNT;++i)
		{
			// Keys read like "HaveBoyLook_<boy>_CoupleLook_0" and "..._1". A missing key counts as
			// "false", and Convert.ToBoolean throws on text other than true/false.
			checkKey = string.Format("HaveBoyLook_{0}_{1}_{2}", _boyType, CommonDefine.eBoyLookType.CoupleLook, i);
			checkValue = Singleton<GameBase>.Instance.dataManager.GetData(checkKey, "false");

			// 만약 가지고 있지 않은 커플룩이 있다면 false 리턴.
			if(!System.Convert.ToBoolean(checkValue))
				return false;
		}
		
		return true;	
	}
	
	private void ResetRoot()
	{
		// Destroy takes effect at the end of the frame, so old children still exist while the next
		// popup is created.
		foreach(Transform tr in endObjRoot.transform)
		Destroy(tr.gameObject);
	}	
}
