/*
 * Hides a story object's root when the story switches to object types this component does not
 * claim. Enabling subscribes to EVENT_CHANGE_OBJTYPE and calls the overridable InitObj, and
 * disabling unsubscribes, so only enabled components react. On each event the incoming type names
 * are compared with m_ThisObjType. If none of them match, OnResetPage runs, and its base version
 * deactivates m_ObjRoot.
 */
using UnityEngine;

public class ObjectManager : MonoBehaviour {

    /// <summary>
    /// Enum values whose names are compared with the incoming type strings; a single match anywhere
    /// keeps the object as it is.
    /// </summary>
    [SerializeField] private CommonDefine.eStoryObjectType[] m_ThisObjType = null;
    public GameObject m_ObjRoot = null;

    public bool isResetObj = true;

    private void OnEnable()
    { 
        EventManager.EVENT_CHANGE_OBJTYPE += EventChangeobjType;
        InitObj();
    }

    private void OnDisable()
    {
        EventManager.EVENT_CHANGE_OBJTYPE -= EventChangeobjType;
    }
    
    public virtual void InitObj() { }

    private void EventChangeobjType(string[] _objType)
    {
        // Does nothing when the root is already hidden or when resetting is turned off for this
        // object.
        if (m_ObjRoot.activeSelf == false || isResetObj == false)
            return;

        // 유효성 체크 (현재 데이터에 ObjectType이 없다면 Normal로 바꾼다)
        for (int i = 0; i < _objType.Length; i++)
        {
            // Null or empty entries are overwritten in the caller's array with "Normal", so an
            // object that lists Normal stays shown when an event carries no type.
            if (string.IsNullOrEmpty(_objType[i]))
                _objType[i] = CommonDefine.eStoryObjectType.Normal.ToString();

            for (int j = 0; j < m_ThisObjType.Length; j++)
            {
                // 자기자신의 object type이 들어 왔을 때
                if (string.Equals(_objType[i], m_ThisObjType[j].ToString()))
                    return;
            }
        }

        OnResetPage();
    }

    private CommonDefine.eStoryObjectType GetPrevObjectType()
    {
        ScriptData prevScriptData = StorySceneManager.Instance.GetPrevScriptData();
        // Enum.Parse throws if the stored string is not an exact member name of eStoryObjectType.
        return GetStringToEnum<CommonDefine.eStoryObjectType>(prevScriptData.CurStoryObjType);
    }

    public virtual void OnResetPage()
    {
        m_ObjRoot.SetActive(false);
    }

    private T GetStringToEnum<T>(string _enumString) where T : struct
    {
        return (T)System.Enum.Parse(typeof(T), _enumString);
    }


}
