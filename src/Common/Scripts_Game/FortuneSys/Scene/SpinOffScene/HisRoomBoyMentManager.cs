/*
 * Shows a rotating speech bubble for the boy in his room. Lines are read from HisRoom_MentData
 * under the boy's type name and picked at random every 5.5 to 10.5 seconds. Each line also sets
 * the boy's pose and facial emotion. OnCloseBubble stops the loop and returns the boy to emotion 0
 * and Pose_0.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class HisRoomBoyMentManager : MonoBehaviour {
	
	private const string BUBBLE_SOUND = "effect_textballon";

	public UILabel mentLabel;

	[SerializeField] private TypewriterEffect m_TypeWriterEffect;
	private BoyObjectUnit m_BoyUnit;

	private enum eMentType{
		ment = 0,
		emotion,
		pose,
		Undefine
	}
	
	public GameObject activeRoot;

	private List<string> m_MentList = new List<string> ();

	private bool isPlayChangeMent = true;
	
	/// <summary>
	/// The list and the unit must be set before StartCoroutine, because the coroutine runs its
	/// first SetRandomMent at once.
	/// </summary>
	public void SetBoyMent (CommonDefine.eCharacterType _boyType, BoyObjectUnit _boyUnit){
		m_MentList = GetMentList (_boyType);
		m_BoyUnit = _boyUnit;
		StartCoroutine(WaitChangeInterior());
	}

	IEnumerator WaitChangeInterior() {
		// The flag is checked only after each wait. Closing during a wait lets that wait finish,
		// then the loop exits without showing another line.
		while(isPlayChangeMent) {
			SetRandomMent();
			float randSec = Random.Range (5.5f, 10.5f);
			yield return new WaitForSeconds(randSec);
		}
	}

	private void SetRandomMent (){
		m_TypeWriterEffect.ResetToBeginning ();
		int randMentIndex = Random.Range(0, m_MentList.Count);
		// Each entry has the form text/emotion/pose, and literal backslash-n sequences become real
		// line breaks. eMentType gives the split positions: 0 is the text, 1 the emotion number, 2
		// the pose name.
		string ment = m_MentList[randMentIndex].Replace ("\\n", "\n");
		string[] mentArr = ment.Split ('/');
		mentLabel.text = mentArr[(int)eMentType.ment];
		CommonDefine.eBoyPoseType poseType = (CommonDefine.eBoyPoseType)System.Enum.Parse(typeof (CommonDefine.eBoyPoseType), mentArr[(int)eMentType.pose]);
		SetBoyPose(m_BoyUnit, poseType);
		SetBoyEmotion (m_BoyUnit, System.Convert.ToInt32(mentArr [(int)eMentType.emotion]));
		m_TypeWriterEffect.ResetToBeginning ();
		AudioController.Play (BUBBLE_SOUND);
	}
	
	private void SetBoyEmotion (BoyObjectUnit _boyUnit, int _emotionNum){
		_boyUnit.SetEmotion (_emotionNum);
	}
	
	private void SetBoyPose (BoyObjectUnit _boyUnit, CommonDefine.eBoyPoseType _poseType){
		_boyUnit.SetPose (_poseType, false);
	}

	private List<string> GetMentList (CommonDefine.eCharacterType _boyType){
		BecomeSDK.JSONObject hisRoomMentJSon = Singleton <GameBase>.Instance.dataManager.GetJsonData ("JsonDatas/HisRoom_MentData");
		List<BecomeSDK.JSONObject> boyMentList = hisRoomMentJSon [_boyType.ToString ()].list;

		List<string> returnList = new List<string> ();
		for (int i = 0; i < boyMentList.Count; i++) {
			returnList.Add (boyMentList[i].ToString().Trim (new char[]{'"'}));
		}
		return returnList;
	}

	public void OnCloseBubble (){
		isPlayChangeMent = false;
		SetBoyEmotion (m_BoyUnit, 0);
		SetBoyPose(m_BoyUnit, CommonDefine.eBoyPoseType.Pose_0);
		activeRoot.SetActive (false);
	}
	
}
