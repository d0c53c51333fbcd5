/*
 * Runs the popup that reveals a boy's selection hint, paid for either with gold or by watching a
 * rewarded video. The caller sets boyType before the popup opens, because OnOpenPopup calls
 * SetSelectionBuyPop, which builds the boy model and labels from it. A gold purchase goes through
 * OnBuyCurBoySelection and then OnBuyHint, which raises EVENT_BUYHINT(true) and closes. The video
 * path goes through OnShowAD, the SDK callbacks and the GetReward coroutine, which raises
 * EVENT_BUYHINT(false) and closes. Each boy's watched-video count is kept under the
 * "SelectionAdCount_<boy>" data key, and it is read and written in three places.
 */
using System.Collections.Generic;

public class StorySelectionBuyPop : RPopupController
{
  #region Const
  /// <summary>
  /// Resource path that OnBuyHint reads through XmlParser; it indexes the resulting list by the boy
  /// type's integer value.
  /// </summary>
  private const string adjustKeyPath = "Datas/BuyHintAdjustToken";

  /// <summary>
  /// Kept as a string and parsed in OnShowAD; once a boy's saved count reaches 3, the limit alert
  /// is shown instead of a video.
  /// </summary>
  private const string MAX_AD_COUNT = "3";
  /// <summary>
  /// Gold price as a string, because IsCanBuyValue takes a string and buyValueLabel shows it
  /// directly; it is negated when the gold is deducted.
  /// </summary>
  private const string buyHintValue = "2000";
  /// <summary>
  /// Filled with the boy type's integer value plus one, so enum value 0 gives "item_p9_1".
  /// </summary>
  private const string BOY_ICON_HEADER = "item_p9_{0}";
  /// <summary>
  /// Filled with the boy type's enum name to build the localization key.
  /// </summary>
  private const string BOY_MENT = "HINT_POP_MENT_{0}";

  #endregion
  #region Unity Var
  public UnityEngine.GameObject characterRoot;

  public UISprite hintIconSprite;
  public UILabel boyMentLabel;
  public UILabel adCountLabel;
  public UILabel buyValueLabel;
  #endregion

  /// <summary>
  /// Passed to SDKManager.DoShowVideo; OnShowAD adds the handlers, and whichever callback fires
  /// removes both, so a later OnShowAD does not stack duplicates.
  /// </summary>
  private System.Action ActionShowAD;
  private System.Action ActionShowADCancel;

  #region Public Var
  /// <summary>
  /// Buy Hint를 결제해 줄 소년의 타입.
  /// </summary>
  [UnityEngine.HideInInspector]
  public CommonDefine.eCharacterType boyType;
  #endregion

  /// <summary>
  /// Requires boyType to be set already; it instantiates that boy's model under characterRoot and
  /// fills the message, icon, video count and price.
  /// </summary>
  public void SetSelectionBuyPop()
  {
    BoyObjectUnit boyUnit =
      UnityEngine.Object.Instantiate(Singleton<GameBase>.Instance.dataManager.characterData.GetBoyObjectUnit(this.boyType));
    boyUnit.SetPose(CommonDefine.eBoyPoseType.Pose_WholeBody, false);
    // Assigning transform.parent keeps the world position, so the local position and scale are
    // reset to sit the boy at the root's origin.
    boyUnit.transform.parent = characterRoot.transform;
    boyUnit.transform.localPosition = UnityEngine.Vector3.zero;
    boyUnit.transform.localScale = UnityEngine.Vector3.one;
    boyUnit.SetEmotion(0);
    this.boyMentLabel.text = Localization.Get(string.Format(StorySelectionBuyPop.BOY_MENT, this.boyType.ToString()));

    this.hintIconSprite.spriteName =
      string.Format(StorySelectionBuyPop.BOY_ICON_HEADER, (int)this.boyType + 1);

    // Same key that OnShowAD checks and GetReward increments, defaulting to "0" for a boy who has
    // not watched a video yet.
    string adCount = Singleton<GameBase>.Instance.dataManager.GetData(string.Format("SelectionAdCount_{0}", this.boyType.ToString()), "0");

    this.adCountLabel.text =
      string.Format(Localization.Get("SELECTION_HINT_BUY_AD"), adCount);

    this.buyValueLabel.text = StorySelectionBuyPop.buyHintValue;
  }

