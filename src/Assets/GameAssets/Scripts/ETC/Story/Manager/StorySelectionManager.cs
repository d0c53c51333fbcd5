/*
 * Builds the on-screen story choices and runs the selection hint offer. SetSelections collects up
 * to three choice texts with their gold and like-point data. SetSelection then creates one
 * StorySelectionContents per choice, flags the choice with the highest like points, and decides
 * whether to offer the hint or reveal it. EVENT_BUYHINT, raised by StorySelectionBuyPop or by this
 * class, hides the offer, and with true it saves the boy's "BuySelectionHint_" flag.
 * EVENT_SELECTION_PICK from a choice awards like points, saves the chosen index, destroys the
 * choices and may advance the page. m_SelectionObjList, m_BestSelectionIndex and m_CharacterType
 * are set in SetSelection and must be in place before a pick or hint purchase.
 */
using System.Collections.Generic;

public class StorySelectionManager : ObjectManager
{
  #region Unity Var
  /// <summary>
  /// Parent of the instantiated choices; ResetObject destroys all its children.
  /// </summary>
  [UnityEngine.SerializeField]
  private UnityEngine.GameObject m_SelectionRoot;

  /// <summary>
  /// Template cloned once per choice.
  /// </summary>
  [UnityEngine.SerializeField]
  private StorySelectionContents m_SelectionObj;

  [UnityEngine.SerializeField]
  private UnityEngine.GameObject m_GoldGroup;

  /// <summary>
  /// 구입
  /// </summary>
  [UnityEngine.SerializeField]
  private StorySelectionBuyPop m_BuySelectionPop;

  [UnityEngine.SerializeField]
  private UIGrid m_SelectionGrid;

  /// <summary>
  /// Hint purchase offer, shown only while the hint is neither bought nor given for free.
  /// </summary>
  [UnityEngine.SerializeField]
  private UnityEngine.GameObject m_HintGroup;

  [UnityEngine.SerializeField]
  private UISprite m_CharacterHintSprite;

  /// <summary>
  /// likePoint
  /// </summary>
  [UnityEngine.SerializeField]
  private LikePointContents m_LikePoint;
  #endregion

  #region private Var
  /// <summary>
  /// A list index equals the choice index passed to each choice, so pick events and
  /// m_BestSelectionIndex index it directly.
  /// </summary>
  private System.Collections.Generic.List<StorySelectionContents> m_SelectionObjList = new System.Collections.Generic.List<StorySelectionContents>();

  private int m_BestSelectionIndex;

  /// <summary>
  /// 현재 캐릭터 타입
  /// </summary>
  private string m_CharacterType;
  #endregion

  private string curSelectionNum = string.Empty;

  /// <summary>
  /// Init hides the gold and hint groups before the event handlers are attached.
  /// </summary>
  void OnEnable()
  {
    this.Init();
    EventManager.EVENT_SELECTION_PICK += this.EventSelectionPick;
    EventManager.EVENT_BUYHINT += this.EventBuyHintSelection;
  }

  private void OnDisable()
  {
    EventManager.EVENT_SELECTION_PICK -= this.EventSelectionPick;
    EventManager.EVENT_BUYHINT -= this.EventBuyHintSelection;
  }

  private void Init()
  {
    this.InitVisible();
  }

  private void InitVisible()
  {
    this.m_GoldGroup.SetActive(false);
    this.m_HintGroup.SetActive(false);
  }

  /// <summary>
  /// Reverses the top-bar changes made in SetSelections and clears the list; Object.Destroy removes
  /// the children only at the end of the frame.
  /// </summary>
  private void ResetObject()
  {
    Singleton<GameBase>.Instance.topBarManager.SetTopBarGroup(false);
    StorySceneManager.Instance.SetTopGroupVisible(true);
    m_SelectionObjList.Clear();
    this.DestroyChildObj(m_SelectionRoot);
    this.InitVisible();
  }

