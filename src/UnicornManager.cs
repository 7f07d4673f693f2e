/*
 * Shows rewarded video ads by rotating among the AdColony, Unity Ads and AdBuddiz integrations,
 * then runs one stored callback. ShowVideoAd stores the callback and call kind, shows the loading
 * screen and steps to the next network. Each failure goes through TryAnotherVideo, which moves on
 * until three attempts have been made. The network index persists between requests, so a new
 * request starts one network after the last one tried. When GameManager reports IsPremium, the
 * callback runs at once without an ad.
 */
using UnityEngine;
using UnityEngine.Advertisements;

public class UnicornManager : MonoBehaviour {

	private UnicornCallback videoCallback;

	private bool showUnityAds = false;
	void Start () {
		AdColony.OnVideoFinished = OnVideoFinished;

		AdColony.Configure("version:" + GameManager.version + ",store:google", "ADCOLONY_APP_ID", "ADCOLONY_ZONE_DEFAULT", "ADCOLONY_ZONE_AUTO_ATTACK", "ADCOLONY_ZONE_BOX_COIN", "ADCOLONY_ZONE_BOX_GEM", "ADCOLONY_ZONE_FAIRY_COIN" );

		if(Advertisement.isSupported) {
			// Test mode for Unity Ads follows GameManager's isTest flag.
			Advertisement.Initialize("UNITY_ADS_GAME_ID", GameManager.Instance.isTest);
		}

		AdBuddizBinding.SetAndroidPublisherKey( "ADBUDDIZ_PUBLISHER_KEY" );

		AdBuddizBinding.CacheAds();
	}

	private int videoAdsIdx = 0;
	private int videoTryCount = 0;

	private VideoAdCall currentCall;

	public void PlayAVideo() {
		string zone = "ADCOLONY_ZONE_DEFAULT";

		// The call kind picks the AdColony zone, and any other value keeps the default zone.
		switch (currentCall) {
		case VideoAdCall.AUTO_ATTACK:zone= "ADCOLONY_ZONE_AUTO_ATTACK";break;
		case VideoAdCall.BOX_COIN:zone= "ADCOLONY_ZONE_BOX_COIN";break;
		case VideoAdCall.BOX_GEM:zone= "ADCOLONY_ZONE_BOX_GEM";break;
		case VideoAdCall.FAIRY_COIN:zone= "ADCOLONY_ZONE_FAIRY_COIN";break;
		}

		if (AdColony.IsVideoAvailable(zone)) {
			Debug.Log("Play AdColony Video");
			AdColony.ShowVideoAd(zone);
		} else {
			Debug.Log("Video Not Available");
			TryAnotherVideo();
		}
	}


	private void OnVideoFinished(bool ad_was_shown) {
		Debug.Log("On Video Finished   " + ad_was_shown);
		// A video that was not shown counts as a failed attempt and moves to the next network.
		if (!ad_was_shown) {
			TryAnotherVideo();
			return;
		}

		if (videoCallback != null) {
			UIManager.Instance.CloseLoading();
			videoCallback();
			videoCallback = null;
		}
	}

	void HandleShowResult (ShowResult result) {
	    switch (result) {
	        case ShowResult.Finished:
	            UIManager.Instance.CloseLoading();

				GameManager.Log("The ad was successfully shown.");

	            if (videoCallback != null){
		            videoCallback();
	            }
	            videoCallback = null;
	            break;
	        // A skip shows a message but neither closes loading nor runs the callback.
	        case ShowResult.Skipped:
	            GameManager.Log ("The ad was skipped before reaching the end.");
	            UIManager.Instance.OpenMessage(GameManager.Instance.GetText("fail_show_video_ad"));
	            break;
	        case ShowResult.Failed:
	            Debug.LogError ("The ad failed to be shown.");
	            TryAnotherVideo();
	            break;
	    }
	}

	private void ShowNextVideo () {
		// Cycles 0, 1, 2, 0, where 0 is AdColony, 1 Unity Ads and 2 AdBuddiz. From the initial 0,
		// the first request goes to Unity Ads.
		videoAdsIdx = videoAdsIdx == 2 ? 0 : videoAdsIdx+1;
		if (videoAdsIdx == 0 ) 
			PlayAVideo();
		else if (videoAdsIdx == 1){
			ShowUnityAds();
		} else if (videoAdsIdx == 2){
			// AdBuddiz only fetches here, and DidFetch shows the video once the fetch succeeds.
			AdBuddizBinding.RewardedVideo.Fetch();
		}
	}

