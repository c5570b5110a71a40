// Stand-in for the Google Play Games plug-in (GooglePlayGames.PlayGamesPlatform, GooglePlayGames.BasicApi's
// PlayGamesClientConfiguration). Activate() puts it behind UnityEngine.Social. Sign-in fails unless the host or a test
// set PlayGamesPlatform.signInAvailable. Scores, achievement progress and the UIs opened are kept in the public lists;
// reports are answered with success while signed in, failure otherwise.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SocialPlatforms;
using GooglePlayGames.BasicApi;

namespace GooglePlayGames.BasicApi
{
	public class PlayGamesClientConfiguration
	{
		public class Builder
		{
			public PlayGamesClientConfiguration Build() { return new PlayGamesClientConfiguration(); }
		}
	}
}

namespace GooglePlayGames
{
	public class PlayGamesPlatform : ISocialPlatform
	{
		// Host/test hook: Google Play Games sign-in succeeds on this device.
		public static bool signInAvailable;
		public static bool DebugLogEnabled;
		public static PlayGamesPlatform Instance { get; private set; }

		public readonly List<KeyValuePair<string, long>> scores = new List<KeyValuePair<string, long>>();
		public readonly List<KeyValuePair<string, double>> achievements = new List<KeyValuePair<string, double>>();
		// "leaderboard <id>" or "achievements" for each UI opened.
		public readonly List<string> shown = new List<string>();
		readonly User user = new User();

		class User : ILocalUser
		{
			public bool authenticated { get; set; }
			public void Authenticate(Action<bool> callback) { authenticated = signInAvailable; callback(authenticated); }
		}

		public static void InitializeInstance(PlayGamesClientConfiguration configuration) { Instance = new PlayGamesPlatform(); }

		public static PlayGamesPlatform Activate()
		{
			if (Instance == null) Instance = new PlayGamesPlatform();
			Social.Active = Instance;
			return Instance;
		}

		public ILocalUser localUser { get { return user; } }

		public void ReportScore(long score, string board, Action<bool> callback)
		{
			scores.Add(new KeyValuePair<string, long>(board, score));
			callback(user.authenticated);
		}

		public void ReportProgress(string achievementID, double progress, Action<bool> callback)
		{
			achievements.Add(new KeyValuePair<string, double>(achievementID, progress));
			callback(user.authenticated);
		}

		public void ShowLeaderboardUI(string leaderboardId) { shown.Add("leaderboard " + leaderboardId); }

		public void ShowAchievementsUI() { shown.Add("achievements"); }
	}
}
