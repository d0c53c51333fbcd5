/*
 * A charge popup that shows one tab group per charge type, reopening on the last selected type,
 * and passes in-app purchases to the SDK manager by key.
 */
using UnityEngine;

public class ChargeGoodsPop : RPopupController
{
	[HideInInspector] public CommonDefine.eChargeType selectChargeType = CommonDefine.eChargeType.gold;

	// eChargeType 순서 (gold, gotya, eventPage)
	public GameObject[] chargeTapGroup;

	public override void OnOpenPopup()
	{
		base.OnOpenPopup();

		OnSelectTap((int)selectChargeType);
	}

	/// <summary>
	/// An out-of-range value still gets stored as the cast type but leaves every tab group hidden.
	/// </summary>
	public void OnSelectTap(int _chargeType)
	{
		selectChargeType = (CommonDefine.eChargeType)_chargeType;
		for (int i = 0; i < chargeTapGroup.Length; i++)
		{
			chargeTapGroup[i].SetActive(i == _chargeType);
		}
	}

	public void OnBuyGoods(string _inAppKey)
	{
		GameBase.Instance.SDKManager.inAppManager.InAppPurchase(_inAppKey);
	}
}
