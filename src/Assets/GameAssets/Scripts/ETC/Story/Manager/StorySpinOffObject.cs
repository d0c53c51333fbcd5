/// <summary>
/// Shows the spin-off unlock panel at the end of a story. SetSpinOffObj records the boy and, for
/// Episode or Competition, unlocks spin-off story 0 for that boy. For HappyEnding it instead
/// unlocks story 1 for character types 0 through 5 and grants the boy's spin-off outfit. It then
/// fills the labels and spawns the boy model. ESC is blocked from enable until OnGoSpinOffPage,
/// which ends the story and sends the player to HisRoom with this boy.
/// </summary>
public class StorySpinOffObject : StoryEndObjectController
{
  public UILabel[] labelArr;
  public UnityEngine.GameObject boyRoot;

  void OnEnable()
  {
    // Stays blocked until OnGoSpinOffPage clears it.
    Singleton<GameBase>.Instance.backManager.isDontUseESC = true;
  }

  CommonDefine.eCharacterType m_CurDateBoyType = CommonDefine.eCharacterType.Undefine;
  public void SetSpinOffObj(CommonDefine.eCharacterType _boyType, CommonDefine.eScriptType _scriptType)
  {
    m_CurDateBoyType = _boyType;

    // Any other script type unlocks nothing but still fills the labels using index 0.
    int storyIndex = 0;
    switch (_scriptType)
    {
      case CommonDefine.eScriptType.Episode:
      case CommonDefine.eScriptType.Competition:
        storyIndex = 0;
        OpenBoySpinOff(m_CurDateBoyType, storyIndex);
        break;
      case CommonDefine.eScriptType.HappyEnding:
        storyIndex = 1;
        AllBoySpinOffStory(storyIndex);
        DoRewardSpinOffCloth(m_CurDateBoyType);
        break;
    }

    Singleton<GameBase>.Instance.dataManager.characterData.spinoffMent = Localization.Get(string.Format("SPINOFF_OPEN_MENT_{0}", storyIndex));

    // The name key uses the enum's integer value (value 2 gives "BOY_NAME_2"); the item key uses
    // storyIndex + 1, so HappyEnding gives "SPINOFF_ITEM_2".
    string boyName = Localization.Get(string.Format("BOY_NAME_{0}", (int)_boyType));
    string spinOffName = string.Format("{0} {1}", boyName, Localization.Get(string.Format("SPINOFF_ITEM_{0}", storyIndex + 1)));

    // labelArr is indexed by eLabel, so it needs at least two entries: Name at 0 and desc at 1.
    labelArr[(int)eLabel.desc].text = string.Format(Localization.Get("SPIN_OFF_POP_DESC"), spinOffName);
    labelArr[(int)eLabel.Name].text = boyName;

    CreateBoy(_boyType);
  }

  void DoRewardSpinOffCloth(CommonDefine.eCharacterType _storyBoyType)
  {
    // Enum values format as names, giving keys of the form "HaveBoyLook_<boy>_SpinOffLook_1".
    string key = string.Format("HaveBoyLook_{0}_{1}_{2}", _storyBoyType,
                               CommonDefine.eBoyLookType.SpinOffLook, 1);
    Singleton<GameBase>.Instance.dataManager.SaveCurData(key, "true");
  }

  void OpenBoySpinOff(CommonDefine.eCharacterType _storyBoyType, int _storyIndex)
  {
    Singleton<GameBase>.Instance.dataManager.characterData.SaveSpinOffOpenStory(_storyBoyType, _storyIndex);
  }

  void AllBoySpinOffStory(int _storyIndex)
  {
    for (int i = 0; i < 6; i++)
    {
      Singleton<GameBase>.Instance.dataManager.characterData.SaveSpinOffOpenStory(
        (CommonDefine.eCharacterType)i, _storyIndex);
    }
  }

  void CreateBoy(CommonDefine.eCharacterType _boyType)
  {
    BoyObjectUnit boyUnit =
      UnityEngine.Object.Instantiate(Singleton<GameBase>.Instance.dataManager.characterData.GetBoyObjectUnit(_boyType));
    // Parenting keeps the world transform, so local scale and position are reset afterwards.
    boyUnit.transform.parent = boyRoot.transform;
    boyUnit.transform.localScale = UnityEngine.Vector3.one;
    boyUnit.transform.localPosition = UnityEngine.Vector3.zero;
    boyUnit.SetPose(CommonDefine.eBoyPoseType.Pose_WholeBody, false);
    boyUnit.SetEmotion(0);
  }

  enum eLabel
  {
    Name = 0,
    desc,
    MAXCOUNT,
    Undefine
  }

  public void OnGoSpinOffPage()
  {
    Singleton<GameBase>.Instance.backManager.isDontUseESC = false;
    // Stored before the story ends so the HisRoom scene opens on this boy.
    Singleton<GameBase>.Instance.dataManager.characterData.hisRoomCharacter = this.m_CurDateBoyType;
    StorySceneManager.Instance.EndStory(false);
    EventManager.EVENT_STORY_END_OBJECT_CLOSE.Invoke(CommonDefine.eScene.Scene_HisRoom);
  }
}
