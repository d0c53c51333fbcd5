using UnityEngine;
using System.Collections;

/// <summary>
/// One character button on the story page. A locked story that is not a default one costs one key
/// to open.
/// </summary>
public class AlbumStoryUnits : MonoBehaviour
{
    //버튼 타입
    enum eBtnType
    { 
        /// <summary>
        /// These values index btnColor, so btnColor needs the locked color at 0 and the unlocked
        /// color at 1.
        /// </summary>
        Lock = 0,
        Unlock,
        Undefine
    };
    //버튼 이미지 파일명
    private const string    LOCK_BTN_SPRITE      = "tap_p13_1lock";
    private const string    UNLOCK_BTN_SPRITE    = "tap_p13_1off";
    //버튼 타입별 라벨 색상
    public Color[]          btnColor             = null;
    public GameObject       lockObject           = null;
    //연결된 버튼 스프라이트
    public UISprite         btnSprite            = null;
    //연결된 버튼 라벨
    public UILabel nameLabel                     = null;
    //버튼 오브젝트가 가지고있는 구간 넘버
    private int             m_CurChapterPage     = 0;
    //버튼 오브젝트가 가지고있는 스토리 넘버
    private CommonDefine.eCharacterType m_CharType;
    //현재 오브젝트가 가지고있는 버튼의 정보
    private bool            m_IsDefaultStory     = false;
    private bool            m_IsLock             = true;
    private string          m_CharacterName      = string.Empty;
    //버튼 정보를 세팅할 때 실행할 함수
    public void SetBtn(bool _isBuy, int _curChapter, CommonDefine.eCharacterType _charType, bool _isDefaultStory)
    {
        m_CurChapterPage    = _curChapter;
        m_CharType           = _charType;
        m_IsDefaultStory    = _isDefaultStory;
        //스토리 잠금해제된 버튼으로 정보에 따라 스프라이트,라벨 색상, 잠금오브젝트를 세팅
        m_IsLock            = !_isBuy;
        // A default story is never bought, so m_IsLock stays true for it, but it is drawn
        // unlocked.
        btnSprite.spriteName = (m_IsLock && !_isDefaultStory) ? LOCK_BTN_SPRITE : UNLOCK_BTN_SPRITE;
        nameLabel.color     = (m_IsLock && !_isDefaultStory) ? btnColor[(int)eBtnType.Lock] : btnColor[(int)eBtnType.Unlock];
        lockObject.SetActive(m_IsLock && !_isDefaultStory);
        //라벨을 세팅
        m_CharacterName     = Localization.Get("BOY_NAME_"+(int)_charType);
        nameLabel.text = m_CharacterName;
    }
    //사용자가 버튼을 눌렀을때 실행할 함수
    public void OnGoStoryBtn()
    {
        //사용자가 가지고있는 키의 개수
        int openKeyCount = System.Convert.ToInt32(Singleton<GameBase>.Instance.goodsManager.canOpenKeyValue);
        // Default and bought stories open directly; otherwise a key is needed.
        if (!m_IsDefaultStory && m_IsLock)
        {
            //사용자가 가진 키의 개수가 1 미만
            if (openKeyCount <= 0)
            {
                //키가 부족하다는 팝업을 띄운다
                Singleton<GameBase>.Instance.popupManager.CreateCommonPopup(this.gameObject, string.Empty, string.Empty, Localization.Get("COMMON_ALERT"), Localization.Get("KEY_ALERT"), Localization.Get("COMMON_OK"), string.Empty);
                return;
            }
            //키가 충분할떄 구매할꺼냐는 팝업을 띄운다
            string confrimMessage = string.Format(Localization.Get("BUY_ALBUM_STORY_ALERT"), 1, m_CharacterName);
            // The confirm callback is passed by name as a string, so renaming OnBuyAlbumStoryOK
            // must update it here.
            Singleton<GameBase>.Instance.popupManager.CreateCommonPopup(this.gameObject, "OnBuyAlbumStoryOK", string.Empty, Localization.Get("COMMON_ALERT"), confrimMessage, Localization.Get("COMMON_OK"), Localization.Get("COMMON_CANCEL"),false,true);
        }
        else
        {
            AlbumSceneManager.Instance.GoStoryPage(m_CurChapterPage, m_CharType);
        }
        
    }
    // 앨범 퍼즐 구매 여부
    private void OnBuyAlbumStoryOK()
    {
        // The key format must match the one AlbumStoryController reads, or the purchase will not
        // show as bought.
        string albumKeyName = string.Format("ISBuyAlbumStory_{0}_{1}_{2}", Singleton<GameBase>.Instance.dataManager.UIdata.curAlbumType, m_CurChapterPage, m_CharType); // 아이템 열쇠 
        Singleton<GameBase>.Instance.dataManager.SaveCurData(albumKeyName, "true");
        //열쇠를 차감
        int openKeyCount = System.Convert.ToInt32(Singleton<GameBase>.Instance.goodsManager.canOpenKeyValue);
        // Keys are stored as text; "3" becomes "2".
        Singleton<GameBase>.Instance.goodsManager.canOpenKeyValue = (openKeyCount - 1).ToString();
        //퍼즐을 닫았을때 광고 실행 카운트를 초기화 한다
        Singleton<GameBase>.Instance.dataManager.storyData.closeAlbumStoryCount = -1;
        //잠금 상태이면 이펙트 실행
        if (m_IsLock)
        {
            //이펙트 진행중 esc버튼을 막기 위해 bool 변수 값을 변경
            Singleton<GameBase>.Instance.backManager.isDontUseESC = true;
            //이펙트 실행
            EventManager.EVENT_OPEN_PUZZLE(m_CharType);
            //이펙트 실행 시간동안 기다렸다가 이펙트 끝나기 전에 다음 씬 실행
            StartCoroutine(ShowStoryOpenEffect());
        }
        else
        {
            //이미 잠금 해제된거면 바로 오픈
            AlbumSceneManager.Instance.GoStoryPage(m_CurChapterPage, m_CharType);
        }
    }
    //오픈할 때 이펙트용 함수
    IEnumerator ShowStoryOpenEffect()
    {
        // The 1.5 s wait lets the open effect play while ESC stays blocked. GoStoryPage sets
        // isDontUseESC back to false.
        yield return new WaitForSeconds(1.5f);
        //씬 이동
        AlbumSceneManager.Instance.GoStoryPage(m_CurChapterPage, m_CharType);
    }

}
