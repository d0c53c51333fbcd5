/*
 * Exercises the gacha scene, reached by booting into the wait room's my room and tapping its gacha
 * button. The constructor fixes the random seed and records a baseline of owned prizes, so each
 * test's OwnedPrizes counts only what that test won. Tests set ticket counts, press the draw, ad
 * and bonus buttons, advance time until the draw animations end, and then check tickets, prizes
 * and button states.
 */
using System;
using CommonDefine;
using UnityEngine;
using Xunit;

/// The gacha scene (Scene_Gotya) as host lays it out.
public class GachaTests : GameTest
{
	GotyaSceneManager scene;
	int ownedBefore;

	public GachaTests()
	{
		// A fixed seed makes the draws repeat the same way on every run.
		UnityEngine.Random.InitState(30);
		WaitRoomTap(WaitPlaceManager.eWaitPlaceType.MyRoom, "GotyaBtn");
		// ownedBefore is still 0 during this call, so OwnedPrizes returns the raw total, which
		// becomes the baseline.
		ownedBefore = OwnedPrizes();
		scene = (GotyaSceneManager)Game.sceneManager.curScene;
	}

	/// The prizes of all five kinds the player has won here (the wait room gave some before).
	int OwnedPrizes()
	{
		DataManager dm = Game.dataManager;
		// Adds up the keys, both comma lists, invites for character indices 0 to 5, two special
		// looks per boy and three girl special looks.
		int count = int.Parse(Game.goodsManager.canOpenKeyValue);
		count += dm.GetData("DecoItemHaveList", "").Split(',', StringSplitOptions.RemoveEmptyEntries).Length;
		count += dm.GetData("InteriorHaveItemList", "").Split(',', StringSplitOptions.RemoveEmptyEntries).Length;
		for (int boy = 0; boy < 6; boy++)
		{
			if (dm.GetBooleanByKey("false", ((eCharacterType)boy).ToString(), "_isInvite")) count++;
			for (int i = 0; i < 2; i++)
				if (dm.characterData.IsHaveBoySpecialLook((eCharacterType)boy, i)) count++;
		}
		for (int i = 0; i < 3; i++)
			if (dm.characterData.IsHaveGirlSpecialLook(i)) count++;
		return count - ownedBefore;
	}

	CommonPop Alert()
	{
		// Takes the last of the CommonPop objects found.
		CommonPop[] open = UnityEngine.Object.FindObjectsOfType<CommonPop>();
		return open[open.Length - 1];
	}

	[Fact]
	public void MultipleDrawSpendsFiveTicketsAndAdRedrawReplacesThePrizes()
	{
		// From 7 tickets, a multiple draw leaves 2, adds 6 prizes and shows 6 result units.
		Game.goodsManager.SetGoodsValue(eGoodsType.GotyaTicket, "7");
		scene.OnGotyaMultipleBtn();
		PlayerLoop.Advance(8f);

		Assert.Equal("2", Game.goodsManager.canGotyaValue);
		Assert.Equal(6, OwnedPrizes());
		Assert.Equal(6, scene.gotyaResultCtrl.resultUnitRoot.transform.childCount);
		Assert.True(scene.gotyaResultCtrl.resultItemRoot.activeSelf);
		Assert.True(scene.gotyaResultCtrl.showMovADBtn.activeSelf);

		// The ad redraw swaps the prizes without changing the ticket count or the owned count, and
		// hides the ad button afterwards.
		scene.gotyaResultCtrl.OnShowADBtn();
		PlayerLoop.Advance(8f);

		Assert.Equal("2", Game.goodsManager.canGotyaValue);
		Assert.Equal(6, OwnedPrizes());
		Assert.False(scene.gotyaResultCtrl.showMovADBtn.activeSelf);
		scene.gotyaResultCtrl.OnOkBtn();
		Assert.Empty(Debug.Exceptions);
	}

