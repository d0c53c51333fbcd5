/*
 * Record screen layer for one character. SetDateBoy stores the type and refreshes the profile and
 * the album. The happy-ending button replays that character's ending by preparing story data and
 * switching to the story scene. SetDateBoy must run first, because the button reads the stored
 * type.
 */
using System.Collections.Generic;

public class RecordDateManager : RLayerController {

    private const string HAPPY_ENDING_FILE = "HappyEnding_{0}";

    private const string STORY_FILE_PATH = "Datas/ConnectingStoryData/EndingData/{0}";

    public RecordDateBoyProfile dateAlbumCtrl;

    public RecordDateBoyAlbumManager albumMng;

    private CommonDefine.eCharacterType m_CurBoyType;

    public void SetDateBoy(CommonDefine.eCharacterType _boyType) {
        m_CurBoyType = _boyType;
        dateAlbumCtrl.SetAlbum(_boyType);
        albumMng.SetAlbum(_boyType);
    }

    public void OnShowHappyEndingBtn() {
        string fileName = string.Empty;
        fileName = string.Format(HAPPY_ENDING_FILE, m_CurBoyType.ToString());
        string path = string.Format(STORY_FILE_PATH, fileName);
        // The ending list is indexed by the enum value, so its entries must follow the order of
        // eCharacterType. For a type X the story path is
        // "Datas/ConnectingStoryData/EndingData/HappyEnding_X".
        List<StoryInfo> connectingInfo = XmlParser.Read<StoryInfo>("Datas/StoryData/SelectEndingStoryInfo");
        StoryInfo curStoryInfo = connectingInfo[(int)m_CurBoyType];
        // StoryType must name an eScriptType member, or Parse throws.
        CommonDefine.eScriptType curScriptType = (CommonDefine.eScriptType)(System.Enum.Parse(typeof(CommonDefine.eScriptType), curStoryInfo.StoryType));
        GameBase.Instance.dataManager.storyData.SetStoryResourceData(curScriptType, path, CommonDefine.eStoryInfoType.SpecialEpisodeStoryInfo, curStoryInfo);
        // These story fields are all set before the scene change is requested, with the record
        // scene named as the scene to go back to.
        GameBase.Instance.dataManager.storyData.backScene = CommonDefine.eScene.Scene_Record;
        GameBase.Instance.dataManager.storyData.SetStoryBoy(m_CurBoyType);
        GameBase.Instance.dataManager.storyData.isShowEndingStoryForce = true;
        GameBase.Instance.sceneManager.OnChangeScene(CommonDefine.eScene.Scene_Story, true);
    }
}
