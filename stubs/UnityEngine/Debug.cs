// Stand-in for Unity's UnityEngine.Debug (engine stand-in): writes to the console; Debug.LogEnabled = false silences it;
// Debug.Exceptions keeps what was logged by LogException.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public static class Debug
	{
		public static bool LogEnabled = true;
		static void Write(string prefix, object message) { if (LogEnabled) Console.WriteLine(prefix + (message == null ? "Null" : message.ToString())); }
		public static void Log(object message) { Write("[Log] ", message); }
		public static void LogWarning(object message) { Write("[Warning] ", message); }
		public static void LogError(object message) { Write("[Error] ", message); }
		/// Every exception logged in the run (the engine logs what messages and coroutines throw, and carries on).
		public static readonly List<Exception> Exceptions = new List<Exception>();
		public static void LogException(Exception e) { Exceptions.Add(e); Write("[Exception] ", e); }
		public static void LogFormat(string format, params object[] args) { Write("[Log] ", string.Format(format, args)); }
		public static void LogWarningFormat(string format, params object[] args) { Write("[Warning] ", string.Format(format, args)); }
	}
}
