using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// One page row of a mini story script XML. Fields left out of the XML stay empty strings.
/// </summary>
public class MiniStoryInfo
{
    public string BG = string.Empty;
    public string EffectSound = string.Empty;
    public string ScriptType = string.Empty;
    public string CharacterTransform = string.Empty;
    public string ShowCharacterType = string.Empty;
    public string TellCharacterType = string.Empty;
    public string Script = string.Empty;
    public string CurStoryObjType = string.Empty;
}
/// <summary>
/// Plays one mini story page by page from its XML, advancing on the next button.
/// </summary>
public class MiniStoryPageController : RLayerController
{
    //스크립트 경로 헤더문자
    private const string                        SCRIPT_PATH_HEADER = "Datas/MiniStory/MiniStoryScript_{0}";
    private enum eMiniStoryObjType
    {
        Shake,
    }
    //현재 페이지의 넘버
    private int                                   m_CurPageIndex = 0;
    //연결된 배경 스프라이트
    public UI2DSprite                           storyBGSprite;
    //연결된 캐릭터 오브젝트 스크립트
    public MiniStoryScriptUnit[]                  characterUnit;
    //연결된 나레이션 오브젝트 스크립트
    public MiniStoryNarrationUnit               narrationUnit;
    //연결된 카메라 컨트롤 스크립트
    public StoryCameraController camCtrl;

    //페이지 타입
    public MiniStorySceneManager.ePageType        pageType = MiniStorySceneManager.ePageType.Undefine;


    //스크립트 정보 리스트
    private List<MiniStoryInfo> m_StoryInfoList = new List<MiniStoryInfo>();

    //페이지 몇번째 스토리인지 번호로 넘기고 시작하는 함수
    public void InitStoryObject(int _selectStoryNum)
    {
        //다음 버튼을 초기화 시킨다
        EventManager.EVENT_MINISTORY_NEXT_BTN();
        //스토리 시작을 위해 페이지 각종정보를 초기화
        ResetStoryPage();
        //스크립트 XML을 불러온다
        LoadScriptXML(_selectStoryNum);
        //현재 페이지 오브젝트를 세팅한다
        SetCurPageObject();
        //나레이션 오브젝트 초기화
        narrationUnit.InitObject(_selectStoryNum - 1);
    }
    //스크립트 XML을 로딩하는 코드
    private void LoadScriptXML(int _storyNum)
    {
        // Story 4 reads "Datas/MiniStory/MiniStoryScript_4".
        string filePath = string.Format(SCRIPT_PATH_HEADER, _storyNum);
        m_StoryInfoList = XmlParser.Read<MiniStoryInfo>(filePath);
    }
    //배경을 세팅할떄 실행할 함수
    private void SetBG(string _spriteName)
    {
        Singleton<GameBase>.Instance.bundleManager.SetSpriteAsset(storyBGSprite, _spriteName, BundleManager.BundleName.ministory_illust);
    }

    //효과음을 세팅할때 실행할 함수
    private void SetEffectSound(string _fileName)
    {
        Debug.Log("=========effectSound FileName  : " + _fileName);
        AudioController.Play(_fileName);
    }

