// Stand-in for Unity's UnityEngine.Application, Screen, SleepTimeout, QualitySettings, Handheld and their enums (engine stand-in).
// Device facts are plain settable statics (an Android phone, Korean, online); side effects are recorded for tests.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
	public enum RuntimePlatform { OSXEditor = 0, OSXPlayer = 1, WindowsPlayer = 2, WindowsEditor = 7, IPhonePlayer = 8, Android = 11, LinuxPlayer = 13, LinuxEditor = 16 }
	public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }
	public enum SystemLanguage
	{
		Afrikaans, Arabic, Basque, Belarusian, Bulgarian, Catalan, Chinese, Czech, Danish, Dutch, English, Estonian, Faroese, Finnish, French, German,
		Greek, Hebrew, Hugarian, Icelandic, Indonesian, Italian, Japanese, Korean, Latvian, Lithuanian, Norwegian, Polish, Portuguese, Romanian,
		Russian, SerboCroatian, Slovak, Slovenian, Spanish, Swedish, Thai, Turkish, Ukrainian, Vietnamese, ChineseSimplified, ChineseTraditional, Unknown
	}

	public static class Application
	{
		public static RuntimePlatform platform = RuntimePlatform.Android;
		public static SystemLanguage systemLanguage = SystemLanguage.Korean;
		public static NetworkReachability internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
		public static int targetFrameRate = 30;
		public static string identifier = "com.become.game";
		/// Every URL passed to OpenURL, in order.
		public static readonly List<string> OpenedURLs = new List<string>();
		/// Set by Quit().
		public static bool QuitRequested;
		/// Folder holding temporaryCachePath; may be replaced by tests.
		public static string RootPath = Path.Combine(Path.GetTempPath(), "unity-standin-" + Environment.ProcessId);
		static string Dir(string name) { string p = Path.Combine(RootPath, name); Directory.CreateDirectory(p); return p; }
		public static string temporaryCachePath { get { return Dir("cache"); } }
		public static void OpenURL(string url) { OpenedURLs.Add(url); Debug.Log("OpenURL " + url); }
		public static void Quit() { QuitRequested = true; }
	}

	public static class SleepTimeout
	{
		public const int NeverSleep = -1;
		public const int SystemSetting = -2;
	}

	public static class Screen
	{
		public static int width = 720;
		public static int height = 1280;
		public static int sleepTimeout = SleepTimeout.SystemSetting;
	}

	public static class QualitySettings
	{
		public static int vSyncCount = 1;
	}

	public static class Handheld
	{
		/// Number of Vibrate() calls.
		public static int VibrateCount;
		public static void Vibrate() { VibrateCount++; }
	}
}
