using UnityEngine;
using System;

// The seasonal event (with its sale): its type and time window come from the server in cMasterPrefs.EventsServerDates,
// "type,start,end" (unix seconds). No window, no event.
public static class cEventsManager
{
	private static int eventType = 0;
	private static int eventStart = 0;
	private static int eventEnd = 0;

	public static void InitializeEvents()
	{
		eventType = eventStart = eventEnd = 0;
		string[] dates = cMasterPrefs.Instance.EventsServerDates.Split(',');
		if (dates.Length != 3)
			return;

		int.TryParse(dates[0], out eventType);
		int.TryParse(dates[1], out eventStart);
		int.TryParse(dates[2], out eventEnd);
	}

	public static bool IsEventValid()
	{
		int now = cUtils.ConvertFromTimeToUnix(DateTime.Now);
		return now >= eventStart && now < eventEnd;
	}

	public static bool IsEventSaleValid()
	{
		return IsEventValid();
	}

	public static int GetCurrentEventType()
	{
		return eventType;
	}

	public static void SetHudSaleSprite(UISprite sprite)
	{
		sprite.spriteName = "event_sale_" + eventType;
	}

	public static void HideEventParticlesInScene()
	{
		NGUITools.SetActive(GameObject.Find("EventParticles"), false);
	}
}
