// Stand-in for Unity's UnityEngine.PlayerPrefs (engine stand-in): typed key/value store in memory; when FilePath is set it is
// (re)loaded from that JSON file on first use after FilePath is assigned, and written back on every change and on Save().
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
	public static class PlayerPrefs
	{
		public class Store
		{
			public Dictionary<string, int> Ints { get; set; } = new Dictionary<string, int>();
			public Dictionary<string, float> Floats { get; set; } = new Dictionary<string, float>();
			public Dictionary<string, string> Strings { get; set; } = new Dictionary<string, string>();
		}

		static Store store = new Store();
		static string filePath;
		static bool loaded = true;

		/// JSON file backing the prefs (null = memory only). Assigning it (even the same path again) reloads from the file on next use.
		public static string FilePath { get { return filePath; } set { filePath = value; loaded = false; } }

		static Store S
		{
			get
			{
				if (!loaded)
				{
					loaded = true;
					if (filePath != null)
						store = File.Exists(filePath) ? JsonSerializer.Deserialize<Store>(File.ReadAllText(filePath)) ?? new Store() : new Store();
				}
				return store;
			}
		}

		static void Remove(string key) { S.Ints.Remove(key); S.Floats.Remove(key); S.Strings.Remove(key); }

		public static void SetInt(string key, int value) { Remove(key); S.Ints[key] = value; Save(); }
		public static void SetFloat(string key, float value) { Remove(key); S.Floats[key] = value; Save(); }
		public static void SetString(string key, string value) { Remove(key); S.Strings[key] = value; Save(); }
		public static int GetInt(string key, int defaultValue = 0) { int v; return S.Ints.TryGetValue(key, out v) ? v : defaultValue; }
		public static float GetFloat(string key, float defaultValue = 0f) { float v; return S.Floats.TryGetValue(key, out v) ? v : defaultValue; }
		public static string GetString(string key, string defaultValue = "") { string v; return S.Strings.TryGetValue(key, out v) ? v : defaultValue; }
		public static bool HasKey(string key) { return S.Ints.ContainsKey(key) || S.Floats.ContainsKey(key) || S.Strings.ContainsKey(key); }
		public static void DeleteKey(string key) { Remove(key); Save(); }
		public static void DeleteAll() { store = new Store(); loaded = true; Save(); }

		public static void Save()
		{
			if (filePath == null) return;
			string dir = Path.GetDirectoryName(Path.GetFullPath(filePath));
			Directory.CreateDirectory(dir);
			// This writes on every change, while Unity by default writes prefs to disk on Save or
			// quit.
			File.WriteAllText(filePath, JsonSerializer.Serialize(S));
		}
	}
}
