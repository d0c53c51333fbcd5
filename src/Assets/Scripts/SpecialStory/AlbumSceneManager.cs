using UnityEngine;
using System.Collections.Generic;
using LitJson;
using System;
using System.Xml.Serialization;

/// <summary>
/// Scene controller for the album. It switches between the chapter-select and story-select groups,
/// keeps the key count label and the chosen chapter, and starts the story scene.
/// </summary>
public class AlbumSceneManager : RSceneController
{
    //시스템 UI 타입
    public enum eGroupType
    {
        /// <summary>
        /// These values index ObjGroup directly, so ObjGroup must be ordered chapterSelect, then
        /// storySelect.
        /// </summary>
        chapterSelect = 0,
        storySelect,
        Undefine
    };
    //페이지 리소스 경로
    private const string SPECIAL_STORY_PATH     = "Datas/{0}";

    //페이지 전체 배경 이미지 스프라이트 이름
    private const string ALBUM_BG_NAME          = "bookcover_p13_{0}";

    private static AlbumSceneManager _instance  = null;
    //연결할 전체 배경 이미지 스프라이트
    public UISprite albumBG                     = null;
    public UILabel storyKeyCountLabel           = null;
    //연결할 컨트롤간 개별오브젝트 모아놓은 그룹 배열
    public GameObject[] ObjGroup                = null;
    //현재 선택된 구간의 정보
    public AlbumChapterInfo curSelectAlbumInfo = null;
    //연결할 조각 슬라이더가 붙어있는 패널 컴포넌트
    public UIPanel decoSliderPanel = null;
    //연결된 구간 선택페이지 컨트롤러 스크립트

    [SerializeField]
    private AlbumChapterSelectController m_ChapterSelectPage = null;
    //연결된 스토리 선택페이지 컨트롤러 스크립트
    [SerializeField]
    private AlbumStoryController m_StorySelectPage = null;
    //로딩할 스크립트 타입
    public CommonDefine.eScriptType curScriptType;
    public GameObject colliderBG = null;
    //연결할 순서 조각 슬라이더
    public DecoSlider decoSlider = null;

