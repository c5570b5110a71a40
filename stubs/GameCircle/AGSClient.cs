// Stand-in for Amazon GameCircle's Unity plug-in (AGSClient, AGSLeaderboardsClient, AGSAchievementsClient).
// The service is not ready (Init raises ServiceNotReadyEvent) unless the host or a test set AGSClient.serviceAvailable.
// Scores are answered with the succeeded event (the failed one while not ready); achievement progress sent is kept
// in AGSAchievementsClient.updated and answered the same way. No overlay is shown.
using System;
using System.Collections.Generic;

public static class AGSClient
{
	// Host/test hook: GameCircle answers on this device.
	public static bool serviceAvailable;
	static bool ready;

	public static Action ServiceReadyEvent;
	public static Action<string> ServiceNotReadyEvent;

	public static void Init(bool supportsLeaderboards, bool supportsAchievements, bool supportsWhispersync)
	{
		ready = serviceAvailable;
		if (ready)
			ServiceReadyEvent?.Invoke();
		else
			ServiceNotReadyEvent?.Invoke("GameCircle is not available.");
	}

	public static bool IsServiceReady() { return ready; }
}

public static class AGSLeaderboardsClient
{
	public static Action<string> SubmitScoreSucceededEvent;
	public static Action<string, string> SubmitScoreFailedEvent;

	public static void SubmitScore(string leaderboardId, long score)
	{
		if (AGSClient.IsServiceReady()) SubmitScoreSucceededEvent?.Invoke(leaderboardId);
		else SubmitScoreFailedEvent?.Invoke(leaderboardId, "GameCircle is not ready.");
	}

	public static void ShowLeaderboardsOverlay() {}
}

public static class AGSAchievementsClient
{
	public static readonly List<KeyValuePair<string, float>> updated = new List<KeyValuePair<string, float>>();

	public static Action<string> UpdateAchievementSucceededEvent;
	public static Action<string, string> UpdateAchievementFailedEvent;

	public static void UpdateAchievementProgress(string achievementId, float progress)
	{
		updated.Add(new KeyValuePair<string, float>(achievementId, progress));
		if (AGSClient.IsServiceReady()) UpdateAchievementSucceededEvent?.Invoke(achievementId);
		else UpdateAchievementFailedEvent?.Invoke(achievementId, "GameCircle is not ready.");
	}

	public static void ShowAchievementsOverlay() {}
}
