/*
 * Builds one button per entry of the special attendance data and refreshes the buttons each time
 * the panel is enabled again. The first enable creates the buttons under unitRoot and keeps them
 * in m_BtnList. Later enables only update each button from the reward count and saved flags.
 * m_BtnList and m_AttendanceData are filled in the same loop, so index i of one matches index i of
 * the other.
 */
using System.Collections.Generic;
using UnityEngine;

public class StoryUnitController : MonoBehaviour {

    private const string ATTEND_DATA_FILE_PATH = "Datas/SpecialAttendanceData";

    public MiniStoryBtnUnit storyUnit;
        
    public UIGrid unitGrid;

    public GameObject unitRoot;

    public List<AttendanceUnit> m_AttendanceData = new List<AttendanceUnit>();

    public List<MiniStoryBtnUnit> m_BtnList = new List<MiniStoryBtnUnit>();

    private void OnEnable() {
        // An empty button list means the buttons have not been built yet.
        if (m_BtnList.Count > 0) {
            CheckNewStory( );
        }
        else {
            InitObj( );
        }
    }

    private void InitObj() {
        LoadAndSetAttendanceData( );
    }

    private void LoadAndSetAttendanceData() {
        m_AttendanceData = XmlParser.Read<AttendanceUnit>(ATTEND_DATA_FILE_PATH);
        int attendCount = GameBase.Instance.dataManager.UIdata.GetSpecialAttendanceRewardCount( );
        
        for (int i = 0; i < m_AttendanceData.Count; i++) {
            MiniStoryBtnUnit btnUnit = Instantiate(storyUnit);
            btnUnit.transform.parent = unitRoot.transform;
            btnUnit.transform.localPosition = Vector3.zero;
            btnUnit.transform.localScale = Vector3.one;

            m_BtnList.Add(btnUnit);
            Debug.LogFormat("==========attendCount : {0}\t/\ti : {1} / (attendCount >= i) : {2}", attendCount, i, (attendCount >= i));

            // The saved flag is the text "true" or "false" stored under one key per character,
            // with "false" as the default. Convert.ToBoolean throws on any other text.
            string readOpenMiniStory = GameBase.Instance.dataManager.GetData(string.Format("IsOpenMiniStory_{0}", m_AttendanceData[i].SDCharacterType), "false");
            // Buttons are numbered from 1. Entry i counts as reached when the reward count is at
            // least i, so a count of 2 reaches entries 0, 1 and 2.
            btnUnit.SetBtnContents(i + 1, m_AttendanceData[i].SDCharacterType, (attendCount >= i), System.Convert.ToBoolean(readOpenMiniStory), m_AttendanceData[i].SDCharacterType);
        }

        // Asks the grid to lay out the newly added children.
        unitGrid.repositionNow = true;
    }

    private void CheckNewStory() {
        int attendCount = GameBase.Instance.dataManager.UIdata.GetSpecialAttendanceRewardCount( );
        for (int i = 0; i < m_BtnList.Count; i++) {
            // This relies on m_AttendanceData loaded by the first enable, so that load must
            // already have happened.
            string readOpenMiniStory = GameBase.Instance.dataManager.GetData(string.Format("IsOpenMiniStory_{0}", m_AttendanceData[i].SDCharacterType), "false");
            Debug.LogFormat("==========attendCount : {0}\t/\ti : {1}", attendCount, i);
            m_BtnList[i].SetBtnContents(i + 1, m_AttendanceData[i].SDCharacterType, (attendCount >= i), System.Convert.ToBoolean(readOpenMiniStory), m_AttendanceData[i].SDCharacterType);
        }
    }
}
