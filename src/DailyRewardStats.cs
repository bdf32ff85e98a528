/*
 * Keeps the daily-reward streak in player prefs and counts dates as whole calendar days since a
 * fixed epoch, so the stored claim day can be compared with today.
 */
using System;

public static class DailyRewardStats
{
	private static readonly DateTime epoch = new DateTime(2015, 1, 1);

	public static int streak
	{
		get
		{
			return SPlayerPrefs.GetInt("streak", 0);
		}
		set
		{
			SPlayerPrefs.SetInt("streak", value);
		}
	}

	public static bool doStreak
	{
		get
		{
			// A missing "days" key reads 0, so a reward is due on any date after the epoch.
			return SPlayerPrefs.GetInt("days", 0) < GetToday();
		}
	}

	public static int GetDays(DateTime _date)
	{
		return (int)(_date.Date - epoch).TotalDays;
	}

	public static int GetToday()
	{
		return GetDays(DateTime.Now);
	}
}
