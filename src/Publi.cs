using UnityEngine;
using System;


public static class Publi {
	const int maxVideos = 5;
	public const int runeReward = 1;

	static float time;

	#region VideoSistem
	/// <summary>
	/// Comprueba si se puede hacer un video
	/// </summary>
	/// <value><c>true</c> if video disponible; otherwise, <c>false</c>.</value>
	public static bool  videoDisponible
	{
		get
		{
			return BannerUnity.instance.videoDisponible || BannerChartboost.instance.videoDisponible;
		}
		set
		{
		}
	}

	public static int runeVideos
	{
		get
		{
			// On the first read of a new day the count refills to maxVideos (5); seenVideos holds
			// videos left.
			if (SPlayerPrefs.GetInt("vdDate",0) < DailyRewardStats.GetDays(DateTime.Now))
			{
				SPlayerPrefs.SetInt("vdDate",DailyRewardStats.GetDays(DateTime.Now));
				SPlayerPrefs.SetInt("seenVideos",maxVideos);
			}
			return SPlayerPrefs.GetInt("seenVideos",0);
		}
		set
		{
			SPlayerPrefs.SetInt("seenVideos",value);
		}
	}

	/// <summary>
	/// Hagas un video
	/// </summary>
	public static string VerVideo ()
	{
		// Unity Ads is tried before Chartboost.
		if (BannerUnity.instance.videoDisponible)
		{
			BannerUnity.instance.VerVideo();
			return "UnityAds";
		}
		else if (BannerChartboost.instance.videoDisponible)
		{
			BannerChartboost.instance.VerVideo();
			return "ChartBoost";
		}
		return "None";
	}

	/// <summary>
	/// Le pedimos si tiene interstitial disponible
	/// </summary>
	/// <returns>=> la red que muestra el interstitial, o "None"</returns>
	public static string CheckInterstitial()
	{
		if(Stats.noAds)
			return "None";
		// time starts at 0, so no interstitial appears in the first 300 seconds, then at most one
		// per 300 seconds.
		if(Time.realtimeSinceStartup - time < 300f)
			return "None";

		if(BannerChartboost.instance.interstitialDisponible){
			BannerChartboost.instance.VerInterstitial();
			Publi.time = Time.realtimeSinceStartup;
			return "ChartBoost";
		}
		return "None";
	}






	#endregion

	#region game financing
	public static void GoIngame ()
	{

	}
	#endregion

	static void VideoStore()
	{
		runeVideos--;
		Stats.AddFeathers(runeReward);
	}
	/// <summary>
	/// El metodo por el que vuelven de un video
	/// </summary>
	public static void Return()
	{
		// With the store hidden the video grants a free revive; otherwise it pays runeReward
		// feathers.
		if (!StoreGeneral.instance.store.gameObject.activeSelf)
		{
			StoreGeneral.instance.saveme.Hide();
			Control.instance.PickFreeRevive();
			StoreGeneral.instance.jackpot.Show();
		}
		else
		{
			VideoStore();
		}
	}
}
