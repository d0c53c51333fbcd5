// Stand-in for Unity's UnityEngine.Transform and RectTransform (engine stand-in): parent/children hierarchy, local pose, simple world pose
// (position = parent position + parent rotation * (parent scale * local position)).
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Transform : Component, IEnumerable
	{
		internal readonly List<Transform> children = new List<Transform>();
		Transform m_Parent;
		public Vector3 localPosition { get; set; } = Vector3.zero;
		public Vector3 localScale { get; set; } = Vector3.one;
		public Quaternion localRotation { get; set; } = Quaternion.identity;

		public Transform parent { get { return m_Parent; } set { SetParent(value, true); } }
		public Transform root { get { Transform t = this; while (t.m_Parent != null) t = t.m_Parent; return t; } }
		public int childCount { get { return children.Count; } }
		public Transform GetChild(int index) { return children[index]; }
		public IEnumerator GetEnumerator() { return children.ToArray().GetEnumerator(); }

		/// <summary>
		/// In this stub lossyScale and rotation are internal, while Unity's Transform makes both
		/// public.
		/// </summary>
		internal Vector3 lossyScale { get { return m_Parent == null ? localScale : Vector3.Scale(m_Parent.lossyScale, localScale); } }
		internal Quaternion rotation
		{
			get { return m_Parent == null ? localRotation : m_Parent.rotation * localRotation; }
			set { localRotation = m_Parent == null ? value : Quaternion.Inverse(m_Parent.rotation) * value; }
		}
		public Vector3 position
		{
			get { return m_Parent == null ? localPosition : m_Parent.position + m_Parent.rotation * Vector3.Scale(m_Parent.lossyScale, localPosition); }
			set { localPosition = m_Parent == null ? value : Div(Quaternion.Inverse(m_Parent.rotation) * (value - m_Parent.position), m_Parent.lossyScale); }
		}

		static float Div(float a, float b) { return b == 0f ? 0f : a / b; }
		static Vector3 Div(Vector3 a, Vector3 b) { return new Vector3(Div(a.x, b.x), Div(a.y, b.y), Div(a.z, b.z)); }

		public void SetParent(Transform p) { SetParent(p, true); }
		public void SetParent(Transform p, bool worldPositionStays)
		{
			if (p == m_Parent) return;
			for (Transform t = p; t != null; t = t.m_Parent)
				if (t == this) { Debug.LogError("Cannot parent a transform under itself"); return; }
			bool was = gameObject.activeInHierarchy;
			Vector3 pos = position, scale = lossyScale;
			Quaternion rot = rotation;
			SetParentRaw(p);
			if (worldPositionStays)
			{
				localScale = p == null ? scale : Div(scale, p.lossyScale);
				rotation = rot;
				position = pos;
			}
			gameObject.ActivationChanged(was);
		}

		internal void SetParentRaw(Transform p)
		{
			if (m_Parent != null) m_Parent.children.Remove(this);
			m_Parent = p;
			if (p != null) p.children.Add(this);
		}
		internal void AttachTo(Transform p) { SetParentRaw(p); }

		internal void CopyLocal(Transform to)
		{
			to.localPosition = localPosition;
			to.localScale = localScale;
			to.localRotation = localRotation;
			if (this is RectTransform && to is RectTransform) ((RectTransform)to).sizeDelta = ((RectTransform)this).sizeDelta;
		}

		/// Used when a RectTransform replaces the plain Transform of a GameObject.
		internal void ReplaceWith(Transform t)
		{
			CopyLocal(t);
			if (m_Parent != null) { int i = m_Parent.children.IndexOf(this); m_Parent.children[i] = t; t.m_Parent = m_Parent; }
			foreach (Transform c in children) { c.m_Parent = t; t.children.Add(c); }
			children.Clear();
			m_Parent = null;
		}

		public Transform Find(string path)
		{
			Transform cur = this;
			foreach (string part in path.Split('/'))
			{
				Transform next = null;
				foreach (Transform c in cur.children) if (c.name == part) { next = c; break; }
				if (next == null) return null;
				cur = next;
			}
			return cur;
		}
	}

	public class RectTransform : Transform
	{
		public Vector2 sizeDelta { get; set; }
		/// <summary>
		/// Here anchoredPosition simply reads and writes localPosition, ignoring anchors and pivot,
		/// which Unity's RectTransform takes into account.
		/// </summary>
		public Vector2 anchoredPosition { get { return localPosition; } set { localPosition = new Vector3(value.x, value.y, localPosition.z); } }
		public Vector3 anchoredPosition3D { get { return localPosition; } set { localPosition = value; } }
	}
}
