// Stand-in for Unity's UnityEngine.Resources (engine stand-in): assets come from factories registered by the host/tests, else from files
// under Root (default <app>/Resources: text -> TextAsset, .png -> Texture2D/Sprite), else blank placeholders (art) or blank prefabs
// (GameObject / Component types). Everything is cached per path, as Unity keeps loaded assets.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
	public static class Resources
	{
		/// Folder read by Load; null = Path.Combine(AppContext.BaseDirectory, "Resources").
		public static string Root;
		static readonly string[] TextExts = { ".json", ".xml", ".txt", ".bytes" };
		static readonly Dictionary<string, Func<Object>> factories = new Dictionary<string, Func<Object>>();
		static readonly Dictionary<string, Object> cache = new Dictionary<string, Object>();
		static readonly HashSet<GameObject> blanks = new HashSet<GameObject>();

		/// Supplies the asset for a path (built once on first Load, then cached).
		public static void Register(string path, Func<Object> factory) { factories[path] = factory; cache.Remove("reg:" + path); }
		/// Forgets registrations and cached assets.
		public static void Clear() { factories.Clear(); cache.Clear(); blanks.Clear(); }

		public static Object Load(string path) { return Load(path, typeof(Object)); }
		public static T Load<T>(string path) where T : Object { return (T)Load(path, typeof(T)); }
		public static Object Load(string path, Type type)
		{
			Func<Object> factory;
			if (factories.TryGetValue(path, out factory))
				return Match(Cached("reg:" + path, factory), type);
			string dir = Root ?? Path.Combine(AppContext.BaseDirectory, "Resources");
			string name = Path.GetFileName(path);
			foreach (string ext in TextExts)
				if (File.Exists(Path.Combine(dir, path + ext)))
					return Match(Cached("file:" + path + ext, () => new TextAsset(File.ReadAllBytes(Path.Combine(dir, path + ext))) { name = name }), type);
			if (File.Exists(Path.Combine(dir, path + ".png")))
				return Cached(type.FullName + ":" + path, () => MakeAsset(name, type, File.ReadAllBytes(Path.Combine(dir, path + ".png"))));
			if (typeof(GameObject) == type || typeof(Component).IsAssignableFrom(type))
				return Match(Cached("prefab:" + path, () => BlankPrefab(name)), type);
			return Cached(type.FullName + ":" + path, () => MakeAsset(name, type, null));
		}

		public static AsyncOperation UnloadUnusedAssets() { return new AsyncOperation { done = true }; }

		static Object Cached(string key, Func<Object> make)
		{
			Object o;
			if (cache.TryGetValue(key, out o) && o != null) return o;
			o = make();
			if (o != null) cache[key] = o;
			return o;
		}

		// The asset as the asked type: itself, the component of that type on a prefab (added to blank prefabs), or null.
		static Object Match(Object o, Type type)
		{
			if (o == null || type.IsInstanceOfType(o)) return o;
			GameObject go = o as GameObject;
			if (go == null || !typeof(Component).IsAssignableFrom(type)) return null;
			Component c = go.GetComponent(type);
			if (c == null && blanks.Contains(go) && !type.IsAbstract) c = go.AddComponent(type);
			return c;
		}

		static GameObject BlankPrefab(string name) { GameObject go = GameObject.CreatePrefab(name); blanks.Add(go); return go; }

		/// An asset of `type` named `name` from file bytes (text or PNG), or a blank placeholder when bytes is null.
		internal static Object MakeAsset(string name, Type type, byte[] bytes)
		{
			Object o = null;
			bool png = bytes != null && bytes.Length > 8 && bytes[1] == 'P' && bytes[2] == 'N' && bytes[3] == 'G';
			if (typeof(GameObject) == type || typeof(Component).IsAssignableFrom(type))
				return Match(BlankPrefab(name), type);
			if (bytes != null && !png && type.IsAssignableFrom(typeof(TextAsset))) o = new TextAsset(bytes);
			else if (type == typeof(Sprite) || type == typeof(Texture2D) || (png && type.IsAssignableFrom(typeof(Texture2D))) || type == typeof(Texture))
			{
				Texture2D tex = new Texture2D(2, 2) { name = name };
				if (png) tex.LoadImage(bytes);
				o = type == typeof(Sprite) ? Sprite.FromTexture(tex) : (Object)tex;
			}
			else if (bytes == null && type != typeof(Object) && type != typeof(TextAsset) && !typeof(ScriptableObject).IsAssignableFrom(type) && !type.IsAbstract)
				o = (Object)Activator.CreateInstance(type, true);
			if (o != null) o.name = name;
			return o;
		}
	}
}
