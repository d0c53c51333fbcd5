/*
 * A test-mode panel for moving through episodes and adjusting goods. When enabled in GameBase test
 * mode, it loads the episode list once from the EpisodeStoryInfo XML and shows the current
 * episode, gold and gotya-ticket values. Its buttons step the saved episode number forward or
 * back, resetting the new episode's story index to 0, and add or remove gold in steps of 500 and
 * tickets in steps of 10 through the goods manager. Show and exit toggle the panel and its opening
 * button as a pair.
 */
using System.Collections.Generic;
using UnityEngine;

public class TestPopup : MonoBehaviour {
    public UILabel episodeInfoLabel;
    public UILabel goldInfoLabel;
    public UILabel gotyaInfoLabel;

    public GameObject testPop;
    public GameObject testBtn;

    private List<StoryInfo> storyInfoList = new List<StoryInfo>();

    private void OnEnable()
    {
        // Outside test mode nothing is loaded. The navigation handlers index storyInfoList and
        // depend on InitData having run.
        if (!Singleton<GameBase>.Instance.isTestMode) return;

        InitData();
    }

    private void InitData()
    {
        LoadEpiStory();
        SetEpisodeInfoLabel(int.Parse(Singleton<GameBase>.Instance.dataManager.storyData.GetCurEpisodeNum()));
        SetGoldInfoLabel();
        SetGotyaInfoLabel();
    }

    private void LoadEpiStory()
    {
        // The list is loaded once and reused on later enables.
        if (storyInfoList.Count > 0) return;

        storyInfoList = XmlParser.Read<StoryInfo>("Datas/EpisodeStoryInfo", false, false, false);
    }

    public void GoNextStory()
    {
        int curStoryIndex = int.Parse(Singleton<GameBase>.Instance.dataManager.storyData.GetCurEpisodeNum());
        // Stops at the last entry: with 10 episodes, index 9 stays at 9.
        if (curStoryIndex >= storyInfoList.Count - 1)
        {
            Debug.Log("curStoryIndex >= storyInfoList.Count - 1 : true");
            return;
        }

        curStoryIndex++;

        Singleton<GameBase>.Instance.dataManager.storyData.SetCurEpisodeNum(curStoryIndex);

        Debug.LogFormat("_index : {0}/_storyType : {1}/_storyNum : {2}/_storyKey : {3}", 0, CommonDefine.eScriptType.Episode.ToString(), storyInfoList[curStoryIndex].StoryNum, storyInfoList[curStoryIndex].StoryKey);
        // Resets the new episode's story index to 0, using the Episode enum name as the story
        // type.
        Singleton<GameBase>.Instance.dataManager.storyData.SetStoryIndex(0, CommonDefine.eScriptType.Episode.ToString(), storyInfoList[curStoryIndex].StoryNum, storyInfoList[curStoryIndex].StoryKey);
        SetEpisodeInfoLabel(curStoryIndex);
    }

    public void GoPrevStory()
    {
        int curStoryIndex = int.Parse(Singleton<GameBase>.Instance.dataManager.storyData.GetCurEpisodeNum());
        // Index 0 is the lower bound, so stepping back from the first episode does nothing.
        if (curStoryIndex < 1)
        {
            Debug.Log("curStoryIndex < 1 : true");
            return;
        }

        curStoryIndex--;

        Singleton<GameBase>.Instance.dataManager.storyData.SetCurEpisodeNum(curStoryIndex);

        Debug.LogFormat("_index : {0}/_storyType : {1}/_storyNum : {2}/_storyKey : {3}", 0, storyInfoList[curStoryIndex].StoryType, storyInfoList[curStoryIndex].StoryNum, storyInfoList[curStoryIndex].StoryKey);
        // Here the story type comes from the XML entry's StoryType field.
        Singleton<GameBase>.Instance.dataManager.storyData.SetStoryIndex(0, storyInfoList[curStoryIndex].StoryType, storyInfoList[curStoryIndex].StoryNum, storyInfoList[curStoryIndex].StoryKey);
        SetEpisodeInfoLabel(curStoryIndex);
    }

    private void SetEpisodeInfoLabel(int _storyIndex)
    {
        // Shows "StoryType.StoryNum Title" for the given list index.
        episodeInfoLabel.text = string.Format("{0}.{1} {2}", storyInfoList[_storyIndex].StoryType, storyInfoList[_storyIndex].StoryNum, storyInfoList[_storyIndex].Title);
    }

    private void SetGoldInfoLabel()
    {
        goldInfoLabel.text = Singleton<GameBase>.Instance.goodsManager.canBuyValue.ToString();
    }

    private void SetGotyaInfoLabel()
    {
        gotyaInfoLabel.text = Singleton<GameBase>.Instance.goodsManager.canGotyaValue.ToString();
    }

    public void OnExitBtn()
    {
        testPop.SetActive(false);
        testBtn.SetActive(true);
    }

    public void OnShowTestPop()
    {
        testPop.SetActive(true);
        testBtn.SetActive(false);
    }

    public void OnAddGoldBtn()
    {
        // The amount goes to SetGoodsValue as a string. A negative string such as "-500" is used
        // to subtract.
        Singleton<GameBase>.Instance.goodsManager.SetGoodsValue(CommonDefine.eGoodsType.Gold, (500).ToString());
        SetGoldInfoLabel();
    }

    public void OnSubGoldBtn()
    {
        Singleton<GameBase>.Instance.goodsManager.SetGoodsValue(CommonDefine.eGoodsType.Gold, (-500).ToString());
        SetGoldInfoLabel();
    }

    public void OnAddGotyaBtn()
    {
        Singleton<GameBase>.Instance.goodsManager.SetGoodsValue(CommonDefine.eGoodsType.GotyaTicket, (10).ToString());
        SetGotyaInfoLabel();
    }

    public void OnSubGotyaBtn()
    {
        Singleton<GameBase>.Instance.goodsManager.SetGoodsValue(CommonDefine.eGoodsType.GotyaTicket, (-10).ToString());
        SetGotyaInfoLabel();
    }
}
