using UnityEngine;
using System.Collections.Generic;

// No Unity Analytics service in this build: the custom event is written to the log.
public class cUnityAnalytics : Singleton<cUnityAnalytics>
{
	public void SendCustomEvent(string eventName, Dictionary<string, object> parameters)
	{
		Debug.Log("Unity Analytics event: " + eventName + " " + cAnalytics.Describe(parameters));
	}
}
