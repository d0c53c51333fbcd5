/*
 * Runs a quieter version of the rewarded video flow. It shows an ad if one loads within five
 * seconds, and raises OnVideoReward half a second after an ad closes with a reward earned. Offline
 * calls and timeouts end without any alert or callback, and a timeout only requests a new ad. It
 * subscribes to the shared RewardBasedVideoAd instance, so each enabled subscriber gets the same
 * load, reward and close events. A new ad is requested on enable and after every close.
 */
using UnityEngine;
using System;
using System.Collections;
using GoogleMobileAds.Api;

public class Day7VideoManager : Singleton<Day7VideoManager> {

	#region AdMob

	// 광고 유닛 아이디 
	public string AOSVideoId = "YOUR_ANDROID_DAY7_REWARDED_AD_UNIT_ID";
	public string IOSVideoId = "YOUR_IOS_DAY7_REWARDED_AD_UNIT_ID";


	
	private string mVideoAdUnitId {
		get {
			// The iPhone player gets the iOS unit; all other platforms use the Android unit.
			return Application.platform == RuntimePlatform.IPhonePlayer ? IOSVideoId : AOSVideoId;

		}
	}
	
	// 광고 불러오기 이벤트 핸들러
	public event Action OnVideoReward;
	
	/// <summary>
	/// Set on reward and consumed on close to decide whether OnVideoReward fires.
	/// </summary>
	private bool mVideoAdRewardFlag = false;
	private bool mVideoAdCloseFlag = false;
	private bool misVideoClose = false;
	private RewardBasedVideoAd mRewardBasedVideo {
		get {
			return RewardBasedVideoAd.Instance;
		}
	}
	
	void Update() {
		// The close callback only sets the flag; the delayed reward starts from this Update.
		if (mVideoAdCloseFlag) {
			mVideoAdCloseFlag = false;
			StartCoroutine(DelayVideoAdReward());
		}

		if(misVideoClose)
		{
			misVideoClose = false;
		}

	}
	
	void OnEnable() {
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
		// Offline requests return without any feedback, so callers hear nothing unless a reward
		// arrives later.
		if (Application.internetReachability == NetworkReachability.NotReachable) {
			return;
		}
		// Restarting by name keeps only one poller running.
		StopCoroutine("CheckVideoAd");
		StartCoroutine("CheckVideoAd");
	}
	
	private IEnumerator CheckVideoAd() {
		float startTime = Time.time;
		float _intervalTime = 5f;
		
		while (true) {
			if (mRewardBasedVideo.IsLoaded()) {
				mRewardBasedVideo.Show();
				yield break;
			}
			// After 5 seconds without a loaded ad the attempt is dropped and a fresh load is
			// requested for the next call.
			if (Time.time >= startTime + _intervalTime) {
				LoadRewardBasedVideo();
				yield break;
			}
			
			yield return new WaitForEndOfFrame();
		}
	}


	public void OnRewardBasedVideoClosed(object sender, EventArgs args) {
		if (mVideoAdRewardFlag) {
			mVideoAdCloseFlag = true;
			mVideoAdRewardFlag = false;
		}
		
		misVideoClose = true;
		
		LoadRewardBasedVideo();
	}
	
	private IEnumerator DelayVideoAdReward() {
		// Waits 0.5 seconds after the close before raising the reward event.
		yield return new WaitForSeconds(0.5f);
		if (OnVideoReward != null) {
			OnVideoReward();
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
