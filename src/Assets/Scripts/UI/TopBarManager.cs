/*
 * Keeps the top bar's currency display current: while enabled it listens to three goods-value
 * events and, on any of them, rereads every total from the goods manager instead of using the
 * event values, so change labels stay hidden.
 */
using UnityEngine;

public class TopBarManager : MonoBehaviour
{
	public GameObject chargeGroup;
	public GameObject freeChargeGroup;
	public GoodsContents goodsContents;
	public UILabel albumKeyLabel;

	private void OnEnable()
	{
		EventManager.EVENT_CANBUYVALUE += ActionGoodsValue;
		EventManager.EVENT_CANGOTYAVALUE += ActionGoodsValue;
		EventManager.EVENT_CANOPENKEYVALUE += ActionGoodsValue;
		// Refreshing here picks up changes made while the bar was disabled and unsubscribed.
		RefreshGoods();
	}

	private void OnDisable()
	{
		// Matching the subscriptions in OnEnable keeps handlers from stacking up over repeated
		// enable cycles.
		EventManager.EVENT_CANBUYVALUE -= ActionGoodsValue;
		EventManager.EVENT_CANGOTYAVALUE -= ActionGoodsValue;
		EventManager.EVENT_CANOPENKEYVALUE -= ActionGoodsValue;
	}

	private void ActionGoodsValue(string _changeValue, string _totalValue)
	{
		RefreshGoods();
	}

	// 보유 재화 표시
	private void RefreshGoods()
	{
		RGoodsManager goodsManager = GameBase.Instance.goodsManager;
		goodsContents.OnEventSetGold("0", goodsManager.canBuyValue);
		goodsContents.OnEventSetGotyaTicket("0", goodsManager.canGotyaValue);
		albumKeyLabel.text = goodsManager.canOpenKeyValue;
	}

	// 상단 바 보이기 (스토리 씬은 인자 없이 숨김)
	public void SetTopBarGroup(bool _isShow = false, bool _isShowChargeGroup = true)
	{
		gameObject.SetActive(_isShow);
		// chargeGroup is set even when hiding, so the no-argument call leaves it active for the
		// next time the bar is shown.
		chargeGroup.SetActive(_isShowChargeGroup);
	}

	public void SetFreeChargeGroup(bool _isShow)
	{
		freeChargeGroup.SetActive(_isShow);
	}

	// 무료 충전 (Tnk 오퍼월)
	public void OnTNK()
	{
		GameBase.Instance.SDKManager.FreeCharge(0);
	}
}
