// Small replacement of NGUI (Tasharen) written for this project: EventDelegate, the callback lists of widgets and tweens.
// A delegate is either a C# Callback or a public method called by name on a target (as wired in prefabs), with optional parameters.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

[Serializable]
public class EventDelegate
{
	public delegate void Callback();

	[Serializable]
	public class Parameter
	{
		public UnityEngine.Object obj;	// when set with a field name, the value is read from obj.field at call time
		public string field;
		public object value;

		public Parameter() { }
		public Parameter(UnityEngine.Object obj, string field) { this.obj = obj; this.field = field; }
		public Parameter(object value) { this.value = value; }

		public object Value
		{
			get
			{
				if (obj == null || string.IsNullOrEmpty(this.field)) return obj != null ? obj : value;
				Type t = obj.GetType();
				PropertyInfo p = t.GetProperty(this.field, BindingFlags.Instance | BindingFlags.Public);
				if (p != null) return p.GetValue(obj, null);
				FieldInfo f = t.GetField(this.field, BindingFlags.Instance | BindingFlags.Public);
				return f != null ? f.GetValue(obj) : null;
			}
		}
	}

	public MonoBehaviour target;
	public string methodName;
	public Parameter[] parameters;
	public bool oneShot;
	[NonSerialized] Callback mCallback;

	public EventDelegate() { }
	public EventDelegate(Callback call) { mCallback = call; }
	public EventDelegate(MonoBehaviour target, string methodName) { this.target = target; this.methodName = methodName; }

	public bool isValid { get { return mCallback != null || (target != null && !string.IsNullOrEmpty(methodName)); } }

	public bool Execute()
	{
		if (mCallback != null) { mCallback(); return true; }
		if (target == null || string.IsNullOrEmpty(methodName)) return false;
		int n = parameters == null ? 0 : parameters.Length;
		foreach (MethodInfo m in target.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public))
		{
			if (m.Name != methodName || m.GetParameters().Length != n) continue;
			object[] args = new object[n];
			ParameterInfo[] pi = m.GetParameters();
			for (int i = 0; i < n; i++)
			{
				object v = parameters[i].Value;
				args[i] = v == null || pi[i].ParameterType.IsInstanceOfType(v) ? v : Convert.ChangeType(v, pi[i].ParameterType);
			}
			m.Invoke(target, args);
			return true;
		}
		Debug.LogError("EventDelegate: no public method " + methodName + " with " + n + " parameters on " + target.GetType().Name);
		return false;
	}

	public static void Execute(List<EventDelegate> list)
	{
		if (list == null) return;
		for (int i = 0; i < list.Count; )
		{
			EventDelegate del = list[i];
			// A null entry is removed from the list here, while NGUI's own EventDelegate.Execute
			// steps over null entries and leaves them in the list.
			if (del == null) { list.RemoveAt(i); continue; }
			del.Execute();
			if (i >= list.Count || list[i] != del) continue;	// the list was changed by the callback
			if (del.oneShot) list.RemoveAt(i); else i++;
		}
	}

	public static EventDelegate Add(List<EventDelegate> list, Callback callback, bool oneShot = false)
	{
		foreach (EventDelegate d in list) if (d != null && d.mCallback == callback) return d;
		EventDelegate del = new EventDelegate(callback) { oneShot = oneShot };
		list.Add(del);
		return del;
	}

	public static void Add(List<EventDelegate> list, EventDelegate del) { if (!list.Contains(del)) list.Add(del); }

	public static void Set(List<EventDelegate> list, Callback callback) { list.Clear(); list.Add(new EventDelegate(callback)); }

	public static bool Remove(List<EventDelegate> list, Callback callback)
	{
		// Every delegate that wraps this callback is removed here, while NGUI's own Remove takes
		// out only the first match and then returns true.
		return list != null && list.RemoveAll(d => d != null && d.mCallback == callback) > 0;
	}
}
