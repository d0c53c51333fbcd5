/*
 * Shows the chosen character on the record screen in two forms: a sprite whose name is built from
 * the character type and replayed with a tween, and a full-body prefab instance placed under
 * characterRoot. SelectRecrodBoy drives both. Each call first destroys every earlier child of
 * characterRoot, so only the newest instance is kept.
 */
using UnityEngine;

public class RecordCharacterManager : MonoBehaviour {

    private const string SD_HEADER = "SD_{0}";

    public UISprite sdCharacter;

    public GameObject characterRoot;
    
    public UITweener sdTweener;
    
    private CommonDefine.eCharacterType m_CurSelectBoyType;

    public void SelectRecrodBoy(CommonDefine.eCharacterType _boyType) {
        m_CurSelectBoyType = _boyType;
        CreateSD(_boyType);
        CreateWholeBodyBoy(_boyType);
    }

    private void CreateSD(CommonDefine.eCharacterType _boyType) {
        // The sprite name is the enum name after "SD_", so a type named X gives "SD_X".
        sdCharacter.spriteName = string.Format(SD_HEADER, _boyType);
        sdCharacter.MakePixelPerfect( );
        OnPlaySdTweener( );
    }

    private void OnPlaySdTweener() {
        sdTweener.enabled = true;
        // Rewinding before PlayForward makes the tween replay from its start on every selection,
        // even after it has already finished.
        sdTweener.ResetToBeginning();
        sdTweener.PlayForward();
    }

    public void OnSDTweener() {
        OnPlaySdTweener( );
    }
    
    private void CreateWholeBodyBoy(CommonDefine.eCharacterType _boyType) {
        ResetCharacterRoot( );
        BoyObjectUnit objUnit = Instantiate(GameBase.Instance.dataManager.characterData.GetBoyObjectUnit(_boyType));
        objUnit.transform.parent = characterRoot.transform;
        // Scale and position are set after parenting, so the instance sits at the root's origin at
        // the root's scale.
        objUnit.transform.localScale = Vector3.one;
        objUnit.transform.localPosition = Vector3.zero;
        objUnit.SetPose(CommonDefine.eBoyPoseType.Pose_WholeBody);
    }

    private void ResetCharacterRoot() {
        // Unity defers Destroy to the end of the frame, so the old children still exist while the
        // new instance is added.
        foreach (Transform item in characterRoot.transform) {
            Destroy(item.gameObject);
        }
    }
}
