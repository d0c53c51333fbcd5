/*
 * Builds the single character shown on a story page and plays its entrance tween. SetCharacter
 * clears characterRoot, turns the script's string fields into enum values and indices, and then
 * branches three ways: boys, the girl or an NPC. Each branch instantiates a prefab under
 * characterRoot and sets its pose, emotion and look. DoPlayShowTween runs last, so it acts on the
 * new child. Comma-separated emotion and pose fields choose their entry by the player's last
 * recorded selection. That index is kept in m_CurSelectionIndex and shared by both parsers.
 */
using System;
using UnityEngine;
using LitJson;

public class StoryCharacterManager : MonoBehaviour {
    /// <summary>
    /// Declares entrance directions ending in a MAXCOUNT sentinel; nothing in this class reads it.
    /// </summary>
    public enum eCharacterTransType
    {
        Right,
        Left,
        Center,
        MAXCOUNT
    }

    /// <summary>
    /// Prefab that LoadGirlPrefabs clones for the girl. The girlObject field is not used for this.
    /// </summary>
    public GirlObjectUnit girlUnitData;
    GirlObjectUnit m_GirlUnit;
    public UITweener[] showTweener;
    public GameObject characterRoot;
    /// <summary>
    /// Holds the most recently computed selection index, written by both GetCurEmotionIndex and
    /// GetCurPoseType.
    /// </summary>
    CharacterObjectController m_CurCharacterObj;
    CommonDefine.eCharacterType m_CurCharacterType;
    int m_ShowEffectType;

    /// <summary>
    /// Records which of the three branches the last SetCharacter call took. SetBoyScar uses it as a
    /// guard.
    /// </summary>
    public CommonDefine.eActorType curActorType = CommonDefine.eActorType.Undefine;
    /// <summary>
    /// After a boy is shown this points at the live clone, not at the prefab asset.
    /// </summary>
    public BoyObjectUnit boyObject;
    public GirlObjectUnit girlObject;
    public NPCObjectUnit NPCObject;

    int m_CurSelectionIndex;

    /// <summary>
    /// Effect indices whose entrance resets the root's position; every other effect resets its
    /// scale instead.
    /// </summary>
    public int[] resetPosIndex;

    /// <summary>
    /// Steps run in a fixed order: clear the old child, parse, build, then tween. Enum.Parse throws
    /// on a character or old-type name that is not in its enum. An empty emotion field means
    /// emotion 0. An empty old type means Default.
    /// </summary>
    public void SetCharacter(string _characterType,int _showEffectType,string _emotionType, string _oldType, string _poseType, string _defaultAcc, bool _isChangeLookForce)
    {
        ResetCharacterRoot();
        CommonDefine.eCharacterType curCharacterType = (CommonDefine.eCharacterType)Enum.Parse(typeof(CommonDefine.eCharacterType), _characterType);


        int emotionNum = 0;

        if (!string.IsNullOrEmpty(_emotionType))
        {
            emotionNum = GetCurEmotionIndex(_emotionType);
        }

        CommonDefine.eOldType oldType;
        if (string.IsNullOrEmpty(_oldType))
        {
            oldType = CommonDefine.eOldType.Default;
        }
        else
        {
            oldType = (CommonDefine.eOldType)Enum.Parse(typeof(CommonDefine.eOldType), _oldType);
        }

        // Names declared before Jin in eCharacterType take the boy branch. The girl value takes
        // the girl branch. Anything else is built as an NPC.
        if (curCharacterType < CommonDefine.eCharacterType.Jin)
        {
            curActorType = CommonDefine.eActorType.boy;
            CommonDefine.eBoyPoseType poseType;

            if (string.IsNullOrEmpty(_poseType))
            {
                poseType = CommonDefine.eBoyPoseType.Pose_0;
            }
            else
            {
                poseType = GetCurPoseType(_poseType);
            }


            // The accessory flag starts as "true" and maps the script's ON/OFF to text that
            // Convert.ToBoolean accepts. For example, "OFF" becomes "false". Any other word makes
            // Convert.ToBoolean throw.
            string isOnDefaultAcc = "true";
            if (!string.IsNullOrEmpty(_defaultAcc))
            {
                isOnDefaultAcc = _defaultAcc.Replace("ON", "true").Replace("OFF","false");
            }

            if (string.IsNullOrEmpty(isOnDefaultAcc))
            {
                isOnDefaultAcc = "false";
            }

            SetBoyObject(curCharacterType, emotionNum, oldType, poseType, System.Convert.ToBoolean(isOnDefaultAcc), _isChangeLookForce);
        }
        else if(curCharacterType.Equals(CommonDefine.eCharacterType.girl))
        {
            curActorType = CommonDefine.eActorType.girl;
            SetGirlObject(emotionNum, oldType);
        }
        else
        {
            curActorType = CommonDefine.eActorType.npc;
            SetNPCObejct(curCharacterType, emotionNum, oldType);
        }
        DoPlayShowTween(_showEffectType);
    }

