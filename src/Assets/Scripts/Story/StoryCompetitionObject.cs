/*
 * Runs an attraction contest between the girl and an NPC inside a story page. The contest's data
 * row is read from XML, and page advance is blocked until the outcome is handled. Both characters
 * are built and the two attraction values are shown. OnStoryContinue then compares the values. A
 * win saves rewards and queues the win story. A loss opens StoryCompetitionDissuadePop, which
 * calls back into GoLoseStory or OnCheckMyStyle.
 */
using System.Collections.Generic;
using System;
using UnityEngine;

/// <summary>
/// One XML row. actorBoys, actorBoysPoint, dissuadeBoyPose and dissuadeBoyEmotion are comma lists
/// aligned by position.
/// </summary>
public class CompetitionInfo
{
    public string actorBoys = string.Empty;
    public string actorBoysPoint = string.Empty;
    public int npcAttractionValue;
    public int npcEmotionNum;
    public string rewardGoldValue = string.Empty;
    public string dissuadeBoyPose = string.Empty;
    public string dissuadeBoyEmotion = string.Empty;
    public string dissuadeMent = string.Empty;
}

public class StoryCompetitionObject : StoryObjectUnit {

    public UILabel[] labelArr;
    public GameObject girlRoot;
    public GameObject npcRoot;
    public GameObject attractionAlertObj;
    public StoryCompetitionDissuadePop competitionDissuadePop;

    int m_GirlCompetitionValue;
    int m_NPCCompetitionValue;

    CompetitionInfo m_CurCompetitionInfo;

    string m_WinStoryFilePath = string.Empty;
    string m_LoseStoryFilePath = string.Empty;

    /// <summary>
    /// _competitionStoryNum is 1-based: "3" selects dataList[2]. A non-numeric or out-of-range
    /// value throws. The next-page collider stays disabled until a win or the lose branch
    /// re-enables it.
    /// </summary>
    public void InitCompetition(string _competitionStoryNum, string _competitionNPC, string _winStoryFilePath, string _loseStoryFilePath)
    {
        m_WinStoryFilePath = _winStoryFilePath;
        m_LoseStoryFilePath = _loseStoryFilePath;

        List<CompetitionInfo> dataList = new List<CompetitionInfo>();
        dataList = XmlParser.Read<CompetitionInfo>("Datas/StoryData/CompetitionInfoData", false, false, false);
        m_CurCompetitionInfo = dataList[System.Convert.ToInt32(_competitionStoryNum)-1];
        StorySceneManager.Instance.SetNextPageColliderEnable(false);

        CreateCharacter((CommonDefine.eCharacterType)Enum.Parse(typeof(CommonDefine.eCharacterType), _competitionNPC));
        InitUI();
    }

    void InitUI()
    {
        int girlAttractionValue = GameBase.Instance.dataManager.characterData.GetCurGrilAttractionPercent();
        labelArr[(int)eLabel.npcAttractionValue].text = string.Format(Localization.Get("ATTRACTION_VALUE"),m_CurCompetitionInfo.npcAttractionValue);
        labelArr[(int)eLabel.girlAttractionValue].text =string.Format(Localization.Get("ATTRACTION_VALUE"),girlAttractionValue);
        attractionAlertObj.SetActive(!isWinAttractionValue());
    }

    /// <summary>
    /// The girl must be strictly higher. With NPC 50 and girl 50 this returns false, so InitUI
    /// shows the alert and continuing counts as a loss.
    /// </summary>
    bool isWinAttractionValue()
    {
        int girlAttractionValue = GameBase.Instance.dataManager.characterData.GetCurGrilAttractionPercent();

        if (m_CurCompetitionInfo.npcAttractionValue < girlAttractionValue)
        {
            return true;
        }

        return false;
    }
    void CreateCharacter(CommonDefine.eCharacterType _competitionNPC)
    {
        CreateNPC(_competitionNPC);
        CreateGirl();
    }
    void CreateNPC(CommonDefine.eCharacterType _competitionNPC)
    {
        NPCObjectUnit NPCObj = Instantiate(GameBase.Instance.dataManager.characterData.GetNPCUnit(_competitionNPC));
        NPCObj.transform.parent = npcRoot.transform;
        NPCObj.transform.localScale = Vector3.one;
        NPCObj.transform.localPosition = Vector3.zero;
        NPCObj.SetNPC(m_CurCompetitionInfo.npcEmotionNum, CommonDefine.eOldType.Default);
    }

