/*
 * Manages the girl and the invited boy on the waiting-room stage. On enable it creates the girl,
 * or re-poses an existing one, then spawns the boy from the saved invite type. The invite event
 * compares the saved type with selectBoyByInvitePop. A value of girl removes the boy, a first
 * invite creates one, and a different boy replaces the current one with a particle. The girl's x
 * position follows whether a boy is present. Both Undefine and girl as the saved type mean no boy
 * is on stage.
 */
using System;
using System.Collections;
using UnityEngine;

public class InviteBoyManager : MonoBehaviour
{

    private enum eGirlPosType
    {
        Alone,                                              //혼자 있을때
        InviteBoy,                                          //초대된 boy user가 있을때
        MAXCOUNT,
        Undefine
    }


    private enum eTweenType
    {
        Disappear,                                          // hide
        Appear,                                             // show
        Undefine,
    }

    private const float ALPHASPEED = 0.03f;
    public GirlObjectUnit girlUnit;


    [SerializeField]
    private GameObject m_BoyPrefabRoot;

    [SerializeField]
    private GameObject m_GirlPrefabRoot;

    /// <summary>
    /// Target chosen through the invite popup and compared with the saved type by EventInviteBoy;
    /// Init seeds it with the saved type, so an invite event without a new choice changes nothing.
    /// </summary>
    [HideInInspector]
    public CommonDefine.eCharacterType selectBoyByInvitePop;

    /// <summary>
    /// Index 0 is the girl's x position when alone, and index 1 when a boy is invited.
    /// </summary>
    public float[] girlPosX;


    // show 끝났는지를 확인.
    private bool m_isEndDisappear;

    //보여지는  invite Boy profile invite 구조가 나옴.
    private BoyObjectUnit m_CurInviteBoyUnit;
    private GirlObjectUnit m_CurGirlUnit;

    void OnEnable()
    {
        EventManager.EVENT_INVITEBOY += EventInviteBoy;
        EventManager.EVENT_CHANGE_INVITEBOY += EventChangeBoy;
        EventManager.EVENT_CHANGE_GIRL_POSE += EventChangeGirlPose;
         
        Init();
    }

    void OnDisable()
    {
        EventManager.EVENT_INVITEBOY -= EventInviteBoy;
        EventManager.EVENT_CHANGE_INVITEBOY -= EventChangeBoy;
        EventManager.EVENT_CHANGE_GIRL_POSE -= EventChangeGirlPose;
    }

    private void EventChangeBoy(bool _isChange)
    {
        // Each change of invited boy resets the girl's emotion to 0 through the scene's shared
        // manager reference.
        WaitRoomSceneManager.Instance.outSideContents.inviteBoyMngr.SetGirlEmotion(0);
    }



    private void Init()
    {
        CreateGrilObj();
        selectBoyByInvitePop = GameBase.Instance.dataManager.characterData.GetCurInviteBoyType();
        CreateInviteBoy(GameBase.Instance.dataManager.characterData.GetCurInviteBoyType(), true);
    }


