/*
 * Each method builds one text line from its event name and arguments and writes it with Debug.Log;
 * parameter dictionaries are formatted by Describe.
 */
using UnityEngine;
using System.Collections.Generic;

// No analytics service in this build: every event is written to the log.
public static class cAnalytics
{
	public static void LogEvent(string eventName)
	{
		Debug.Log("Analytics event: " + eventName);
	}

	public static void LogEventWithParameters(string eventName, Dictionary<string, object> parameters)
	{
		Debug.Log("Analytics event: " + eventName + " " + Describe(parameters));
	}

	public static void LogGADesignEvent(string eventName, params object[] values)
	{
		// string.Join calls ToString on each value, so (3, "gold") prints as "3, gold".
		Debug.Log("GA design event: " + eventName + " " + string.Join(", ", values));
	}

	public static void LogGABusinessEvent(string eventName, string itemId, int amount, string currency, string receipt, string signature)
	{
		Debug.Log("GA business event: " + eventName + " " + itemId + ", " + amount + " " + currency + ", receipt " + receipt + ", signature " + signature);
	}

	public static void SendUACustomEvent(string eventName, Dictionary<string, object> parameters)
	{
		Debug.Log("UA custom event: " + eventName + " " + Describe(parameters));
	}

	/// <summary>
	/// Public, so other code can format parameters the same way; e.g. level 3 and coins 50 give
	/// "{level=3, coins=50}", in the dictionary's enumeration order.
	/// </summary>
	public static string Describe(Dictionary<string, object> parameters)
	{
		if (parameters == null)
			return "{}";
		List<string> pairs = new List<string>();
		// A null value prints as nothing after the "=".
		foreach (KeyValuePair<string, object> pair in parameters)
			pairs.Add(pair.Key + "=" + pair.Value);
		return "{" + string.Join(", ", pairs) + "}";
	}
}
