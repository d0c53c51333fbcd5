/// <summary>
/// Shows one story choice button. StorySelectionManager fills it through SetSelection with the
/// choice text, its index, its like points, its gold cost, whether it is the best answer and an
/// optional connecting story path. When it is tapped, OnSelectSelection charges the gold cost once
/// per story if one applies. That method then saves the purchase, grants the GotyaTicket reward
/// once and saves to the cloud. Last, it raises EVENT_SELECTION_PICK with the index, an advance
/// flag and the like points. While enabled it listens for EVENT_BUYHINT and, if it is the best
/// answer, switches to the hint look.
/// </summary>
public class StorySelectionContents : UnityEngine.MonoBehaviour
{
  #region Const
  /// <summary>
  /// Button sprite for the highlighted best answer; NORMALSELECTIONSPRITENAME is the default look.
  /// </summary>
  const string HINTSELECTIONSPRITENAME = "btn_p15_2";
  const string NORMALSELECTIONSPRITENAME = "btn_p15_1";
  #endregion

  #region UnityVar
  [UnityEngine.SerializeField]
  private UISprite m_SelectionBG;
  [UnityEngine.SerializeField]
  private UILabel m_SelectionScript;

  public UnityEngine.Color m_HintSelectionScriptColor;
  public UnityEngine.Color m_NormalSelectionScriptColor;
  #endregion

  #region PublicVar
  /// <summary>
  /// Position in the manager's list, which the manager uses to look this choice up when the pick
  /// event arrives.
  /// </summary>
  public int curSelectionIndex
  {
    get { return this.m_CurSelectionIndex; }
  }

  private int m_CurSelectionIndex;

  /// <summary>
  /// Stored by SetSelection but only applied when a hint event arrives, so the best answer stays
  /// unmarked until the hint is bought or watched.
  /// </summary>
  private bool m_IsPerfectAnswerSelection;

  public UnityEngine.GameObject goldGroup;
  public UILabel goldLabel;

  /// <summary>
  /// Cost as a numeric string; only the choice at index 0 (or below) receives one, so every other
  /// choice stays "0" and shows no gold.
  /// </summary>
  string m_SelectionGold = "0";
  #endregion

  public int curSelectionGold
  {
    get { return System.Convert.ToInt32(m_SelectionGold); }
  }

  public int curSelectionLikePoint
  {
    get { return System.Convert.ToInt32(m_SelectionLikePoint); }
  }

  string m_ConnectingStoryPath = string.Empty;
  bool m_IsUseHintValue = true;
  string m_SelectionLikePoint = "0";

  /// <summary>
  /// Subscribing only while enabled keeps disabled or destroyed choices from reacting to hint
  /// events.
  /// </summary>
  void OnEnable()
  {
    EventManager.EVENT_BUYHINT += this.EventSelectHint;
  }

  void OnDisable()
  {
    EventManager.EVENT_BUYHINT -= this.EventSelectHint;
  }

  /// <summary>
  /// The flag is ignored, so a bought hint and a video hint highlight the same way.
  /// </summary>
  void EventSelectHint(bool _isSaveData)
  {
    SetHintSelection(this.m_IsPerfectAnswerSelection);
  }

  #region PublicFunction
  /// <summary>
  /// A non-empty connecting path marks this choice as branching into another story.
  /// </summary>
  public void SetSelection(string _selectionScript, int _selectionIndex, string _likePoint, string _gold, bool _isBestPointIndex, string _connectingStoryPath = "")
  {
    if (!string.IsNullOrEmpty(_connectingStoryPath))
    {
      m_IsUseHintValue = false;
    }

    m_ConnectingStoryPath = _connectingStoryPath;
    m_SelectionScript.text = _selectionScript;
    m_CurSelectionIndex = _selectionIndex;
    m_SelectionLikePoint = _likePoint;
    
    // Gold is kept only for the first choice; for example, index 0 gets "300" and index 1 stays
    // "0".
    if (_selectionIndex <= 0)
    {
      m_SelectionGold = _gold;
    }

    // Must follow the gold assignment because SetGoldGroup reads m_SelectionGold.
    SetGoldGroup();

    m_IsPerfectAnswerSelection = _isBestPointIndex;
    // Every choice starts in the normal look, including the best answer.
    SetHintSelection(false);
  }