    /// <summary>
    /// A single value such as "4" returns 4. A list such as "2,7" takes the entry at the last
    /// stored selection, so selection 1 gives 7. If the stored index is past the end of the list,
    /// the array access throws.
    /// </summary>
    int GetCurEmotionIndex(string _emotionString)
    {
        string[] emotionArr = _emotionString.Split(',');

        if (emotionArr.Length > 1)
        {
            m_CurSelectionIndex = System.Convert.ToInt32(StorySceneManager.Instance.storyDataMng.GetLastSelectionIndex());
        }
        else
        {
            m_CurSelectionIndex = 0;
        }

        string emotionString = emotionArr[m_CurSelectionIndex];

        return System.Convert.ToInt32(emotionString);
    }

    /// <summary>
    /// Uses the same selection rule as GetCurEmotionIndex, then parses the chosen entry as an
    /// eBoyPoseType name.
    /// </summary>
    CommonDefine.eBoyPoseType GetCurPoseType(string _poseTypeString)
    {
        string poseString = string.Empty;

        if (string.IsNullOrEmpty(_poseTypeString))
        {
            poseString = CommonDefine.eBoyPoseType.Pose_0.ToString();
        }
        else
        {
            string[] poseArr =_poseTypeString.Split(',');

            if (poseArr.Length > 1)
            {
                m_CurSelectionIndex = System.Convert.ToInt32(StorySceneManager.Instance.storyDataMng.GetLastSelectionIndex());
            }
            else
            {
                m_CurSelectionIndex = 0;
            }

            poseString = poseArr[m_CurSelectionIndex];
        }
        return (CommonDefine.eBoyPoseType)Enum.Parse(typeof(CommonDefine.eBoyPoseType), poseString);
    }

    /// <summary>
    /// Does nothing unless the current character is a boy, so boyObject is known to hold the clone
    /// shown now.
    /// </summary>
    public void SetBoyScar(bool _isOnScar, bool _isOnBand)
    {
        if (curActorType.Equals(CommonDefine.eActorType.boy))
        {
            boyObject.SetScarObject(_isOnScar, _isOnBand);
        }
    }

    public void SetCharacterVisible(bool _isVisible)
    {
        characterRoot.SetActive(_isVisible);
    }
    /// <summary>
    /// Every tweener is rewound and disabled first, so only the chosen effect plays.
    /// _showEffectType must be a valid index into showTweener.
    /// </summary>
    void DoPlayShowTween(int _showEffectType)
    {
        ResetTweener();
        showTweener[_showEffectType].enabled = true;
        showTweener[_showEffectType].PlayForward();

        // If resetPosIndex is {2}, effect 2 zeroes the root's position and leaves its scale alone.
        // Any other effect leaves the position alone and restores scale to one.
        if (IsResetPos(_showEffectType))
        {
            characterRoot.transform.localPosition = Vector3.zero;
        }
        else
        {
            characterRoot.transform.localScale = Vector3.one;
        }
    }

