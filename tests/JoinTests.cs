using System.Linq;
using CommonDefine;
using UnityEngine;
using Xunit;

/// Parts that meet across features: album keys after a cloud restore, the video mission, a time event after a restore
/// (the start-popup conditions: BaseTests.ScenePopupsOpenInTurnAndCountTheirShowings).
public class JoinTests : GameTest
{
	static void Idle() { PlayerLoop.RunUntilIdle(600); }

	DataManager DM { get { return Game.dataManager; } }
	int Gold { get { return int.Parse(Game.goodsManager.canBuyValue); } }

	T Shown<T>() where T : Component
	{
		return Game.popupRoot.GetComponentsInChildren<T>().LastOrDefault();
	}

	/// A save of an earlier install in the cloud, then this install's own play (reinstalled: local data gone).
	void CloudSaveThenReinstall()
	{
		// Connecting first gives SaveCloud a signed-in connection.
		GooglePlayConnection.Instance.Connect();
		Idle();
		DM.SaveCloud();
		Idle();
		// The cloud copy is kept and the local one is gone, as after a reinstall.
		PlayerPrefs.DeleteAll();
	}

	/// The login popup's cloud button, then "take the cloud's save".
	void RestoreFromCloud()
	{
		LoginManager login = Object.FindObjectOfType<LoginManager>();
		// The cloud button opens the choice, and the next call takes the cloud save over the local
		// one.
		login.OnCloud();
		Idle();
		login.OnSaveCloudDataToLocal();
		Idle();
	}

	// The 10 album keys restored from the cloud are the ones the album shows and spends, not this install's 1.
	[Fact]
	public void KeysRestoredFromTheCloudAreShownAndSpent()
	{
		// Saved before the cloud save, so the cloud holds 10 keys.
		DM.SaveCurData(RGoodsManager.CAN_OPEN_KEY_VALUE, "10");
		CloudSaveThenReinstall();
		// This install's own count is 1, so a shown 10 can only come from the cloud.
		Game.goodsManager.SetGoodsValue(eGoodsType.AlbumKey, "1");
		Assert.Equal("1", Game.goodsManager.canOpenKeyValue);

		RestoreFromCloud();
		WaitRoomTap(WaitPlaceManager.eWaitPlaceType.MyRoom, "AlbumBtn");
		Object.FindObjectOfType<MemoryAlbumSelectPop>().OnNineteenBtn();
		Idle();
		AlbumSceneManager album = AlbumSceneManager.Instance;
		Assert.Equal("10", album.storyKeyCountLabel.text);
		album.GetComponentInChildren<AlbumChapterSelectController>(true).unitRoot.GetComponentsInChildren<AlbumChapterUnit>()[0].OnGoStoryPage();
		album.GetComponentInChildren<AlbumStoryController>(true).btnRoot.GetComponentsInChildren<AlbumStoryUnits>()[1].OnGoStoryBtn();
		Assert.Contains("Use 1 album key to open Jiwoo's story?", Shown<CommonPop>().mentLabel.text);
		Shown<CommonPop>().OnOK();
		// Ten restored keys minus the one spent leaves 9.
		Assert.Equal("9", DM.GetData(RGoodsManager.CAN_OPEN_KEY_VALUE));
		Assert.Empty(Debug.Exceptions);
	}

	// Three videos from the special mission's video button count MovAds 3, and only the finished tier pays.
	[Fact]
	public void ThreeMissionVideosCountAndPayTheTier()
	{
		WaitRoom();
		Tap("SpecialRewardBtn");
		SpecialRewardMissionUnit unit = Shown<SpecialRewardPop>().specialRewardRoot.GetComponentsInChildren<SpecialRewardMissionUnit>()[0];
		Assert.True(unit.showVideoAdBtn.activeSelf);	// the MovAds mission
		int gold = Gold;
		unit.OnGetCompleteReward();	// 0/3: nothing
		Assert.Equal(gold, Gold);
		for (int i = 0; i < 3; i++)
		{
			unit.OnShowVideoAds();
			PlayerLoop.Advance(1f);	// the reward comes 0.5 s after the video closes
			Idle();
		}
		Assert.Equal(3, DM.characterData.GetMissionCount(eSpecialRewardType.MovAds));
		unit.OnGetCompleteReward();
		// The first tier pays 300 gold.
		Assert.Equal(gold + 300, Gold);
		Assert.Equal(1, DM.characterData.GetSpecialRewardCompleteCount(eSpecialRewardType.MovAds));
		Assert.Equal("gold_off", unit.goldStateSprite.spriteName);	// next tier: 3/5
		Assert.Empty(Debug.Exceptions);
	}

	// The grand-open event received before the cloud save is not paid again after a restore of that save.
	[Fact]
	public void RestoreDoesNotPayAReceivedEventAgain()
	{
		// The extra 300 is the grand-open event's gold, paid on the first entry to the main scene.
		int gold = Gold + 300;
		Go(eScene.Scene_Main, true);
		Assert.Equal(gold, Gold);
		// The cap of 10 keeps a popup that will not close from hanging the test.
		for (int i = 0; i < 10 && !Game.popupManager.IsNullList(); i++)	// the main scene's ads and the event's reward popups closed
		{
			Game.popupManager.RemoveForceCurPop();
			Idle();
		}
		CloudSaveThenReinstall();
		// RestoreFromCloud looks up the LoginManager in the intro scene loaded here.
		Go(eScene.Scene_Intro, true);
		RestoreFromCloud();
		Assert.Equal(gold, Gold);

		// Entering the main scene again must pay nothing and show no reward popup.
		Go(eScene.Scene_Main, true);
		Assert.Equal(gold, Gold);
		Assert.Null(Shown<GetEventItemRewardPop>());
		Assert.Empty(Debug.Exceptions);
	}
}
