// Stand-in for Unity's UnityEngine.Component, Behaviour and MonoBehaviour (engine stand-in): lifecycle messages found by reflection on the
// most-derived declaration (private too), enabled toggling, coroutines.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public class Component : Object
	{
		internal GameObject m_GameObject;
		public GameObject gameObject { get { return m_GameObject; } }
		public Transform transform { get { return m_GameObject.transform; } }
		public override string name { get { return m_GameObject.name; } set { m_GameObject.name = value; } }

		public Component GetComponent(Type type) { return m_GameObject.GetComponent(type); }
		public T GetComponent<T>() { return m_GameObject.GetComponent<T>(); }
		public Component GetComponentInChildren(Type type, bool includeInactive = false) { return m_GameObject.GetComponentInChildren(type, includeInactive); }
		public T GetComponentInChildren<T>(bool includeInactive = false) { return m_GameObject.GetComponentInChildren<T>(includeInactive); }
		public T[] GetComponentsInChildren<T>(bool includeInactive = false) { return m_GameObject.GetComponentsInChildren<T>(includeInactive); }

		internal override void DestroyNow()
		{
			if (this is Transform) { Debug.LogError("Can't destroy Transform component of '" + name + "'."); return; }
			if (this is Behaviour) ((Behaviour)this).Destroyed();
			destroyed = true;
			m_GameObject.components.Remove(this);
		}
	}

	public class Behaviour : Component
	{
		internal bool enabledField = true, awoken, started, live;

		public bool enabled
		{
			get { return enabledField; }
			set
			{
				if (enabledField == value) return;
				enabledField = value;
				if (!awoken || destroyed || !gameObject.activeInHierarchy) return;
				if (value && !live) { live = true; Messages.Send(this, "OnEnable"); }
				else if (!value && live) { live = false; Messages.Send(this, "OnDisable"); }
			}
		}
		public bool isActiveAndEnabled { get { return enabledField && !destroyed && gameObject.activeInHierarchy; } }

		internal void BecameActive()
		{
			if (!awoken) { awoken = true; Messages.Send(this, "Awake"); }
			if (enabledField && !live && !destroyed && gameObject.activeInHierarchy) { live = true; Messages.Send(this, "OnEnable"); }
		}
		internal void BecameInactive()
		{
			if (this is MonoBehaviour) ((MonoBehaviour)this).StopAllCoroutines();
			if (live) { live = false; Messages.Send(this, "OnDisable"); }
		}
		internal void Destroyed()
		{
			if (destroyed) return;
			BecameInactive();
			if (awoken) Messages.Send(this, "OnDestroy");
			destroyed = true;
			if (this is MonoBehaviour) ((MonoBehaviour)this).StopAllCoroutines();
		}
	}

	public class MonoBehaviour : Behaviour
	{
		public static void print(object message) { Debug.Log(message); }

		public Coroutine StartCoroutine(IEnumerator routine) { return StartCoroutine(routine, null); }
		public Coroutine StartCoroutine(string methodName) { return StartCoroutine(methodName, null); }
		public Coroutine StartCoroutine(string methodName, object value)
		{
			MethodInfo m = Messages.Find(GetType(), methodName, value);
			if (m == null || !typeof(IEnumerator).IsAssignableFrom(m.ReturnType))
			{
				Debug.LogError("Coroutine '" + methodName + "' couldn't be started!");
				return null;
			}
			if (!CanStart()) return null;
			return StartCoroutine((IEnumerator)m.Invoke(this, m.GetParameters().Length == 1 ? new object[] { value } : null), methodName);
		}

		bool CanStart()
		{
			if (gameObject.activeInHierarchy && !destroyed) return true;
			Debug.LogError("Coroutine couldn't be started because the the game object '" + name + "' is inactive!");
			return false;
		}

		internal Coroutine StartCoroutine(IEnumerator routine, string methodName)
		{
			if (routine == null) throw new NullReferenceException("routine is null");
			if (methodName == null && !CanStart()) return null;
			Coroutine co = new Coroutine(this, routine, methodName);
			co.Run();
			if (!co.done) PlayerLoop.coroutines.Add(co);
			return co;
		}

		public void StopCoroutine(Coroutine routine) { if (routine != null && routine.owner == this) routine.Stop(); }
		public void StopCoroutine(IEnumerator routine)
		{
			foreach (Coroutine co in PlayerLoop.coroutines.ToArray()) if (co.owner == this && co.routine == routine) co.Stop();
		}
		public void StopCoroutine(string methodName)
		{
			foreach (Coroutine co in PlayerLoop.coroutines.ToArray()) if (co.owner == this && co.methodName == methodName) co.Stop();
		}
		public void StopAllCoroutines()
		{
			foreach (Coroutine co in PlayerLoop.coroutines.ToArray()) if (co.owner == this) co.Stop();
		}
	}

	/// Finds and sends engine messages (Awake, Start, OnEnable...) and SendMessage calls: the most-derived declaration wins, private included.
	internal static class Messages
	{
		static readonly Dictionary<(Type, string, Type), MethodInfo> cache = new Dictionary<(Type, string, Type), MethodInfo>();

		internal static MethodInfo Find(Type type, string name, object arg = null)
		{
			var key = (type, name, arg == null ? null : arg.GetType());
			MethodInfo found;
			if (cache.TryGetValue(key, out found)) return found;
			for (Type t = type; found == null && t != null && t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType)
			{
				MethodInfo zero = null, one = null;
				foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (m.Name != name || m.IsGenericMethodDefinition) continue;
					ParameterInfo[] ps = m.GetParameters();
					if (ps.Length == 0) zero = m;
					else if (ps.Length == 1 && (arg == null ? !ps[0].ParameterType.IsValueType : ps[0].ParameterType.IsInstanceOfType(arg))) one = m;
				}
				found = arg == null ? zero ?? one : one ?? zero;
			}
			cache[key] = found;
			return found;
		}

		internal static void Send(Component target, string name, object arg = null)
		{
			MethodInfo m = Find(target.GetType(), name, arg);
			if (m != null && (arg != null || m.GetParameters().Length == 0)) Invoke(target, m, m.GetParameters().Length == 1 ? new object[] { arg } : null);
		}

		internal static object Invoke(Component target, MethodInfo m, object[] args)
		{
			try
			{
				object r = m.Invoke(target, args);
				if (r is IEnumerator && target is MonoBehaviour) return ((MonoBehaviour)target).StartCoroutine((IEnumerator)r, m.Name);
				return r;
			}
			catch (TargetInvocationException e) { Debug.LogException(e.InnerException ?? e); }
			return null;
		}
	}
}
