using UnityEngine;
using System.Collections.Generic;
using System.Text;

/// <summary>
/// Story select page for one chapter. It shows six character buttons and the album's puzzle pieces,
/// and shows the full illustration once enough stories are bought.
/// </summary>
public class AlbumStoryController : RLayerController
{
    //구간 이미지 파일명 포멧
    private const string            ALBUM_FILE          = "{0}_{1}";
    //스토리 버튼 리스트를 정렬할 그리드 컴포넌트
    public UIGrid                   storyBtnGrid        = null;
    //스토리 버튼 프리팹
    public AlbumStoryUnits          storyBtnUnit        = null;
    //구간 제목이 나올 라벨
    public UILabel                  titleLabel          = null;
    //스토리 버튼이 들어갈 그룹
    public GameObject               btnRoot             = null;
    //연결된 조각 스크립트 배열
    public AlbumPuzzleController[]  puzzleCtrl          = null;
    //현재 선택된 구간 번호
    private int                     m_curChapterNum;
    //연결된 풀 일러스트 오브젝트 스크립트
    public FullIllustController     fullIllustObj       = null;
    //연결된 풀 일러스트 스프라이트
    public UI2DSprite               puzzleIllustSprite  = null;
    //연결된 설명 라벨
    public UILabel                  descLabel           = null;
    //버튼 배열 리스트
    private List<AlbumStoryUnits>   albumStoryUnitList  = new List<AlbumStoryUnits>();
    //모든 스토리 오픈했는지 확인하는 bool 변수
    private bool                    m_IsAllStoryOpen    = false;
    //현재 오픈된 스토리 개수
    private int                     m_CurOpenStoryValue = 0;
    //앨범타입
    private CommonDefine.eAlbumType m_AlbumType;
    //스토리 선택페이지를 띄울때 실행할 함수
    public void InitStorySelectPage(AlbumChapterInfo _curAlbumInfo,int _chapterNum)
    {
        //조각 슬라이더 비활성화
        AlbumSceneManager.Instance.SetSliderActive(false);
        // The counters are reset before SetStoryBtns recounts, so counts from a previously shown
        // chapter do not carry over.
        m_CurOpenStoryValue     = 0;
        m_IsAllStoryOpen        = false;
        //버튼 리스트를 초기화
        InitBtnUnits();
        //상단바 골드,젬,메뉴 버튼 활성화
        Singleton<GameBase>.Instance.topBarManager.SetTopBarGroup(true);
        //앨범 타입을 저장
        m_AlbumType             = (CommonDefine.eAlbumType)System.Enum.Parse(typeof(CommonDefine.eAlbumType), _curAlbumInfo.AlbumType);
        //이전 구간을 저장
        Singleton<GameBase>.Instance.dataManager.UIdata.prevAlbumInfo = _curAlbumInfo;
        // Stored so AlbumSceneManager.SceneEnable can reopen this chapter when the scene is
        // entered again.
        Singleton<GameBase>.Instance.dataManager.UIdata.prevAlbumIndex = _chapterNum;
        //구간 제목 세팅
        StringBuilder sb        = new StringBuilder();
        // COMMON_CHAPTER is a format string that takes the chapter number. The title is that text,
        // a space, then ChapterTitle.
        sb.Append(string.Format(Localization.Get("COMMON_CHAPTER"),_chapterNum));
        sb.Append(" ");
        sb.Append(_curAlbumInfo.ChapterTitle);
        titleLabel.text         = sb.ToString();
        // SetPuzzleUnits, SetStoryBtns and the illustration path all read m_curChapterNum, so it
        // must be set before them.
        m_curChapterNum         = _chapterNum;
        //풀 일러스트 리소스 로딩
        Singleton<GameBase>.Instance.bundleManager.SetSpriteAsset(puzzleIllustSprite, string.Format(ALBUM_FILE, _curAlbumInfo.AlbumType, m_curChapterNum), BundleManager.BundleName.illust_album,true);
        //조각을 세팅
        SetPuzzleUnits();
        //버튼 세팅
        SetStoryBtns();

    }
    //버튼 배열 리스트 초기화
    private void InitBtnUnits()
    {
        // Clearing the list lets the count guard in SetStoryBtns rebuild the buttons. Destroy
        // takes effect at end of frame, so the old buttons are still under btnRoot while the new
        // ones are added.
        albumStoryUnitList.Clear();

        //버튼 그룹 오브젝트에 버튼 컴포넌트들을 파괴
        foreach (Transform t in btnRoot.transform)
        {
            Destroy(t.gameObject);
        }
    }
    //종류에 맞는 구간 조각 오브젝트 세팅
    private void SetPuzzleUnits()
    {
        //우선 그룹에 속해있는 조각들을 비활성화
        for (int i = 0; i < puzzleCtrl.Length; i++)
        {
            // puzzleCtrl is indexed by curAlbumType, so its order must follow eAlbumType values.
            puzzleCtrl[i].gameObject.SetActive(false);
        }
        //조각을 현재 앨범에 해당하는 것만 활성화
        puzzleCtrl[(int)Singleton<GameBase>.Instance.dataManager.UIdata.curAlbumType].gameObject.SetActive(true);
        //해당 조각에 번호에 맞는 이벤트 세팅
        puzzleCtrl[(int)Singleton<GameBase>.Instance.dataManager.UIdata.curAlbumType].SetPuzzle(m_curChapterNum);
    }
    //구간 스토리 버튼 세팅
    private void SetStoryBtns()
    {
        // Keeps the buttons from being built twice. InitBtnUnits empties the list, so a normal
        // init always rebuilds.
        if (albumStoryUnitList.Count >= 6)
        {
            return;
        }
        // i is cast to eCharacterType, so the buttons cover character values 0 to 5.
        for (int i = 0; i < 6; i++)
        {
            //버튼 오브젝트를 생성한다.
            AlbumStoryUnits btnUnit = Instantiate(storyBtnUnit);
            //버튼 오브젝트를 활성화한다.
            btnUnit.gameObject.SetActive(true);
            //버튼 오브젝트의 부모를 버튼 그룹으로 한다.
            btnUnit.transform.parent = btnRoot.transform;
            //버튼 오브젝트의 위치값 0
            btnUnit.transform.localPosition = Vector3.zero;
            //버튼 오브젝트의 크기값 1
            btnUnit.transform.localScale = Vector3.one;
            //버튼 리스트에 버튼 오브젝트를 추가
            albumStoryUnitList.Add(btnUnit);
            //XML 파일에서 사용자 유저 데이터 위치에 해당 스토리를 봤는지 여부 정보를 로딩한다.
            string keyName              = string.Format("ISBuyAlbumStory_{0}_{1}_{2}", Singleton<GameBase>.Instance.dataManager.UIdata.curAlbumType, m_curChapterNum, (CommonDefine.eCharacterType)i);
            // A missing key reads as "false". Convert.ToBoolean accepts only "true"/"false" (any
            // case) and throws FormatException otherwise.
            string strIsBuyAlbumStory   = Singleton<GameBase>.Instance.dataManager.GetData(keyName, "false");
            //버튼의 상태정보를 활성화
            bool isBuyAlbumStory        = false;
            AlbumChapterInfo albumInfo  = AlbumSceneManager.Instance.curSelectAlbumInfo;
            //디폴트로 보여지는 스토리일때는 기본적으로 오픈해준다
            bool isDefaultStory = false;
            // Default characters open without a purchase and are never counted in
            // m_CurOpenStoryValue; only bought stories count.
            if (IsContainShowCharacter(albumInfo.DefaultShowCharacter, (CommonDefine.eCharacterType)i))
            {
                isDefaultStory = true;
            }
            else
            {
                //저장된 XML 정보가 true면 isBuyAlbumStory 변수를 true로 놓는다
                isBuyAlbumStory = System.Convert.ToBoolean(strIsBuyAlbumStory);
            }
            //스토리를 열었으면 오픈된 스토리 카운트를 올려줌
            if (isBuyAlbumStory)
            {
                m_CurOpenStoryValue++;
            }
            //버튼을 세팅
            btnUnit.SetBtn(isBuyAlbumStory, m_curChapterNum, (CommonDefine.eCharacterType)i, isDefaultStory);
        }
        // Asks UIGrid to lay out the six new buttons on its next update.
        storyBtnGrid.repositionNow = true;
        //모든 스토리 오픈했는지 확인하는 함수
        CheckAllPuzzleOpen();
    }

