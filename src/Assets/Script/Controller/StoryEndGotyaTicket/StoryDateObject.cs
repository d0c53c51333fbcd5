using UnityEngine;

/// <summary>
/// End-of-story popup that offers a date with one boy. ESC stays blocked from enable until
/// OnGoDatePage or OnOkBtn clears the flag.
/// </summary>
public class StoryDateObject : StoryEndObjectController {

	public UILabel[]	labelArr;	// 엔드 오브젝트의 라벨
	public GameObject	boyRoot;	// 보이 루트.
	
	private CommonDefine.eCharacterType		m_CurDateBoyType = CommonDefine.eCharacterType.Undefine;	// 이벤트 오브젝트의 보이타입

	private enum eLabel
	{
		dateMent,	// 데이트 멘트.
		Name,	// 캐릭터 이름.
		MAXCOUNT,
		Undefine
	}
	
	private void OnEnable()
	{
		Singleton<GameBase>.Instance.backManager.isDontUseESC = true;
	}
	
	public void SetDateObj(CommonDefine.eCharacterType _boyType)
	{
		// 보이 타입 세팅.
		Singleton<GameBase>.Instance.dataManager.characterData.selectDateBoy = _boyType;
		m_CurDateBoyType = _boyType;
		
		// Keys are built from the enum's integer value. For example, a type valued 3 reads
		// "DATE_TEXT_BOY_3" and "BOY_NAME_3".
		string dateObjLabel = string.Format("DATE_TEXT_BOY_{0}", (int)_boyType);
		string boyNameLabel = string.Format("BOY_NAME_{0}", (int)_boyType);
		
		// 엔드 오브젝트 라벨 세팅.
		labelArr[(int)eLabel.Name].text = Localization.Get(boyNameLabel);
		labelArr[(int)eLabel.dateMent].text = Localization.Get(dateObjLabel);	
		CreateBoy(_boyType);
	}	
	
	private void CreateBoy(CommonDefine.eCharacterType _boyType)
	{
		// 보이 생성.
		BoyObjectUnit boyObjectUnit = Instantiate(Singleton<GameBase>.Instance.dataManager.characterData.GetBoyObjectUnit(_boyType));
		// Parenting keeps the world transform, so scale and local position are reset afterwards to
		// put the boy at the root's origin.
		boyObjectUnit.transform.parent =  boyRoot.transform;
		boyObjectUnit.transform.localScale = Vector3.one;
		boyObjectUnit.transform.localPosition = Vector3.zero;
		boyObjectUnit.SetPose(CommonDefine.eBoyPoseType.Pose_WholeBody);
	}
	
	public void OnGoDatePage()
	{		
		Singleton<GameBase>.Instance.backManager.isDontUseESC = false;
		StorySceneManager.Instance.EndStory(false);		// 좋아 포인트 업 창이 열린다면 다른 이벤트가 실행 되지 않도록 한다.
		// 데이트 선택 페이지로 이동.
		EventManager.EVENT_STORY_END_OBJECT_CLOSE(CommonDefine.eScene.Scene_SelectDate);
	}
}
