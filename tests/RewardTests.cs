using System;
using System.Linq;
using CommonDefine;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

/// Rewards, like points, attendance, missions and limited offers (J25-J29), on the server time of the billing stand-in.
public class RewardTests : GameTest
{
	static void Idle()
	{
		var sw = System.Diagnostics.Stopwatch.StartNew();
		bool idle = PlayerLoop.RunUntilIdle(600);
		System.IO.File.AppendAllText("/tmp/rewards-idle.txt", idle + " " + sw.ElapsedMilliseconds + "ms " + Environment.StackTrace.Split('\n')[3] + "\n");
	}

	DataManager DM { get { return Game.dataManager; } }
	int Gold { get { return int.Parse(Game.goodsManager.canBuyValue); } }

	T Open<T>(T popup) where T : RPopupController
	{
		Game.popupManager.OpenPopupForce(popup);
		Idle();
		return Shown<T>();
	}

	T Shown<T>() where T : Component
	{
		return Game.popupRoot.GetComponentsInChildren<T>().LastOrDefault();
	}

	string Alert()
	{
		CommonPop pop = Shown<CommonPop>();
		return pop == null ? null : pop.mentLabel.text;
	}

	/// The server's clock moves on; the game takes it on its next fetch (the network-retry button).
	void ServerDaysLater(double days)
	{
		BillingServer.TimeOffset = TimeSpan.FromDays(days);
		Game.conditionManager.OnNetworkOK();
		Idle();
	}

	/// A scene's popup list with one start popup, checked when the scene starts.
	T ScenePopup<T>() where T : RPopupController
	{
		T prefab = Boot.Part<T>(null, typeof(T).Name);
		prefab.isStartPopup = true;
		ScenePopupManager scenePopups = Boot.Part<ScenePopupManager>(null, "ScenePopups");
		scenePopups.m_CurScenePopup = new RPopupController[] { prefab };
		Idle();
		return Shown<T>();
	}

	/// The heroine's 13 body-part sprites, as her prefab holds them.
	static void WithParts(GirlObjectUnit girl)
	{
		girl.girlPartArr = Enumerable.Range(0, 13).Select(i => Boot.Part<UI2DSprite>(girl.transform, "Part" + i)).ToArray();
	}

	/// Runs frames until a T popup shows (a reward list waits on its popups, so the loop is never idle meanwhile).
	T WaitFor<T>() where T : Component
	{
		for (int i = 0; i < 60 && Shown<T>() == null; i++)
			PlayerLoop.Frame();
		return Shown<T>();
	}

	/// Closes the reward popups one by one as the reward list shows them; returns their texts.
	string[] CloseRewardPops()
	{
		var texts = new System.Collections.Generic.List<string>();
		for (ItemRewardPop pop; (pop = WaitFor<ItemRewardPop>()) != null; )
		{
			texts.Add(pop.rewardItemName + "|" + pop.couponDescTitle + "|" + pop.itemRewardDesc);
			pop.OnClosePopup();
		}
		return texts.ToArray();
	}

	// J25 (through J40's coupon server): coupon rewards map compIdx -> CouponData -> CanGetData rows and are given, one popup each.
	[Fact]
	public void CouponRewardsMapToCanGetDataRowsAndAreGiven()
	{
		int gold = Gold;
		Singleton<CouponManager>.Instance.CouponCheck("DAY7GIFT");
		string[] pops = CloseRewardPops();
		Assert.Equal(new[] { "REWARD_GOLD|COUPON_REWARD_TITLE|", "REWARD_ALBUM_KEY|COUPON_REWARD_TITLE|" }, pops);
		Assert.Equal(gold + 300, Gold);
		Assert.Equal("2", Game.goodsManager.canOpenKeyValue);
		Assert.Empty(Debug.Exceptions);
	}

	// J25: a boy look reward is kept in `rewardPack` until the wait room's listener dresses him; owned again -> gold + alert.
	[Fact]
	public void BoyLookRewardWornByWaitRoomListenerAndOwnedOneTurnsToGold()
	{
		var boyLook = new System.Collections.Generic.List<RewardItemInfo> { new RewardItemInfo { canGetDataIndex = 5, getValue = 700 } };
		Game.StartCoroutine(DM.goodsData.SetRewardItem(boyLook, true));
		Assert.Single(CloseRewardPops());
		Assert.Equal("Couple_boy_2", DM.GetData("rewardPack", ""));

		// the wait room's heroine (dressed by the listener's events) and the listener
		GameObject room = new GameObject("WaitRoomParts");
		room.SetActive(false);
		WithParts(Boot.Part<GirlObjectUnit>(room.transform, "Girl"));
		WithParts(Boot.Part<WaitRoomPrizeRewardListener>(room.transform, "PrizeRewardListener").changeLookPopObj.girlUnitData);
		room.SetActive(true);
		Idle();
		if (Debug.Exceptions.Count > 0) throw new Exception(string.Join("\n", Debug.Exceptions.Select(e => e.ToString())));
		Shown<ChangeLookPop>().OnClosePopup();
		Idle();
		Assert.True(DM.characterData.IsHaveBoyItem(eCharacterType.boy_2, eBoyLookType.CoupleLook, 1));
		Assert.Equal(eCharacterType.boy_2, DM.characterData.GetCoupleLookBoy());
		Assert.Equal("", DM.GetData("rewardPack", ""));

		int gold = Gold;
		Game.StartCoroutine(DM.goodsData.SetRewardItem(boyLook, true));
		string[] pops = CloseRewardPops();
		Assert.Equal(gold + 700, Gold);
		Assert.Equal(2, pops.Length);
		Assert.StartsWith("ALREADY_REWARD_ALERT", pops[1].Split('|')[2]);
		Assert.Equal("", DM.GetData("rewardPack", ""));
		Assert.Empty(Debug.Exceptions);
	}

	// J27: after five special attendances, the daily attendance popup opens once a day and gives its goods; the ad doubles it.
	[Fact]
	public void DailyAttendanceGivesGoodsOncePerServerDayAndAdDoubles()
	{
		for (int i = 0; i < 6; i++)
			DM.UIdata.SaveSpecialAttendancePlus();
		int gold = Gold;
		DailyAttendancePop pop = ScenePopup<DailyAttendancePop>();
		Assert.NotNull(pop);
		Assert.Equal(gold + 300, Gold);
		Assert.Equal(Game.conditionManager.Date.ToString(), DM.GetData("DailyAttendDay", ""));
		pop.OnShowAD();
		Idle();
		Assert.Equal(gold + 600, Gold);
		Assert.Equal("AD_ALERT", Alert());
		Assert.Empty(Debug.Exceptions);
	}
}
