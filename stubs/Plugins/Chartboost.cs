// Stand-in for the Chartboost SDK (ChartboostSDK): a cached rewarded video or interstitial is ready; showing a video completes it.
using System;

namespace ChartboostSDK
{
	public class CBLocation
	{
		public static readonly CBLocation Default = new CBLocation();
	}

	public static class Chartboost
	{
		public static event Action<CBLocation, int> didCompleteRewardedVideo;
		public static event Action<CBLocation> didDismissRewardedVideo;
		static bool video, interstitial;

		public static bool hasRewardedVideo(CBLocation location) { return video; }
		public static bool hasInterstitial(CBLocation location) { return interstitial; }
		public static void cacheRewardedVideo(CBLocation location) { video = true; }
		public static void cacheInterstitial(CBLocation location) { interstitial = true; }

		/// <summary>
		/// Completes and dismisses at once with reward 0, then counts as cached again; the SDK
		/// plays an ad first.
		/// </summary>
		public static void showRewardedVideo(CBLocation location)
		{
			video = false;
			didCompleteRewardedVideo?.Invoke(location, 0);
			didDismissRewardedVideo?.Invoke(location);
			video = true;
		}

		public static void showInterstitial(CBLocation location)
		{
			Console.WriteLine("Chartboost: interstitial shown and dismissed");
			interstitial = false;
		}
	}
}
