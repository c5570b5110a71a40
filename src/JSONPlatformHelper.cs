/*
 * Deserialize parses the text once, then ToPlain recurses through nested objects and arrays; the
 * final cast to T only works if T fits the root's plain shape.
 */
using System.Collections.Generic;
using Newtonsoft.Json.Linq;

// Parses JSON into plain values: objects as Dictionary<string, object>, arrays as List<object>.
public static class JSONPlatformHelper
{
	public static T Deserialize<T>(string json)
	{
		return (T)ToPlain(JToken.Parse(json));
	}

	private static object ToPlain(JToken token)
	{
		if (token is JObject)
		{
			Dictionary<string, object> dict = new Dictionary<string, object>();
			foreach (JProperty property in ((JObject)token).Properties())
			{
				dict[property.Name] = ToPlain(property.Value);
			}
			return dict;
		}
		if (token is JArray)
		{
			List<object> list = new List<object>();
			foreach (JToken item in (JArray)token)
			{
				list.Add(ToPlain(item));
			}
			return list;
		}
		// Anything not an object or array is a JValue; its Value holds the primitive, or null for
		// a JSON null.
		return ((JValue)token).Value;
	}
}
