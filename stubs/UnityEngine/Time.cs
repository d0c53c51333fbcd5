// Stand-in for Unity's UnityEngine.Time (engine stand-in): simulated clock advanced by PlayerLoop.Frame by 1/Application.targetFrameRate.
namespace UnityEngine
{
	/// <summary>
	/// Each frame advances by a fixed 1/targetFrameRate (1/30 when unset), whereas Unity measures
	/// real frame time.
	/// </summary>
	public static class Time
	{
		internal static double timeDouble, unscaledDouble;
		public static float timeScale { get; set; } = 1f;
		public static float time { get { return (float)timeDouble; } }
		public static float unscaledTime { get { return (float)unscaledDouble; } }
		public static float realtimeSinceStartup { get { return (float)unscaledDouble; } }
		public static float unscaledDeltaTime { get { return 1f / (Application.targetFrameRate > 0 ? Application.targetFrameRate : 30); } }
		public static float deltaTime { get { return unscaledDeltaTime * timeScale; } }
		public static int frameCount { get; internal set; }
	}
}
