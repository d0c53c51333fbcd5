// Small replacement of NGUI (Tasharen) written for this project: UIGrid, UIScrollView, UIDragScrollView, NGUIMath.
using System.Collections.Generic;
using UnityEngine;

public class UIGrid : MonoBehaviour
{
	public enum Arrangement { Horizontal, Vertical }
	public enum Sorting { None, Alphabetic }

	public Arrangement arrangement = Arrangement.Horizontal;
	public Sorting sorting = Sorting.None;
	public int maxPerLine = 0;
	public float cellWidth = 200f;
	public float cellHeight = 200f;
	public bool hideInactive = true;

	bool mReposition;

	// Lays the children out at the next Update (as NGUI does).
	public bool repositionNow { set { if (value) { mReposition = true; enabled = true; } } }

	void Start() { Reposition(); }

	void Update()
	{
		if (!mReposition) return;
		mReposition = false;
		Reposition();
	}

	// Places the (active) children in sibling order, or by name when sorted, on cells of cellWidth x cellHeight
	// going right (Horizontal) or down (Vertical), wrapping after maxPerLine when it is > 0.
	public void Reposition()
	{
		List<Transform> list = new List<Transform>();
		for (int i = 0; i < transform.childCount; i++)
		{
			Transform t = transform.GetChild(i);
			if (!hideInactive || t.gameObject.activeSelf) list.Add(t);
		}
		if (sorting == Sorting.Alphabetic) list.Sort((a, b) => string.CompareOrdinal(a.name, b.name));
		int x = 0, y = 0;
		foreach (Transform t in list)
		{
			float z = t.localPosition.z;
			t.localPosition = arrangement == Arrangement.Horizontal
				? new Vector3(cellWidth * x, -cellHeight * y, z)
				: new Vector3(cellWidth * y, -cellHeight * x, z);
			if (++x >= maxPerLine && maxPerLine > 0) { x = 0; ++y; }
		}
	}
}

public class UIScrollView : MonoBehaviour
{
	bool mStored;
	Vector3 mStartPos;
	Vector2 mStartOffset;

	void Awake() { Store(); }

	void Store()
	{
		if (mStored) return;
		mStored = true;
		mStartPos = transform.localPosition;
		UIPanel panel = GetComponent<UIPanel>();
		if (panel != null) mStartOffset = panel.clipOffset;
	}

	// Scrolls back to the start: the panel's first position and clip offset.
	public void ResetPosition()
	{
		Store();
		transform.localPosition = mStartPos;
		UIPanel panel = GetComponent<UIPanel>();
		if (panel != null) panel.clipOffset = mStartOffset;
	}
}

public class UIDragScrollView : MonoBehaviour
{
	public UIScrollView scrollView;
}

public static class NGUIMath
{
	// Bounds of the active widgets under (and on) root, in root's local space (pivot at the widget centre, no rotation).
	public static Bounds CalculateRelativeWidgetBounds(Transform root)
	{
		bool any = false;
		Vector3 min = Vector3.zero, max = Vector3.zero;
		foreach (UIWidget w in root.GetComponentsInChildren<UIWidget>())
		{
			if (!w.enabled || !w.gameObject.activeInHierarchy) continue;
			Vector3 pos = Vector3.zero, scale = Vector3.one;
			for (Transform t = w.transform; t != null && t != root; t = t.parent)
			{
				pos = Vector3.Scale(pos, t.localScale) + t.localPosition;
				scale = Vector3.Scale(scale, t.localScale);
			}
			Vector3 half = new Vector3(w.width * Mathf.Abs(scale.x), w.height * Mathf.Abs(scale.y), 0f) * 0.5f;
			if (!any) { min = pos - half; max = pos + half; any = true; }
			else { min = Vector3.Min(min, pos - half); max = Vector3.Max(max, pos + half); }
		}
		return new Bounds((min + max) * 0.5f, max - min);
	}
}
