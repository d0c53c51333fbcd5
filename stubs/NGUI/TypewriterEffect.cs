// Small replacement of NGUI (Tasharen) written for this project: TypewriterEffect.
// On enable or ResetToBeginning it takes the UILabel's text (on the same object) at its next Update and reveals it
// charsPerSecond characters a second, then fires onFinished. While typing it counts in PlayerLoop.Busy.
using System.Collections.Generic;
using UnityEngine;

[RequireComponent(typeof(UILabel))]
public class TypewriterEffect : MonoBehaviour
{
	public static TypewriterEffect current;

	public int charsPerSecond = 20;
	public List<EventDelegate> onFinished = new List<EventDelegate>();

	UILabel mLabel;
	string mFullText = "";
	float mShown;
	bool mReset = true;
	bool mActive;
	bool mBusy;

	public bool isActive { get { return mActive; } }

	void SetBusy(bool busy)
	{
		if (busy == mBusy) return;
		mBusy = busy;
		PlayerLoop.Busy += busy ? 1 : -1;
	}

	public void ResetToBeginning()
	{
		mReset = true;
		mActive = true;
		if (isActiveAndEnabled) SetBusy(true);
	}

	public void Finish()
	{
		if (!mActive) return;
		if (mLabel == null) mLabel = GetComponent<UILabel>();
		if (mReset && mLabel != null) mFullText = mLabel.text;
		mActive = false;
		mReset = false;
		SetBusy(false);
		if (mLabel != null) mLabel.text = mFullText;
		TypewriterEffect prev = current;
		current = this;
		EventDelegate.Execute(onFinished);
		current = prev;
	}

	void OnEnable() { ResetToBeginning(); }
	void OnDisable() { SetBusy(false); }
	void OnDestroy() { SetBusy(false); }

	void Update()
	{
		if (!mActive) return;
		if (mLabel == null) mLabel = GetComponent<UILabel>();
		if (mLabel == null) return;
		if (mReset)
		{
			mReset = false;
			mFullText = mLabel.text;
			mShown = 0f;
			SetBusy(true);
		}
		mShown += Mathf.Max(charsPerSecond, 1) * Time.deltaTime;
		if (mShown >= mFullText.Length) { Finish(); return; }
		mLabel.text = mFullText.Substring(0, (int)mShown);
	}
}