    private void CreateGrilObj()
    {
        // On a later enable the girl already exists, so only her pose, emotion and position are
        // reset; with a boy invited, her pose comes from that boy's couplePoseType through the
        // pose event.
        if (m_CurGirlUnit != null)
        {
            //Girl_Pose_Couple가 아이디가 랜덤으로 되어 있기 때문에 저장된 boy Type으로 자세를 바꾸 준다.

            CommonDefine.eCharacterType inviteBoyType = GameBase.Instance.dataManager.characterData.GetCurInviteBoyType();

            if (!inviteBoyType.Equals(CommonDefine.eCharacterType.Undefine))
            {
                if (!GameBase.Instance.dataManager.characterData.GetCurInviteBoyType().Equals(CommonDefine.eCharacterType.girl))
                {
                    CommonDefine.eCharacterType curInviteBoyType = GameBase.Instance.dataManager.characterData.GetCurInviteBoyType();
                    BoyObjectUnit curInviteBoy = GameBase.Instance.dataManager.characterData.GetBoyObjectUnit(curInviteBoyType);

                    EventManager.EVENT_CHANGE_GIRL_POSE(CommonDefine.eGirlLookType.NowLook, curInviteBoy.couplePoseType);
                }
                else
                {
                    m_CurGirlUnit.SetChangeGirlPose(CommonDefine.eGirlLookType.NowLook, CommonDefine.eCouplePoseType.Normal, CommonDefine.eOldType.Default);
                }
            }
            else
            {
                m_CurGirlUnit.SetChangeGirlPose(CommonDefine.eGirlLookType.NowLook, CommonDefine.eCouplePoseType.Normal, CommonDefine.eOldType.Default);
            }


           m_CurGirlUnit.SetEmotion(0);
           this.SetGirlPositionX();
        }
        else
        {
            // The first call instantiates the girl prefab under its root with unit scale and zero
            // local position.
            m_CurGirlUnit = Instantiate(girlUnit);
            m_CurGirlUnit.transform.parent = m_GirlPrefabRoot.transform;
            m_CurGirlUnit.transform.localScale = Vector3.one;
            m_CurGirlUnit.transform.localPosition = Vector3.zero;

            m_CurGirlUnit.SetChangeGirlPose(CommonDefine.eGirlLookType.NowLook, CommonDefine.eCouplePoseType.Normal, CommonDefine.eOldType.Default);
            m_CurGirlUnit.SetEmotion(0);
            this.SetGirlPositionX();
        }
    }


    private void SetGirlPositionX()
    {
        Vector3 vPos = m_GirlPrefabRoot.transform.localPosition;
        CommonDefine.eCharacterType inviteBoyType = GameBase.Instance.dataManager.characterData.GetCurInviteBoyType();

        // For example, a saved type of Undefine or girl gives girlPosX[0], and any other type
        // gives girlPosX[1].
        bool isInviteBoy = !inviteBoyType.Equals(CommonDefine.eCharacterType.Undefine);
        if (inviteBoyType.Equals(CommonDefine.eCharacterType.girl))
        {
            isInviteBoy = false;
        }

        float xPos = !isInviteBoy ? this.girlPosX[0] : this.girlPosX[1];
        m_GirlPrefabRoot.transform.localPosition = new Vector3(xPos, vPos.y, vPos.z);
    }


    private void EventResetInviteBoy()
    {
        foreach (Transform item in m_BoyPrefabRoot.transform)
        {
            Destroy(item.gameObject);
        }

        // girl is the saved value that marks the boy as removed.
        GameBase.Instance.dataManager.characterData.SaveCurInviteBoyType(CommonDefine.eCharacterType.girl);
        m_CurGirlUnit.SetChangeGirlPose(CommonDefine.eGirlLookType.NowLook, CommonDefine.eCouplePoseType.Normal, CommonDefine.eOldType.Default);
        this.SetGirlPositionX();
        // ChangeInviteBoy raises the change event and calls CreateInviteBoy with girl, which
        // returns right after clearing the root.
        this.ChangeInviteBoy();
    }



    private void EventInviteBoy()
    {
        CommonDefine.eCharacterType beforeCharacterType = GameBase.Instance.dataManager.characterData.GetCurInviteBoyType();
        CommonDefine.eCharacterType afterCharacterType = this.selectBoyByInvitePop;
         
         //boy를 빼는 경우.
         if (afterCharacterType.Equals(CommonDefine.eCharacterType.girl))
         {
             // This path returns before the cloud save below.
             EventResetInviteBoy();
             return;
         }
          
         //boy를 더하는 경우.
         if (beforeCharacterType.Equals(CommonDefine.eCharacterType.Undefine))
         {
             // A first invite creates the boy directly, with no particle and no change event.
             GameBase.Instance.dataManager.characterData.SaveCurInviteBoyType(afterCharacterType);
             CreateInviteBoy(afterCharacterType, true);
         }
         else
         {
             // A saved girl from an earlier removal also lands here, so re-inviting after a
             // removal plays the particle and raises the change event. Choosing the same boy again
             // changes nothing but the position.
             if (!string.Equals(beforeCharacterType.ToString(), afterCharacterType.ToString()))
             {
                 GameBase.Instance.commonParticleManager.PlaySystemParticle(CommonParticleManager.eCommonParticle.InviteBoy);

                 GameBase.Instance.dataManager.characterData.SaveCurInviteBoyType(afterCharacterType);
                 this.ChangeInviteBoy();
             } 
         }

        this.SetGirlPositionX();

        GameBase.Instance.dataManager.SaveCloud();
    }
    



