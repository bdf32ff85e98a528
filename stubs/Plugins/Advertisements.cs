// Stand-in for Unity Ads (UnityEngine.Advertisements): a video is ready after Initialize; Show finishes it.
using System;

namespace UnityEngine.Advertisements
{
	public enum ShowResult { Failed, Skipped, Finished }

	public class ShowOptions
	{
		public bool pause;
		public Action<ShowResult> resultCallback;
	}

	public static class Advertisement
	{
		public static bool isSupported = true;
		public static bool allowPrecache;
		static bool ready;

		public static void Initialize(string gameId, bool testMode) { ready = true; }
		public static bool isReady() { return ready; }

		public static void Show(string zoneId, ShowOptions options)
		{
			options.resultCallback?.Invoke(ShowResult.Finished);
		}
	}
}
