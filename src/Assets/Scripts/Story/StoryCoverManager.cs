/*
 * Shows the title cover before a story starts. CoverUIInfo entries set in the inspector are keyed
 * by script type into a dictionary when SetCover runs. That dictionary drives which sprites, title
 * format, music, illustration and character models appear. OnEnable looks up the current script
 * type, so SetCover must fill the dictionary before the component is enabled, or the lookup
 * throws. OnClose stops the cover music, hides the cover and starts the story. It also runs
 * immediately when the current type's cover is turned off.
 */
using System.Collections.Generic;
using System;
using UnityEngine;
using LitJson;

/// <summary>
/// Per-script-type cover settings; each scriptType should appear at most once in inputUIInfo.
/// </summary>
[Serializable]
public class CoverUIInfo
{
    public bool isShowPrefab;
    public bool isShowCover = true;
    public CommonDefine.eScriptType scriptType = CommonDefine.eScriptType.Undefine;
    public CommonDefine.eBoyPoseType boyPoseType;
    public string titleBGName = string.Empty;
    public string frameBGName = string.Empty;
    public string coverBGMName = "cover_originalepisode";
    public bool isUseCommonBundle;
    public bool isShowNumInTitle;
}

public class StoryCoverManager : MonoBehaviour {

    enum eSpriteType
    {
        frameBG,
        titleBG,
        MAXCOUNT
    }

    enum eLabelType
    {
        StoryTypeNum,
        StoryTitle,
        StoryType,
        MAXCOUNT
    }

    [SerializeField]
    private GameObject m_CoverObj;

    [SerializeField]
    UILabel[] m_CoverLabelArr;

    [SerializeField]
    UISprite[] m_CoverSpriteArr;
    [SerializeField]
    GameObject m_PrefabRoot;
    [SerializeField]
    UI2DSprite coverIllustBG;
    public UIGrid characterGrid;
    /// <summary>
    /// Filled by InitUIInfoList. Dictionary.Add throws on a repeated key, so a duplicate
    /// scriptType, or a second fill on the same instance, raises an exception.
    /// </summary>
    Dictionary<CommonDefine.eScriptType, CoverUIInfo> m_UIInfoList = new Dictionary<CommonDefine.eScriptType, CoverUIInfo>();

    public CoverUIInfo[] inputUIInfo;

    AudioObject m_CurCoverBGM;

    void OnEnable()
    {
        InitObj();
    }

    /// <summary>
    /// For a type with isShowCover false, the cover is skipped and the story starts straight away.
    /// </summary>
    void InitObj()
    {
        if (!m_UIInfoList[GetCurScriptType()].isShowCover)
        {
            OnClose();
            return;
        }
        m_CoverObj.SetActive(true);
    }

    void InitUIInfoList()
    {
        for (int i = 0; i < inputUIInfo.Length; i++)
        {
            m_UIInfoList.Add(inputUIInfo[i].scriptType, inputUIInfo[i]);
        }
    }


