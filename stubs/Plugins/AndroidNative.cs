// Stand-in for Stan's Android Native: sharing prints what would be shared; local notifications are printed and kept.
using System;
using System.Collections.Generic;
using UnityEngine;

public static class AndroidSocialGate
{
	/// <summary>
	/// Only prints the caption here, unlike the plugin, which opens the Android share chooser.
	/// </summary>
	public static void StartShareIntent(string caption, string message, string filters)
	{
		Console.WriteLine("Share: " + caption);
	}

	public static void StartShareIntent(string caption, string message, Texture2D texture, string filters)
	{
		Console.WriteLine("Share: " + caption + " [image " + texture.width + "x" + texture.height + "]");
	}
}

public class AndroidNotificationBuilder
{
	public int id, time;
	public string title, message, iconName, largeIcon;
	public bool silent;

	public AndroidNotificationBuilder(int id, string title, string message, int time)
	{
		this.id = id;
		this.title = title;
		this.message = message;
		this.time = time;
	}

	public void SetIconName(string name) { iconName = name; }
	public void SetLargeIcon(string name) { largeIcon = name; }
	public void SetSilentNotification() { silent = true; }
}

public class SA_Singleton<T> where T : new()
{
	static T _instance;
	public static T instance { get { return _instance ??= new T(); } }
}

public class AndroidNotificationManager
{
	public List<AndroidNotificationBuilder> scheduled = new List<AndroidNotificationBuilder>();

	/// <summary>
	/// Only records and prints the notification; no system notification is scheduled.
	/// </summary>
	public void ScheduleLocalNotification(AndroidNotificationBuilder notification)
	{
		scheduled.Add(notification);
		Console.WriteLine("Notification " + notification.id + " in " + notification.time + "s: " + notification.title + " - " + notification.message);
	}
}