  /// <summary>
  /// 선택지 선택된 이벤트.
  /// </summary>
  /// <param name="_selectionIndex">Selection index.</param>
  void EventSelectionPick(int _selectionIndex, bool _isUseOnNext, int _point)
  {
    // Awards when this story's like-point reward is not yet marked and the chosen point is
    // positive, or always for Episode and Competition; for example, in another script type a first
    // pick worth 5 awards and marks the reward, and a repeat pick skips it.
    CommonDefine.eScriptType curScriptType = Singleton<GameBase>.Instance.dataManager.storyData.storyResourceData.scriptType;
    if ((!this.IsAlreadyGetLikePoint() && _point > 0)
      || (curScriptType.Equals(CommonDefine.eScriptType.Episode)
      || curScriptType.Equals(CommonDefine.eScriptType.Competition)))
    {
      //보상 like 리워드 줌.
      SaveLikePoint();

      Singleton<GameBase>.Instance.dataManager.storyData.SaveStoryLikePoint(
        (CommonDefine.eCharacterType)System.Enum.Parse(typeof(CommonDefine.eCharacterType), m_CharacterType),
        this.m_SelectionObjList[_selectionIndex].curSelectionLikePoint.ToString(),
        Singleton<GameBase>.Instance.dataManager.storyData.storyResourceData.scriptType,
        StorySceneManager.Instance.GetCurStoryInfo().StoryKey, true);

      this.m_LikePoint.StartLikePointEffect(this.m_SelectionObjList[_selectionIndex].curSelectionLikePoint);
    }
    
    // The list lookups above must run before ResetObject, which clears m_SelectionObjList.
    StorySceneManager.Instance.storyDataMng.SaveLastSelectionIndex(_selectionIndex);
    this.ResetObject();
    // Re-enables the next-page collider that SetSelections disabled while the choices were open.
    StorySceneManager.Instance.SetNextPageColliderEnable(true);

    // False when the chosen choice has a connecting story, which handles its own continuation.
    if (_isUseOnNext)
    {
      StorySceneManager.Instance.OnNextEpisodePageBtn(false, -1);
    }
  }

  private void DestroyChildObj(UnityEngine.GameObject _Root)
  {
    foreach (UnityEngine.Transform child in _Root.transform)
    {
      UnityEngine.Object.Destroy(child.gameObject);
    }
  }

  /// <summary>
  /// boyType has to be assigned before opening, since the popup reads it in OnOpenPopup; Enum.Parse
  /// accepts the character type as a name or a number.
  /// </summary>
  public void OnBuyHint()
  {
    m_BuySelectionPop.boyType = (CommonDefine.eCharacterType)System.Enum.Parse(typeof(CommonDefine.eCharacterType), m_CharacterType);
    Singleton<GameBase>.Instance.popupManager.OpenPopupForce(m_BuySelectionPop);
  }

  public void OnBuyHintOK()
  {
    EventManager.EVENT_BUYHINT.Invoke(true);
  }

  /// <summary>
  /// The reward key is the current story key plus "_gold"; for example, story key 12 gives
  /// "12_gold". SaveLikePoint writes to the same key.
  /// </summary>
  bool IsAlreadyGetLikePoint()
  {
    //보상 여부를 확인.
    var curScriptType = Singleton<GameBase>.Instance.dataManager.storyData.storyResourceData.scriptType;
    string key = string.Format(
      "{0}_{1}", StorySceneManager.Instance.GetCurStoryInfo().StoryKey, "gold");
    return Singleton<GameBase>.Instance.dataManager.storyData.IsAlreadyGetRewardItem(curScriptType, key, CommonDefine.eGoodsType.LikePoint);
  }

  void SaveLikePoint()
  {
    var curScriptType = Singleton<GameBase>.Instance.dataManager.storyData.storyResourceData.scriptType;
    string key = string.Format(
      "{0}_{1}", StorySceneManager.Instance.GetCurStoryInfo().StoryKey, "gold");
    Singleton<GameBase>.Instance.dataManager.storyData.SetStoryRewardItem(curScriptType, key, CommonDefine.eGoodsType.LikePoint, true);
  }

  /// <summary>
  /// 선택지 셋팅.
  /// </summary>
  public void SetSelections(ScriptData _scriptData, CommonDefine.eStoryObjectType _type, bool _isHaveConnectingStory)
  {
    //성공보상 획득여부
    this.m_HintGroup.SetActive(!this.IsAlreadyGetLikePoint());

    // Shows the top bar, hides the story top group and disables the next-page collider so the
    // player must pick; ResetObject undoes all three.
    Singleton<GameBase>.Instance.topBarManager.SetTopBarGroup(true);
    StorySceneManager.Instance.SetTopGroupVisible(false);
    StorySceneManager.Instance.SetNextPageColliderEnable(false);

    // Uses the first positive comma-separated value; for example, "0,300,0" gives 300.
    int gold = 0;
    if (!string.IsNullOrEmpty(_scriptData.SelectionGold))
    {
      gold = System.Convert.ToInt32(RemoveCommaZeroData(_scriptData.SelectionGold));
    }

    List<string> settingData = new List<string>();

    // Empty script slots are skipped, so up to three choices are made, and the like-point entries
    // are matched to them by position.
    if (!string.IsNullOrEmpty(_scriptData.Script_1))
    {
      settingData.Add(_scriptData.Script_1);
    }
    if (!string.IsNullOrEmpty(_scriptData.Script_2))
    {
      settingData.Add(_scriptData.Script_2);
    }
    if (!string.IsNullOrEmpty(_scriptData.Script_3))
    {
      settingData.Add(_scriptData.Script_3);
    }

    // SetSelection indexes this array by choice position, so it needs an entry for each choice.
    string[] likePoint = StorySceneManager.Instance.GetSplitString(_scriptData.LikePoint);
    this.SetSelection(gold, settingData, likePoint, _type, _scriptData.CharacterType, _isHaveConnectingStory);
  }

