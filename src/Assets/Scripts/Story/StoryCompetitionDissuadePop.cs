/*
 * Popup shown when the girl loses an attraction contest. It displays a line of text and up to two
 * boys in given poses and emotions. StoryCompetitionObject fills the hidden public fields and then
 * opens the popup. OnOpenPopup reads those fields to build the view. Each button hands control
 * back to that object and then closes the popup.
 */
using UnityEngine;
using System;

public class StoryCompetitionDissuadePop : RPopupController {
    public UILabel dissuadeMentLabel;
    public GameObject boyRoot;
    public UIGrid boyGrid;
    /// <summary>
    /// boyTypeArr, poseTypeArr and emotionTypeArr are parallel: entry i of each describes the same
    /// boy.
    /// </summary>
    [HideInInspector]
    public string[] boyTypeArr;
    [HideInInspector]
    public string[] poseTypeArr;
    [HideInInspector]
    public string[] emotionTypeArr;
    [HideInInspector]
    public string dissuadeMent;
    [HideInInspector]
    public StoryCompetitionObject competitionObj;
    public Transform[] boyGridTrans;
    public UIPanel characterRootPanel;
    public GameObject allTexture;

    public override void OnOpenPopup()
    {
        base.OnOpenPopup();
        InitObject();
    }

    public void InitObject()
    {
        dissuadeMentLabel.text = dissuadeMent;
        // Five levels above the popup panel, so the character models draw over the popup
        // background.
        characterRootPanel.depth = popupPanel.depth + 5;
        SetBoyObject();
    }

    /// <summary>
    /// With three or more boys only the shared allTexture is shown and no models are created.
    /// Otherwise each boy is instantiated and the grid copies the layout slot for that count. For
    /// example, two boys use boyGridTrans[1]. The pose and emotion arrays must be at least as long
    /// as boyTypeArr.
    /// </summary>
    public void SetBoyObject()
    {
        if (boyTypeArr.Length >= 3)
        {
            allTexture.gameObject.SetActive(true);
            return;
        }
        else
        {
            allTexture.gameObject.SetActive(false);
        }
        CommonDefine.eCharacterType boyType;
        CommonDefine.eBoyPoseType poseType;
        int emotionType;

        for (int i = 0; i < boyTypeArr.Length; i++)
        {
            boyType = (CommonDefine.eCharacterType)Enum.Parse(typeof(CommonDefine.eCharacterType), boyTypeArr[i]);
            poseType = (CommonDefine.eBoyPoseType)Enum.Parse(typeof(CommonDefine.eBoyPoseType), poseTypeArr[i]);
            emotionType = System.Convert.ToInt32(emotionTypeArr[i]);
            CreateBoy(boyType, poseType, emotionType);
        }

        boyGrid.repositionNow = true;
        boyGrid.transform.localPosition = boyGridTrans[boyTypeArr.Length - 1].transform.localPosition;
        boyGrid.transform.localScale = boyGridTrans[boyTypeArr.Length - 1].transform.localScale;
    }

    void CreateBoy(CommonDefine.eCharacterType _boyType, CommonDefine.eBoyPoseType _poseType, int _emotionNum)
    {
        BoyObjectUnit boyObj = Instantiate(GameBase.Instance.dataManager.characterData.GetBoyObjectUnit(_boyType));
        boyObj.transform.SetParent(boyRoot.transform);
        boyObj.transform.localPosition = Vector3.zero;
        boyObj.transform.localScale = Vector3.one;
        boyObj.SetPose(_poseType);
        boyObj.SetEmotion(_emotionNum);
    }

    /// <summary>
    /// Switches to the lose branch, whose handler re-enables page advance, and then closes.
    /// </summary>
    public void OnContinueStoryBtn()
    {
        competitionObj.GoLoseStory();
        OnClosePopup();
    }

    /// <summary>
    /// Starts the scene change to the wait room with the clothing flag set, and then closes the
    /// popup.
    /// </summary>
    public void OnCheckGirlStyle()
    {
        competitionObj.OnCheckMyStyle();
        OnClosePopup();
    }
}
