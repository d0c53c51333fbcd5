// Stand-in for Unity's UnityEngine.SceneManagement.SceneManager (engine stand-in): scenes are builders registered by name
// (RegisterScene); loading in Single mode destroys every root not kept by DontDestroyOnLoad and runs the builder at the next frame.
using System;
using System.Collections.Generic;

namespace UnityEngine.SceneManagement
{
	public enum LoadSceneMode { Single = 0, Additive = 1 }

	public static class SceneManager
	{
		static readonly Dictionary<string, Action> builders = new Dictionary<string, Action>();
		static readonly Dictionary<string, List<GameObject>> loadedRoots = new Dictionary<string, List<GameObject>>();

		/// The builder creates that scene's objects when it is loaded.
		public static void RegisterScene(string sceneName, Action builder) { builders[sceneName] = builder; }

		public static AsyncOperation LoadSceneAsync(string sceneName, LoadSceneMode mode = LoadSceneMode.Single)
		{
			AsyncOperation op = new AsyncOperation();
			PlayerLoop.pendingLoads.Add(() => { Load(sceneName, mode); op.done = true; });
			return op;
		}

		static void Load(string sceneName, LoadSceneMode mode)
		{
			if (mode == LoadSceneMode.Single)
			{
				foreach (GameObject go in GameObject.Live())
					if (go.transform.parent == null && !go.dontDestroy) go.DestroyNow();
				loadedRoots.Clear();
			}
			HashSet<GameObject> before = new HashSet<GameObject>(GameObject.all);
			Action builder;
			if (builders.TryGetValue(sceneName, out builder)) builder();
			else Debug.LogError("Scene '" + sceneName + "' is not registered: loaded empty");
			List<GameObject> roots = new List<GameObject>();
			foreach (GameObject go in GameObject.all)
				if (!before.Contains(go) && !go.destroyed && go.transform.parent == null && !go.dontDestroy && !go.IsAsset) roots.Add(go);	// prefab assets stay
			loadedRoots[sceneName] = roots;
		}

		/// Destroys (at the end of the frame) the objects that scene's load created and the root object named like the scene.
		public static bool UnloadScene(string sceneName)
		{
			List<GameObject> roots;
			if (loadedRoots.TryGetValue(sceneName, out roots))
				foreach (GameObject go in roots) if (go.transform.parent == null) Object.Destroy(go);
			loadedRoots.Remove(sceneName);
			foreach (GameObject go in GameObject.Live())
				if (go.transform.parent == null && go.name == sceneName) Object.Destroy(go);
			return true;
		}

		internal static void ResetScenes() { loadedRoots.Clear(); }
	}
}