  /// <summary>
  /// Set to false when choices carry connecting stories; the hint offer is then hidden and the best
  /// answer is shown for free.
  /// </summary>
  bool m_IsUseBuyHint = true;
  /// <summary>
  /// Always hides the offer and plays the sound; only true saves the boy's purchase flag and sends
  /// the retention message.
  /// </summary>
  private void EventBuyHintSelection(bool _isSaveData)
  {
    this.m_HintGroup.SetActive(false);

    if (_isSaveData == true)
    {
      //저장
      string key = GetAppendString("BuySelectionHint_", this.m_CharacterType);
      // true.ToString() gives "True", which Convert.ToBoolean reads back in
      // CheckBuyNormalHintSelection.
      Singleton<GameBase>.Instance.dataManager.SaveCurData(key, true.ToString());

      //Adjust
      this.DoAdjust();

      this.m_HintGroup.SetActive(false);
    }
    AudioController.Play("popup_lovemeter");
  }

  /// <summary>
  /// Sends the localized BOY_HINT retention message only when the character has a non-empty
  /// HintAdjust value.
  /// </summary>
  void DoAdjust()
  {
    //Adjust
    CommonDefine.eCharacterType curCharacter = (CommonDefine.eCharacterType)System.Enum.Parse(typeof(CommonDefine.eCharacterType), m_CharacterType);
    string key = Singleton<GameBase>.Instance.dataManager.characterData.GetCharacterInfo(curCharacter).HintAdjust;
    if (!string.IsNullOrEmpty(key))
    {
      string boyName = Singleton<GameBase>.Instance.dataManager.characterData.GetBoyName(curCharacter);
      BecomeOfferwallAds.Instance.SendRetention(string.Format(Localization.Get("BOY_HINT"), boyName));
    }
  }

  /// <summary>
  /// 선택지 셋팅.
  /// </summary>
  public void SetSelection(int _selectionGold, List<string> _scriptList, string[] _likePoint, CommonDefine.eStoryObjectType _type, string _characterType, bool _isHaveConnectingStory)
  {
    // Worked out before any choice is created so that each choice receives its best-answer flag at
    // setup.
    this.m_BestSelectionIndex = this.GetBestPointSelectionIndex(_likePoint);
    this.m_CharacterType = _characterType;

    //설정
    this.SetHintGroup(this.m_CharacterType.ToString());

    for (int i = 0; i < _scriptList.Count; i++)
    {
      StorySelectionContents scriptObj = UnityEngine.Object.Instantiate(this.m_SelectionObj);
      scriptObj.transform.parent = this.m_SelectionRoot.transform;
      // Only the scale is reset here; the grid sets positions when it repositions.
      scriptObj.transform.localScale = UnityEngine.Vector3.one;

      string scriptData = _scriptList[i];
      string connectStory = string.Empty;
      
      // Each entry must be "text,path"; for example, "Stay,StoryB" gives the text "Stay" and the
      // path "StoryB".
      if(_isHaveConnectingStory)
      {
        string[] scriptDatas = _scriptList[i].Split(',');
        scriptData = scriptDatas[0];
        connectStory = scriptDatas[1];
        m_IsUseBuyHint = false;
      }

      // Every choice receives the same gold, but a choice keeps it only at index 0.
      scriptObj.SetSelection(
        scriptData,
        i,
        _likePoint[i],
        this.RemoveCommaZeroData(_selectionGold.ToString()),
        this.m_BestSelectionIndex == i, 
        connectStory);

      this.m_SelectionObjList.Add(scriptObj);
    }

    // Makes the grid lay out the newly added children.
    this.m_SelectionGrid.repositionNow = true;

    // When the hint is already bought, or the type is Selection_Date, false is raised so the
    // choices highlight without saving the flag again.
    if (this.SetHintContentsActive(_type))
    {
      EventManager.EVENT_BUYHINT.Invoke(false);
    }
  }

  /// <summary>
  /// Returns the first positive comma-separated value, or "0" if none is positive; for example,
  /// "0,0" gives "0", and a non-numeric part throws.
  /// </summary>
  string RemoveCommaZeroData(string _data)
  {
    string[] values = _data.Split(',');
    for (int i = 0; i < values.Length; i++)
    {
      if (System.Int32.Parse(values[i]) > 0)
      {
        return values[i];
      }
    }

    return 0.ToString();
  }

