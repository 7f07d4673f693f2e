// Stand-in for Unity Ads: ready once initialized; Show reports Finished through the callback.
using System;
using System.Collections.Generic;

namespace UnityEngine.Advertisements
{
	public enum ShowResult { Failed, Skipped, Finished }

	public class ShowOptions
	{
		public Action<ShowResult> resultCallback;
	}

	public static class Advertisement
	{
		public static readonly List<string> Shown = new List<string>();
		static bool initialized;
		public static bool isSupported { get { return true; } }

		static Advertisement()
		{
			Engine.OnReset += () => { Shown.Clear(); initialized = false; };
		}

		public static void Initialize(string gameId, bool testMode)
		{
			initialized = true;
		}

		public static bool IsReady(string zoneId)
		{
			return initialized;
		}

		public static void Show(string zoneId, ShowOptions options)
		{
			// No ad plays. The callback runs at once with Finished if Initialize was called, and
			// with Failed otherwise.
			ShowResult result = initialized ? ShowResult.Finished : ShowResult.Failed;
			Shown.Add(zoneId);
			if (options != null && options.resultCallback != null)
				options.resultCallback(result);
		}
	}
}
