using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// My room new mini story checker.
/// </summary>
public class MyRoomNewMiniStoryChecker : MonoBehaviour
{
    public GameObject newMark;                                  // 새마크

    private const string ATTEND_DATA_FILE_PATH  = "Datas/SpecialAttendanceData";     // 조공상 스토리 연출보기 데이터 파일
    public List<AttendanceUnit> m_AttendanceData    = new List<AttendanceUnit>();     // 조공상 정보



    #region Normal fucntions


    /// <summary>
    /// 시작.
    /// </summary>
    private void OnEnable()
    {
        // Reread on every enable.
        m_AttendanceData    = XmlParser.Read<AttendanceUnit>(ATTEND_DATA_FILE_PATH, false, false, false);

        int _count;
        // Shows the mark if any entry at position i ≤ reward count is unread; a count of 2 checks
        // entries 0 to 2.
        for (int i=0; i<m_AttendanceData.Count; i++ )
        {
            _count  = Singleton<GameBase>.Instance.dataManager.UIdata.GetSpecialAttendanceRewardCount();
            // A missing key reads as "false". Non-boolean text makes Convert.ToBoolean throw.
            string _checkIsRead = Singleton<GameBase>.Instance.dataManager.GetData(string.Format("IsOpenMiniStory_{0}", m_AttendanceData[i].SDCharacterType), "false");
            
            Debug.LogFormat("================CheckCharacter : {0}\t/\t isReadStory : {1}", m_AttendanceData[i].SDCharacterType, _checkIsRead);
            // 주기에 해당하고, 보거나, 받지 않았다면.
            if (!Convert.ToBoolean(_checkIsRead) && _count >= i)
            {
                SetNewMarkVisible(true);

                return;
            }
        }

        // Reached when there is no data or every entry within the count is read.
        SetNewMarkVisible(false);
    }




    /// <summary>
    /// 뉴마크 보이기 셋팅.
    /// </summary>
    /// <param name="_isVisible"></param>
    private void SetNewMarkVisible( bool _isVisible )
    {
        newMark.SetActive(_isVisible);
    }

    #endregion
}
