/*
 * Loads an NPC's emotion sprite by name and shows the sprite only when loading succeeds. Poses
 * marked as single-texture keep their sprite unchanged.
 */
using UnityEngine;

public class NPCPoseUnit : MonoBehaviour {
	const string EMOTION_HEADER = "Emotion_{0}_{1}_{2}";						// E_Oldtype?_Charactertype_EmotionNum
	public string emotionFileHeader = string.Empty;
	
    public bool isSingleTexture;
    public UI2DSprite emotionSprite;

    public void SetPose(CommonDefine.eOldType _oldType, CommonDefine.eCharacterType _characterType, int _emotionNum, bool _isUseVariableEmotion) {
		
		if (isSingleTexture) {
			return;
		}		

        string resourcePath = string.Empty;

		//set emotion
		if (string.IsNullOrEmpty(emotionFileHeader)) { 
			if (!_isUseVariableEmotion) {			
				resourcePath = string.Format(EMOTION_HEADER, CommonDefine.eOldType.Default.ToString(), _characterType.ToString(), _emotionNum);
			}
			else { 			
				resourcePath = string.Format(EMOTION_HEADER, _oldType.ToString(), _characterType.ToString(), _emotionNum);
			}
		}
		else { 
			// A custom header must contain a {0} placeholder for the emotion number.
			resourcePath = string.Format(emotionFileHeader, _emotionNum);
		}

		emotionSprite.gameObject.SetActive(Singleton<GameBase>.Instance.bundleManager.SetSpriteAsset(emotionSprite, resourcePath, BundleManager.BundleName.npc));
	}

}
