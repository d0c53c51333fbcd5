// Stand-in for Unity's UnityEngine.Camera (engine stand-in): nothing renders, so no camera render callback runs and current is null, as in Unity outside them.
namespace UnityEngine
{
	public class Camera : Behaviour
	{
		public static Camera current { get { return null; } }
	}
}