    private void SetCharacterShow(string _transform, string _showCharacter)
    {
        // If either list is empty, all shown characters are cleared for this page.
        if (string.IsNullOrEmpty(_transform) || string.IsNullOrEmpty(_showCharacter))
        {
            EventManager.EVENT_MINISTORY_RESET_CHARACTER();
            return;
        }
        //콤마 파싱
        string[] positions = ParseCommaString(_transform);
        // The two lists pair by index, so the character list needs at least as many items as
        // positions. "0,2" with two names shows them at positions 0 and 2. A non-numeric position
        // throws.
        string[] showCharacter = ParseCommaString(_showCharacter);

        int positionNum = 0;
        CommonDefine.eCharacterType showCharacterType = CommonDefine.eCharacterType.Undefine;
        //포지션 배열 갯수만큼 반복문을 돌림
        for (int i = 0; i < positions.Length; i++)
        {
            //캐릭터 포지션 번호를 숫자로 변환
            positionNum = System.Convert.ToInt32(positions[i]);
            //캐릭터 타입명을 eCharacterType으로 변환
            showCharacterType = (CommonDefine.eCharacterType)System.Enum.Parse(typeof(CommonDefine.eCharacterType), showCharacter[i]);
            //지정된 캐릭터 포지션에 지정된 캐릭터 이미지를 세팅
            EventManager.EVENT_MINISTORY_SHOW_CHARACTER(positionNum, showCharacterType);
        }
    }
    //스크립트를 세팅할때 실행할 함수
    private void SetScript(string _scriptType, string _tellCharacterType, string _script)
    {
        // Enum.Parse throws for an unknown name. Undefine matches no case and changes nothing.
        MiniStorySceneManager.eScriptType parseScriptType = (MiniStorySceneManager.eScriptType)System.Enum.Parse(typeof(MiniStorySceneManager.eScriptType), _scriptType);
        //스크립트 타입에 따라 대사창스크립트가 나올 조각 오브젝트를 달리한다
        switch (parseScriptType)
        {
            //대사창 스크립트
            case MiniStorySceneManager.eScriptType.Talk:
                CommonDefine.eCharacterType characterType = (CommonDefine.eCharacterType)System.Enum.Parse(typeof(CommonDefine.eCharacterType), _tellCharacterType);
                EventManager.EVENT_MINISTORY_SPEECH_CHARACTER(characterType, _script);
                // Each script type clears the other text box, so only one kind of text shows at a
                // time.
                ResetNarration();
                break;
            //지문 나레이션 스크립트
            case MiniStorySceneManager.eScriptType.Narration:
                narrationUnit.SetScript(_script);
                ResetCharacterScript();
                break;
        }
    }
    //캐릭터 스크립트를 리셋할 때 실행할 함수
    private void ResetCharacterScript()
    {
        EventManager.EVENT_MINISTORY_SPEECH_CHARACTER(CommonDefine.eCharacterType.Undefine,string.Empty);
    }
    //나레이션창 글씨를 리셋할 때 실행할
    private void ResetNarration()
    {
        narrationUnit.SetScript(string.Empty);
    }
    //사용자가 다음 버튼을 눌렀을때 실행할 함수
    public void OnNextBtn()
    {
        EventManager.EVENT_MINISTORY_NEXT_BTN();
        // With Count 5, pages 0 to 4 play; a tap on page 4 returns to the previous layer.
        if (m_StoryInfoList.Count - 1 > m_CurPageIndex)
        {
            m_CurPageIndex++;
            SetCurPageObject();
        }
        else
        {
            GoBackPrevLayer();
        }
    }
    //현재 페이지 오브젝트 세팅할 때 실행할 함수
    private void SetCurPageObject()
    {
        //배경 세팅
        SetBG(m_StoryInfoList[m_CurPageIndex].BG);
        //효과음 세팅
        SetEffectSound(m_StoryInfoList[m_CurPageIndex].EffectSound);
        // Each page applies its steps in a fixed order: background, sound, characters, script,
        // then screen shake.
        SetCharacterShow(m_StoryInfoList[m_CurPageIndex].CharacterTransform, m_StoryInfoList[m_CurPageIndex].ShowCharacterType);
        //스크립트 세팅
        SetScript(m_StoryInfoList[m_CurPageIndex].ScriptType, m_StoryInfoList[m_CurPageIndex].TellCharacterType, m_StoryInfoList[m_CurPageIndex].Script);
        //스토리 세팅(화면흔들림 여부)
        SetCurStoryObjType(m_StoryInfoList[m_CurPageIndex].CurStoryObjType);
    }
    private void SetCurStoryObjType(string _objType)
    {
        // An empty value means no effect. Any other value must be an eMiniStoryObjType name or
        // Parse throws.
        if (string.IsNullOrEmpty(_objType))
        {
            return;
        }
        MiniStoryPageController.eMiniStoryObjType objType = (MiniStoryPageController.eMiniStoryObjType)System.Enum.Parse(typeof(MiniStoryPageController.eMiniStoryObjType), _objType);
        switch (objType)
        {
            case MiniStoryPageController.eMiniStoryObjType.Shake:
                SetCameraShake();
                break;
            default:
                break;
        }

    }
    private void SetCameraShake()
    {
        camCtrl.DoCameraShake();
    }
    //콤마로 연결된 스트링을 콤마로 분리후 스트링 배열을 반환하는 함수
    private string[] ParseCommaString(string _commaString)
    {
        //캐릭터 위치 값을 쉼표 기준으로 파싱한다
        string[] commaString = _commaString.Split(',');
        Debug.Log("commaStringCount:" + commaString.Length);
        return commaString;
    }
    //스토리를 처음부터 시작하기 위해 페이지의 각종 정보를 초기화 하는 함수
    private void ResetStoryPage()
    {
        //페이지를 시작할때 상대바를 페이드 인 시킴
        Singleton<GameBase>.Instance.pageEffectManager.StartEffect(RPageEffectManager.eEffectType.FadeIn);
        //페이지 시작 번호를 첫번째로 초기화.
        m_CurPageIndex = 0;
    }
}