  /// <summary>
  /// Selection checks the saved purchase, Selection_Date always counts as used, and any other type
  /// returns false.
  /// </summary>
  private bool SetHintContentsActive(CommonDefine.eStoryObjectType _type)
  {
    bool isAlreadyUse = false;
    if (System.Object.Equals(_type, CommonDefine.eStoryObjectType.Selection))
    {
      isAlreadyUse = this.CheckBuyNormalHintSelection();
    }
    else if (System.Object.Equals(_type, CommonDefine.eStoryObjectType.Selection_Date))
    {
      isAlreadyUse = this.CheckBuyGoldHintSelection();
    }

    return isAlreadyUse;
  }

  /// <summary>
  /// Reads the boy's flag with a default of "False"; a bought hint or connecting-story mode hides
  /// the offer and highlights the best choice directly.
  /// </summary>
  private bool CheckBuyNormalHintSelection()
  {
    if(!m_IsUseBuyHint)
    {
      m_HintGroup.SetActive(false);
    }

    string key = this.GetAppendString("BuySelectionHint_", this.m_CharacterType);
    string isUse = Singleton<GameBase>.Instance.dataManager.GetData(key, false.ToString());

    if (System.Convert.ToBoolean(isUse) || !m_IsUseBuyHint)
    {
      //사용한 여부가 참이면 그냥 지나가고
      this.m_HintGroup.SetActive(false);
      this.m_SelectionObjList[this.m_BestSelectionIndex].SetHintSelection(true);
    }
    else
    {
      //사용한 여부가 없으면 묻는다.
      this.m_HintGroup.SetActive(true);
    }

    // Returns only the stored flag, so connecting-story mode without a purchase returns false and
    // raises no event.
    return System.Convert.ToBoolean(isUse);
  }

  private bool CheckBuyGoldHintSelection()
  {
    return true;
  }

  /// <summary>
  /// 가장 높은 호감도를 가진 Selection 의 Index를 반환합니다.
  /// </summary>
  /// <returns>The best point selection index.</returns>
  /// <param name="_likePoint">Like point.</param>
  int GetBestPointSelectionIndex(string[] _likePoint)
  {
    // Strict greater-than keeps the earliest of tied values; for example, {"0","5","5"} gives 1,
    // and all-zero input gives 0.
    int bestPointIndex = 0;
    int bestLikePoint = 0;

    for (int i = 0; i < _likePoint.Length; i++)
    {
      if (System.Convert.ToInt32(_likePoint[i]) > bestLikePoint)
      {
        bestPointIndex = i;
        bestLikePoint = System.Convert.ToInt32(_likePoint[i]);
      }
    }

    return bestPointIndex;
  }

  /// <summary>
  /// A purchase hides the offer and raises the saving hint event; a non-purchase keeps the offer
  /// visible.
  /// </summary>
  private void SetBuyHintComplete(bool _isBuy)
  {
    this.m_HintGroup.SetActive(!_isBuy);

    if (_isBuy == true)
    {
      EventManager.EVENT_BUYHINT.Invoke(true);
    }
  }

  /// <summary>
  /// Builds the same icon name as the buy popup; for example, enum value 2 gives "item_p9_3".
  /// </summary>
  private void SetHintGroup(string _characterType)
  {
    CommonDefine.eCharacterType eCharacter = (CommonDefine.eCharacterType)System.Enum.Parse(typeof(CommonDefine.eCharacterType), _characterType);

    System.Text.StringBuilder sb = new System.Text.StringBuilder();
    sb.Append("item_p9_");
    sb.Append((int)eCharacter + 1);
    this.m_CharacterHintSprite.spriteName = sb.ToString();
  }

  #region Append String
  /// <summary>
  /// Joins the three parts with underscores; for example, ("a","b","c") gives "a_b_c".
  /// </summary>
  private string GetAppendStringPutBar(string _key, string _curFileName, string _curStoryIndex)
  {
    System.Text.StringBuilder sb = new System.Text.StringBuilder();
    sb.Append(_key);
    sb.Append("_");
    sb.Append(_curFileName);
    sb.Append("_");
    sb.Append(_curStoryIndex);
    return sb.ToString();
  }

  private string GetAppendString(params string[] _string)
  {
    System.Text.StringBuilder sb = new System.Text.StringBuilder();
    for (int i = 0; i < _string.Length; i++)
    {
      sb.Append(_string[i]);
    }
    return sb.ToString();
  }
  #endregion
}
