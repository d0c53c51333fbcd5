// Stand-in for the cross-promotion ad server (POST http://uniad.example/adserver/init/excuteGetADList.ctv, form code/appCode/lang/type).
// Answers {"data":[...]} with the ads of its table (code -> ad JSON object) whose codes were asked for. As the live server, the table
// always holds the publisher's own app ads (AppCodes, the codes the ad library lists in getAppsData); tests add more.
// A GET of an image URL that one of its ads hands out (as written in the ad JSON) answers a small PNG (ImageSize square).
using System;
using System.Collections.Generic;
using UnityEngine;

public static class AdServer
{
	public const int ImageSize = 4;
	public static readonly string[] AppCodes = { "APP1", "APP2" };
	public static readonly Dictionary<string, string> Ads = new Dictionary<string, string>();

	static AdServer() { Reset(); }

	public static void Reset()
	{
		Ads.Clear();
		foreach (string code in AppCodes)
			Ads[code] = "{\"code\":\"" + code + "\",\"package\":\"com.app." + code + "\",\"urlSchemes\":\"\",\"img\":[{\"Path\":\"http://uniad.example/img/"
				+ code + ".png\"},{\"Path\":\"http://uniad.example/img/" + code + "big.png\"}],\"url\":\"http://store.example/" + code
				+ "\",\"name\":\"App " + code + "\",\"content\":\"Play " + code + "\"}";
	}

	public static WebResponse Handle(WebRequest req)
	{
		if (req.Method == "GET")
		{
			foreach (string ad in Ads.Values)
				if (ad.Contains(Servers.Quote(req.Url.OriginalString)))
					return new WebResponse { Bytes = new Texture2D(ImageSize, ImageSize).EncodeToPNG() };
			return Servers.NotFound();
		}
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