    void CreateGirl()
    {
        GirlObjectUnit girlObj = Instantiate(GameBase.Instance.dataManager.characterData.GetGirlUnit());
        girlObj.transform.parent = girlRoot.transform;
        girlObj.transform.localScale = Vector3.one;
        girlObj.transform.localPosition = Vector3.zero;
        girlObj.SetEmotion(0);
        girlObj.SetChangeGirlPose(CommonDefine.eGirlLookType.NowLook, CommonDefine.eCouplePoseType.Normal, CommonDefine.eOldType.Default);
    }

    /// <summary>
    /// Re-reads the girl's attraction when called, so changes made after InitUI affect the outcome.
    /// </summary>
    public void OnStoryContinue()
    {
        if (isWinAttractionValue())
        {
            SaveWinPoint();
            StorySceneManager.Instance.SaveConnectingStory(m_WinStoryFilePath);
            StorySceneManager.Instance.SetNextPageColliderEnable(true);
        }
        else
        {
            // A loss clears the batch like-point flag before the popup opens.
            GameBase.Instance.dataManager.storyData.isUseBatchLikePoint = false;
            CreateDissuadePop();
        }
    }

    /// <summary>
    /// Gold is saved only if this script and story key have not yet received gold. Like points are
    /// saved for every listed boy with the point at the same position. For example, boys "A,B" with
    /// points "5,3" give A 5 and B 3. A shorter point list makes the indexing throw.
    /// </summary>
    void SaveWinPoint()
    {
        string rewardGold = m_CurCompetitionInfo.rewardGoldValue;
        CommonDefine.eScriptType scriptType = GameBase.Instance.dataManager.storyData.storyResourceData.scriptType;
        bool isAlreadyGotGold = GameBase.Instance.dataManager.storyData.IsAlreadyGetRewardItem(scriptType, StorySceneManager.Instance.GetCurStoryInfo().StoryKey, CommonDefine.eGoodsType.Gold);
        if (!isAlreadyGotGold)
        {
            GameBase.Instance.dataManager.storyData.SaveScriptGold(scriptType, StorySceneManager.Instance.GetCurStoryInfo().StoryKey, rewardGold);
        }

        string[] boyNameStrArr = m_CurCompetitionInfo.actorBoys.Split(',');
        string[] boyPointArr = m_CurCompetitionInfo.actorBoysPoint.Split(',');
        for (int i = 0; i < boyNameStrArr.Length; i++)
        {
            CommonDefine.eCharacterType boyType = (CommonDefine.eCharacterType)Enum.Parse(typeof(CommonDefine.eCharacterType), boyNameStrArr[i]);
            string boyPoint = boyPointArr[i];
            GameBase.Instance.dataManager.storyData.SaveStoryLikePoint(boyType, boyPoint, scriptType, StorySceneManager.Instance.GetCurStoryInfo().StoryKey, false);
        }
    }

    /// <summary>
    /// The popup gets the parsed lists and a back-reference before it opens, because its
    /// OnOpenPopup reads them right away.
    /// </summary>
    void CreateDissuadePop()
    {
        competitionDissuadePop.boyTypeArr = m_CurCompetitionInfo.actorBoys.Split(',');
        competitionDissuadePop.poseTypeArr = m_CurCompetitionInfo.dissuadeBoyPose.Split(',');
        competitionDissuadePop.emotionTypeArr = m_CurCompetitionInfo.dissuadeBoyEmotion.Split(',');
        competitionDissuadePop.dissuadeMent = m_CurCompetitionInfo.dissuadeMent;
        competitionDissuadePop.competitionObj = this;

        GameBase.Instance.popupManager.OpenPopupForce(competitionDissuadePop, false);
    }

    public void GoLoseStory()
    {
        StorySceneManager.Instance.SaveConnectingStory(m_LoseStoryFilePath);
        StorySceneManager.Instance.SetNextPageColliderEnable(true);
    }

    /// <summary>
    /// Leaves the story scene with the clothing view flagged to open. The next-page collider is not
    /// re-enabled on this path.
    /// </summary>
    public void OnCheckMyStyle()
    {
        GameBase.Instance.dataManager.UIdata.isOpenCloth = true;
        GameBase.Instance.sceneManager.OnChangeScene(CommonDefine.eScene.Scene_WaitRoom, true);
    }

    /// <summary>
    /// Index positions into labelArr: 0 is the girl's value, 1 is the NPC's.
    /// </summary>
    enum eLabel
    {
        girlAttractionValue,
        npcAttractionValue
    }
}
