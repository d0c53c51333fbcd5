// Stand-in for Unity Ads (UnityEngine.Advertisements): an ad is always ready; Show reports ResultForTest (default Finished) to the callback.
using System;

namespace UnityEngine.Advertisements
{
	public enum ShowResult { Failed, Skipped, Finished }

	public class ShowOptions
	{
		public Action<ShowResult> resultCallback { get; set; }
	}

	public static class Advertisement
	{
		public static bool ReadyForTest = true;
		public static ShowResult ResultForTest = ShowResult.Finished;
		public static int ShownCount;

		public static bool IsReady() { return ReadyForTest; }

		public static void Show(string placementId, ShowOptions options)
		{
			if (ReadyForTest) ShownCount++;
			if (options != null && options.resultCallback != null)
				options.resultCallback(ReadyForTest ? ResultForTest : ShowResult.Failed);
		}
	}
}