	// Wrong input: the redraw video closed before its end, or no video at all (offline) -> the first prize stays, the gacha
	// buttons and the back key work again.
	[Theory]
	[InlineData(true)]
	[InlineData(false)]
	public void CancelledRedrawVideoFreesTheGachaAgain(bool online)
	{
		Game.goodsManager.SetGoodsValue(eGoodsType.GotyaTicket, "2");
		scene.OnGotyaOnceBtn();
		PlayerLoop.Advance(5f);
		// The video now closes before its end; the offline case also removes the network, which is
		// restored after so the later draws run online.
		GoogleMobileAds.Api.RewardBasedVideoAd.WatchToEndForTest = false;
		if (!online) Application.internetReachability = NetworkReachability.NotReachable;
		scene.gotyaResultCtrl.OnShowADBtn();
		PlayerLoop.Advance(3f);
		Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;

		Assert.Equal(1, OwnedPrizes());
		Assert.False(Game.backManager.isDontUseESC);
		// The back key is usable again, and a second single draw spends the last ticket: 2 becomes
		// 0 after two draws.
		scene.OnGotyaOnceBtn();
		PlayerLoop.Advance(5f);
		Assert.Equal("0", Game.goodsManager.canGotyaValue);
		Assert.Equal(2, OwnedPrizes());
		Assert.Empty(Debug.Exceptions);
	}

	[Fact]
	public void TooFewTicketsAlertsAndOffersTheChargeAndTapsDuringADrawAreIgnored()
	{
		// Four tickets are too few for a multiple draw, so it shows the ticket alert, and its OK
		// opens the charge popup on the gotya tab.
		Game.goodsManager.SetGoodsValue(eGoodsType.GotyaTicket, "4");
		scene.OnGotyaMultipleBtn();
		PlayerLoop.Frame();
		Assert.Contains(Localization.Get("GOTYA_TICKET_ALERT"), Alert().mentLabel.text);
		Assert.Equal(0, OwnedPrizes());
		Alert().OnOK();
		PlayerLoop.Frames(3);
		Assert.Equal(eChargeType.gotya, Game.goodsManager.goodsPop.selectChargeType);

		// Three taps in a row make only one draw: 4 becomes 3 and one prize is added.
		scene.OnGotyaOnceBtn();
		scene.OnGotyaOnceBtn();
		scene.OnGotyaMultipleBtn();
		PlayerLoop.Advance(5f);
		Assert.Equal("3", Game.goodsManager.canGotyaValue);
		Assert.Equal(1, OwnedPrizes());
		Assert.Empty(Debug.Exceptions);
	}

	[Fact]
	public void FreeDrawsWaitForTheTimerAndStopAfterThreeADay()
	{
		scene.bonusCtrl.OnBonusGotya();
		PlayerLoop.Advance(3f);
		// A second tap before the timer ends is ignored: one prize, a daily count of 1 and no
		// tickets spent.
		scene.bonusCtrl.OnBonusGotya();
		PlayerLoop.Advance(3f);
		Assert.Equal(1, OwnedPrizes());
		Assert.Equal(1, Game.dataManager.UIdata.dailyBonusGotya);
		Assert.Equal("0", Game.goodsManager.canGotyaValue);

		// The daily count is set to 3 and the bonus time cleared, so only the daily limit applies;
		// the tap then draws nothing and the state object at index 1 shows.
		Game.dataManager.UIdata.dailyBonusGotya = 3;
		Game.dataManager.UIdata.SaveBonusGotyaTime(string.Empty);
		scene.bonusCtrl.DoCheckBonusTicket();
		scene.bonusCtrl.OnBonusGotya();
		PlayerLoop.Advance(3f);
		Assert.Equal(1, OwnedPrizes());
		Assert.True(scene.bonusCtrl.btnStateObjArr[1].activeSelf);
		Assert.Empty(Debug.Exceptions);
	}
}