  /// <summary>
  /// Does nothing if the player cannot afford the price; otherwise it deducts gold as a negative
  /// delta ("2000" becomes -2000) and then grants the hint.
  /// </summary>
  public void OnBuyCurBoySelection()
  {
    if (Singleton<GameBase>.Instance.goodsManager.IsCanBuyValue(StorySelectionBuyPop.buyHintValue))
    {
      int goldCount = System.Int32.Parse(StorySelectionBuyPop.buyHintValue) * -1;
      Singleton<GameBase>.Instance.goodsManager.SetGoodsValue(CommonDefine.eGoodsType.Gold, goldCount.ToString());
      this.OnBuyHint();
    }
  }

  /// <summary>
  /// Sends the localized BOY_HINT retention message with the boy's name, then raises EVENT_BUYHINT
  /// with true so StorySelectionManager saves the per-boy purchase flag, then closes.
  /// </summary>
  public void OnBuyHint()
  {
    List<BuyHintAdjustToken> tokenList = new List<BuyHintAdjustToken>();
    tokenList = XmlParser.Read<BuyHintAdjustToken>(adjustKeyPath, false, false, false);
    // The key is looked up by the boy type's integer value, with surrounding double quotes
    // trimmed.
    string adToken = tokenList[(int)boyType].key.ToString().Trim('"');

    string message = string.Format(Localization.Get("BOY_HINT"),
      Singleton<GameBase>.Instance.dataManager.characterData.GetBoyName(this.boyType));
    BecomeOfferwallAds.Instance.SendRetention(message);
    EventManager.EVENT_BUYHINT.Invoke(true);
    this.OnClosePopup();
  }


  /// <summary>
  /// Shows the over-limit alert and returns when the stored count is at or above MAX_AD_COUNT; for
  /// example, a count of "3" gives 3 &lt;= 3, so the alert appears.
  /// </summary>
  public void OnShowAD()
  {
    string adCount = Singleton<GameBase>.Instance.dataManager.GetData(string.Format("SelectionAdCount_{0}", this.boyType.ToString()), "0");
    if (System.Convert.ToInt32(StorySelectionBuyPop.MAX_AD_COUNT) <= System.Convert.ToInt32(adCount))
    {
      Singleton<GameBase>.Instance.popupManager.CreateCommonPopup(
        base.gameObject,
        string.Empty,
        string.Empty,
        "COMMON_ALERT",
        Localization.Get("SELECTION_AD_OVER"),
        "COMMON_OK",
        string.Empty,
        false,
        false);
      return;
    }

    this.ActionShowAD += new System.Action(this.EventShowADComplete);
    this.ActionShowADCancel += new System.Action(this.EventShowADCancel);

    Singleton<GameBase>.Instance.SDKManager.DoShowVideo(this.ActionShowAD, this.ActionShowADCancel);
  }

  /// <summary>
  /// Fires after the video completes; it unsubscribes both handlers before starting the reward
  /// coroutine.
  /// </summary>
  void EventShowADComplete()
  {
    this.ActionShowAD -= new System.Action(this.EventShowADComplete);
    this.ActionShowADCancel -= new System.Action(this.EventShowADCancel);
    this.StartCoroutine(this.GetReward());
  }

  void EventShowADCancel()
  {
    this.ActionShowAD -= new System.Action(this.EventShowADComplete);
    this.ActionShowADCancel -= new System.Action(this.EventShowADCancel);
  }

  /// <summary>
  /// Waits one frame, then increments and saves the boy's count (for example "1" becomes "2");
  /// false tells listeners to reveal the hint without saving the purchase flag.
  /// </summary>
  System.Collections.IEnumerator GetReward()
  {
    yield return 0;

    string count = Singleton<GameBase>.Instance.dataManager.GetData(string.Format("SelectionAdCount_{0}", this.boyType.ToString()), "0");
    int adCount = System.Convert.ToInt32(count);
    adCount++;

    Singleton<GameBase>.Instance.dataManager.SaveCurData(string.Format("SelectionAdCount_{0}", this.boyType.ToString()), adCount.ToString());
    EventManager.EVENT_BUYHINT.Invoke(false);
    this.OnClosePopup();
  }

  #region Append String
  /// <summary>
  /// Joins the arguments in order; no arguments gives an empty string.
  /// </summary>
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

  /// <summary>
  /// The base open runs first, then the contents are built from boyType.
  /// </summary>
  public override void OnOpenPopup()
  {
    base.OnOpenPopup();
    this.SetSelectionBuyPop();
  }

  public override void OnClosePopup()
  {
    base.OnClosePopup();
  }
}
