// Stand-in for the JSONObject library (Defective-style JSON tree) the game uses as BecomeSDK.JSONObject. Reading and
// printing are done by System.Text.Json through JSONText.
using System.Collections.Generic;

namespace BecomeSDK
{
	public class JSONObject
	{
		public enum Type { NULL, STRING, NUMBER, OBJECT, ARRAY, BOOL }

		public Type type = Type.NULL;
		public List<JSONObject> list;	// values of an array, or of an object's fields (in order); null for other kinds
		public List<string> keys;		// field names of an object
		public string str;				// text of a string (unquoted, unescaped)
		public float n;					// value of a number
		public bool b;					// value of a bool
		internal string numberText;		// a number as written in the source text, printed back unchanged

		public JSONObject() { }

		public JSONObject(string text)
		{
			JSONText.Parse(text, this);
		}

		public int Count
		{
			get { return list == null ? 0 : list.Count; }
		}

		public JSONObject this[string key]
		{
			get { return GetField(key); }
		}

		public JSONObject this[int index]
		{
			get { return list != null && index >= 0 && index < list.Count ? list[index] : null; }
		}

		public JSONObject GetField(string key)
		{
			if (keys == null)
				return null;
			int index = keys.IndexOf(key);
			return index < 0 ? null : list[index];
		}

		// Appends a string element, making this object an array (as when building a list to save).
		public void Add(string value)
		{
			if (type != Type.ARRAY)
			{
				type = Type.ARRAY;
				list = new List<JSONObject>();
				keys = null;
			}
			list.Add(new JSONObject { type = Type.STRING, str = value });
		}

		public override string ToString()
		{
			return JSONText.Print(this);
		}
	}
}
