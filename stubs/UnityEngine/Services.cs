// Stand-in for the Unity engine (UnityEngine): Application, PlayerPrefs (a JSON file in
// Application.persistentDataPath), Resources, TextAsset, Debug and log callbacks, SystemInfo, Handheld,
// Social, StackTraceUtility and the engine's small enums and attributes.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Newtonsoft.Json;
using UnityEngine.SocialPlatforms;

namespace UnityEngine {
	public enum LogType { Error, Assert, Warning, Log, Exception }
	public enum RuntimePlatform { IPhonePlayer = 8, Android = 11, WP8Player = 15, WSAPlayerX86 = 18 }
	public enum SystemLanguage { English }
	[AttributeUsage(AttributeTargets.Field)] public sealed class HideInInspector : Attribute {}

	public static class Application {
		/// <summary>Settable by the host or a test.</summary>
		public static RuntimePlatform platform = RuntimePlatform.Android;
		public static SystemLanguage systemLanguage = SystemLanguage.English;
		public static string loadedLevelName = "";
		public static bool isLoadingLevel { get; internal set; }
		internal static string pendingLevel;
		/// <summary>Every URL the game asked to open (also logged).</summary>
		public static readonly List<string> openedURLs = new List<string>();
		/// <summary>Set when the game calls Quit.</summary>
		public static bool quitRequested;

		/// <summary>UNITY_DATA_PATH, or "PersistentData" next to the running assembly.</summary>
		public static string persistentDataPath {
			get {
				string p = Environment.GetEnvironmentVariable("UNITY_DATA_PATH");
				if (string.IsNullOrEmpty(p)) p = Path.Combine(AppContext.BaseDirectory, "PersistentData");
				Directory.CreateDirectory(p);
				return p;
			}
		}
		/// <summary>
		/// Only records the level name and raises isLoadingLevel here; Unity's LoadLevel loads that
		/// scene.
		/// </summary>
		public static void LoadLevel(string name) { pendingLevel = name; isLoadingLevel = true; }
		/// <summary>
		/// Unity opens the URL in the device's browser; this stub only records and logs it.
		/// </summary>
		public static void OpenURL(string url) { openedURLs.Add(url); Debug.Log("Application.OpenURL: " + url); }
		/// <summary>
		/// The process keeps running here, unlike Unity, where Quit ends the player.
		/// </summary>
		public static void Quit() { quitRequested = true; }

		public delegate void LogCallback(string condition, string stackTrace, LogType type);
		public static event LogCallback logMessageReceived;
		internal static void Log(string condition, string stackTrace, LogType type) {
			logMessageReceived?.Invoke(condition, stackTrace, type);
		}
		internal static void Reset() {
			loadedLevelName = "";
			isLoadingLevel = false;
			pendingLevel = null;
			openedURLs.Clear();
			quitRequested = false;
			logMessageReceived = null;
		}
	}

	public static class PlayerPrefs {
		internal class Store {
			public Dictionary<string, int> ints = new Dictionary<string, int>();
			public Dictionary<string, float> floats = new Dictionary<string, float>();
			public Dictionary<string, string> strings = new Dictionary<string, string>();
		}
		internal static Store store;
		static string FilePath { get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.json"); } }
		static Store S {
			get {
				if (store == null) store = File.Exists(FilePath) ? JsonConvert.DeserializeObject<Store>(File.ReadAllText(FilePath)) ?? new Store() : new Store();
				return store;
			}
		}
		static void Drop(string key) { S.ints.Remove(key); S.floats.Remove(key); S.strings.Remove(key); }
		public static void SetInt(string key, int value) { Drop(key); S.ints[key] = value; }
		public static void SetFloat(string key, float value) { Drop(key); S.floats[key] = value; }
		public static void SetString(string key, string value) { Drop(key); S.strings[key] = value; }
		public static int GetInt(string key, int defaultValue = 0) { return S.ints.TryGetValue(key, out int v) ? v : defaultValue; }
		public static float GetFloat(string key, float defaultValue = 0f) { return S.floats.TryGetValue(key, out float v) ? v : defaultValue; }
		public static string GetString(string key, string defaultValue = "") { return S.strings.TryGetValue(key, out string v) ? v : defaultValue; }
		public static bool HasKey(string key) { return S.ints.ContainsKey(key) || S.floats.ContainsKey(key) || S.strings.ContainsKey(key); }
		public static void DeleteKey(string key) { Drop(key); }
		/// <summary>
		/// The file is written only here; Unity also saves PlayerPrefs by itself when the
		/// application quits.
		/// </summary>
		public static void Save() { File.WriteAllText(FilePath, JsonConvert.SerializeObject(S, Formatting.Indented)); }
	}

