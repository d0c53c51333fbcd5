/*
 * Reveals the characters earned through special attendance one at a time, waiting showWaitTime
 * seconds between each. SetCharacterList loads the data once, maps each unit by its type and hides
 * every unit. ShowHaveSD then activates units in attendance-data order, from showCharacterCount up
 * to the reward count, so a later enable reveals only newly earned characters.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class WaitRoomCharacterController : MonoBehaviour {

    private const string ATTEND_DATA_FILE_PATH = "Datas/SpecialAttendanceData";

    public MiniStoryCharacterUnit[] characterUnit;

    public float showWaitTime;

    public List<AttendanceUnit> m_AttendanceData = new List<AttendanceUnit>();

    private int showCharacterCount;

    private Dictionary<CommonDefine.eCharacterType, MiniStoryCharacterUnit> charList = new Dictionary<CommonDefine.eCharacterType, MiniStoryCharacterUnit>( );

    private void OnEnable() {
        SetCharacterList( );
        StartCoroutine(ShowHaveSD( ));
    }

    private void SetCharacterList() {
        // A filled map means the units are already registered; adding them again would throw on
        // the duplicate keys.
        if (charList.Count > 0) {
            return;
        }

        m_AttendanceData = XmlParser.Read<AttendanceUnit>(ATTEND_DATA_FILE_PATH);

        for (int i = 0; i < characterUnit.Length; i++) {
            charList.Add(characterUnit[i].curCharacterType, characterUnit[i]);
            characterUnit[i].gameObject.SetActive(false);
        }
    }

    private IEnumerator ShowHaveSD() {
        int attendCount = GameBase.Instance.dataManager.UIdata.GetSpecialAttendanceRewardCount( );

        // The bound is inclusive. With a reward count of 2 and showCharacterCount 0, entries 0, 1
        // and 2 appear. If showCharacterCount is already 2, only entry 2 is shown again.
        for (int i = showCharacterCount; i <= attendCount; i++) {
            CommonDefine.eCharacterType charType = (CommonDefine.eCharacterType)(System.Enum.Parse(typeof(CommonDefine.eCharacterType), m_AttendanceData[i].SDCharacterType));
            Debug.Log("charType : " + charType);
            // The parsed type must be a key in charList, or the lookup throws.
            charList[charType].gameObject.SetActive(true);
            showCharacterCount++;
            yield return new WaitForSeconds(showWaitTime);
        }

        yield return null;
    }
}
