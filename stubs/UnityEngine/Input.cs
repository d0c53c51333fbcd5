// Stand-in for Unity's UnityEngine.Input and KeyCode (engine stand-in): no device; tests press keys / click, and the press is seen
// during the next frame only (during the current one when pressed from inside a frame).
using System.Collections.Generic;

namespace UnityEngine
{
	public enum KeyCode { None = 0, Escape = 27 }

	public static class Input
	{
		static readonly Dictionary<KeyCode, int> keys = new Dictionary<KeyCode, int>();
		static readonly Dictionary<int, int> buttons = new Dictionary<int, int>();

		static int SeenFrame { get { return Time.frameCount + (PlayerLoop.inFrame ? 0 : 1); } }
		static bool Now<T>(Dictionary<T, int> d, T k) { int f; return d.TryGetValue(k, out f) && f == Time.frameCount; }

		/// The key counts as pressed and released (GetKeyUp) during the next frame.
		public static void PressKey(KeyCode key) { keys[key] = SeenFrame; }
		/// The mouse button counts as pressed (GetMouseButtonDown) during the next frame.
		public static void ClickMouse(int button) { buttons[button] = SeenFrame; }

		public static bool GetKeyUp(KeyCode key) { return Now(keys, key); }
		public static bool GetMouseButtonDown(int button) { return Now(buttons, button); }
		internal static void Clear() { keys.Clear(); buttons.Clear(); }
	}
}
