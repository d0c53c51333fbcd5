// Stand-in for Unity's UnityEngine.Input and KeyCode (engine stand-in): no device (no mouse button is ever down); tests press keys, and the press is seen
// during the next frame only (during the current one when pressed from inside a frame).
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>
	/// Unity's KeyCode has many more keys; these two keep Unity's values.
	/// </summary>
	public enum KeyCode { None = 0, Escape = 27 }

	public static class Input
	{
		static readonly Dictionary<KeyCode, int> keys = new Dictionary<KeyCode, int>();

		static int SeenFrame { get { return Time.frameCount + (PlayerLoop.inFrame ? 0 : 1); } }

		/// The key counts as pressed and released (GetKeyUp) during the next frame.
		public static void PressKey(KeyCode key) { keys[key] = SeenFrame; }

		public static bool GetKeyUp(KeyCode key) { int f; return keys.TryGetValue(key, out f) && f == Time.frameCount; }
		public static bool GetMouseButtonDown(int button) { return false; }
		internal static void Clear() { keys.Clear(); }
	}
}