    /// <summary>
    /// Linear scan; an empty resetPosIndex makes every effect take the scale branch.
    /// </summary>
    bool IsResetPos(int _effectIndex)
    {
        for (int i = 0; i < resetPosIndex.Length; i++)
        {
            if (_effectIndex.Equals(resetPosIndex[i]))
            {
                return true;
            }
        }
        return false;
    }

    void ResetTweener()
    {
        for (int i = 0; i < showTweener.Length; i++)
        {
            showTweener[i].ResetToBeginning();
            showTweener[i].enabled = false;
        }
    }
    /// <summary>
    /// Unity's Destroy runs at the end of the frame, so the old children stay in the hierarchy
    /// during the rest of SetCharacter.
    /// </summary>
    void ResetCharacterRoot()
    {
        foreach (Transform childTrans in characterRoot.transform)
        {
            Destroy(childTrans.gameObject);
        }
    }

    /// <summary>
    /// SetOldGroup runs before either branch. A forced look change goes through SetChangeLookForce
    /// and skips the scar step. Otherwise only SchoolLook and Default set pose and emotion; any
    /// other old type keeps just the old group. Scar and band visibility come from the object
    /// manager's current flags.
    /// </summary>
    void SetBoyObject(CommonDefine.eCharacterType _characterType, int _emotionNum, CommonDefine.eOldType _oldType, CommonDefine.eBoyPoseType _poseType, bool _isOnDefaultACC, bool _isChangeLookForce)
    {
        boyObject = Instantiate(GameBase.Instance.dataManager.characterData.GetBoyObjectUnit(_characterType));
        boyObject.transform.parent = characterRoot.transform;
        boyObject.transform.localScale = Vector3.one;
        boyObject.transform.localPosition = Vector3.zero;

        boyObject.SetOldGroup(_oldType);

        if (_isChangeLookForce)
        {
            boyObject.SetChangeLookForce(_characterType, 0, false, _emotionNum, _poseType);
        }
        else
        {
            switch (_oldType)
            {
                case CommonDefine.eOldType.SchoolLook:
                    boyObject.SetHighSchool(_poseType, _emotionNum);
                    break;

                case CommonDefine.eOldType.Default:
                    boyObject.SetPose(_poseType);
                    boyObject.SetBoyDefaultAcc(_isOnDefaultACC);
                    boyObject.SetEmotion(_emotionNum);
                    break;
            }
            boyObject.SetScarObject(StorySceneManager.Instance.objectMng.isUseScarObject, StorySceneManager.Instance.objectMng.isUseBandObject);
        }
    }

    void SetGirlObject(int _emotionNum, CommonDefine.eOldType _oldType)
    {
        // Only Default and SchoolLook configure the clone; other old types leave it as
        // instantiated.
        LoadGirlPrefabs();

        switch (_oldType)
        {
            case CommonDefine.eOldType.Default:
                m_GirlUnit.SetChangeGirlPose(CommonDefine.eGirlLookType.NowLook,CommonDefine.eCouplePoseType.Normal, _oldType);
                m_GirlUnit.SetEmotion(_emotionNum);
                break;

            case CommonDefine.eOldType.SchoolLook:
                m_GirlUnit.SetHischoolPose(_emotionNum);
                break;
        }
    }

    void LoadGirlPrefabs()
    {
        m_GirlUnit = Instantiate(girlUnitData);
        m_GirlUnit.transform.parent = characterRoot.transform;
        m_GirlUnit.transform.localPosition = Vector3.zero;
        m_GirlUnit.transform.localScale = Vector3.one;
    }

    /// <summary>
    /// The NPC prefab is looked up by character type, and SetNPC receives the emotion and old type
    /// unchanged.
    /// </summary>
    void SetNPCObejct(CommonDefine.eCharacterType _characterType, int _emotionNum, CommonDefine.eOldType _oldType)
    {
        NPCObjectUnit NPCObj = Instantiate(GameBase.Instance.dataManager.characterData.GetNPCUnit(_characterType));
        NPCObj.transform.parent = characterRoot.transform;
        NPCObj.transform.localScale = Vector3.one;
        NPCObj.transform.localPosition = Vector3.zero;
        NPCObj.SetNPC(_emotionNum, _oldType);
    }
}
