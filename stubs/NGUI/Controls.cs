// Small replacement of NGUI (Tasharen) written for this project: progress bar/slider, toggle, input, drag-drop item, camera.
// Values only (no input handling); setting a value fires onChange with `current` set to the control, as in NGUI.
using System.Collections.Generic;
using UnityEngine;

public class UIProgressBar : MonoBehaviour
{
	public static UIProgressBar current;
	public List<EventDelegate> onChange = new List<EventDelegate>();
	[SerializeField] float mValue = 1f;

	public float value
	{
		get { return mValue; }
		set
		{
			float v = Mathf.Clamp01(value);
			if (v == mValue) return;
			mValue = v;
			UIProgressBar prev = current;
			current = this;
			EventDelegate.Execute(onChange);
			current = prev;
		}
	}
}

public class UISlider : UIProgressBar
{
}

public class UIToggle : MonoBehaviour
{
	public static UIToggle current;
	public List<EventDelegate> onChange = new List<EventDelegate>();
	[SerializeField] bool mValue;

	public bool value
	{
		get { return mValue; }
		set
		{
			if (value == mValue) return;
			mValue = value;
			UIToggle prev = current;
			current = this;
			EventDelegate.Execute(onChange);
			current = prev;
		}
	}
}

public class UIInput : MonoBehaviour
{
	public string value = "";
}

public class UIDragDropItem : MonoBehaviour
{
}

/// A button: a tap (the UICamera's OnClick message) runs its On Click list.
public class UIButton : MonoBehaviour
{
	public List<EventDelegate> onClick = new List<EventDelegate>();

	void OnClick() { EventDelegate.Execute(onClick); }
}

public class UICamera : MonoBehaviour
{
	public bool useMouse = true;
	public bool useTouch = true;
}