    /// <summary>
    /// 캐릭터를 생성한다.
    /// </summary>
    private void CreateInviteBoy(CommonDefine.eCharacterType _type, bool _isForceShow = false)
    {

        // remove Object.
        foreach (Transform item in m_BoyPrefabRoot.transform)
        {
            // Each call clears every child of the boy root first, so this method leaves at most
            // one boy on stage.
            Destroy(item.gameObject);
        }


        //캐릭터가 생성되지 않음.
        if (_type.Equals(CommonDefine.eCharacterType.Undefine)) return;
        if (_type.Equals(CommonDefine.eCharacterType.girl)) return;
       

        BoyObjectUnit boyUnit = GameBase.Instance.dataManager.characterData.GetBoyObjectUnit(_type);
        // The unit from the character data is copied, and the copy is placed at unit scale and
        // zero position under the boy root.
        boyUnit = Instantiate(boyUnit);
        boyUnit.transform.parent = m_BoyPrefabRoot.transform;
        boyUnit.transform.localScale = Vector3.one;
        boyUnit.transform.localPosition = Vector3.zero;


        m_CurInviteBoyUnit = boyUnit;
        m_CurInviteBoyUnit.SetPose(CommonDefine.eBoyPoseType.Pose_Couple, true); //잠시동안 커플 포즈로 유지.
        boyUnit.SetEmotion(0);

        // The girl's pose follows the new boy's couplePoseType through the shared pose event.
        EventManager.EVENT_CHANGE_GIRL_POSE(CommonDefine.eGirlLookType.NowLook, boyUnit.couplePoseType);
    }


    private void EventChangeGirlPose(CommonDefine.eGirlLookType _lookType, CommonDefine.eCouplePoseType _poseType)
    {
    }

    private void ShowBoyEffect(float _from, float _to)
    {
        StartCoroutine(SpriteAlphaEffect(null, _from, _to));
    }


    public void SetBoyEmotion(int _emotionNum)
    {
        // Without an invited boy the call does nothing.
        if (m_CurInviteBoyUnit == null) return;
        m_CurInviteBoyUnit.SetEmotion(_emotionNum);
    }

    public void SetGirlEmotion(int _emotioNum)
    {
        // The girl is created on demand, so setting her emotion also works before Init has run.
        if (m_CurGirlUnit == null)
        {
             CreateGrilObj();   
        }

        m_CurGirlUnit.SetEmotion(_emotioNum);
    }




    private IEnumerator SpriteAlphaEffect(UI2DSprite _sprite, float _from, float _to)
    {
        // The sprite and alpha arguments are not read; the coroutine recreates the saved invite
        // boy and finishes on the next frame.
        CreateInviteBoy(GameBase.Instance.dataManager.characterData.GetCurInviteBoyType(), true);

        yield return null;
    }





    #region boy pickup change




    private void ChangeInviteBoy()
    {
        // The change event fires before the new boy is created, and its handler resets the girl's
        // emotion to 0.
        EventManager.EVENT_CHANGE_INVITEBOY(true);
        CreateInviteBoy(GameBase.Instance.dataManager.characterData.GetCurInviteBoyType(), true);
    }
   


    #endregion

}
