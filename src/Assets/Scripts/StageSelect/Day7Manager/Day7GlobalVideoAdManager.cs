/*
 * Loads and shows a rewarded video ad and reports the outcome through two callbacks. ShowVideoAd
 * turns on the loading indicator and polls for up to five seconds for a loaded ad. If none is
 * ready, or the device is offline, it shows an alert and calls Day7VideoAdClosed. When the ad
 * closes after a reward was received, Day7VideoAdFinished runs half a second later; otherwise
 * Day7VideoAdClosed fires. A new ad is requested on enable and after every close or timeout.
 */
using UnityEngine;
using System;
using System.Collections;
using GoogleMobileAds.Api;

public class Day7GlobalVideoAdManager : Singleton<Day7GlobalVideoAdManager> {

	#region AdMob

	// 광고 유닛 아이디 
	public string AOSVideoId = "YOUR_ANDROID_REWARDED_AD_UNIT_ID";
	public string IOSVideoId = "YOUR_IOS_REWARDED_AD_UNIT_ID";


	private string mVideoAdUnitId {
		get {
			// Only the iPhone player uses the iOS unit; every other platform, including the
			// editor, uses the Android unit.
			return Application.platform == RuntimePlatform.IPhonePlayer ? IOSVideoId : AOSVideoId;
		}
	}

	// 광고 불러오기 이벤트 핸들러
	public Action Day7VideoAdFinished;
	public Action Day7VideoAdClosed;


	/// <summary>
	/// Set by the rewarded callback and read when the ad closes, which tells a finished view from
	/// an early close.
	/// </summary>
	private bool mVideoAdRewardFlag = false;
	private bool mVideoAdCloseFlag = false;
	private bool misVideoClose = false;
	/// <summary>
	/// RewardBasedVideoAd.Instance is one shared object, so every enabled subscriber to its events,
	/// in this class or another, receives the same ad callbacks.
	/// </summary>
	private RewardBasedVideoAd mRewardBasedVideo {
		get {
			return RewardBasedVideoAd.Instance;
		}
	}

	void Update() {
		// The close handler only raises this flag, and the reward coroutine is started here on the
		// next Update.
		if (mVideoAdCloseFlag) {
			mVideoAdCloseFlag = false;
			StartCoroutine(DelayVideoAdReward());
		}

		if(misVideoClose)
		{
			misVideoClose = false;
			Singleton<GameBase>.Instance.loadingObj.SetLoading(false);
		}
	}

	void OnEnable() {
		// Handlers are attached on each enable and removed in OnDisable, so a disabled manager
		// receives no ad events.
		mRewardBasedVideo.OnAdLoaded += OnRewardBasedVideoLoaded;
		mRewardBasedVideo.OnAdFailedToLoad += OnRewardBasedVideoFailedToLoad;
		mRewardBasedVideo.OnAdOpening += OnRewardBasedVideoOpened;
		mRewardBasedVideo.OnAdStarted += OnRewardBasedVideoStarted;
		mRewardBasedVideo.OnAdRewarded += OnRewardBasedVideoRewarded;
		mRewardBasedVideo.OnAdClosed += OnRewardBasedVideoClosed;
		mRewardBasedVideo.OnAdLeavingApplication += OnRewardBasedVideoLeftApplication;

		LoadRewardBasedVideo();
	}

	void OnDisable() {
		mRewardBasedVideo.OnAdLoaded -= OnRewardBasedVideoLoaded;
		mRewardBasedVideo.OnAdFailedToLoad -= OnRewardBasedVideoFailedToLoad;
		mRewardBasedVideo.OnAdOpening -= OnRewardBasedVideoOpened;
		mRewardBasedVideo.OnAdStarted -= OnRewardBasedVideoStarted;
		mRewardBasedVideo.OnAdRewarded -= OnRewardBasedVideoRewarded;
		mRewardBasedVideo.OnAdClosed -= OnRewardBasedVideoClosed;
		mRewardBasedVideo.OnAdLeavingApplication -= OnRewardBasedVideoLeftApplication;
	}

