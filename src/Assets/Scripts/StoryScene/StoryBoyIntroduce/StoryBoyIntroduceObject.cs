/*
 * Presents boys one after another. Each gets a spawned character model, background and star
 * colors, and a chain of text managers. SetObj loads the current boy's prologue JSON entry, spawns
 * the model, starts the first manager and applies the colors. Each manager reports completion
 * through EVENT_END_CUR_EFFECT, which starts the next one. OnNextClick forwards clicks to the
 * running manager; once all managers are done, it moves to the next boy, or after the last one,
 * advances the story page. The scene's next-page collider is off while this is enabled.
 */
using UnityEngine;
using BecomeSDK;

public class StoryBoyIntroduceObject : StoryObjectUnit
{
    #region Variable
    public static System.Action<Color> EVENT_CHANGE_STAR_COLOR = null;

    public CommonDefine.eCharacterType[] boyTypeArr = null;
    public StoryBoyIntroduceMentManager[] mentManager = null;
    public GameObject boyObjRoot = null;
    public UISprite BGSprite = null;

    /// <summary>
    /// Indexed by m_CurBoyIndex, like starColor, so both need as many entries as boyTypeArr.
    /// </summary>
    public Color[] BGColor = null;
    public Color[] starColor = null;

    private int m_CurBoyIndex = 0;
    private int m_CurStoryEffectIndex = 0;

    public MovingStarUnit[] starUnit = null;
    private JSONObject m_CurBoyJson = null;

    /// <summary>
    /// Its current value is passed into SetMainMent, so the managers carry EventEndCurEffect only
    /// if OnEnable subscribed it before SetObj ran.
    /// </summary>
    private System.Action EVENT_END_CUR_EFFECT = null;

    #endregion

    private void OnEnable()
    {
        EVENT_END_CUR_EFFECT       += EventEndCurEffect;
        StorySceneManager.Instance.SetNextPageColliderEnable(false);
    }

    private void OnDisable()
    {
        EVENT_END_CUR_EFFECT       -= EventEndCurEffect;
        StorySceneManager.Instance.SetNextPageColliderEnable(true);
    }

    private void InitObj()
    {
        // Restarts the chain at the first manager and removes the previous boy's model; managers
        // stay hidden until SetMent shows each in turn.
        m_CurStoryEffectIndex = 0;

        ResetBoyObjRoot();

        for (int i = 0; i < mentManager.Length; i++)
            mentManager[i].gameObject.SetActive(false);
    }

    public void SetObj()
    {
        Debug.Log("▩▩▩StoryBoyIntroduce :: SetObjCall!!");
        JSONObject jsonData = Singleton<GameBase>.Instance.dataManager.GetJsonData("JsonDatas/PrologueData/PrologueBoyIntroduceData");
        // The JSON key is the boy's enum name; EmotionType must be an integer, and PoseType an
        // eBoyPoseType name, quoted or bare.
        m_CurBoyJson = jsonData[boyTypeArr[m_CurBoyIndex].ToString()];
        SetBoyObj(System.Convert.ToInt32(m_CurBoyJson["EmotionType"].ToString()), m_CurBoyJson["PoseType"].ToString().Trim(new char[] { '"' }));
        SetMent();
        SetColor();
    }

    private void ResetBoyObjRoot()
    {
        foreach (Transform child in boyObjRoot.transform)
            Destroy(child.gameObject);
    }

    private void SetMent()
    {
        for (int i = 0; i < mentManager.Length; i++)
        {
            // Only the current manager is activated; earlier ones are not hidden until InitObj
            // runs for the next boy.
            if (i.Equals(m_CurStoryEffectIndex))
                mentManager[i].gameObject.SetActive(true);
        }

        mentManager[m_CurStoryEffectIndex].SetMainMent(m_CurBoyJson, EVENT_END_CUR_EFFECT);
    }

    private void EventEndCurEffect()
    {
        m_CurStoryEffectIndex++;

        // Once the index reaches mentManager.Length nothing more starts, and the next click in
        // OnNextClick moves on to the next boy.
        if(m_CurStoryEffectIndex < mentManager.Length)
            SetMent();
    }
    

    private void SetColor()
    {
        BGSprite.color = BGColor[m_CurBoyIndex];

        for (int i = 0; i < starUnit.Length; i++)
            starUnit[i].SetStarColor(starColor[m_CurBoyIndex]);
    }

    private void SetBoyObj(int _emotionIndex, string _pose)
    {
        CommonDefine.eBoyPoseType boyPoseType = (CommonDefine.eBoyPoseType)System.Enum.Parse(typeof(CommonDefine.eBoyPoseType), _pose);

        BoyObjectUnit boyObj = Instantiate(Singleton<GameBase>.Instance.dataManager.characterData.GetBoyObjectUnit(boyTypeArr[m_CurBoyIndex]));
        boyObj.transform.parent = boyObjRoot.transform;
        boyObj.transform.localScale = Vector3.one;
        boyObj.transform.localPosition = Vector3.zero;
        boyObj.SetOldGroup(CommonDefine.eOldType.SchoolLook);
        boyObj.SetHighSchool(boyPoseType, _emotionIndex);
    }

    public void OnNextClick()
    {
        // OnNext's result is ignored here; moving between managers happens only through the end
        // callback.
        if (m_CurStoryEffectIndex < mentManager.Length)
            mentManager[m_CurStoryEffectIndex].OnNext();
        else
        {
            m_CurBoyIndex++;

            // Example: with three boys, a click after the third boy's chain has finished raises
            // m_CurBoyIndex to 3 and advances the episode page instead of loading another boy.
            if (m_CurBoyIndex >= boyTypeArr.Length)
            {
                StorySceneManager.Instance.OnNextEpisodePageBtn(false, -1);
                return;
            }

            InitObj();
            SetObj();
        }
    }
}
