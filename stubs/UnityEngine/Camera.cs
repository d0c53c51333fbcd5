// Stand-in for Unity's UnityEngine.Camera (engine stand-in): current = an enabled camera on an active object of the loaded scene, else null.
namespace UnityEngine
{
	public class Camera : Behaviour
	{
		public static Camera current
		{
			get
			{
				foreach (GameObject go in GameObject.Live())
					if (go.activeInHierarchy)
						foreach (Component c in go.components)
							if (c is Camera && ((Camera)c).isActiveAndEnabled) return (Camera)c;
				return null;
			}
		}
	}
}
