// Stand-in for Unity's immediate-mode GUI (engine stand-in): nothing is drawn; a button reports a click once when a test has set
// GUI.PressedButton to its text.
namespace UnityEngine
{
	public sealed class GUILayoutOption
	{
		internal readonly float height;
		internal GUILayoutOption(float height) { this.height = height; }
	}

	public static class GUI
	{
		/// Text of the button to report as clicked on its next Button call (then cleared).
		public static string PressedButton;
		internal static bool Clicked(string text)
		{
			if (text == null || text != PressedButton) return false;
			PressedButton = null;
			return true;
		}
		public static bool Button(Rect position, string text) { return Clicked(text); }
	}

	public static class GUILayout
	{
		/// <summary>
		/// This does nothing here; Unity starts a layout area.
		/// </summary>
		public static void BeginArea(Rect screenRect) { }
		public static void EndArea() { }
		public static bool Button(string text, params GUILayoutOption[] options) { return GUI.Clicked(text); }
		public static GUILayoutOption Height(float height) { return new GUILayoutOption(height); }
	}
}