    /// <summary>
    /// Exact, case-sensitive match on each comma-separated item. Spaces are kept, so " X" does not
    /// match X.
    /// </summary>
    public bool IsContainShowCharacter(string _showCharInfo, CommonDefine.eCharacterType _charType)
    {
        string[] charArr = _showCharInfo.Split(',');
        foreach (var item in charArr)
        {
            if (string.Equals(item, _charType.ToString()))
            {
                return true;
            }
        }
        return false;
    }
    //구간선택페이지로 돌아가는 버튼을 눌렀을때 실행할 함수
    public void OnGoGotyaPage()
    {
        //지정된 씬으로 넘어감
        Singleton<GameBase>.Instance.sceneManager.OnChangeScene(CommonDefine.eScene.Scene_Gotya);
    }
    //풀 일러스트를 보여줄때 실행할 함수
    public void OnShowFullIllust()
    {
        // Ignored until CheckAllPuzzleOpen has seen enough bought stories.
        if (!m_IsAllStoryOpen)
        {
            return;   
        }
        fullIllustObj.InitObject(puzzleIllustSprite, m_AlbumType, m_curChapterNum);
    }
    //모든 스토리 오픈했는지 확인하는 함수
    public void CheckAllPuzzleOpen()
    {
        // Five bought stories unlock the full illustration. For example, with one default
        // character and five bought ones, the count is 5 and the page unlocks.
        if (m_CurOpenStoryValue >= 5)
        {
            m_IsAllStoryOpen = true;
            descLabel.text = Localization.Get("ALBUM_DESC_OEPN_ALL");
        }
        else
        {
            descLabel.text = Localization.Get("ALBUM_PIECE_DESC");
        }
    }
}
