using UnityEngine;
using System.Text;

/// <summary>
/// One day cell of the attendance board; background, colours and the new-day tween depend on
/// whether that day is open.
/// </summary>
public class SpecialAttendanceUnit : MonoBehaviour {

    const string ACTIVE_BG = "box_p4_1";
    const string DEACTIVE_BG = "box_p4_2";
    const string SD_CHARACTER_NAME = "SD_";

    /// <summary>
    /// These values index UIColor, so UIColor needs at least four entries in this order.
    /// </summary>
    private enum eColor {
        DeactiveCharacter,
        ActiveCharacter,
        DeactiveDay,
        ActiveDay
    }

    /// <summary>
    /// 날짜
    /// </summary>
    public UILabel dayLabel;
    /// <summary>
    /// 캐릭터 이미지
    /// </summary>
    public UISprite characterSprite;
    /// <summary>
    /// 배경 이미지
    /// </summary>
    public UISprite BGSprite;
    /// <summary>
    /// 선물 이미지
    /// </summary>
    public UISprite prizeIcon;
    /// <summary>
    /// 필수완료 오브젝트
    /// </summary>
    public GameObject getPrizeCompleteObj;
    /// <summary>
    /// 선물 갯수
    /// </summary>
    public UILabel prizeValue;
    /// <summary>
    /// 뉴데이 TWEEN
    /// </summary>
    public UITweener newDayMarkTweener;
    /// <summary>
    /// 색상표
    /// </summary>
    public Color[] UIColor;

    void OnEnable()
    {
        // The tween is switched off on every enable, and SetUnit turns it back on only for the
        // last open unit.
        newDayMarkTweener.enabled = false;
    }
    /// <summary>
    /// 유닛 세팅
    /// </summary>
    /// <param name="_attendData">출석유닛 데이터</param>
    /// <param name="_curDay">본인 몇일차?</param>
    /// <param name="_isOpen">이미 공개상태인경우?</param>
    /// <param name="_isLastOpenUnit">이미 공개상태중 마지막 유닛인경우?</param>
    public void SetUnit(AttendanceUnit _attendData, int _curDay, bool _isOpen, bool _isLastOpenUnit) {
        dayLabel.text = string.Format(Localization.Get("COMMON_DAY"), _curDay);

        if (_isOpen) {
            SetUI(ACTIVE_BG, eColor.ActiveCharacter, eColor.ActiveDay, _isOpen, _isLastOpenUnit);
        } else {
            SetUI(DEACTIVE_BG, eColor.DeactiveCharacter, eColor.DeactiveDay, _isOpen, _isLastOpenUnit);
        }

        // 유닛 세팅
        SetUnitData(_attendData);
    }
    /// <summary>
    /// 이미지 등 UI 세팅
    /// </summary>
    private void SetUI(string _BGName, eColor _charColor, eColor _dayColor, bool _isOpen, bool _isLastOpenUnit) {
        getPrizeCompleteObj.SetActive(_isOpen);

        BGSprite.spriteName = _BGName;
        characterSprite.color = UIColor[(int)_charColor];
        dayLabel.color = UIColor[(int)_dayColor];

        if (_isOpen) {
            // Closed units and earlier open units keep the tween disabled from OnEnable.
            if (_isLastOpenUnit) newDayMarkTweener.enabled = true;
        }
    }
    /// <summary>
    /// 유닛 데이터 수정
    /// </summary>
    private void SetUnitData(AttendanceUnit _attendData) {
        StringBuilder spriteName = new StringBuilder();
        // The sprite name is "SD_" followed by the character type, so a type of 3 gives "SD_3".
        spriteName.Append(SD_CHARACTER_NAME);
        spriteName.Append(_attendData.SDCharacterType);
        characterSprite.spriteName = spriteName.ToString();
        // MakePixelPerfect sizes the sprite to the new image, so it has to come after spriteName
        // is set.
        characterSprite.MakePixelPerfect();

        prizeIcon.spriteName = _attendData.PrizeType;
        // A PrizeValue of 5 shows "X5".
        prizeValue.text = string.Format("X{0}", _attendData.PrizeValue);
    }
}