    /// <summary>
    /// Lazy singleton. It returns the instance found in the scene, or adds the component to an
    /// object named after the type, creating that object if it is missing. A newly created instance
    /// has none of the serialized fields linked.
    /// </summary>
    public static AlbumSceneManager Instance
    {
        get
        {
            if (_instance == null)
            {
                //씬에서 찾기를 시도한다.
                _instance = (AlbumSceneManager)FindObjectOfType(typeof(AlbumSceneManager));

                if (_instance == null)
                {
                    //없으면 새로 만든다.
                    string instanceName = typeof(AlbumSceneManager).ToString();
                    GameObject instanceObj = GameObject.Find(instanceName);
                    if (instanceObj == null)
                    {
                        instanceObj = new GameObject();
                        instanceObj.name = instanceName;
                    }
                    _instance = instanceObj.AddComponent<AlbumSceneManager>(); ;
                }
            }
            return _instance;
        }
    }
    //씬이 비활성화될때 실행할 함수
    public override void SceneDisable()
    {
        // Removing the handler pairs with the += in SceneEnable, so repeated enable/disable cycles
        // never stack OpenStory calls.
        base.SceneDisable();
        //이벤트 등록한거 삭제
        EventManager.EVENT_OPEN_PUZZLE -= OpenStory;
    }
    //순서 스토리를 오픈했을때 실행할 함수
    public void OpenStory(CommonDefine.eCharacterType _characterType)
    {
        // Opening a story spends a key, so the label is refreshed from goodsManager.
        SetKeyCount();
    }
    //사용자의 선택에 따른 로딩할 스크립트 정보를 저장할때 실행할 함수
    public void SetScriptType(CommonDefine.eScriptType _scriptType)
    {
        curScriptType = _scriptType;
    }
    //구간 선택페이지에서 선택한 구간의 정보를 전역변수에 저장할때 실행할 함수
    private void SetCurAlbumInfo(AlbumChapterInfo _curAlbumInfo)
    {
        curSelectAlbumInfo = _curAlbumInfo;
    }
    //씬이 활성화될때 실행할 함수
    public override void SceneEnable()
    {
        base.SceneEnable();
        SetKeyCount();
        //콜라이더 배경을 사용하지않게 설정
        colliderBG.SetActive(false);
        //씬이 활성화될때 실행할 함수 등록
        EventManager.EVENT_OPEN_PUZZLE += OpenStory;
        //이 씬에 필요한 정보 세팅
        SetAlbumInfo();
        //구간 선택페이지를 띄움
        SetChapterSelectPage();
        //저장된 superStoryData.xml 파일을 업데이트
        Singleton<GameBase>.Instance.dataManager.UIdata.SaveNewAlbumStory(false);
        // If a chapter was open before, its story page is reopened, replacing the chapter page set
        // just above. OtherAlbumController clears prevAlbumInfo, so a newly chosen album always
        // starts at chapter select.
        if (Singleton<GameBase>.Instance.dataManager.UIdata.prevAlbumInfo != null)
        {
            DoChangeToStoryPage(Singleton<GameBase>.Instance.dataManager.UIdata.prevAlbumInfo, Singleton<GameBase>.Instance.dataManager.UIdata.prevAlbumIndex);
        }
    }
    //열쇠개수 세팅할때 실행할 함수
    private void SetKeyCount()
    {
        storyKeyCountLabel.text = Singleton<GameBase>.Instance.goodsManager.canOpenKeyValue;
    }
    //구간 선택페이지를 띄울때 실행할 함수
    private void SetChapterSelectPage()
    {
        //그룹 UI 활성화
        SetGroupVisible(eGroupType.chapterSelect);
        //구간 선택페이지 초기화 함수
        m_ChapterSelectPage.InitChapterPage();
    }
    //이 씬에 필요한 정보 세팅
    private void SetAlbumInfo()
    {
        //전체 배경 이미지를 활성화
        albumBG.spriteName = string.Format(ALBUM_BG_NAME, (int)Singleton<GameBase>.Instance.dataManager.UIdata.curAlbumType + 1);

    }
    //매개변수에 해당하는 그룹 UI 활성화
    private void SetGroupVisible(eGroupType _type)
    {
        // Everything is hidden first so only one group stays active. _type must be a valid index
        // into ObjGroup.
        SetGroupVisibleAll(false);
        ObjGroup[(int)_type].SetActive(true);
        Debug.Log("=====================eGroupType : " + _type);
    }
    //조각 슬라이더 활성화
    public void SetSliderActive(bool _isActive)
    {
        // The slider is hidden by near-zero alpha, not by deactivating it, so the panel's object
        // stays active.
        if (_isActive)
        {
            decoSliderPanel.alpha = 1f;
        }
        else
        {
            decoSliderPanel.alpha = 0.01f;
        }
    }
    //그룹 UI 모두 비활성화
    private void SetGroupVisibleAll(bool _isVisible)
    {
        for (int i = 0; i < ObjGroup.Length; i++)
        {
            ObjGroup[i].SetActive(_isVisible);
        }
    }
    //일반 페이지 전환
    public void DoPageChange(AlbumSceneManager.eGroupType _type)
    {
        SetGroupVisible(_type);
    }
    //storyPage로 넘어갈때 실행할 함수
    public void DoChangeToStoryPage(AlbumChapterInfo _curAlbumInfo,int _chapterNum)
    {
        SetGroupVisible(eGroupType.storySelect);
        SetCurAlbumInfo(_curAlbumInfo);
        m_StorySelectPage.InitStorySelectPage(_curAlbumInfo, _chapterNum);
        Singleton<GameBase>.Instance.dataManager.UIdata.prevAlbumIndex = _chapterNum;
    }
    //storyPage에서 스토리를 로딩할때 실행할 함수
    public void GoStoryPage(int _chapterNum, CommonDefine.eCharacterType _charType)
    {
        //에피소드 정보를 가져와서 UIData에 세이브하는 코드,
        string path = "Datas/AlbumEpisode/{0}_{1}_{2}";
        // For chapter 3 this gives "Datas/AlbumEpisode/<curAlbumType name>_3_<character name>".
        string filePath = string.Format(path, Singleton<GameBase>.Instance.dataManager.UIdata.curAlbumType, _chapterNum, _charType);

        Debug.Log("filePath : " + filePath);
        // This needs curSelectAlbumInfo set by DoChangeToStoryPage. Enum.Parse throws
        // ArgumentException if AlbumType is not an eScriptType name.
        CommonDefine.eScriptType scriptType = (CommonDefine.eScriptType)Enum.Parse(typeof(CommonDefine.eScriptType), curSelectAlbumInfo.AlbumType);
        Singleton<GameBase>.Instance.dataManager.storyData.SetStoryResourceData(scriptType, filePath, CommonDefine.eStoryInfoType.SpecialEpisodeStoryInfo, GetCurAlbumStoryInfo(scriptType, _chapterNum, _charType));
        // Records this scene as the one to return to when the story ends.
        Singleton<GameBase>.Instance.dataManager.storyData.backScene = curSceneType;
        Singleton<GameBase>.Instance.backManager.isDontUseESC = false;
        Singleton<GameBase>.Instance.sceneManager.OnChangeScene(CommonDefine.eScene.Scene_Story);
        Singleton<GameBase>.Instance.backManager.isDontUseESC = false;
    }

    /// <summary>
    /// Reads the whole table on every call and returns the first entry whose type, chapter and
    /// character match as plain strings, or null if none does. A stored "03" will not match chapter
    /// 3.
    /// </summary>
    private StoryInfo GetCurAlbumStoryInfo(CommonDefine.eScriptType _scriptType, int _chapterNum, CommonDefine.eCharacterType _charType)
    {
        List<StoryInfo> storyInfoList    = new List<StoryInfo>();
        storyInfoList                   = XmlParser.Read<StoryInfo>("Datas/AlbumChapterStoryInfoData");
        for (int i = 0; i < storyInfoList.Count; i++)
        {
            if (storyInfoList[i].StoryType.Equals(_scriptType.ToString()) && storyInfoList[i].StoryNum.Equals(_chapterNum.ToString()) && storyInfoList[i].StoryKey.Equals(_charType.ToString()))
            {
                return storyInfoList[i];
            }
        }
        return null;
    }
    //XML 정보 로딩
    private void LoadSpecialStoryInfo()
    {

    }

    /// <summary>
    /// Formatting with the enum name gives "Datas/SpecialEpisodeStoryInfo".
    /// </summary>
    private List<StoryInfo> LoadStoryInfoXMLFile()
    {
        //XML 파일을 읽어들이는 코드
        string path = string.Format(SPECIAL_STORY_PATH, CommonDefine.eStoryInfoType.SpecialEpisodeStoryInfo);
        List<StoryInfo> storyInfoList = XmlParser.Read<StoryInfo>(path);
        return storyInfoList;
    }
}
