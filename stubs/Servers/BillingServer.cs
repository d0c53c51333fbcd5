// Stand-in for the game's billing server (https://billing.example/: GetServerTimer, ProductList, UserBillLogList, PurchaseVerification).
// Answers {"Item":[{"msgcode":"10000",...}]} (msgcode a string). Purchase verification refuses (msgcode 20000) unless a test sets
// AcceptPurchasesForTest; a verified purchase joins the user's bill log. Server time = DateTime.Now + TimeOffset.
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using UnityEngine;

/// <summary>
/// Routes each request by its last path segment and wraps every answer in one Item entry through
/// Item. The bill log lists only the bills whose user matches user_id. Verify records a Bill
/// stamped with the offset clock only when tests accept purchases, a user id is given, and the
/// receipt's productId names a listed product.
/// </summary>
public static class BillingServer
{
	public class Product
	{
		public int Idx, Cost, GiveCash, Bonus;
		public string Id;
	}

	public class Bill
	{
		public string UserId, ProductId;
		public DateTime RegDate;
	}

	public const string Success = "10000", Refused = "20000";
	public const string DateFormat = "yyyy-MM-dd HH:mm:ss";

	public static bool AcceptPurchasesForTest;
	public static TimeSpan TimeOffset = TimeSpan.Zero;

	public static readonly List<Product> Products = new List<Product>
	{
		new Product { Idx = 1, Id = "ilzzin2_pk_everygold", Cost = 3300, GiveCash = 5000, Bonus = 0 },
		new Product { Idx = 2, Id = "ilzzin2_pk_boyticket", Cost = 5500, GiveCash = 0, Bonus = 0 },
		new Product { Idx = 3, Id = "ilzzin2_pk_removead", Cost = 3300, GiveCash = 0, Bonus = 0 },
		new Product { Idx = 4, Id = "ilzzin2_gold_01", Cost = 1100, GiveCash = 1000, Bonus = 100 },
	};

	public static readonly List<Bill> Bills = new List<Bill>();

	public static DateTime Now { get { return DateTime.Now + TimeOffset; } }

	public static void Reset()
	{
		AcceptPurchasesForTest = false;
		TimeOffset = TimeSpan.Zero;
		Bills.Clear();
	}

	public static WebResponse Handle(WebRequest req)
	{
		switch (Servers.Endpoint(req))
		{
			case "GetServerTimer":
				return Item(Success, "\"servertime\":" + Servers.Quote(Now.ToString(DateFormat)));
			case "ProductList":
				return Item(Success, "\"productlist\":[" + string.Join(",", Products.ConvertAll(p => string.Format(
					"{{\"product_idx\":{0},\"product_id\":{1},\"product_cost\":{2},\"product_give_cash\":{3},\"product_bonus\":{4}}}",
					p.Idx, Servers.Quote(p.Id), p.Cost, p.GiveCash, p.Bonus))) + "]");
			case "UserBillLogList":
				string userId = Servers.Arg(req, "user_id");
				return Item(Success, "\"billLogList\":[" + string.Join(",", Bills.FindAll(b => b.UserId == userId).ConvertAll(b =>
					"{\"product_id\":" + Servers.Quote(b.ProductId) + ",\"reg_date\":" + Servers.Quote(b.RegDate.ToString(DateFormat)) + "}")) + "]");
			case "PurchaseVerification":
				return Verify(req);
			default:
				return Servers.NotFound();
		}
	}

	// The posted json is Google's purchase receipt: {"orderId":..,"productId":"sku",...}.
	static WebResponse Verify(WebRequest req)
	{
		string userId = Servers.Arg(req, "user_id");
		Match m = Regex.Match(Servers.Arg(req, "json"), "\"productId\"\\s*:\\s*\"([^\"]*)\"");
		if (!AcceptPurchasesForTest || userId.Length == 0 || !m.Success || Products.Find(p => p.Id == m.Groups[1].Value) == null)
			return Item(Refused, null);
		Bills.Add(new Bill { UserId = userId, ProductId = m.Groups[1].Value, RegDate = Now });
		return Item(Success, null);
	}

	static WebResponse Item(string msgcode, string fields)
	{
		return Servers.Json("{\"Item\":[{\"msgcode\":" + Servers.Quote(msgcode) + (fields != null ? "," + fields : "") + "}]}");
	}
}
