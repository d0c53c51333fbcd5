// Stand-in for Stan's Assets' SA.Common.Pattern.Singleton<T>: Instance is the scene's component of type T if there is one,
// else a new persistent GameObject carrying it. It takes any MonoBehaviour, so it also reaches components whose class
// derives from the game's own Singleton<T> (CloudSaveManager) and gives back the same object.
// Also holds NextFrame, which the Stan's Assets service stand-ins use to answer on the next frame.
using System.Collections;
using UnityEngine;

namespace SA.Common.Pattern
{
	public abstract class Singleton<T> : MonoBehaviour where T : MonoBehaviour
	{
		static T _instance;

		public static T Instance
		{
			get
			{
				if (_instance == null)
				{
					_instance = Object.FindObjectOfType(typeof(T)) as T;
					if (_instance == null)
					{
						GameObject go = new GameObject(typeof(T).Name);
						Object.DontDestroyOnLoad(go);
						_instance = go.AddComponent<T>();
					}
				}
				return _instance;
			}
		}
	}

	// Runs an answer of a stand-in service on the next frame, as the real services answer after the call returns.
	internal static class NextFrame
	{
		public static void Run(MonoBehaviour owner, System.Action answer)
		{
			owner.StartCoroutine(Later(answer));
		}

		static IEnumerator Later(System.Action answer)
		{
			yield return null;
			answer();
		}
	}
}
