using UnityEngine;
using System;

// Local notifications. This build has no notification plug-in: nothing is scheduled.
public static class cNotifications
{
	public static void ProcessNotifications()
	{
		Debug.Log("Notifications: no local notification service in this build");
	}

	public static double ConvertToUnixTimestamp(DateTime date)
	{
		return cUtils.ConvertFromTimeToUnix(date);
	}
}
