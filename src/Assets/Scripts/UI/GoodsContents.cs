/*
 * Fills the gold and gotya-ticket displays, where each pair shows a total and a signed change, and
 * the change label is hidden when the change is zero.
 */
using UnityEngine;

public class GoodsContents : MonoBehaviour
{
	public UILabel goldLabel;
	public UILabel goldChangeLabel;
	public UILabel gotyaTicketLabel;
	public UILabel gotyaTicketChangeLabel;

	public void OnEventSetGold(string _changeValue, string _totalValue)
	{
		SetValue(goldLabel, goldChangeLabel, _changeValue, _totalValue);
	}

	public void OnEventSetGotyaTicket(string _changeValue, string _totalValue)
	{
		SetValue(gotyaTicketLabel, gotyaTicketChangeLabel, _changeValue, _totalValue);
	}

	private void SetValue(UILabel _totalLabel, UILabel _changeLabel, string _changeValue, string _totalValue)
	{
		// Example: "5" shows "+5", "-3" shows "-3", and "0" hides the label; int.Parse throws on a
		// non-integer string.
		int change = int.Parse(_changeValue);
		_totalLabel.text = _totalValue;
		_changeLabel.text = change > 0 ? "+" + change : change.ToString();
		_changeLabel.gameObject.SetActive(change != 0);
	}
}