	private void TryAnotherVideo () {
		GameManager.Log("TryAnotherVideo  videoAdsIdx = "+videoAdsIdx+" // videoTryCount = "+videoTryCount);
		// Example: Unity Ads not ready gives count 1, AdBuddiz DidFail gives 2, and AdColony
		// unavailable gives 3. Loading then closes and the callback runs even though no video
		// played.
		videoTryCount ++;
		if (videoTryCount==3) {
			UIManager.Instance.CloseLoading();
			if (videoCallback != null){
	            videoCallback();
            }
            videoCallback = null;
			return;
		}
		ShowNextVideo();
	}

	private void ShowUnityAds () {
		string zone = "rewardedVideoZone";
		// Same call-to-zone mapping as PlayAVideo, using Unity Ads placement names.
		switch (currentCall) {
		case VideoAdCall.AUTO_ATTACK:zone= "autoAttack";break;
		case VideoAdCall.BOX_COIN:zone= "boxCoin";break;
		case VideoAdCall.BOX_GEM:zone= "boxGem";break;
		case VideoAdCall.FAIRY_COIN:zone= "eviCoin";break;
		}

        if(Advertisement.IsReady(zone))
        {
            var options = new ShowOptions
            {
                resultCallback = HandleShowResult
            };
            Advertisement.Show(zone, options);
        } else {
			GameManager.Log(string.Format("Ads not ready for zone '{0}'", zone));
			TryAnotherVideo();
		}
    }

	public void ShowVideoAd ( VideoAdCall call, UnicornCallback callback ) {
		if (GameManager.Instance.IsPremium) {
			if (callback != null) callback();
			return;
		}

		UIManager.Instance.Loading();

		GameManager.Log("ShowVideoAd   "+ call);
		// Resetting the count gives each request three attempts, and replacing the callback drops
		// any earlier pending one.
		videoTryCount = 0;
		videoCallback = callback;

		currentCall = call;
		ShowNextVideo();
	}

	private void VideoCallback ( object sender, System.EventArgs e ) {
		UIManager.Instance.CloseLoading();

		if (videoCallback != null) {
			videoCallback();
		}
		videoCallback = null;
	}

	public void ShowBanner ( bool show ) {

	}

	/// <summary>
	/// These subscriptions are removed in OnDisable, so a disabled manager receives no AdBuddiz
	/// events.
	/// </summary>
	void OnEnable()
    {
    	Debug.Log("UnicornManager.OnEnable");

		AdBuddizManager.didFailToShowAd += DidFailToShowAd;
		AdBuddizManager.didCacheAd += DidCacheAd;
		AdBuddizManager.didShowAd += DidShowAd;
		AdBuddizManager.didClick += DidClick;
		AdBuddizManager.didHideAd += DidHideAd;
		
		AdBuddizRewardedVideoManager.didFetch += DidFetch;
		AdBuddizRewardedVideoManager.didFail += DidFail;
		AdBuddizRewardedVideoManager.didComplete += DidComplete;
		AdBuddizRewardedVideoManager.didNotComplete += DidNotComplete;
    }

    void OnDisable()
    {
    	Debug.Log("UnicornManager.OnDiable");

		AdBuddizManager.didFailToShowAd -= DidFailToShowAd;
		AdBuddizManager.didCacheAd -= DidCacheAd;
		AdBuddizManager.didShowAd -= DidShowAd;
		AdBuddizManager.didClick -= DidClick;
		AdBuddizManager.didHideAd -= DidHideAd;
		
		AdBuddizRewardedVideoManager.didFetch -= DidFetch;
		AdBuddizRewardedVideoManager.didFail -= DidFail;
		AdBuddizRewardedVideoManager.didComplete -= DidComplete;
		AdBuddizRewardedVideoManager.didNotComplete -= DidNotComplete;
    }

	void DidFailToShowAd(string adBuddizError) { Debug.Log("Unity: DidFailToShowAd: " + adBuddizError); }
	void DidCacheAd() { Debug.Log("Unity: DidCacheAd"); }
	void DidShowAd() { Debug.Log("Unity: DidShowAd"); }
	void DidClick() { Debug.Log("Unity: DidClick"); }
	void DidHideAd() { Debug.Log("Unity: DidHideAd"); }

	void DidFetch() { 
		Debug.Log("Unity: DidFetch");
		AdBuddizBinding.RewardedVideo.Show();
	}

	void DidFail(string adBuddizError) { 
		Debug.Log("Unity: DidFail: " + adBuddizError);
		TryAnotherVideo();
	}

	/// <summary>
	/// Completion closes loading and runs the callback at most once, since it is cleared right
	/// after.
	/// </summary>
	void DidComplete() {
		UIManager.Instance.CloseLoading();
		if (videoCallback != null) {
			videoCallback();
		}
		videoCallback = null;

		Debug.Log("Unity: DidComplete"); 

	}

	/// <summary>
	/// An incomplete AdBuddiz video is only logged, leaving the loading screen and callback as they
	/// are.
	/// </summary>
	void DidNotComplete() { Debug.Log("Unity: DidNotComplete"); }

}
