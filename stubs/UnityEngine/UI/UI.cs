// Stand-in for Unity's uGUI (UnityEngine.UI; engine stand-in): the components BC21ADLib and AnimatedScrollbarValue use, as plain state.
using System;
using UnityEngine.Events;

namespace UnityEngine.UI
{
	/// <summary>
	/// Graphic and MaskableGraphic can be created directly in this stub, unlike Unity, where both
	/// are abstract.
	/// </summary>
	[RequireComponent(typeof(RectTransform))]
	public class Graphic : MonoBehaviour
	{
		public Color color = Color.white;
		public RectTransform rectTransform { get { return transform as RectTransform; } }
	}

	public class MaskableGraphic : Graphic { }

	public class Image : MaskableGraphic
	{
		public Sprite sprite;
	}

	public class RawImage : MaskableGraphic
	{
		public Texture texture;
	}

	public class Text : MaskableGraphic
	{
		public string text = "";
	}

	/// Tests click it with onClick.Invoke().
	public class Button : MonoBehaviour
	{
		[Serializable] public class ButtonClickedEvent : UnityEvent { }
		public ButtonClickedEvent onClick = new ButtonClickedEvent();
	}

	public class Scrollbar : MonoBehaviour
	{
		[SerializeField] float m_Value;
		public float value { get { return m_Value; } set { m_Value = Mathf.Clamp01(value); } }
	}

	public class CanvasScaler : MonoBehaviour
	{
		public Vector2 referenceResolution = new Vector2(800f, 600f);
	}
}
