/*
 * Shows one pose object per old type for an NPC and passes the emotion to it, falling back to the
 * Default pose when that old type has no pose.
 */
using UnityEngine;

public class NPCObjectUnit : CharacterObjectController {
	public NPCPoseUnit [] poseArr;

	public bool isUseVariableEmotion = true;

	public void SetNPC(int _emotionNum, CommonDefine.eOldType _oldType) {		
		ResetPose(_oldType);
		
		// A missing slot means no pose exists for that old type; the Default pose is activated
		// instead and receives the call.
		if (poseArr[(int)_oldType] == null) { 
		 	_oldType = CommonDefine.eOldType.Default;
			ResetPose(_oldType);
		}

		poseArr[(int)_oldType].SetPose(_oldType, thisCharacterType, _emotionNum, isUseVariableEmotion);
    }

	/// <summary>
	/// Null slots are skipped; every other pose is active only when its index matches the old type.
	/// </summary>
	void ResetPose(CommonDefine.eOldType _oldType) {
		for (int i = 0; i < poseArr.Length; i++) {
			if (poseArr[i] != null) { 
				poseArr[i].gameObject.SetActive(i.Equals((int)_oldType));
			}
		}
    }
}