	/// <summary>
	/// 보상형 광고 준비 -> 광고 이벤트 연결
	/// </summary>
	private void LoadRewardBasedVideo() {
		AdRequest request = new AdRequest.Builder()
			.Build();
		mRewardBasedVideo.LoadAd(request, mVideoAdUnitId);
	}

	/// <summary>
	/// 로딩 후 비디오 광고 보여주기
	/// </summary>
	public void ShowVideoAd() {
		if (Application.internetReachability == NetworkReachability.NotReachable) {
			Singleton<GameBase>.Instance.popupManager.CreateCommonPopup(gameObject, string.Empty, string.Empty, Localization.Get("COMMON_ALERT"), Localization.Get("NETWORK_CHECK_ALERT"), Localization.Get("COMMON_OK"), string.Empty, false, false);
			if (Day7VideoAdClosed != null) Day7VideoAdClosed();
			return;
		}
		Singleton<GameBase>.Instance.loadingObj.SetLoading(true);
		// Stopping by name first keeps a second ShowVideoAd call from running two pollers at once.
		StopCoroutine("CheckVideoAd");
		StartCoroutine("CheckVideoAd");
	}

	private IEnumerator CheckVideoAd() {
		float startTime = Time.time;
		// Polls every frame until the ad reports loaded or 5 seconds pass. For example, a poll
		// started at Time.time 10 gives up on the first frame at or after 15.
		float _intervalTime = 5f;

		while (true) {
			if (mRewardBasedVideo.IsLoaded()) {
				mRewardBasedVideo.Show();
				yield break;
			}
			if (Time.time >= startTime + _intervalTime) {
				Singleton<GameBase>.Instance.loadingObj.SetLoading(false);
				Singleton<GameBase>.Instance.popupManager.CreateCommonPopup(gameObject, string.Empty, string.Empty, Localization.Get("COMMON_ALERT"), Localization.Get("FREE_AD_ALERT"), Localization.Get("COMMON_OK"), string.Empty, false, false);
				LoadRewardBasedVideo();
				if (Day7VideoAdClosed != null) Day7VideoAdClosed();
				yield break;
			}

			yield return new WaitForEndOfFrame();
		}
	}
	public void OnRewardBasedVideoClosed(object sender, EventArgs args) {
		Singleton<GameBase>.Instance.loadingObj.SetLoading(false);

		// A close that follows the rewarded event counts as a finished view. A close without it is
		// treated as a skip and reported through Day7VideoAdClosed.
		if (mVideoAdRewardFlag) {
			mVideoAdCloseFlag = true;
			mVideoAdRewardFlag = false;
		}

		else
		{
			Day7VideoAdClosed.Invoke();
		}

		LoadRewardBasedVideo();

	}

	private IEnumerator DelayVideoAdReward() {
		// Waits half a second after the close before granting the reward.
		yield return new WaitForSeconds(0.5f);
		if (Day7VideoAdFinished != null) {
			// 보상을 주자
			Day7VideoAdFinished();
		}
	}

	public void OnRewardBasedVideoRewarded(object sender, Reward reward) {
		mVideoAdRewardFlag = true;
	}

	public void OnRewardBasedVideoLoaded(object sender, EventArgs args) {
		Debug.LogError("OnRewardBasedVideoLoaded");
	}

	public void OnRewardBasedVideoFailedToLoad(object sender, AdFailedToLoadEventArgs args) {
		Debug.LogError("OnRewardBasedVideoFailedToLoad: " + args.Message);
	}

	public void OnRewardBasedVideoOpened(object sender, EventArgs args) {
		Debug.LogError("OnrewardBasedVideoOpened");
	}

	public void OnRewardBasedVideoStarted(object sender, EventArgs args) {
		Debug.LogError("OnRewardBasedVideoStarted");
	}

	public void OnRewardBasedVideoLeftApplication(object sender, EventArgs args) {
		Debug.LogError("OnRewardBasedVideoLeftApplication");
	}

	#endregion
}
