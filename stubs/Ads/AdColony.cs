// Stand-in for the AdColony SDK: never has a video; ShowVideoAd reports "not shown".
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Every call is logged in Calls. OnVideoFinished runs synchronously inside ShowVideoAd, and reset
/// clears both.
/// </summary>
public static class AdColony
{
	public static Action<bool> OnVideoFinished;
	public static readonly List<string> Calls = new List<string>();

	static AdColony()
	{
		Engine.OnReset += () => { Calls.Clear(); OnVideoFinished = null; };
	}

	public static void Configure(string appVersion, string appId, params string[] zoneIds)
	{
		Calls.Add("Configure " + appId);
	}

	public static bool IsVideoAvailable(string zoneId)
	{
		Calls.Add("IsVideoAvailable " + zoneId);
		return false;
	}

	public static void ShowVideoAd(string zoneId)
	{
		Calls.Add("ShowVideoAd " + zoneId);
		if (OnVideoFinished != null)
			OnVideoFinished(false);
	}
}
