// Stand-in for Stan's Assets Android Native billing (plain stand-in): setup and product retrieval succeed; a purchase
// answers UNPAID (fails) unless a test's own call to SetPurchaseAnswerForTest(true) makes it succeed. Answers come on the
// next frame through the static events, as the store answers after the call returns.
using System;
using System.Collections.Generic;
using SA.Common.Pattern;

public class GooglePurchaseTemplate
{
	public string orderId;
	public string packageName;
	public string SKU;
	public string developerPayload;
	public string token;
	public string OriginalJson;
}

public class GoogleProductTemplate
{
	public string SKU;
}

public class AndroidInventory
{
	readonly List<GooglePurchaseTemplate> purchases = new List<GooglePurchaseTemplate>();
	readonly List<GoogleProductTemplate> products = new List<GoogleProductTemplate>();

	// A copy, so callers may consume while they walk it.
	public List<GooglePurchaseTemplate> Purchases { get { return new List<GooglePurchaseTemplate>(purchases); } }
	public List<GoogleProductTemplate> Products { get { return products; } }

	internal List<GooglePurchaseTemplate> OwnPurchases { get { return purchases; } }
}

public class BillingResult
{
	public readonly int Response;
	public readonly string Message;
	public readonly GooglePurchaseTemplate Purchase;

	public BillingResult(int response, string message, GooglePurchaseTemplate purchase = null)
	{
		Response = response;
		Message = message;
		Purchase = purchase;
	}

	public bool IsSuccess { get { return Response == 0; } }
}

public class AndroidInAppPurchaseManager : Singleton<AndroidInAppPurchaseManager>
{
	public static event Action<BillingResult> ActionProductPurchased = delegate { };
	public static event Action<BillingResult> ActionProductConsumed = delegate { };
	public static event Action<BillingResult> ActionBillingSetupFinished = delegate { };
	public static event Action<BillingResult> ActionRetrieveProducsFinished = delegate { };

	const int OK = 0, USER_CANCELED = 1, ITEM_NOT_OWNED = 8;
	static bool purchaseAnswerPaid;

	// Test-only switch: whether purchases are paid (true) or fail (false, the default).
	public static void SetPurchaseAnswerForTest(bool paid)
	{
		purchaseAnswerPaid = paid;
	}

	public readonly AndroidInventory Inventory = new AndroidInventory();
	readonly List<string> productIds = new List<string>();
	bool connected;

	public static AndroidInAppPurchaseManager Client { get { return Instance; } }

	public void AddProduct(string sku)
	{
		if (!productIds.Contains(sku))
			productIds.Add(sku);
	}

	/// <summary>
	/// The key is ignored and setup always succeeds; the real client hands it to billing, which
	/// uses it to check purchase signatures.
	/// </summary>
	public void Connect(string base64PublicKey)
	{
		connected = true;
		NextFrame.Run(this, () => ActionBillingSetupFinished(new BillingResult(OK, "Setup successful.")));
	}

	public void RetrieveProducDetails()
	{
		Inventory.Products.Clear();
		foreach (string sku in productIds)
			Inventory.Products.Add(new GoogleProductTemplate { SKU = sku });
		NextFrame.Run(this, () => ActionRetrieveProducsFinished(new BillingResult(OK, "Inventory refreshed.")));
	}

	/// <summary>
	/// Any SKU can be bought here, even one never added or retrieved. A second purchase of an
	/// unconsumed SKU also succeeds, where Google Play answers ITEM_ALREADY_OWNED.
	/// </summary>
	public void Purchase(string sku, string developerPayload = "")
	{
		if (!connected || !purchaseAnswerPaid)
		{
			NextFrame.Run(this, () => ActionProductPurchased(new BillingResult(USER_CANCELED, "Purchase not paid.")));
			return;
		}
		string orderId = "GPA." + Guid.NewGuid().ToString("N");
		string token = Guid.NewGuid().ToString("N");
		GooglePurchaseTemplate purchase = new GooglePurchaseTemplate
		{
			orderId = orderId,
			packageName = UnityEngine.Application.identifier,
			SKU = sku,
			developerPayload = developerPayload,
			token = token,
			OriginalJson = System.Text.Json.JsonSerializer.Serialize(new Dictionary<string, object>
			{
				{ "orderId", orderId }, { "packageName", UnityEngine.Application.identifier }, { "productId", sku },
				{ "purchaseTime", DateTimeOffset.UtcNow.ToUnixTimeMilliseconds() }, { "purchaseState", 0 },
				{ "developerPayload", developerPayload }, { "purchaseToken", token },
			}),
		};
		Inventory.OwnPurchases.Add(purchase);
		NextFrame.Run(this, () => ActionProductPurchased(new BillingResult(OK, "Purchase successful.", purchase)));
	}

	public void Consume(string sku)
	{
		GooglePurchaseTemplate purchase = Inventory.OwnPurchases.Find(p => p.SKU == sku);
		if (purchase != null)
			Inventory.OwnPurchases.Remove(purchase);
		BillingResult result = purchase != null
			? new BillingResult(OK, "Successful consume.", purchase)
			: new BillingResult(ITEM_NOT_OWNED, "Item not owned.", new GooglePurchaseTemplate { SKU = sku });
		NextFrame.Run(this, () => ActionProductConsumed(result));
	}

	void OnDestroy()
	{
		// The events are static: forget the subscribers of the run this object served.
		ActionProductPurchased = delegate { };
		ActionProductConsumed = delegate { };
		ActionBillingSetupFinished = delegate { };
		ActionRetrieveProducsFinished = delegate { };
	}
}
