// Stand-in for Unity's UnityEngine.GameObject (engine stand-in): scene registry, active state with Awake/OnEnable/OnDisable propagation,
// components, Find, SendMessage, and prefab assets (CreatePrefab: objects outside the scene that get no messages).
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public enum SendMessageOptions { RequireReceiver = 0, DontRequireReceiver = 1 }

	public sealed class GameObject : Object
	{
		internal static List<GameObject> all = new List<GameObject>();
		internal readonly List<Component> components = new List<Component>();
		internal bool activeSelfField = true, dontDestroy, asset;
		Transform m_Transform;

		public GameObject() : this("New Game Object") { }
		public GameObject(string name) : this(name, typeof(Transform)) { }
		internal GameObject(string name, Type transformType)
		{
			this.name = name;
			m_Transform = (Transform)Activator.CreateInstance(transformType, true);
			Attach(m_Transform);
			all.Add(this);
		}

		/// An asset (prefab) not in the scene: it and everything under it get no messages and are not found; Instantiate makes live copies.
		public static GameObject CreatePrefab(string name)
		{
			GameObject go = new GameObject(name);
			go.asset = true;
			return go;
		}

		internal static List<GameObject> Live()
		{
			List<GameObject> list = new List<GameObject>();
			foreach (GameObject go in all) if (!go.destroyed && !go.IsAsset) list.Add(go);
			return list;
		}

		internal bool IsAsset { get { return transform.root.gameObject.asset; } }

		public Transform transform { get { return m_Transform; } }
		public GameObject gameObject { get { return this; } }
		public bool activeSelf { get { return activeSelfField; } }
		public bool activeInHierarchy { get { return ActiveChain && !IsAsset; } }
		internal bool ActiveChain { get { return activeSelfField && (m_Transform.parent == null || m_Transform.parent.gameObject.ActiveChain); } }

		public void SetActive(bool value)
		{
			if (value == activeSelfField) return;
			bool was = activeInHierarchy;
			activeSelfField = value;
			ActivationChanged(was);
		}

		internal void ActivationChanged(bool was)
		{
			bool now = activeInHierarchy;
			if (now && !was) Activate(this);
			else if (!now && was) Deactivate(this);
		}

		static void Activate(GameObject go)
		{
			if (!go.activeInHierarchy || go.destroyed) return;
			foreach (Component c in go.components.ToArray())
				if (c is Behaviour && !c.destroyed && go.activeInHierarchy) ((Behaviour)c).BecameActive();
			foreach (Transform t in go.transform.children.ToArray()) Activate(t.gameObject);
		}

		static void Deactivate(GameObject go)
		{
			foreach (Component c in go.components.ToArray())
				if (c is Behaviour) ((Behaviour)c).BecameInactive();
			foreach (Transform t in go.transform.children.ToArray())
				if (t.gameObject.activeSelfField) Deactivate(t.gameObject);
		}

		internal void Attach(Component c)
		{
			c.m_GameObject = this;
			components.Add(c);
		}

		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
		public Component AddComponent(Type componentType)
		{
			foreach (RequireComponent r in componentType.GetCustomAttributes(typeof(RequireComponent), true))
				if (r.m_Type0 != null && GetComponent(r.m_Type0) == null) AddComponent(r.m_Type0);
			if (typeof(Transform).IsAssignableFrom(componentType))
			{
				if (componentType.IsInstanceOfType(m_Transform)) return m_Transform;
				Transform nt = (Transform)Activator.CreateInstance(componentType, true);
				m_Transform.ReplaceWith(nt);
				components[components.IndexOf(m_Transform)] = nt;
				nt.m_GameObject = this;
				m_Transform.destroyed = true;
				m_Transform = nt;
				return nt;
			}
			Component c = (Component)Activator.CreateInstance(componentType, true);
			foreach (FieldInfo f in SerializedFields(componentType))
				if (f.GetValue(c) == null)
				{
					if (f.FieldType.IsArray && f.FieldType.GetArrayRank() == 1) f.SetValue(c, Array.CreateInstance(f.FieldType.GetElementType(), 0));
					else if (f.FieldType.IsGenericType && f.FieldType.GetGenericTypeDefinition() == typeof(List<>)) f.SetValue(c, Activator.CreateInstance(f.FieldType));
				}
			Attach(c);
			if (activeInHierarchy && c is Behaviour) ((Behaviour)c).BecameActive();
			return c;
		}

		public Component GetComponent(Type type)
		{
			foreach (Component c in components) if (type.IsInstanceOfType(c) && !c.destroyed) return c;
			return null;
		}
		public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }
		internal Component[] GetComponents(Type type)
		{
			List<Component> list = new List<Component>();
			foreach (Component c in components) if (type.IsInstanceOfType(c) && !c.destroyed) list.Add(c);
			return list.ToArray();
		}
		internal T[] GetComponents<T>() { return Array.ConvertAll(GetComponents(typeof(T)), c => (T)(object)c); }

		public Component GetComponentInChildren(Type type, bool includeInactive = false)
		{
			if (includeInactive || ActiveChain)
			{
				Component c = GetComponent(type);
				if (c != null) return c;
			}
			foreach (Transform t in transform.children)
			{
				Component c = t.gameObject.GetComponentInChildren(type, includeInactive);
				if (c != null) return c;
			}
			return null;
		}
		public T GetComponentInChildren<T>(bool includeInactive = false) { return (T)(object)GetComponentInChildren(typeof(T), includeInactive); }
		public T[] GetComponentsInChildren<T>(bool includeInactive = false)
		{
			List<T> list = new List<T>();
			if (includeInactive || ActiveChain) CollectInChildren(list, includeInactive);
			return list.ToArray();
		}
		void CollectInChildren<T>(List<T> list, bool includeInactive)
		{
			if (!includeInactive && !activeSelfField) return;
			list.AddRange(GetComponents<T>());
			foreach (Transform t in transform.children) t.gameObject.CollectInChildren(list, includeInactive);
		}
		/// <summary>
		/// Names are compared whole, so a name containing '/' matches only an object with that
		/// exact name. Unity's Find instead treats such a name as a path and walks it down the
		/// hierarchy.
		/// </summary>
		public static GameObject Find(string name)
		{
			foreach (GameObject go in Live()) if (go.name == name && go.activeInHierarchy) return go;
			return null;
		}

		public void SendMessage(string methodName) { SendMessage(methodName, null, SendMessageOptions.RequireReceiver); }
		public void SendMessage(string methodName, object value) { SendMessage(methodName, value, SendMessageOptions.RequireReceiver); }
		public void SendMessage(string methodName, SendMessageOptions options) { SendMessage(methodName, null, options); }
		public void SendMessage(string methodName, object value, SendMessageOptions options)
		{
			bool received = false;
			if (ActiveChain)
				foreach (Component c in components.ToArray())
				{
					if (!(c is MonoBehaviour) || c.destroyed) continue;
					MethodInfo m = Messages.Find(c.GetType(), methodName, value);
					if (m == null) continue;
					received = true;
					Messages.Invoke(c, m, m.GetParameters().Length == 1 ? new object[] { value } : null);
				}
			if (!received && options == SendMessageOptions.RequireReceiver)
				Debug.LogError("SendMessage " + methodName + " has no receiver! (" + name + ")");
		}

		internal override void DestroyNow()
		{
			if (destroyed) return;
			if (activeInHierarchy) Deactivate(this);
			DestroyTree(this);
			m_Transform.SetParentRaw(null);
		}

		static void DestroyTree(GameObject go)
		{
			foreach (Transform t in go.transform.children.ToArray()) DestroyTree(t.gameObject);
			foreach (Component c in go.components.ToArray())
				if (c is Behaviour) ((Behaviour)c).Destroyed();
				else c.destroyed = true;
			go.destroyed = true;
			all.Remove(go);
		}
	}
}
