// Stand-in for Prime31's shared helpers (Prime31.Json, JsonExtensions, Utils and the P31RestKit namespace):
// JSON goes through Newtonsoft.Json; logObject writes the object as JSON to the console.
using System;
using System.Collections.Generic;
using Newtonsoft.Json;

namespace Prime31
{
	public static class Json
	{
		public static string encode(object obj) { return JsonConvert.SerializeObject(obj); }
	}

	public static class JsonExtensions
	{
		public static Dictionary<string, object> dictionaryFromJson(this string json) { return JsonConvert.DeserializeObject<Dictionary<string, object>>(json); }
	}

	public static class Utils
	{
		public static void logObject(object obj) { Console.WriteLine(JsonConvert.SerializeObject(obj)); }
	}
}

// The game's files name this namespace (using P31RestKit;) but call nothing in it.
namespace P31RestKit
{
	static class Namespace {}
}