  public void OnSelectSelection()
  {
    var curStoryResource = Singleton<GameBase>.Instance.dataManager.storyData.storyResourceData;

    var goldCount = System.Convert.ToInt32(this.m_SelectionGold);
    // Charges only when the cost is positive and this story's gold selection is not yet recorded
    // as bought.
    if (goldCount > 0)
    {
      var curScriptEnum = (CommonDefine.eScriptType)System.Enum.Parse(typeof(CommonDefine.eScriptType), curStoryResource.storyInfo.StoryType);
      var isBought = Singleton<GameBase>.Instance.dataManager.storyData.IsBuyGoldSelectionInfo(curScriptEnum, curStoryResource.storyInfo.StoryKey);
      if (isBought == false)
      {
        this.DoAdjust();

        //돈 빼줌
        if (Singleton<GameBase>.Instance.goodsManager.IsCanBuyValue(this.m_SelectionGold) == false)
          return;
        int goldChange = System.Int32.Parse(this.m_SelectionGold) * -1;
        Singleton<GameBase>.Instance.goodsManager.SetGoodsValue(CommonDefine.eGoodsType.Gold, goldChange.ToString());

        //Save골드 지불
        this.SaveBuyGoldSelection();

        //티켓보상
        var alreadyRewardTicket = Singleton<GameBase>.Instance.dataManager.storyData.IsAlreadyGetRewardItem(
          curScriptEnum,
          StorySceneManager.Instance.GetCurStoryInfo().StoryKey,
          CommonDefine.eGoodsType.GotyaTicket);

        // The ticket reward is saved only once per story key.
        if (alreadyRewardTicket == false)
        {
          Singleton<GameBase>.Instance.dataManager.storyData.SaveScriptGotyaTicket(
            Singleton<GameBase>.Instance.dataManager.storyData.storyResourceData.scriptType,
            curStoryResource.storyInfo.StoryKey,
            StorySceneManager.Instance.GetRewardGotyaTicketCount());
        }
      }
      // Runs for any positive cost, including when the selection was already bought.
      Singleton<GameBase>.Instance.dataManager.SaveCloud();
    }

    // With a connecting story this becomes false, and StorySelectionManager then does not advance
    // to the next episode page.
    bool isNeedSaveIndex = true;

    if (!string.IsNullOrEmpty(this.m_ConnectingStoryPath))
    {
      //추가 스토리가 있다면
      StorySceneManager.Instance.SaveConnectingStory(this.m_ConnectingStoryPath);
      isNeedSaveIndex = false;
    }

    // Like points are parsed with int.Parse, so a non-numeric value throws here.
    EventManager.EVENT_SELECTION_PICK.Invoke(this.m_CurSelectionIndex, isNeedSaveIndex, int.Parse(this.m_SelectionLikePoint));
  }

  void DoAdjust()
  {
    string adjust = StorySceneManager.Instance.GetCurStoryInfo().selectGoldAdjust;
  }

  /// <summary>
  /// Records the purchase under the current script type and story key; IsBuyGoldSelectionInfo reads
  /// the same record in OnSelectSelection and SetGoldGroup.
  /// </summary>
  public void SaveBuyGoldSelection()
  {
    var curStoryResource = Singleton<GameBase>.Instance.dataManager.storyData.storyResourceData;
    var curScriptEnum = (CommonDefine.eScriptType)System.Enum.Parse(typeof(CommonDefine.eScriptType), curStoryResource.storyInfo.StoryType);

    Singleton<GameBase>.Instance.dataManager.storyData.SaveBuyGoldSelectionInfo(
      curScriptEnum, curStoryResource.storyInfo.StoryKey);
  }

  /// <summary>
  /// The gold badge appears only for a positive, unbought cost; for example, cost 500 not bought
  /// shows "500", and bought hides it.
  /// </summary>
  public void SetGoldGroup()
  {
    var curStoryResource = Singleton<GameBase>.Instance.dataManager.storyData.storyResourceData;
    var curScriptEnum = (CommonDefine.eScriptType)System.Enum.Parse(typeof(CommonDefine.eScriptType), curStoryResource.storyInfo.StoryType);
    var isBought = Singleton<GameBase>.Instance.dataManager.storyData.IsBuyGoldSelectionInfo(
      curScriptEnum, curStoryResource.storyInfo.StoryKey);
    var goldCount = System.Convert.ToInt32(this.m_SelectionGold);
    this.goldGroup.SetActive(goldCount > 0 && isBought == false);

    if ((goldCount > 0 && isBought == false))
    {
      this.goldLabel.text = goldCount.ToString();
    }
  }

  /// <summary>
  /// True gives the hint color and sprite; false restores the normal pair.
  /// </summary>
  public void SetHintSelection(bool _isBestPoint)
  {
    if (_isBestPoint == true)
    {
      m_SelectionScript.color = m_HintSelectionScriptColor;
      m_SelectionBG.spriteName = HINTSELECTIONSPRITENAME;
    }
    else
    {
      m_SelectionScript.color = m_NormalSelectionScriptColor;
      m_SelectionBG.spriteName = NORMALSELECTIONSPRITENAME;
    }
  }

  /// <summary>
  /// Joins the arguments in order; no arguments gives an empty string.
  /// </summary>
  string GetAppendString(params string[] _appendString)
  {
    System.Text.StringBuilder sb = new System.Text.StringBuilder();

    for (int i = 0; i < _appendString.Length; i++)
    {
      sb.Append(_appendString[i]);
    }

    return sb.ToString();
  }
  #endregion

  void Update()
  {
    if (UnityEngine.Input.GetMouseButtonDown(0))
    {
    }
  }
}
