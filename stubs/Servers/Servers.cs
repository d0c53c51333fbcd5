// Stand-in for the game's servers (billing, coupon, ad server), reached in-process through the engine stand-in's WWW via WebHosts.
// Servers.Install() registers them; Servers.Reset() clears their state (tests).
using System;
using System.Collections.Generic;
using UnityEngine;

public static class Servers
{
	public static void Install()
	{
		WebHosts.Register("billing.example", BillingServer.Handle);
		WebHosts.Register("coupon.example", CouponServer.Handle);
		WebHosts.Register("uniad.example", AdServer.Handle);
	}

	public static void Reset()
	{
		BillingServer.Reset();
		CouponServer.Reset();
		AdServer.Reset();
	}

	// A request argument: posted form field, else query-string parameter; missing = "".
	public static string Arg(WebRequest req, string key)
	{
		string v;
		if (req.Form != null && req.Form.TryGetValue(key, out v)) return v ?? string.Empty;
		foreach (string pair in req.Url.Query.TrimStart('?').Split('&'))
		{
			int i = pair.IndexOf('=');
			if (i > 0 && pair.Substring(0, i) == key)
				return Uri.UnescapeDataString(pair.Substring(i + 1).Replace('+', ' '));
		}
		return string.Empty;
	}

	// Last path segment ("/couponApi/couponUs/excuteChkCoupon.ctv" -> "excuteChkCoupon.ctv").
	public static string Endpoint(WebRequest req)
	{
		string path = req.Url.AbsolutePath.TrimEnd('/');
		return path.Substring(path.LastIndexOf('/') + 1);
	}

	public static string Quote(string s)
	{
		return "\"" + s.Replace("\\", "\\\\").Replace("\"", "\\\"") + "\"";
	}

	public static WebResponse Json(string text) { return new WebResponse { Text = text }; }
	public static WebResponse NotFound() { return new WebResponse { Status = 404 }; }
}
