/*
 * Sets a tab's title color and the visibility of its disable sprite. The private enum values index
 * m_Color, so Active uses element 0 and Deactive uses element 1.
 */
using UnityEngine;

public class TapToggleController : MonoBehaviour
{
	private enum toggleType
	{
		Active,
		Deactive,
		Undefine,
	}

	public UILabel titleLabel;
	public UISprite disableSprite;
	[SerializeField] private Color[] m_Color;

	public WaitPlaceManager.eWaitPlaceType waitPlaceType = WaitPlaceManager.eWaitPlaceType.MAXCOUNT;

	public void OnSetToggleUI(bool _isActive)
	{
		titleLabel.color = _isActive ? m_Color[(int)toggleType.Active] : m_Color[(int)toggleType.Deactive];
		disableSprite.gameObject.SetActive(_isActive);
	}
}
