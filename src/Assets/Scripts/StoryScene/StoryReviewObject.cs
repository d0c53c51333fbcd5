/*
 * Review prompt shown at the end of a story. Enabling it blocks the back key; SetReviewObj fills
 * the localized text for the given boy and spawns his whole-body figure under boyRoot. Going to
 * the review saves it as done, opens the review page and, 0.2 seconds later, forces the completion
 * popup; closing runs the base OK action and unblocks the back key.
 */
using UnityEngine;
using System.Collections;

public class StoryReviewObject : StoryEndObjectController 
{
	public ReviewCompletePop	reviewCompletePop	= null; // 리뷰 완료후.

	public UILabel 				mentLabel			= null; // 리뷰 멘트
	
	public GameObject			boyRoot				= null; // 리뷰 캐릭터 생성 위치

	private CommonDefine.eCharacterType m_CurDateBoyType = CommonDefine.eCharacterType.Undefine;	// 현재 선택된 캐릭터

	public string URL = "https://review.example/app";	// 리뷰 보내는 곳. ( 기종에 맞는 URL, 웹으로 처리.)


	private void OnEnable()
	{
		Singleton<GameBase>.Instance.backManager.isDontUseESC = true;
	}

	public void SetReviewObj(CommonDefine.eCharacterType _boyType)
	{
		m_CurDateBoyType = _boyType;
		// The key is REVIEW_MAIN_ followed by the boy type's enum name.
		mentLabel.text = Localization.Get(string.Format("REVIEW_MAIN_{0}", _boyType.ToString()));
		
		CreateBoy(_boyType);
	}

	private void CreateBoy(CommonDefine.eCharacterType _boyType)
	{
		BoyObjectUnit newBoyObj = GameObject.Instantiate(Singleton<GameBase>.Instance.dataManager.characterData.GetBoyObjectUnit(_boyType));
		newBoyObj.transform.parent = boyRoot.transform;
		newBoyObj.transform.localScale = Vector3.one;
		newBoyObj.transform.localPosition = Vector3.zero;
		newBoyObj.SetPose(CommonDefine.eBoyPoseType.Pose_WholeBody);
		newBoyObj.SetEmotion(0);
	}
	
	public void OnGoPreview()
	{
		// 리뷰 완료 했습니다.
		Singleton<GameBase>.Instance.dataManager.UIdata.SaveDoingReview(true);

		// 리뷰 사이트로 이동.
		Application.OpenURL(URL);

		// The popup opens from a coroutine after a 0.2-second wait, not within this call.
		StartCoroutine(ShowCompletePop());
	}

	private IEnumerator ShowCompletePop()
	{
		yield return StartCoroutine(WaitTimer());

		Singleton<GameBase>.Instance.popupManager.OpenPopupForce(reviewCompletePop);
	}

	private IEnumerator WaitTimer()
	{
		yield return new WaitForSeconds(0.2f);
	}
	
	public void OnCloseReviewPop()
	{
		OnOkBtn();
		
		Singleton<GameBase>.Instance.backManager.isDontUseESC = false;
	}
}
