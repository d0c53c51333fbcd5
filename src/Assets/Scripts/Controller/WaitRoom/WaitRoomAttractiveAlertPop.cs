/*
 * Shows a brief attraction alert. InitObj fills the percent text, the localized change message and
 * the progress bar, then activates the root and replays the tween from its start. The root stays
 * hidden on enable and is hidden again when the tween ends.
 */
using UnityEngine;

public class WaitRoomAttractiveAlertPop : MonoBehaviour
{
	public UISlider progressBar;
	public UILabel attractionPercent;
	public UILabel alertValueLabel;
	public UITweener showTween;
	public GameObject objRoot;

	void OnEnable()
	{
		objRoot.SetActive(false);
	}

	public void InitObj(string _changeValue, float _progressBarRate, string _attractionPercent)
	{
		attractionPercent.text = _attractionPercent;
		alertValueLabel.text = string.Format(Localization.Get("ATTRACTION_ALERT", true), _changeValue);
		progressBar.value = _progressBarRate;

		ShowTween();
	}

	private void ShowTween()
	{
		objRoot.SetActive(true);
		showTween.ResetToBeginning();
		showTween.PlayForward();
	}

	public void OnEndShowTween()
	{
		objRoot.SetActive(false);
	}
}
