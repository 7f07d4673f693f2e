// Stand-in for the Android Native plug-in's local notifications: keeps the scheduled and the
// cancelled ones in lists; shows nothing.
using System.Collections.Generic;
using UnityEngine;

public class LocalNotificationTemplate
{
	public int id;
	public string title;
	public string message;
	public int delaySeconds;
}

public class AndroidNotificationManager : SA_Singleton<AndroidNotificationManager>
{
	public static readonly List<LocalNotificationTemplate> Scheduled = new List<LocalNotificationTemplate>();
	public static readonly List<LocalNotificationTemplate> Cancelled = new List<LocalNotificationTemplate>();
	static int lastId;

	static AndroidNotificationManager()
	{
		Engine.OnReset += () => { Scheduled.Clear(); Cancelled.Clear(); lastId = 0; };
	}

	public int ScheduleLocalNotification(string title, string message, int seconds)
	{
		// Ids count up from 1 and restart after Engine reset. Nothing is posted to the device.
		LocalNotificationTemplate n = new LocalNotificationTemplate { id = ++lastId, title = title, message = message, delaySeconds = seconds };
		Scheduled.Add(n);
		return n.id;
	}

	public void CancelAllLocalNotifications()
	{
		Cancelled.AddRange(Scheduled);
		Scheduled.Clear();
	}
}