	public class TextAsset : Object {
		internal TextAsset(string text) { this.text = text; }
		public string text { get; }
		public override string ToString() { return text; }
	}

	public static class Resources {
		internal static readonly Dictionary<string, GameObject> prefabs = new Dictionary<string, GameObject>();
		/// <summary>A TextAsset from the file of that name (any extension) in the "Resources" folder next to the
		/// running assembly; with no such file, a blank placeholder prefab (the same one for the same name).</summary>
		public static Object Load(string path) { return Load(path, typeof(Object)); }
		public static Object Load(string path, Type systemTypeInstance) {
			string dir = Path.Combine(AppContext.BaseDirectory, "Resources", Path.GetDirectoryName(path) ?? "");
			string file = Directory.Exists(dir) ? Directory.GetFiles(dir).Where(f => Path.GetFileNameWithoutExtension(f) == Path.GetFileName(path) || Path.GetFileName(f) == Path.GetFileName(path)).FirstOrDefault() : null;
			if (file != null && systemTypeInstance.IsAssignableFrom(typeof(TextAsset)))
				return new TextAsset(File.ReadAllText(file)) { name = Path.GetFileName(path) };
			if (!systemTypeInstance.IsAssignableFrom(typeof(GameObject))) return null;
			// A missing asset gives a placeholder here, whereas Unity's Resources.Load returns
			// null.
			if (!prefabs.TryGetValue(path, out GameObject p)) prefabs[path] = p = Placeholders.Make(Path.GetFileName(path), null, true);
			return p;
		}
		/// <summary>
		/// Does nothing here; Unity's version unloads unreferenced assets and returns an
		/// AsyncOperation.
		/// </summary>
		public static void UnloadUnusedAssets() {}
	}

	public class Debug {
		public static void Log(object message) { Write(LogType.Log, message, ""); }
		public static void LogWarning(object message) { Write(LogType.Warning, message, ""); }
		public static void LogError(object message) { Write(LogType.Error, message, Environment.StackTrace); }
		public static void LogException(Exception exception) { Write(LogType.Exception, exception.GetType().Name + ": " + exception.Message, exception.StackTrace ?? ""); }
		static void Write(LogType type, object message, string stackTrace) {
			string text = message == null ? "Null" : message.ToString();
			Console.WriteLine(type == LogType.Log ? text : type + ": " + text + (type == LogType.Exception ? "\n" + stackTrace : ""));
			Application.Log(text, stackTrace, type);
		}
	}

	public static class StackTraceUtility {
		public static string ExtractStackTrace() { return Environment.StackTrace; }
	}

	/// <summary>Plain local values (settable by the host or a test).</summary>
	public static class SystemInfo {
		/// <summary>
		/// A new value on each run here, while Unity keeps this identifier the same for a device.
		/// </summary>
		public static string deviceUniqueIdentifier = Guid.NewGuid().ToString("N");
		public static string deviceModel = "PC";
		public static string operatingSystem = System.Runtime.InteropServices.RuntimeInformation.OSDescription;
		public static int systemMemorySize = (int)(GC.GetGCMemoryInfo().TotalAvailableMemoryBytes / (1024 * 1024));
		public static int graphicsMemorySize = 0;
		public static string graphicsDeviceVendor = "None";
		public static string graphicsDeviceName = "Null Device";
	}

	public static class Handheld {
		/// <summary>
		/// Empty here; Unity vibrates the device.
		/// </summary>
		public static void Vibrate() {}
	}

	public static class Social {
		/// <summary>The platform behind Social: the one a plug-in activates (none before).</summary>
		public static ISocialPlatform Active;
		/// <summary>
		/// Active starts null here, so this throws until a plug-in sets it; Unity starts
		/// Social.Active on a default platform.
		/// </summary>
		public static ILocalUser localUser { get { return Active.localUser; } }
		public static void ReportScore(long score, string board, Action<bool> callback) { Active.ReportScore(score, board, callback); }
		public static void ReportProgress(string achievementID, double progress, Action<bool> callback) { Active.ReportProgress(achievementID, progress, callback); }
	}
}

namespace UnityEngine.SocialPlatforms {
	public interface ILocalUser {
		bool authenticated { get; }
		void Authenticate(Action<bool> callback);
	}
	public interface ISocialPlatform {
		ILocalUser localUser { get; }
		void ReportScore(long score, string board, Action<bool> callback);
		void ReportProgress(string achievementID, double progress, Action<bool> callback);
	}
}

// Stand-in for the Unity engine (UnityEngine.Analytics): the code only names the namespace.
namespace UnityEngine.Analytics {
	internal static class AnalyticsNamespace {}
}
