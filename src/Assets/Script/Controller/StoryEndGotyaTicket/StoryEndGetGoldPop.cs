/*
 * Story-end popup that plays the gold sound when enabled and shows the given gold amount in both
 * labels.
 */
using UnityEngine;

public class StoryEndGetGoldPop : StoryEndObjectController {

	public UILabel	goldCountLabel;
	public UILabel	goldDescLabel;
	
	private void OnEnable()
	{
		// 골드 획득 사운드 출력.
		AudioController.Play("effect_gold");
	}
	
	public void SetGetGold(string _getGold)
	{
		// 골드 정보 세팅.
		goldCountLabel.text = _getGold;
		// The amount string fills the {0} slot of the localized message.
		goldDescLabel.text = string.Format(Localization.Get("GET_GOLD_VALUE_ALERT"), _getGold);
	}
}
