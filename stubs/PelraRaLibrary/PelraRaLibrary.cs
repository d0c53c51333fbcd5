// Stand-in for the Android ad library com.become.library.PelraRaLibrary (Java), reached by PelraRaPlugin through AndroidJavaObject.
// Register() hooks it into the engine stand-in. startLibrary succeeds (getInitLibrary 1 = ok),
// permission is granted (PermissionGranted), banner calls are recorded. The cross-promotion ad codes it hands out (getCPMData,
// getLiveCPMData, getAlertData, getAppsData: a JSON array of code strings) come from AdCodes, keyed by call (tests set them); without an
// entry getAppsData lists the publisher's apps (AdServer.AppCodes), as the live library always does, and the others hand out none.
using System.Collections.Generic;
using UnityEngine;

public static class PelraRaLibrary
{
	public const string ClassName = "com.become.library.PelraRaLibrary";

	public static bool PermissionGranted = true;
	public static string Offerwall = "TNK";
	public static readonly List<string> Log = new List<string>();
	public static readonly Dictionary<string, string[]> AdCodes = new Dictionary<string, string[]>();

	public static bool Started;
	public static string Domain = string.Empty, Language = string.Empty;
	public static string Banner = string.Empty;

	public static void Register()
	{
		AndroidJavaObject.Register(ClassName, Call);
	}

	static object Call(string method, object[] args)
	{
		Log.Add(args == null || args.Length == 0 ? method : method + " " + string.Join(",", args));
		switch (method)
		{
			case "startLibrary":
				Domain = (string)args[0];
				Language = (string)args[1];
				Started = true;
				return null;
			case "getInitLibrary": return Started ? 1 : 0;
			case "endLibrary": Started = false; return null;
			case "checkPermission": return PermissionGranted;
			case "requestPermission": PermissionGranted = true; return null;
			case "initBannerView": return null;
			case "showBannerMain": Banner = "main"; return null;
			case "showBannerInGame": Banner = "ingame"; return null;
			case "hideBanner": Banner = string.Empty; return null;
			case "getCPMData":
			case "getLiveCPMData":
			case "getAlertData":
			case "getAppsData":
				string[] codes;
				if (!AdCodes.TryGetValue(method, out codes)) codes = method == "getAppsData" ? AdServer.AppCodes : null;
				return codes != null ? "[\"" + string.Join("\",\"", codes) + "\"]" : string.Empty;
			case "getAppCode": return Domain;
			case "getAppVersion":
			case "getOfferwallVersion":
				return "1";
			case "getOfferwall": return Offerwall;
			case "getCPMTimer":
			case "getLiveCPMTimer":
				return 2L;
			default: return null;
		}
	}
}
