// Stand-in for Unity's UnityEngine.Object (engine stand-in): name, Destroy (deferred to the end of the frame), Instantiate
// (deep copy of serialized state with references inside the copied hierarchy re-pointed), Find*, DontDestroyOnLoad, null-equality of destroyed objects
// and of components made with new (on no GameObject).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		string m_Name = "";
		internal bool destroyed;

		public virtual string name { get { return m_Name; } set { m_Name = value; } }

		public override string ToString() { return name + " (" + GetType().FullName + ")"; }
		public override bool Equals(object other) { return ReferenceEquals(this, other) || (other == null && !Alive(this)); }
		public override int GetHashCode() { return System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(this); }

		static bool Alive(Object o) { return !ReferenceEquals(o, null) && !o.destroyed && !(o is Component && ((Component)o).m_GameObject == null); }
		public static bool operator ==(Object a, Object b)
		{
			if (!Alive(a) || !Alive(b)) return !Alive(a) && !Alive(b);
			return ReferenceEquals(a, b);
		}
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public static implicit operator bool(Object o) { return Alive(o); }

		public static void Destroy(Object obj)
		{
			if (!Alive(obj)) return;
			PlayerLoop.pendingDestroy.Add(obj);
		}
		internal virtual void DestroyNow() { destroyed = true; }

		public static void DontDestroyOnLoad(Object target)
		{
			GameObject go = target as GameObject ?? (target is Component ? ((Component)target).gameObject : null);
			if (go != null) go.transform.root.gameObject.dontDestroy = true;
		}

		/// <summary>
		/// Only components on active GameObjects are scanned, so unlike Unity, which finds any
		/// loaded object of the type, a GameObject or other non-component is never returned.
		/// </summary>
		public static Object FindObjectOfType(Type type)
		{
			foreach (GameObject go in GameObject.Live())
				if (go.activeInHierarchy)
					foreach (Component c in go.components)
						if (type.IsInstanceOfType(c) && !c.destroyed) return c;
			return null;
		}
		public static T FindObjectOfType<T>() where T : Object { return (T)FindObjectOfType(typeof(T)); }
		public static T[] FindObjectsOfType<T>() where T : Object
		{
			List<T> list = new List<T>();
			foreach (GameObject go in GameObject.Live())
				if (go.activeInHierarchy)
					foreach (Component c in go.components)
						if (c is T && !c.destroyed) list.Add((T)(Object)c);
			return list.ToArray();
		}

		public static T Instantiate<T>(T original) where T : Object { return (T)Instantiate((Object)original); }
		public static Object Instantiate(Object original)
		{
			if (!Alive(original)) throw new ArgumentException("The Object you want to instantiate is null.");
			GameObject src = original as GameObject ?? (original is Component ? ((Component)original).gameObject : null);
			if (src == null)
			{
				// MemberwiseClone copies shallowly, so lists, arrays and nested objects stay
				// shared with the original; Unity instead copies such objects through
				// serialization.
				Object copy = (Object)original.MemberwiseClone();
				copy.name = original.name + "(Clone)";
				return copy;
			}
			Dictionary<Object, Object> map = new Dictionary<Object, Object>();
			GameObject root = CloneStructure(src, null, map);
			root.name = src.name + "(Clone)";
			foreach (KeyValuePair<Object, Object> kv in map)
				if (kv.Key is Component) CopyFields(kv.Key, kv.Value, map);
			root.ActivationChanged(false);
			return map[original];
		}

		static GameObject CloneStructure(GameObject src, Transform parent, Dictionary<Object, Object> map)
		{
			GameObject go = new GameObject(src.name, src.transform.GetType());
			go.activeSelfField = src.activeSelf;
			map[src] = go;
			src.transform.CopyLocal(go.transform);
			map[src.transform] = go.transform;
			if (parent != null) go.transform.AttachTo(parent);
			foreach (Component c in src.components)
			{
				if (c is Transform || c.destroyed) continue;
				Component cc = (Component)Activator.CreateInstance(c.GetType(), true);
				go.Attach(cc);
				if (c is Behaviour) ((Behaviour)cc).enabledField = ((Behaviour)c).enabledField;
				map[c] = cc;
			}
			foreach (Transform child in src.transform.children) CloneStructure(child.gameObject, go.transform, map);
			return go;
		}

		internal static bool IsSerialized(FieldInfo f)
		{
			if (f.IsStatic || f.IsInitOnly || f.IsLiteral || f.IsDefined(typeof(NonSerializedAttribute), false)) return false;
			return f.IsPublic || f.IsDefined(typeof(SerializeField), true);
		}

		internal static IEnumerable<FieldInfo> SerializedFields(Type t)
		{
			for (; t != null && t != typeof(Component) && t != typeof(Behaviour) && t != typeof(MonoBehaviour) && t != typeof(Object) && t != typeof(object); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (IsSerialized(f)) yield return f;
		}

		static void CopyFields(object src, object dst, Dictionary<Object, Object> map, int depth = 0)
		{
			foreach (FieldInfo f in SerializedFields(src.GetType()))
			{
				object v;
				if (TryCopyValue(f.GetValue(src), f.FieldType, map, depth, out v)) f.SetValue(dst, v);
			}
		}

		static bool Copyable(Type t)
		{
			// Every value type passes, so a struct without [Serializable] or a nested collection
			// such as List<int[]> is copied here, though Unity's serializer skips both.
			if (t.IsPrimitive || t.IsEnum || t == typeof(string) || t.IsValueType || typeof(Object).IsAssignableFrom(t)) return true;
			if (t.IsArray) return t.GetArrayRank() == 1 && Copyable(t.GetElementType());
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return Copyable(t.GetGenericArguments()[0]);
			return t.IsClass && t.IsDefined(typeof(SerializableAttribute), false) && !typeof(Delegate).IsAssignableFrom(t) && !t.IsAbstract;
		}

		static object New(Type t)
		{
			return t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null
				? Activator.CreateInstance(t, true) : System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(t);
		}

		static bool TryCopyValue(object v, Type declared, Dictionary<Object, Object> map, int depth, out object result)
		{
			result = v;
			if (!Copyable(declared) || depth > 10) return false;
			if (v == null)
			{
				if (declared.IsArray) result = Array.CreateInstance(declared.GetElementType(), 0);
				else if (declared.IsGenericType && declared.GetGenericTypeDefinition() == typeof(List<>)) result = Activator.CreateInstance(declared);
				else if (declared.IsClass && declared != typeof(string) && !typeof(Object).IsAssignableFrom(declared))
				{
					result = New(declared);	// Unity's serializer never leaves a serializable class field null
					CopyFields(result, result, map, depth + 1);
				}
				return true;
			}
			if (v is Object)
			{
				Object mapped;
				if (map.TryGetValue((Object)v, out mapped)) result = mapped;
				return true;
			}
			Type t = v.GetType();
			if (t.IsValueType || t == typeof(string)) return true;
			if (t.IsArray)
			{
				Array a = (Array)v, na = Array.CreateInstance(t.GetElementType(), a.Length);
				for (int i = 0; i < a.Length; i++) { object e; TryCopyValue(a.GetValue(i), t.GetElementType(), map, depth + 1, out e); na.SetValue(e, i); }
				result = na;
				return true;
			}
			if (v is IList && t.IsGenericType)
			{
				IList l = (IList)v, nl = (IList)Activator.CreateInstance(t);
				Type et = t.GetGenericArguments()[0];
				foreach (object o in l) { object e; TryCopyValue(o, et, map, depth + 1, out e); nl.Add(e); }
				result = nl;
				return true;
			}
			// The copy takes the value's runtime type and its serialized fields, so a derived
			// instance in a base-typed field stays derived, where Unity's serializer would rebuild
			// it as the declared type.
			object copy = New(t);
			CopyFields(v, copy, map, depth + 1);
			result = copy;
			return true;
		}
	}
}
