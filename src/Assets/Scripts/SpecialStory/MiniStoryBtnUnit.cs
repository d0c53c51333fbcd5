using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Button for one mini story in the waiting room. Taps do nothing until the story is open.
/// </summary>
public class MiniStoryBtnUnit : MonoBehaviour
{
    //연결된 스프라이트 배열
    public UISprite[] spriteArr;
    //연결된 스토리 제목 라벨
    public UILabel storyTitleLabel;
    //출석보상 XML
    private const string        ATTEND_DATA_FILE_PATH           = "Datas/SpecialAttendanceData";
    //개방된 버튼 이미지 파일명
    private const string        ACTIVE_BACK_FRAME_NAME          = "btn_p23_1";
    //비개방된 버튼 이미지 파일명
    private const string        DEACTIVE_BACK_FRAME_NAME        = "btn_p11_1_lock";
    //캐릭터 썸네일 이미지 파일명 형식
    private const string        CHARACTER_NAME_HEAD             = "btn_p23_1_{0}";
    //스토리 XML 파일경로
    private const string        STORY_FILE_PATH_HEAD            = "Datas/MiniStory/MiniStory_{0}";
    public enum                 eSpriteType
    {
        /// <summary>
        /// These values index spriteArr, so its order must be icon, frame, NEW mark.
        /// </summary>
        CharacterIcon = 0,
        BackFrame,
        OpenIcon,
        Undefine,
    }
	private string		m_SDCharacterType;
    private bool m_IsOpen = false;
    //버튼에 들어간 스토리 번호
    public int          storyNum        = 0;

    //버튼의 정보를 설정할때 실행할 함수
	public void SetBtnContents(int _storyNum,string _characterType,bool _isOpen, bool _isReadStory,string _sdCharacterType)
	{
        m_IsOpen = _isOpen;
        // In test mode every story is open, whatever _isOpen says.
        if (Singleton<GameBase>.Instance.isTestMode)
        {
            m_IsOpen = true;
        }
        storyNum    = _storyNum;
        m_SDCharacterType = _sdCharacterType;
        //스토리 제목을 세팅
        storyTitleLabel.text    = string.Format(Localization.Get("MINISTORY_EPISODE_TITLE"),_storyNum);
        //캐릭터 썸네일을 세팅
        spriteArr[(int)eSpriteType.CharacterIcon].gameObject.SetActive(m_IsOpen);
        if (m_IsOpen)
        {
            // Only open stories get a thumbnail; locked ones hide the icon.
            spriteArr[(int)eSpriteType.CharacterIcon].spriteName    = string.Format(CHARACTER_NAME_HEAD, _characterType);
        }
        //파티션 배경을 세팅
        spriteArr[(int)eSpriteType.BackFrame].spriteName = (m_IsOpen) ? ACTIVE_BACK_FRAME_NAME : DEACTIVE_BACK_FRAME_NAME;
        //NEW!표시 여부를 세팅
        spriteArr[(int)eSpriteType.OpenIcon].gameObject.SetActive(m_IsOpen && !_isReadStory);
	}
    //출석체크 현황 XML에서 출석체크 횟수 정보를 반환할때 실행할 함수
	private int GetAttendCount()
	{
        //출석체크 현황을 가져와 출석체크 횟수를 반환
		return Singleton<GameBase>.Instance.dataManager.conditionData.attendCount;
	}
    //출석체크 횟수를 완료했는지 여부를 반환할때 실행할 함수
	private bool IsCompleteAttendance()
	{
        //출석체크 횟수 현황 데이터를 가져옴
        List<AttendanceUnit> attendData = XmlParser.Read<AttendanceUnit>(ATTEND_DATA_FILE_PATH);

		//출석체크 횟수가 다 됬는지 여부를 반환
		return (GetAttendCount() >= attendData.Count - 1);
	}
    //사용자가 이 버튼을 눌렀을때 실행할 함수
    public void OnSelectStoryBtn(int _storyNum)
    {
        // Locked buttons ignore taps.
        if (!m_IsOpen)
        {
            return;
        }
        MiniStorySceneManager.Instance.OnStoryBtn(_storyNum);
        // The flag is saved per SD character type only after the story has started.
        Singleton<GameBase>.Instance.dataManager.SaveCurData(string.Format("IsOpenMiniStory_{0}", m_SDCharacterType), "true");
    }
}
