// Small replacement of NGUI (Tasharen) written for this project: Localization.
// Table: the text asset Resources "Localization" (e.g. Resources/Localization.txt), one entry a line: `KEY,value`
// (the value is the rest of the line, commas allowed; surrounding double quotes are dropped; blank lines and a first line
// starting with "KEY," are skipped). It is read once, on the first Get. A key that is not in the table (or no table) answers the key itself.
using System.Collections.Generic;
using UnityEngine;

public static class Localization
{
	static Dictionary<string, string> mTable;

	static void Load()
	{
		mTable = new Dictionary<string, string>();
		TextAsset asset = Resources.Load<TextAsset>("Localization");
		if (asset == null || string.IsNullOrEmpty(asset.text)) return;
		foreach (string raw in asset.text.Split('\n'))
		{
			string line = raw.TrimEnd('\r');
			int comma = line.IndexOf(',');
			if (comma <= 0 || line.StartsWith("KEY,")) continue;
			// The rest of the line is one value here. NGUI splits it into one column per language.
			string value = line.Substring(comma + 1);
			if (value.Length >= 2 && value[0] == '"' && value[value.Length - 1] == '"') value = value.Substring(1, value.Length - 2).Replace("\"\"", "\"");
			mTable[line.Substring(0, comma).Trim()] = value;
		}
	}

	public static string Get(string key) { return Get(key, false); }

	public static string Get(string key, bool warnIfMissing)
	{
		if (mTable == null) Load();
		string value;
		if (key != null && mTable.TryGetValue(key, out value)) return value;
		if (warnIfMissing) Debug.LogWarning("Localization key not found: " + key);
		return key;
	}
}
