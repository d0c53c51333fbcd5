// Stand-in for the cross-promotion ad server (POST http://uniad.example/adserver/init/excuteGetADList.ctv, form code/appCode/lang/type).
// Answers {"data":[...]} with the ads of its table (code -> ad JSON object) whose codes were asked for; the table is empty by default.
using System;
using System.Collections.Generic;
using UnityEngine;

public static class AdServer
{
	public static readonly Dictionary<string, string> Ads = new Dictionary<string, string>();

	public static WebResponse Handle(WebRequest req)
	{
		if (Servers.Endpoint(req) != "excuteGetADList.ctv") return Servers.NotFound();
		List<string> found = new List<string>();
		foreach (string code in Servers.Arg(req, "code").Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries))
		{
			string ad;
			if (Ads.TryGetValue(code, out ad)) found.Add(ad);
		}
		return Servers.Json("{\"data\":[" + string.Join(",", found) + "]}");
	}
}
