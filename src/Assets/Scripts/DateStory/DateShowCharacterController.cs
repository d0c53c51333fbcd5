/*
 * On each EVENT_SELECT_DATE_BOY, replaces the boy model under boyPrefabRoot with a fresh instance
 * of the selected type and plays changeTweener. The girl model is created once, on the first valid
 * selection, and reposed every time. When the chosen boy is not the saved couple-look boy, the
 * selection is also recorded through SetBoyPrevLook.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class DateShowCharacterController : MonoBehaviour
{
    public GameObject boyPrefabRoot;
    public GameObject girlPrefabRoot;
    public GirlObjectUnit girlUnit;

    private CommonDefine.eCharacterType curShowBoyType;

    /// <summary>
    /// Filled only by LoadBoyResource, which adds hidden boy instances to it.
    /// </summary>
    private List<BoyObjectUnit> boyUnitList = new List<BoyObjectUnit>();
    private GirlObjectUnit m_GirlUnit;

    public UITweener changeTweener;

    private void OnEnable()
    {
        EventManager.EVENT_SELECT_DATE_BOY += EventSelectDateBoy;
    }

    private void OnDisable()
    {
        EventManager.EVENT_SELECT_DATE_BOY -= EventSelectDateBoy;
    }

    private void EventSelectDateBoy(CommonDefine.eCharacterType _selectBoyType)
    {
        this.CreateInviteBoy(_selectBoyType);
        // The tween replays from its start even when CreateInviteBoy returned early for Undefine.
        this.changeTweener.enabled = true;
        this.changeTweener.ResetToBeginning();
        this.changeTweener.PlayForward();
    }

    private void LoadGirlPrefabs()
    {
        this.m_GirlUnit = Instantiate(this.girlUnit);

        this.m_GirlUnit.transform.parent = this.girlPrefabRoot.transform;
        this.m_GirlUnit.transform.localPosition = Vector3.zero;
        this.m_GirlUnit.transform.localScale = Vector3.one;
    }

    private void CreateInviteBoy(CommonDefine.eCharacterType _type, bool _isForceShow = false)
    {
        // Undefine leaves the current boy and girl untouched.
        if (Equals(_type, CommonDefine.eCharacterType.Undefine))
        {
            return;
        }

        // Unity's Destroy takes effect at the end of the frame. The old children are listed before
        // the new boy is parented, so the new boy is not destroyed.
        foreach (Transform child in this.boyPrefabRoot.transform)
        {
            Destroy(child.gameObject);
        }

        var newBoyUnit = Singleton<GameBase>.Instance.dataManager.characterData.GetBoyObjectUnit(_type);
        // Instantiates a scene copy of the prefab returned by characterData, which is then
        // parented with zero position and unit scale.
        newBoyUnit = Instantiate(newBoyUnit);
        newBoyUnit.transform.parent = this.boyPrefabRoot.transform;
        newBoyUnit.transform.localScale = Vector3.one;
        newBoyUnit.transform.localPosition = Vector3.zero;
        newBoyUnit.SetPose(CommonDefine.eBoyPoseType.Pose_0);
        newBoyUnit.SetEmotion(0);

        // Calls SetBoyPrevLook(_type, true) only when the selected boy differs from the boy
        // returned by GetCoupleLookBoy.
        if (!Singleton<GameBase>.Instance.dataManager.characterData.GetCoupleLookBoy().Equals(_type))
        {
            Singleton<GameBase>.Instance.dataManager.characterData.SetBoyPrevLook(_type, true);
        }


        // The girl is instantiated lazily, at most once, and reused for later selections.
        if (this.m_GirlUnit == null)
        {
            this.LoadGirlPrefabs();
        }

        this.m_GirlUnit.SetChangeGirlPose(CommonDefine.eGirlLookType.NowLook, CommonDefine.eCouplePoseType.Normal, CommonDefine.eOldType.Default);

        this.m_GirlUnit.SetEmotion(0);
    }

    /// <summary>
    /// Unlike CreateInviteBoy, this keeps existing children, hides the new instance and stores it
    /// in boyUnitList.
    /// </summary>
    private void LoadBoyResource(CommonDefine.eCharacterType _type)
    {
        var newBoyUnit = Singleton<GameBase>.Instance.dataManager.characterData.GetBoyObjectUnit(_type);
        newBoyUnit = Instantiate(newBoyUnit);
        newBoyUnit.transform.parent = this.boyPrefabRoot.transform;
        newBoyUnit.transform.localScale = Vector3.one;
        newBoyUnit.transform.localPosition = Vector3.zero;
        newBoyUnit.gameObject.SetActive(false);
        newBoyUnit.SetPose(CommonDefine.eBoyPoseType.Pose_0);
        this.boyUnitList.Add(newBoyUnit);
    }

}
