// Stand-in for Unity's UnityEngine.AndroidJavaObject (engine stand-in): no JVM. Calls go to a handler registered per Java class name
// (handler(methodName, args) -> result); an unregistered class is logged once and every call returns default values.
using System;
using System.Collections.Generic;
using System.Globalization;

namespace UnityEngine
{
	public class AndroidJavaObject : IDisposable
	{
		static readonly Dictionary<string, Func<string, object[], object>> handlers = new Dictionary<string, Func<string, object[], object>>();
		static readonly HashSet<string> warned = new HashSet<string>();

		/// Routes calls on objects of `className` to `handler`.
		public static void Register(string className, Func<string, object[], object> handler) { handlers[className] = handler; }

		readonly string className;
		public AndroidJavaObject(string className, params object[] args) { this.className = className; }

		object Invoke(string method, object[] args)
		{
			Func<string, object[], object> h;
			if (handlers.TryGetValue(className, out h)) return h(method, args ?? new object[0]);
			if (warned.Add(className)) Debug.LogWarning("AndroidJavaObject: no stand-in for Java class " + className + "; calls return defaults");
			return null;
		}

		static T As<T>(object r)
		{
			if (r == null) return default(T);
			if (r is T) return (T)r;
			return (T)Convert.ChangeType(r, typeof(T), CultureInfo.InvariantCulture);
		}

		public void Call(string methodName, params object[] args) { Invoke(methodName, args); }
		public T Call<T>(string methodName, params object[] args) { return As<T>(Invoke(methodName, args)); }
		public void Dispose() { }
	}
}
