// Stand-in for the AdBuddiz SDK: has no ads; a rewarded video fetch or show fires the failure event.
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Every call is logged in Calls, which Engine reset empties. The failure reaches didFail listeners
/// synchronously, inside Fetch or Show. AdBuddizManager's events are never raised.
/// </summary>
public static class AdBuddizBinding
{
	public static readonly List<string> Calls = new List<string>();

	static AdBuddizBinding()
	{
		Engine.OnReset += () => Calls.Clear();
	}

	public static void SetAndroidPublisherKey(string key)
	{
		Calls.Add("SetAndroidPublisherKey " + key);
	}

	public static void CacheAds()
	{
		Calls.Add("CacheAds");
	}

	public static class RewardedVideo
	{
		public static void Fetch()
		{
			Calls.Add("RewardedVideo.Fetch");
			AdBuddizRewardedVideoManager.Fail("NO_MORE_AVAILABLE_ADS");
		}

		public static void Show()
		{
			Calls.Add("RewardedVideo.Show");
			AdBuddizRewardedVideoManager.Fail("NO_MORE_AVAILABLE_ADS");
		}
	}
}

public static class AdBuddizManager
{
	public static event Action<string> didFailToShowAd;
	public static event Action didCacheAd;
	public static event Action didShowAd;
	public static event Action didClick;
	public static event Action didHideAd;

	static AdBuddizManager()
	{
		Engine.OnReset += () => { didFailToShowAd = null; didCacheAd = null; didShowAd = null; didClick = null; didHideAd = null; };
	}
}

public static class AdBuddizRewardedVideoManager
{
	public static event Action didFetch;
	public static event Action<string> didFail;
	public static event Action didComplete;
	public static event Action didNotComplete;

	static AdBuddizRewardedVideoManager()
	{
		Engine.OnReset += () => { didFetch = null; didFail = null; didComplete = null; didNotComplete = null; };
	}

	internal static void Fail(string error)
	{
		if (didFail != null)
			didFail(error);
	}
}
