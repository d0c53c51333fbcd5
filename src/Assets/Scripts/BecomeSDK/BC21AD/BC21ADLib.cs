/*
 * Runs a set of cross-promotion ad popups (front, mid, alert, icon list, in-game icon and end
 * popup) on a Unity UI canvas through one static instance. The public static Req methods first
 * check the plugin's ad-free and enable flags, then start RequestADInfo. RequestADInfo runs
 * GetADInfo, which picks ad codes from the plugin's JSON, posts them to the ad server and parses
 * the reply into ADInfo records, and then UpdateUI, which loads domain sprites, caches images and
 * activates panels. Awake must run before any static call, and Init before a request, since
 * domain, orientation, language and banner flags come from it. Panels that cover the screen turn
 * NGUI camera input off, and the close paths turn it back on and restore banners.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System.IO;
using BecomeSDK;
using System;

public class BC21ADLib : MonoBehaviour {
  
  /// <summary>
  /// GetADInfo posts a form to this endpoint for every ad type.
  /// </summary>
  private const string url = "http://uniad.example/adserver/init/excuteGetADList.ctv";
  /// <summary>
  /// Page size for list items: UpdateIconADList adds entries up to the next multiple of 12, so a
  /// first call builds indices 0 to 11 and the next builds 12 to 23.
  /// </summary>
  private const int addListCnt = 12;
  
  /// <summary>
  /// domain selects the Resources folder and the 1SEC layouts; orientation (0 portrait, 1
  /// landscape) indexes every [Port, Land] array.
  /// </summary>
  public static BC21ADLib.Domain domain;
  public static BC21ADLib.Orientation orientation;

  public enum ADType { front, mid, alert, icon, ingame, end }
  public enum AniType { position, scale, none }
  public delegate void Del();
  
  /// <summary>
  /// Set in Awake; every static member dereferences it, and only Init checks it before use.
  /// </summary>
  static BC21ADLib instance { get; set; }
  
  string cachePath { get { return Application.temporaryCachePath + "/"; } }
  string domainResPath { get { return "BC21ADLib/" + domain + "/"; } }
  
  /// <summary>
  /// Type of the latest request that passed the init check in RequestADInfo; later requests
  /// overwrite it.
  /// </summary>
  ADType adType;
  
  /// <summary>
  /// One ad entry parsed from the server reply; idx is its position in the reply's data array.
  /// </summary>
  [System.Serializable] class ADInfo {
    public int idx;
    public ADType type;
    public string code;
    public string pkgName;
    public string urlSchemes;
    public string imageURL;
    public string link;
    
    public string name;
    public string content;
    public string graphicImageURL;
    
    public ADInfo() {}
    public ADInfo(int idx, ADType type, string code, string pkgName, string urlSchemes, string imageURL, string link, string name = null, string content = null, string graphicImageURL = null) {
      this.idx = idx; this.type = type; this.code = code; this.pkgName = pkgName;
      this.urlSchemes = urlSchemes; this.imageURL = imageURL; this.link = link;
      this.name = name;
      // Turns the literal backslash-r-backslash-n text sent by the server into real newlines for
      // the UI Text.
      if (content != null) 
        this.content = content.Replace("\\r\\n", "\n");
      this.graphicImageURL = graphicImageURL;
    }
  }
  /// <summary>
  /// Front and mid share this field: each request clears and refills it, so OpenURLFrtMd opens
  /// whichever of the two loaded last.
  /// </summary>
  ADInfo adInfoFrtMd;
  ADInfo adInfoAlert;
  ADInfo adInfoIngame;
  /// <summary>
  /// List behind the icon and end panels; it stays null until the first icon or end reply, and
  /// ReqADIcon and ReqADEnd test that to decide whether to fetch.
  /// </summary>
  ADInfo[] adInfo;
  
  Vector2 ingameADPos;
  
  AniType aniType = AniType.none;
  
  public static ADType AdType { get { return instance.adType; } }
  public static bool IsClosedADFront { get { return instance.isClosedADFront; } }
  public static bool IsActiveADMid { get { return instance.mid.activeSelf; } }

  [System.Obsolete("Use 'PelraRaPlugin.Instance.getAdFree()' instead")]
  public static bool IsADFree { get { return bool.Parse(Singleton<GameBase>.Instance.dataManager.GetData("ADFree", bool.FalseString)); } }

  /// <summary>
  /// Set while a page of list items is being built, so scroll events in UpdateIconADList(Vector2)
  /// cannot start a second batch.
  /// </summary>
  bool isLodingList;
  /// <summary>
  /// Set to true by _ReqADAlert and never cleared here, so once an alert has been requested
  /// ReqADFront returns early; it is also passed to showBannerMain.
  /// </summary>
  bool isClosedADFront;
  
  Del ADFrontDel;
  
  string language;
  
  /// <summary>
  /// [0] enables the main banner and [1] the in-game banner, both set by Init.
  /// </summary>
  bool[] useBanner = new bool[2];
  
  public static CanvasScaler Cs { get { return instance.cs; } set { instance.cs = value; } }
  
  #region Inspector Fields
  public CanvasScaler cs;
  
  public GameObject front;
  public GameObject mid;
  public GameObject alert;
  public GameObject alert1sec;
  public GameObject[] icon; // [Port, Land]
  public GameObject[] end; // [Port, Land]
  public GameObject[] end1sec; // [Port, Land]
  
  public Image[] midImage;
  public Image[] alertImage;
  public Image[] iconImage;
  public Image[] endPortImage;
  public Image[] endLandImage;
  
  public Text[] textAlert;
  public Text[] textAlert1sec;
  
  public RawImage[] endGraphicImage;
  
  public GameObject iconADPrefab;
  public GameObject end1secADPrefab;
  
  public Transform iconParent;
  
  public Transform[] endParent; // [Port, Land]
  
  public Transform[] endParent1sec; // [Port, Land]
  #endregion
  
  
  public enum Orientation { portrait, landscape }
  public enum Domain { _21G, _7DAY, _0BACK, _1SEC }
  
  /// <summary>
  /// DontDestroyOnLoad is applied to the parent so the whole canvas hierarchy survives scene loads,
  /// not just this component.
  /// </summary>
  void Awake() {
    instance = this;
    DontDestroyOnLoad(transform.parent);
  }
  
  /// <summary>
  /// The resolution becomes the CanvasScaler reference resolution, and lang's enum name, e.g.
  /// "Korean", becomes a folder in the localized sprite paths.
  /// </summary>
  public static void Init(Domain domain, Orientation orientation, Vector2 screenResolution, bool useBannerMain = true, bool useBannerIngame = true, SystemLanguage lang = SystemLanguage.Korean) {
    if (!instance) return;
    
    BC21ADLib.domain = domain;
    BC21ADLib.orientation = orientation;
    instance.cs.referenceResolution = screenResolution;
    instance.useBanner[0] = useBannerMain; instance.useBanner[1] = useBannerIngame;
    instance.language = lang.ToString();
  }
  
  /// <summary>
  /// Starts the front request and, by default, an end-list prefetch in parallel; closeDelegate is
  /// called later by _CloseADFront.
  /// </summary>
  public static void ReqADFront(Del closeDelegate, bool reqADEnd = true) {
    if (PelraRaPlugin.Instance.getAdFree()) return;

    if (!PelraRaPlugin.Instance.isUsePelraRa()) {
      return;
    }

    if (IsClosedADFront) return;

    instance.StartCoroutine(instance.RequestADInfo(ADType.front));
    
    instance.ADFrontDel = closeDelegate;
    
    if (reqADEnd)
      instance.StartCoroutine(instance.RequestADInfo(ADType.end));
   
  }

  public static void ReqADMid(AniType type = AniType.none) {
    if (PelraRaPlugin.Instance.getAdFree()) return;

    if (!PelraRaPlugin.Instance.isUsePelraRa()) {
      return;
    }

    instance.StartCoroutine(instance.RequestADInfo(ADType.mid));
    
    // UpdateUI reads aniType only after the server round trip, so assigning it after the coroutine
    // starts still takes effect.
    instance.aniType = type;
  }
  
  /// <summary>
  /// Shows the icon panel at once; if no list is loaded yet, InitADList finds adInfo null and
  /// builds nothing, and the UpdateUI icon case fills it when the reply arrives.
  /// </summary>
  public static void ReqADIcon(bool serverRequest = true) {
    if (domain == Domain._1SEC) return;
  
    if (PelraRaPlugin.Instance.getAdFree()) return;

    if (!PelraRaPlugin.Instance.isUsePelraRa()) {
      return;
    }

    if (instance.adInfo == null) {
      instance.StartCoroutine(instance.RequestADInfo(ADType.icon));
    }

    instance.SetDomainUI(ADType.icon);
    
    instance.InitADList(instance.iconParent);

    instance.icon[0].SetActive(true);
    
    // Lifts the icon box by 50 dp when a banner is showing and puts it at 0 otherwise.
    instance.iconImage[0].rectTransform.anchoredPosition = new Vector2(instance.iconImage[0].rectTransform.anchoredPosition.x, 
                                                                       PelraRaPlugin.Instance.ShowBanner ? PelraRaPlugin.Instance.dpToPixel(50) : 0 );
  }
  
  public static void ReqADIngameIcon(Vector2 pos) {
    if (PelraRaPlugin.Instance.getAdFree()) return;

    if (!PelraRaPlugin.Instance.isUsePelraRa()) {
      return;
    }

    instance.StartCoroutine(instance.RequestADInfo(ADType.ingame));
    
    instance.ingameADPos = pos;
  }
  
  /// <summary>
  /// Acts as a toggle: a call while the end panel is visible closes it; an ad-free user quits the
  /// app directly.
  /// </summary>
  public static void ReqADEnd() {
    if (PelraRaPlugin.Instance.getAdFree()) {
      instance.Quit();
      return;
    }

    if (!PelraRaPlugin.Instance.isUsePelraRa()) {
      return;
    }

    if (instance.end[(int)orientation].activeSelf || instance.end1sec[(int)orientation].activeSelf) { instance.CloseADEnd(); return; }
    
    if (instance.adInfo == null) {
      instance.StartCoroutine(instance.RequestADInfo(ADType.end));
    }
  
    instance.SetDomainUI(ADType.end);
    
    if (domain != Domain._1SEC)
      instance.InitADList(instance.endParent[(int)orientation]);
    else
      instance.InitADList(instance.endParent1sec[(int)orientation]);
      
    if (domain != Domain._1SEC)
      instance.end[(int)orientation].SetActive(true);
    else
      instance.end1sec[(int)orientation].SetActive(true);
    // Blocks NGUI touches and clicks so input does not reach the game under the popup.
    instance.NGUIUICameraInput(false);
    
    PelraRaPlugin.Instance.hideBanner();
  }
  
  public static void HideADIcon() {
    instance.icon[0].SetActive(false); instance.icon[1].SetActive(false);
  }

  [System.Obsolete("Use 'PelraRaPlugin.Instance.setAdFree()' instead")]
  public static void SetADFree() {
    Singleton<GameBase>.Instance.dataManager.SaveCurData("ADFree", bool.TrueString);
    
    HideADIcon();
    PelraRaPlugin.Instance.hideBanner();
    
  }
  
  /// <summary>
  /// UpdateUI starts after GetADInfo finishes even when GetADInfo stopped early, so UpdateUI must
  /// handle data that was never loaded.
  /// </summary>
  IEnumerator RequestADInfo(ADType type) {
    if (!PelraRaPlugin.Instance.isInitSuccess) {
      yield break;
    }
    adType = type;
    
    yield return StartCoroutine(GetADInfo(type));
    StartCoroutine(UpdateUI(type));
  }
  
  /// <summary>
  /// The cache key is the URL's last path segment, e.g. ".../img/ad_01.png" becomes "ad_01.png", so
  /// URLs ending in the same name share one cached file.
  /// </summary>
  IEnumerator CachingImg(string url, RawImage ri) {
    // Delays the work by one frame.
    yield return null;
    
    string[] s = url.Split('/');
    string fileName = s[s.Length-1];
    
    if (File.Exists(cachePath + fileName))
      ri.texture = GetTexture(fileName);
    else {
      WWW www = new WWW(url);
	    yield return www;
      
      if (www.responseHeaders.Count > 0 && www.responseHeaders["STATUS"].Contains("200") == false)
      {
        print ("STATUS="+www.responseHeaders["STATUS"]);
      }
      Texture2D tex = null;
	    // The texture is applied and cached only if there is no error, a texture exists and the
	    // STATUS header contains 200.
	    if (www.error == null && (tex = www.texture) != null && www.responseHeaders.Count > 0 && www.responseHeaders["STATUS"].Contains("200")) {
        ri.texture = tex;
        SaveFile(tex, fileName);
      }
      www.Dispose();
    }
  }

  /// <summary>
  /// Picks the ad code(s) to request from plugin data, posts them with the app code and language,
  /// and stores the parsed reply in the field that matches the type.
  /// </summary>
  IEnumerator GetADInfo(ADType type) {
    JSONObject json = null;
    
    string code = null;
    switch (type) {
      case ADType.front:
        adInfoFrtMd = null;
        json = new JSONObject(PelraRaPlugin.Instance.getCPMData());
        if (json == null || json.list == null)
        {
          // With no CPM data the front ad is skipped: an alert is requested and the main banner is
          // shown instead.
          ReqADAlert();
          if (useBanner[0]) PelraRaPlugin.Instance.showBannerMain(true, IsActiveADMid);
          yield break;
        }
        code = GetADCode(type, json);
        break;
      
      case ADType.mid:
        adInfoFrtMd = null;
        json = new JSONObject(PelraRaPlugin.Instance.getLiveCPMData());
        if (json == null || json.list == null) yield break;
        code = GetADCode(type, json);
        break;

      case ADType.alert:
        json = new JSONObject(PelraRaPlugin.Instance.getAlertData());
        if (json == null || json.list == null) yield break;
        code = GetADCode(type, json);
        break;

      case ADType.ingame:
        json = new JSONObject(PelraRaPlugin.Instance.getAppsData());
        if (json == null || json.list == null) yield break;
        // Random.Range with int bounds excludes the maximum, so any index from 0 to Count-1 can be
        // chosen.
        code = json[UnityEngine.Random.Range(0, json.Count)].str;
        break;

      case ADType.icon:
      case ADType.end:
        json = new JSONObject(PelraRaPlugin.Instance.getAppsData());
        if (json == null || json.list == null) yield break;
        code = CreateCodeArray(json);
        break;
    }
        
    var form = new WWWForm();
    form.AddField("code", code);
    form.AddField("appCode", PelraRaPlugin.Instance.getAppCode());
    form.AddField("lang", PelraRaPlugin.Instance.language);
    if (type == ADType.alert && domain == Domain._1SEC) form.AddField("type", "AlertGraphicCPM");
    else form.AddField("type", (type < ADType.icon ? (CPMType)type : CPMType.AppsCPM).ToString());
    
    WWW www = new WWW(url, form);
    yield return www;
    
    if (www.error != null) {
      Debug.LogError(www.error);
      www.Dispose();
      yield break;
    }
  
    json = new JSONObject(www.text);
    www.Dispose();
    
    switch (type) {
      case ADType.front:
      case ADType.mid:
        JSONObject cpm = json["data"][0];
        // If img holds more than one entry it is indexed by orientation (0 portrait, 1 landscape);
        // otherwise the single entry is used.
        adInfoFrtMd = new ADInfo(0, type, cpm["code"].str, cpm["package"].str, cpm["urlSchemes"].str, cpm["img"][cpm["img"].Count != 1 ? (int)orientation : 0]["Path"].str, cpm["url"].str);
      break;
      
      case ADType.alert:
        JSONObject alertCpm = json["data"][0];
        adInfoAlert = new ADInfo(0, type, alertCpm["code"].str, alertCpm["package"].str, alertCpm["urlSchemes"].str, alertCpm["img"].str, alertCpm["url"].str, alertCpm["name"].str, alertCpm["content"].str);
      break;
      
      case ADType.icon:
      case ADType.ingame:
      case ADType.end:
        // For list types, img[0] is the list image and img[1] is the graphic image used by the end
        // banner and 1SEC items; ingame keeps only the first entry.
        ADInfo[] list = new ADInfo[json["data"].Count];
        for (int i = 0; i < json["data"].Count; ++i) {
          var cpmObj = json["data"][i];
          list[i] = new ADInfo(i, type, cpmObj["code"].str, cpmObj["package"].str, cpmObj["urlSchemes"].str, cpmObj["img"][0]["Path"].str, cpmObj["url"].str
                                 , cpmObj["name"].str, cpmObj["content"].str, cpmObj["img"][1]["Path"].str);
        }
        if (type == ADType.ingame) adInfoIngame = list[0]; else adInfo = list;
      break;
    }
  }

  private enum CPMType {CPM, LiveCPM, AlertCPM, AppsCPM};

  /// <summary>
  /// Cast from the ADType ordinal in the OpenURL methods: front C, mid L, alert AL, icon M, ingame
  /// A, end O.
  /// </summary>
  private enum STType {C, L, AL, M, A, O};

  /// <summary>
  /// Rotates through codes without repeats: the saved history for this type is underscore-joined,
  /// shown codes are removed, the first unseen code is returned and appended. E.g. list [A,B,C]
  /// with history "A" returns B and saves "A_B"; with "A_B_C" nothing is left, so it returns A and
  /// the history resets to "A".
  /// </summary>
  string GetADCode(ADType type, JSONObject json) {
    string data = Singleton<GameBase>.Instance.dataManager.GetData(type.ToString(), string.Empty);
    string[] authorityCodes = data.Split('_');

    var elements = json.list.ConvertAll<string>(obj => { return obj.str;} );
    
    // The first code is taken before removal so the reset case still has a value.
    string nextCode = elements[0];
    foreach (var v in authorityCodes) elements.Remove(v);
    
    if (elements.Count <= 0)
    {
      data = nextCode;
    }
    else
    {
      nextCode = elements[0];
      data += "_" + nextCode;
    }
    
    Singleton<GameBase>.Instance.dataManager.SaveCurData(type.ToString(), data);
    
    return nextCode;
  }
  
  /// <summary>
  /// Joins codes with a trailing comma, e.g. [A,B] gives "A,B,"; concatenation onto null gives a
  /// string, and an empty list returns null.
  /// </summary>
  string CreateCodeArray(JSONObject json) {
    string s = null;
    foreach (var j in json.list) {
      s += j.str + ",";
    }
    print(s);
    return s;
  }
  
  IEnumerator UpdateUI(ADType type) {
    SetDomainUI(type);
    switch (type) {
      case ADType.front:
        if (adInfoFrtMd == null) yield break;
        
        // The image is awaited before the panel is activated so the popup does not appear blank.
        yield return StartCoroutine(CachingImg(adInfoFrtMd.imageURL, front.transform.GetChild(0).GetComponent<RawImage>()));
        front.SetActive(true);
        front.transform.GetChild(0).GetComponent<RawImage>().color = Color.white;
        PelraRaPlugin.Instance.hideBanner();
        NGUIUICameraInput(false);
      break;
      
      case ADType.mid:
        if (adInfoFrtMd == null) yield break;
        
        yield return StartCoroutine(CachingImg(adInfoFrtMd.imageURL, mid.transform.GetChild(0).GetComponent<RawImage>()));
        
        mid.SetActive(true);
        if (aniType != AniType.none) {
          // The state name comes from the enum, e.g. "midAnimationStart_scale"; resetting to none
          // stops later mid requests from replaying it.
          mid.transform.GetChild(0).GetComponent<Animator>().Play("midAnimationStart_" + aniType);
          aniType = AniType.none;
        }
        PelraRaPlugin.Instance.hideBanner();
        NGUIUICameraInput(false);
      break;
      
      case ADType.alert:
        if (adInfoAlert == null) yield break;
        
        if (domain != Domain._1SEC) {
          yield return StartCoroutine(CachingImg(adInfoAlert.imageURL, alert.transform.GetChild(1).GetChild(0).GetComponent<RawImage>()));
          alert.SetActive(true);
          textAlert[0].text = adInfoAlert.name;
          textAlert[1].text = adInfoAlert.content;
        }
        else {
          yield return StartCoroutine(CachingImg(adInfoAlert.imageURL, alert1sec.transform.GetChild(1).GetChild(0).GetChild(0).GetComponent<RawImage>()));
          alert1sec.SetActive(true);
          textAlert1sec[0].text = adInfoAlert.name;
          textAlert1sec[1].text = adInfoAlert.content;
        }
        
        NGUIUICameraInput(false);
      break;

      case ADType.icon:
        InitADList(iconParent);
        // The icon reply also fills the end popup's graphic and list, because both read the same
        // adInfo.
        UpdateUIEnd();
      break;
      
      case ADType.ingame:
        yield return StartCoroutine(CachingImg(adInfoIngame.imageURL, icon[1].transform.GetChild(0).GetComponent<RawImage>()));
        icon[1].SetActive(true);
        icon[1].transform.GetChild(0).localPosition = ingameADPos;
      break;
      
      case ADType.end:
        UpdateUIEnd();
      break;
    }
  }
  
  /// <summary>
  /// The end graphic shows the first entry and opens index 0; old listeners are removed so repeated
  /// calls do not stack handlers.
  /// </summary>
  void UpdateUIEnd() {
    if (domain != Domain._1SEC) {
      StartCoroutine(CachingImg(adInfo[0].graphicImageURL, endGraphicImage[(int)orientation]));
      endGraphicImage[(int)orientation].GetComponent<Button>().onClick.RemoveAllListeners();
      endGraphicImage[(int)orientation].GetComponent<Button>().onClick.AddListener(() => { OpenURL(0); });
      InitADList(endParent[(int)orientation]);
    }
    else {
      InitADList(endParent1sec[(int)orientation]);
    }
  }

  /// <summary>
  /// Sprite paths take the form "BC21ADLib/&lt;domain&gt;/[&lt;language&gt;/]&lt;name&gt;", e.g.
  /// "BC21ADLib/_21G/Korean/btn_popup_ok".
  /// </summary>
  void SetDomainUI(ADType type) {
    switch (type) {
      case ADType.mid:
        midImage[0].sprite = Resources.Load<Sprite>(domainResPath + "btn_ad_popup_x");
      break;
      
      case ADType.alert:
        if (domain != Domain._1SEC) {
          alertImage[0].sprite = Resources.Load<Sprite>(domainResPath + "alert_box");
          alertImage[1].sprite = Resources.Load<Sprite>(domainResPath + language + "/btn_endpopup_cancel");
          alertImage[2].sprite = Resources.Load<Sprite>(domainResPath + language + "/btn_popup_ok");
          alertImage[3].sprite = Resources.Load<Sprite>(domainResPath + language + "/alert_box_text");
        }
      break;
      
      case ADType.icon:
        iconImage[0].sprite = Resources.Load<Sprite>(domainResPath + "main_box");
        // The 0BACK domain has no second icon box, so that image is hidden.
        if (domain != Domain._0BACK) {
          iconImage[1].gameObject.SetActive(true);
          iconImage[1].sprite = Resources.Load<Sprite>(domainResPath + language + "/main_box2");
        }
        else {
          iconImage[1].gameObject.SetActive(false);
        }
      break;
      
      case ADType.end:
        if (domain != Domain._1SEC) {
          if (orientation == Orientation.portrait) {
            endPortImage[0].sprite = Resources.Load<Sprite>(domainResPath + language + "/endpopup_box");
            endPortImage[1].sprite = Resources.Load<Sprite>(domainResPath + language + "/btn_endpopup_cancel");
            endPortImage[2].sprite = Resources.Load<Sprite>(domainResPath + language + "/btn_endpopup_end");
          }
          else {
            endLandImage[0].sprite = Resources.Load<Sprite>(domainResPath + language + "/endpopup_box_width");
            endLandImage[1].sprite = Resources.Load<Sprite>(domainResPath + language + "/btn_endpopup_cancel");
            endLandImage[2].sprite = Resources.Load<Sprite>(domainResPath + language + "/btn_endpopup_end");
          }
        }
      break;
    }
  }
  
  void InitADList(Transform parent) {
    // Only an empty parent is filled, so repeated calls do not add duplicate items; later pages
    // come from scroll events.
    if (parent.childCount != 0) return;
    
    DestroyChildren(parent);
    StartCoroutine(UpdateIconADList(parent));
  }
  
  void DestroyChildren(Transform parent) {
    while (parent.childCount != 0) {
      Transform t = parent.GetChild(0);
      t.parent = null;
      Destroy(t.gameObject);
    }
  }
  
  /// <summary>
  /// Continues from the current child count and adds one item per frame. With 30 entries and 12
  /// children it builds 12 to 23; the i == startIdx test lets the first step run even when the
  /// start is a multiple of 12.
  /// </summary>
  IEnumerator UpdateIconADList(Transform parent) {
    int startIdx = parent.childCount;
    
    if (adInfo == null || startIdx >= adInfo.Length) yield break;
    isLodingList = true;
    for (int i = startIdx; (i == startIdx || i % addListCnt != 0) && i < adInfo.Length; ++i) {
      ADInfo item = adInfo[i];
      
      GameObject go = domain == Domain._1SEC ? Instantiate(end1secADPrefab) : Instantiate(iconADPrefab);
      go.name = item.idx.ToString();
      
      // 1SEC items show the graphic image and content text; other domains show the list image and
      // a localized star sprite.
      if (domain != Domain._1SEC)
        StartCoroutine(CachingImg(item.imageURL, go.transform.GetChild(0).GetComponent<RawImage>()));
      else
        StartCoroutine(CachingImg(item.graphicImageURL, go.transform.GetChild(0).GetComponent<RawImage>()));
        
      go.transform.GetChild(1).GetComponent<Text>().text = item.name;
      
      if (domain == Domain._1SEC)
        go.transform.GetChild(2).GetComponent<Text>().text = item.content;
      else
        go.transform.GetChild(2).GetComponent<Image>().sprite = Resources.Load<Sprite>(domainResPath + language + "/main_star");
      
      go.GetComponent<Button>().onClick.RemoveAllListeners();
      // The helper gives each lambda its own copy of the index, so each button opens its own
      // entry.
      AddListener(go.GetComponent<Button>(), item.idx);
      // Parenting raises childCount, which the next page uses as its start index.
      go.transform.parent = parent;
      go.GetComponent<RectTransform>().anchoredPosition3D = Vector3.zero;
      go.GetComponent<RectTransform>().localScale = Vector3.one;
      yield return null;
    }
    isLodingList = false;
  }
  
  void AddListener(Button b, int i) {
    b.onClick.AddListener(() => { OpenURL(i); });
  }
  
  /// <summary>
  /// Handler for scroll position changes: the icon list loads more when x reaches 1 and the end
  /// list when y reaches 0. The first entry's type, from the last icon or end reply, decides which
  /// list is extended.
  /// </summary>
  public void UpdateIconADList (Vector2 v2) {      
    if (isLodingList) return;

    switch (adInfo[0].type) {
      case ADType.icon:
        if (v2.x >= 1) StartCoroutine(UpdateIconADList(iconParent));
      break;

      case ADType.end:
        if (v2.y <= 0) {
          if (domain != Domain._1SEC)
            StartCoroutine(UpdateIconADList(endParent[(int)orientation]));
          else
            StartCoroutine(UpdateIconADList(endParent1sec[(int)orientation]));
        }
      break;
    }
  }
  
  Texture2D GetTexture(string fileName) {
    // The 2x2 size is only a starting size, because LoadImage resizes the texture to the decoded
    // file.
    Texture2D tex2d = new Texture2D(2, 2, TextureFormat.ARGB32, false);
    tex2d.LoadImage(File.ReadAllBytes(Application.temporaryCachePath + "/" + fileName));
    
    return tex2d;
  }

  void SaveFile(Texture2D tex, string fileName) {
    // Pixels are copied into a new ARGB32 texture before PNG encoding, and that copy is destroyed
    // once encoded.
    Texture2D saveTexture = new Texture2D(tex.width, tex.height, TextureFormat.ARGB32, false);

    saveTexture.SetPixels(0, 0, tex.width, tex.height, tex.GetPixels());
    saveTexture.Apply();

    Byte[] textureData = saveTexture.EncodeToPNG();
    Destroy(saveTexture);
    File.WriteAllBytes(cachePath + fileName, textureData);
  }
  
  /// <summary>
  /// Each opener opens the link, then reports code, package and the STType short name to the
  /// plugin.
  /// </summary>
  public void OpenURLFrtMd() { Application.OpenURL(adInfoFrtMd.link); PelraRaPlugin.Instance.appInstallReady(this.adInfoFrtMd.code, this.adInfoFrtMd.pkgName, ((STType)this.adInfoFrtMd.type).ToString()); }
  public void OpenURLAlert() { Application.OpenURL(adInfoAlert.link); PelraRaPlugin.Instance.appInstallReady(this.adInfoAlert.code, this.adInfoAlert.pkgName, ((STType)this.adInfoAlert.type).ToString()); }
  public void OpenURLIngame() { Application.OpenURL(adInfoIngame.link); PelraRaPlugin.Instance.appInstallReady(this.adInfoIngame.code, this.adInfoIngame.pkgName, ((STType)this.adInfoIngame.type).ToString()); }
  public void OpenURL(int idx = 0) { Application.OpenURL(adInfo[idx].link); PelraRaPlugin.Instance.appInstallReady(this.adInfo[idx].code, this.adInfo[idx].pkgName, ((STType)this.adInfo[idx].type).ToString()); }

  public void NGUIUICameraInput(bool on) {
    StartCoroutine(_NGUIUICameraInput(on));
  }
  
  /// <summary>
  /// Waits one frame, then sets mouse and touch on every UICamera in the scene.
  /// </summary>
  IEnumerator _NGUIUICameraInput(bool on) {
    yield return null;
    
    foreach (UICamera c in FindObjectsOfType<UICamera>()) {
      c.useMouse = on;
      c.useTouch = on;
    }
  }
  
  public void CloseADFront() {    
    StartCoroutine(_CloseADFront());
  }
  
  /// <summary>
  /// Waits the plugin's CPM timer; if the front panel is already hidden it does nothing, so only
  /// the first of several pending closes requests the alert and runs the close delegate.
  /// </summary>
  IEnumerator _CloseADFront() {
    yield return new WaitForSeconds(PelraRaPlugin.Instance.getCPMTimer());
    
    if (!front.activeSelf) yield break;

    front.SetActive(false);
    NGUIUICameraInput(true);
    
    ReqADAlert();
    
    ADFrontCloseDel();
  }
    
  public void CloseADMid() {
    StartCoroutine(_CloseADMid());
  }
  
  /// <summary>
  /// Same delay-then-close pattern as the front ad, using the live CPM timer.
  /// </summary>
  IEnumerator _CloseADMid() {
    yield return new WaitForSeconds(PelraRaPlugin.Instance.getLiveCPMTimer());
    
    if (!mid.activeSelf) yield break;
    
    OnClickMid();
  }
  
  public void OnClickMid() {
    mid.SetActive(false);
    NGUIUICameraInput(true);
    // IsActiveADMid is false at this point because mid was just deactivated.
    if (useBanner[1]) PelraRaPlugin.Instance.showBannerInGame(true, IsActiveADMid);
  }
  
  /// <summary>
  /// Closes whichever end panel variant the domain uses for the current orientation, then restores
  /// input and the main banner.
  /// </summary>
  void CloseADEnd() {
    if (domain != Domain._1SEC) {
      end[(int)orientation].SetActive(false);
      NGUIUICameraInput(true);
      PelraRaPluginShowBannerMain();
    }
    else {
      end1sec[(int)orientation].SetActive(false);
      NGUIUICameraInput(true);
      PelraRaPluginShowBannerMain();
    }
  }
  
  public void ReqADAlert() {
    StartCoroutine(_ReqADAlert());
  }
  
  IEnumerator _ReqADAlert() {
    // The flag is set before the 1.5 second wait, so ReqADFront is blocked from this moment.
    isClosedADFront = true;
    
    yield return new WaitForSeconds(1.5f);
  
    StartCoroutine(RequestADInfo(ADType.alert));
  }
  
  public void ADFrontCloseDel() {
    if (ADFrontDel != null) 
      ADFrontDel();
  }
  
  public void PelraRaPluginShowBannerMain() {
    // Shows the main banner only if Init enabled it.
    if (useBanner[0]) 
      PelraRaPlugin.Instance.showBannerMain(IsClosedADFront, IsActiveADMid);
  }
  
  public void Quit() {
    Application.Quit();
  }
}
