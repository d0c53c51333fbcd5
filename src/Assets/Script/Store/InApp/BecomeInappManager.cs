/*
 * Runs Android in-app purchases against a billing server. Init starts two coroutines side by side:
 * one loads the user's purchase history into m_billingDateDic, and the other loads the server's
 * product list, registers those products with AndroidInAppPurchaseManager and connects it. Once
 * billing setup succeeds and product details arrive, purchases still held in the client inventory
 * are sent one at a time to the PurchaseVerification endpoint. Each verified purchase raises
 * PurchaseSucceedEvent for its matching Product and is then consumed. A purchase callback runs the
 * same verification and reloads the history that IsBuyItem and GetItemBuyRegDate read.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using BecomeSDK;
using SA.Common.Pattern;

/// <summary>
/// Singleton&lt;BecomeInappManager&gt; supplies Instance, which OnProductPurchased uses to restart
/// the history fetch.
/// </summary>
public class BecomeInappManager : SA.Common.Pattern.Singleton<BecomeInappManager> {

    /// <summary>
    /// Raised once for each ProductList entry whose product_id equals the verified SKU, so an id
    /// listed twice raises it twice.
    /// </summary>
    public static event System.Action<Product> PurchaseSucceedEvent;

    /// <summary>
    /// Every value is stored as a string and re-parsed on each int get, so reading a numeric
    /// property that was never set passes null to int.Parse, which throws.
    /// </summary>
    public class Product 
    {
        private string mProduct_idx;
        private string mProduct_id;
        private string mProduct_cost;
        private string mProduct_give_cash;
        private string mProduct_bonus;

        public int product_idx
        {
            set { mProduct_idx = value.ToString (); }
            get { return int.Parse (mProduct_idx); }
        }

        public string product_id
        {
            set { mProduct_id = value.ToString (); }
            get { return mProduct_id; }
        }

        public int product_cost
        {
            set { mProduct_cost = value.ToString (); }
            get { return int.Parse (mProduct_cost); }
        }

        public int product_give_cash
        {
            set { mProduct_give_cash = value.ToString (); }
            get { return int.Parse (mProduct_give_cash); }
        }

        public int product_bonus
        {
            set { mProduct_bonus = value.ToString (); }
            get { return int.Parse (mProduct_bonus); }
        }
    }

    /// <summary>
    /// Codes the server returns in Item[0].msgcode. The code compares only against successed
    /// (10000); any other value counts as a failed attempt.
    /// </summary>
    public enum MSGCODE 
    {
        successed = 10000,
        exception_api = 20000,
        disconnect_db = 30001,

        overlap_nickname = 10001,
        non_user = 10002,
        overlap_udid = 10003,

        non_user_no = 10004,

        non_rank_plan = 10005,
        non_rank_data = 10006,
    }

    private const string BillingServerURL = "https://billing.example/";

    bool _isInited = false;
    public string PackageName;

    public List<Product> ProductList = new List<Product> ();
    /// <summary>
    /// Maps product_id to the reg_date of its purchase. When an id appears several times in the
    /// log, the last entry wins.
    /// </summary>
    Dictionary <string, string> m_billingDateDic = new Dictionary<string, string>();

	/// <summary>
	/// Holds the product ids from the latest history in server order, repeats included. It is left
	/// unchanged when the history comes back empty.
	/// </summary>
	public string[] productIdList;

	/// <summary>
	/// Invoked with productIdList only after a history fetch that returned at least one entry.
	/// </summary>
	public System.Action<string[]> GetPurchasesListSuccess;

    public string AndroidBase64PublicKey = "";

    public string UserId {
        get { return GetUserId (); }
    }

    #region PUBLIC

    /// <summary>
    /// AndroidInAppPurchaseManager 이벤트 등록후 상품목록을 가져온다.
    /// </summary>
    public void Init () {

        // The history request runs alongside InitProcess, and both yield, so their server calls
        // can interleave.
        StartCoroutine (GetPurchasesList ());

        // These handlers are subscribed before InitProcess reaches Connect, because InitProcess
        // first yields on the product-list request, so the setup callback is not missed.
        AndroidInAppPurchaseManager.ActionProductPurchased += OnProductPurchased;
        AndroidInAppPurchaseManager.ActionProductConsumed += OnProductConsumed;

        AndroidInAppPurchaseManager.ActionBillingSetupFinished += OnBillingConnected;
        StartCoroutine (InitProcess ());
    }

    /// <summary>
    /// 해당 상품에 대한 서버에서 구매요청후 결과를 받으면 PurchaseSucceedEvent 이벤트처리와 구매요청 처리를 한다.
    /// </summary>
    public void InappPurchase (string sku) {
        // A purchase starts only when the inventory is empty, meaning every earlier purchase has
        // been verified and consumed; otherwise the call does nothing.
        if (AndroidInAppPurchaseManager.Client.Inventory.Purchases.Count == 0) {
            AndroidInAppPurchaseManager.Client.Purchase (sku);
        }
    }
    #endregion

    #region PROPERTY

    public bool IsInited {
        get { return _isInited; }
    }

    #endregion

    #region PRIVATE

    //
    // 초기화 처리
    //
    IEnumerator InitProcess () {
        // If all product-list attempts fail, the loop just ends, ProductList keeps its previous
        // contents (empty at first) and Connect still runs.
        yield return StartCoroutine (InitProductList ());

        foreach (Product p in ProductList) {
            AndroidInAppPurchaseManager.Client.AddProduct (p.product_id);
        }

        AndroidInAppPurchaseManager.Client.Connect (AndroidBase64PublicKey);

        // This flag becomes true once Connect is called, not when billing setup succeeds.
        _isInited = true;
    }

    /// <summary>
    /// 판매상품조회
    /// </summary>
    IEnumerator InitProductList () {
        // Three attempts, each preceded by a one-second wait. For example, two connection errors
        // followed by a success make three requests over about three seconds plus response time.
        int retryCount = 3;
        while (retryCount > 0) {
            //connect delay
            yield return new WaitForSeconds (1);

            WWWForm form = new WWWForm ();
            form.AddField ("packageName", PackageName);

            WWW www = new WWW (BillingServerURL + "ProductList", form);
            yield return www;
            if (www.error != null) {
                // connection failure
                Debug.Log ("www connection error : " + www.error);
                retryCount--;
                continue;
            }

            // Regex.Unescape turns backslash escape sequences in the body back into characters
            // before JSON parsing.
            string packet = Regex.Unescape (www.text);

            JSONObject json = new JSONObject (packet);
            if (json == null) {
                Debug.LogError ("Failed Result:" + packet);
                retryCount--;
                continue;
            }

            // The reply is expected to have an Item array whose first element holds msgcode and
            // productlist.
            JSONObject jsonFirst = json ["Item"] [0];
            // GetJsonField yields "0" when msgcode is missing or empty, so such a reply fails the
            // success check and uses up an attempt.
            int msgCode = int.Parse (GetJsonField (json, "msgcode"));
            if (msgCode != (int)MSGCODE.successed) {
                Debug.LogError ("msgCode : " + msgCode);
                retryCount--;
                continue;
            }

            // 요청에 대한 응답 경우 업데이트
            JSONObject itemJsonData = jsonFirst ["productlist"];

            //초기화후 Add 처리
            ProductList.Clear ();
            for (int i = 0; i < itemJsonData.Count; i++) {
                Product product = new Product();
                // JSON numbers arrive as floats in .n and the int cast truncates them; for
                // example, 1200.0 becomes 1200.
                product.product_idx = (int)itemJsonData [i].GetField ("product_idx").n;
                product.product_id = itemJsonData [i].GetField ("product_id").str;
                product.product_cost = (int)itemJsonData [i].GetField ("product_cost").n;
                product.product_give_cash = (int)itemJsonData [i].GetField ("product_give_cash").n;
                product.product_bonus = (int)itemJsonData [i].GetField ("product_bonus").n;
                ProductList.Add (product);
            }
            break;
        }
    }

	//
	// 구매 히스토리 가져오기
	//
	public IEnumerator GetPurchasesList () {
		int retryCount = 3;
        // The dictionary is cleared before the first attempt, so IsBuyItem returns false for every
        // id until a request succeeds, and for good if all three attempts fail.
        m_billingDateDic.Clear ();
        
		while (retryCount > 0) {

			//connect delay
			yield return new WaitForSeconds (1);

			WWWForm form = new WWWForm ();
			form.AddField ("packageName", PackageName);
            // Reading UserId here may create and save a new GUID on first run.
            form.AddField ("user_id", UserId);
            // PurchaseVerification sends the same os value.
            form.AddField ("os", "1");

			WWW www = new WWW (BillingServerURL + "UserBillLogList", form);
			yield return www;
			if (www.error != null) {
				// connection failure
				Debug.Log ("www connection error : " + www.error);
				retryCount--;
				continue;
			}

			string packet = Regex.Unescape (www.text);

			JSONObject json = new JSONObject (packet);
			if (json == null) {
				Debug.LogError ("Failed Result:" + packet);
				retryCount--;
				continue;
			}

			JSONObject jsonFirst = json ["Item"] [0];
			int msgCode = int.Parse (GetJsonField (json, "msgcode"));
			if (msgCode != (int)MSGCODE.successed) {
                Debug.LogError ("msgCode : " + msgCode);
				retryCount--;
				continue;
			}

			// 요청에 대한 응답 경우 업데이트
			JSONObject itemJsonData = jsonFirst ["billLogList"];

			//초기화후 Add 처리
			if (itemJsonData != null && itemJsonData.Count > 0) {

				productIdList = new string[itemJsonData.Count];
				for (int i = 0; i < itemJsonData.Count; i++) {
					productIdList [i] = itemJsonData [i].GetField ("product_id").str;

                    if (m_billingDateDic.ContainsKey (itemJsonData[i].GetField ("product_id").str)) {
                        m_billingDateDic [itemJsonData[i].GetField ("product_id").str] = itemJsonData[i].GetField ("reg_date").str;
                    } else {
                        m_billingDateDic.Add (itemJsonData[i].GetField ("product_id").str, itemJsonData[i].GetField ("reg_date").str);
                    }
				}

				if (GetPurchasesListSuccess != null) {
					GetPurchasesListSuccess (productIdList);
				}
			}

			// Raised after every successful reply, including an empty history. It is not raised
			// when all three attempts fail.
			EventManager.EVENT_REFRESH_PURCHASE_LIST?.Invoke ();
			break;
		}
	}
    
    /// <summary>
    /// 구매 내역 체크 - 구매내역에 있는경우 true
    /// </summary>
    public bool IsBuyItem (string _productID) {

        // True for any id present in the latest fetched history, whatever its reg_date.
        if (m_billingDateDic.ContainsKey (_productID)) {
            return true;
        }
        return false;
    }

	/// <summary>
	/// Returns the stored reg_date string, or an empty string when the product is not in the
	/// history.
	/// </summary>
	public string GetItemBuyRegDate (string _productID) {
		if (m_billingDateDic.ContainsKey (_productID)) {
			return m_billingDateDic[_productID];
		}
		return string.Empty;
	}

    /// <summary>
    /// packet Parse
    /// </summary>
    string GetJsonField (JSONObject json, string field) {

        // Reads a field of json["Item"][0] as a string. A null json or a missing Item returns an
        // empty string; a missing or empty field returns "0".
        string value = string.Empty;
        if (json == null || json ["Item"] == null) {
            Debug.LogError ("Faild Format Json:" + field);
            return string.Empty;
        }
        JSONObject jsonFirst = json ["Item"] [0];
        if (jsonFirst != null) {
			JSONObject jsonField = jsonFirst.GetField (field);
			if (jsonField != null) {
				value = jsonField.str;
			}
        }
        if (string.IsNullOrEmpty (value)) {
            value = "0";
        }
        return value;
    }

    //
    // 구매 정보 검증 처리
    //
    IEnumerator InventoryPurchaseVerification () {
        // Purchases are verified in order, each waiting for the previous verification coroutine to
        // finish.
        foreach (GooglePurchaseTemplate purchase in AndroidInAppPurchaseManager.Client.Inventory.Purchases) {
            yield return StartCoroutine (PurchaseVerification (purchase.OriginalJson, purchase.SKU));
        }
    }

    IEnumerator PurchaseVerification (string jsonstring, string productId) {
        int retryCount = 3;

        // Maps Korean to KR, Japanese to JP, ChineseTraditional to TW, and ChineseSimplified or
        // Chinese to CH. Every other language, English included, sends EN.
        string countryCode = "EN";
        switch(Application.systemLanguage){
		case SystemLanguage.Korean:{
				// 한국어 일 경우
				countryCode = "KR";
			}
			break;
		case SystemLanguage.English: {
				// 영어 일 경우
				countryCode = "EN";
			}
			break;
		case SystemLanguage.Japanese: {
				// 일본어 일 경우
				countryCode = "JP";
			}
			break;
		case SystemLanguage.ChineseTraditional: {
				// 중국어 일 경우
				countryCode = "TW";
			}
			break;
		case SystemLanguage.ChineseSimplified:
		case SystemLanguage.Chinese: {
				// 중국어 일 경우
				countryCode = "CH";
			}
			break;
        }

        // Here the one-second wait follows a failure instead of preceding each try, so the first
        // attempt goes out at once and three failures add about three seconds.
        while (retryCount > 0) {
            WWWForm form = new WWWForm ();
            form.AddField ("json", jsonstring);
            form.AddField ("code", countryCode);

            form.AddField ("user_id", UserId);
            form.AddField ("udid", "NULL_ADID_ANDROID_USER");
            form.AddField ("serverType", "0");

            form.AddField ("os", "1");

            WWW www = new WWW (BillingServerURL + "PurchaseVerification", form);
            yield return www;
            if (www.error != null) {
                // connection failure
                Debug.Log ("PurchaseVerification Error : " + www.error);
                retryCount--;
                yield return new WaitForSeconds (1);
                continue;
            }

            string packet = Regex.Unescape (www.text);

            JSONObject json = new JSONObject (packet);
            if (json == null) {
                Debug.LogError ("Failed Result:" + packet);
                retryCount--;
                yield return new WaitForSeconds (1);
                continue;
            }

            int msgCode = int.Parse (GetJsonField (json, "msgcode"));
            if (msgCode != (int)MSGCODE.successed) {
                Debug.LogError ("msgCode :" + msgCode);
                retryCount--;
                yield return new WaitForSeconds (1);
                continue;
            }

            // 구매 성공 이벤트 처리
            if (PurchaseSucceedEvent != null) {
                // A SKU missing from ProductList raises no event but is still consumed below.
                foreach (Product product in ProductList) {
                    if (product.product_id.Equals (productId)) {
                        PurchaseSucceedEvent (product);
                    }
                }
            }

            // Consume runs only after the server reports success. A purchase that fails
            // verification three times stays in the inventory, so InappPurchase refuses new
            // purchases until a later setup or purchase callback verifies it.
            AndroidInAppPurchaseManager.Client.Consume (productId);

            break;
        }
    }

    void OnProductPurchased (BillingResult result) {

        // The loading indicator is hidden whatever the result.
        Singleton<GameBase>.Instance.loadingObj.SetLoading (false);

        if (result.IsSuccess) {
            // Verifies the whole inventory, not only the purchase in result.
            StartCoroutine (InventoryPurchaseVerification ());
        }
		// The history reload starts immediately and runs in parallel with verification, not after
		// it.
		StartCoroutine(BecomeInappManager.Instance.GetPurchasesList());
    }

    void OnProductConsumed (BillingResult result) {
        if (result.IsSuccess) {
        } else {
			// A failed consume is retried at once with the same SKU, and each further failure
			// repeats this.
			AndroidInAppPurchaseManager.Client.Consume (result.Purchase.SKU);
        }
    }

    void OnBillingConnected (BillingResult result) {

        // Unsubscribed first so only the first setup callback is handled.
        AndroidInAppPurchaseManager.ActionBillingSetupFinished -= OnBillingConnected;

        if (result.IsSuccess) {
            // Subscribed only after a successful setup. After a failed setup, held purchases wait
            // for the next successful purchase callback to be verified.
            AndroidInAppPurchaseManager.ActionRetrieveProducsFinished += OnRetrieveProductsFinised;
            AndroidInAppPurchaseManager.Client.RetrieveProducDetails ();
        }
    }

    void OnRetrieveProductsFinised (BillingResult res) {
        AndroidInAppPurchaseManager.ActionRetrieveProducsFinished -= OnRetrieveProductsFinised;

        // Purchases already held at startup are verified and consumed here.
        if (res.IsSuccess && AndroidInAppPurchaseManager.Client.Inventory.Purchases.Count > 0) {
            StartCoroutine (InventoryPurchaseVerification ());
        }
    }

    public string GetUserId () {
        // The GUID is created once, saved under SYSTEM_GUID and read back on later calls.
        string userId = Singleton<GameBase>.Instance.dataManager.GetData ("SYSTEM_GUID", string.Empty);
        if (userId.Length == 0) {
            userId = System.Guid.NewGuid ().ToString ();
            Singleton<GameBase>.Instance.dataManager.SaveCurData ("SYSTEM_GUID", userId);
            PlayerPrefs.Save ();
        }
        return userId;
    }
    #endregion
}