    /// <summary>
    /// Most settings are keyed by the type parsed from _storyInfo.StoryType. The illustration check
    /// and the boy pose use the script type in the story resource data; both must be in the
    /// dictionary.
    /// </summary>
    public void SetCover(StoryInfo _storyInfo)
    {
        InitUIInfoList();
        m_CoverLabelArr[(int)eLabelType.StoryTitle].text = _storyInfo.Title;
        m_CoverLabelArr[(int)eLabelType.StoryType].text = Localization.Get(_storyInfo.StoryType);

        CommonDefine.eScriptType type = (CommonDefine.eScriptType)Enum.Parse(typeof(CommonDefine.eScriptType), _storyInfo.StoryType);

        if (m_UIInfoList[type].isShowNumInTitle)
        {
            // With StoryType "Main" and StoryNum 3, the label reads "Main.3"; otherwise it shows
            // only the localized type.
            m_CoverLabelArr[(int)eLabelType.StoryTypeNum].text = string.Format("{0}.{1}", _storyInfo.StoryType, _storyInfo.StoryNum);
        }
        else
        {
            m_CoverLabelArr[(int)eLabelType.StoryTypeNum].text = Localization.Get(_storyInfo.StoryType);
        }

        m_CoverSpriteArr[(int)eSpriteType.frameBG].spriteName = m_UIInfoList[type].frameBGName;
        m_CoverSpriteArr[(int)eSpriteType.titleBG].spriteName = m_UIInfoList[type].titleBGName;


        if (m_UIInfoList[GetCurScriptType()].isShowCover)
        {
            // IllustFileName must be "bundleName,spriteName" with at least two parts. The first
            // part must be a BundleManager.BundleName value.
            string[] illustName = _storyInfo.IllustFileName.Split(',');
            BundleManager.BundleName illustType = (BundleManager.BundleName)System.Enum.Parse(typeof(BundleManager.BundleName), illustName[0]);

            GameBase.Instance.bundleManager.SetSpriteAsset(coverIllustBG, illustName[1], illustType);
        }

        // The handle is kept so OnClose can stop the cover music.
        m_CurCoverBGM = AudioController.Play(m_UIInfoList[type].coverBGMName);

        if (m_UIInfoList[type].isShowPrefab)
        {
            // ShowCharacterType is a comma list of eCharacterType names, instantiated in order.
            string[] characterNameArr = _storyInfo.ShowCharacterType.Split(',');
            for (int i = 0; i < characterNameArr.Length; i++)
            {
                ShowCharacter((CommonDefine.eCharacterType)System.Enum.Parse(typeof(CommonDefine.eCharacterType), characterNameArr[i]));
            }

            characterGrid.repositionNow = true;
        }


    }

    CommonDefine.eScriptType GetCurScriptType()
    {
        return GameBase.Instance.dataManager.storyData.storyResourceData.scriptType;
    }

    /// <summary>
    /// Uses the same three-way split as the story scene: names before Jin are boys, then the girl,
    /// then NPCs. All are shown with emotion 0.
    /// </summary>
    void ShowCharacter(CommonDefine.eCharacterType _characterType)
    {

        if (_characterType < CommonDefine.eCharacterType.Jin)
        {
            BoyObjectUnit boyUnit = GameBase.Instance.dataManager.characterData.GetBoyObjectUnit(_characterType);
            boyUnit = Instantiate(boyUnit);
            boyUnit.transform.parent = m_PrefabRoot.transform;
            boyUnit.transform.localScale = Vector3.one;
            boyUnit.SetPose(m_UIInfoList[GetCurScriptType()].boyPoseType);
            boyUnit.SetEmotion(0);
        }
        else if (_characterType.Equals(CommonDefine.eCharacterType.girl))
        {
            GirlObjectUnit girlUnit = Instantiate(GameBase.Instance.dataManager.characterData.GetGirlUnit());
            girlUnit.transform.parent = m_PrefabRoot.transform;
            girlUnit.transform.localScale = Vector3.one;
            girlUnit.transform.localPosition = Vector3.zero;
            girlUnit.SetChangeGirlPose(CommonDefine.eGirlLookType.NowLook, CommonDefine.eCouplePoseType.Normal, CommonDefine.eOldType.Default);
            girlUnit.SetEmotion(0);
        }
        else
        {
            NPCObjectUnit NPCUnit = Instantiate(GameBase.Instance.dataManager.characterData.GetNPCUnit(_characterType));
            NPCUnit.transform.parent = m_PrefabRoot.transform;
            NPCUnit.transform.localScale = Vector3.one;
            NPCUnit.transform.localPosition = Vector3.zero;
            NPCUnit.SetNPC(0, CommonDefine.eOldType.Default);
        }
    }

    /// <summary>
    /// Stops the music only if a handle exists and it is still playing. Then it clears the scene's
    /// cover flag, fades in and starts the story.
    /// </summary>
    public void OnClose()
    {
        if( m_CurCoverBGM != null && m_CurCoverBGM.IsPlaying() )
        {
            m_CurCoverBGM.Stop();
        }
        m_CoverObj.SetActive(false);
        StorySceneManager.Instance.isOnCoverPage = false;
        GameBase.Instance.pageEffectManager.StartEffect(RPageEffectManager.eEffectType.FadeIn);
        StorySceneManager.Instance.SetStoryStart();
    }
}
