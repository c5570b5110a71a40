/*
 * Connects to the Amazon game service for leaderboards and achievements. Initialize hooks the
 * ready and not-ready events and starts the client. A ready signal hooks the score and achievement
 * result events, then opens any overlay that was requested before the service was ready.
 * ShowLeaderboard and ShowAchievements start Initialize and set a pending flag when the service is
 * not ready. Score and achievement reports are skipped unless the service is ready.
 */
using UnityEngine;

public class cGameServiceAmazon : MonoBehaviour
{



    public cGameServiceAmazon()
    {

    }

    private static bool autoOpenLeaderboard = false;
    private static bool autoOpenAchievements = false;

    public void Initialize()
    {
        // Each handler is removed before it is added. Initialize runs again on every show request
        // made while not ready, and this keeps each handler attached only once.
        AGSClient.ServiceReadyEvent -= serviceReadyHandler;
        AGSClient.ServiceNotReadyEvent -= serviceNotReadyHandler;
        AGSClient.ServiceReadyEvent += serviceReadyHandler;
        AGSClient.ServiceNotReadyEvent += serviceNotReadyHandler;
        ClientInit();

    }

    private void ClientInit()
    {

        bool MOCK_IN_APP_PURCHASES = true;
        bool MOCK_WHISPERSYNC = true;
        bool ENABLE_FUEL = false;

        // The three local flags are passed straight to AGSClient.Init, and the same values are
        // used on every call.
        AGSClient.Init(MOCK_IN_APP_PURCHASES, MOCK_WHISPERSYNC, ENABLE_FUEL);
    }
    void serviceNotReadyHandler(string error)
    {
        cHudDialogs.ShowLeaderboardNotAvailableDlg();
    }

    void serviceReadyHandler()
    {
        AGSLeaderboardsClient.SubmitScoreSucceededEvent -= submitScoreSucceeded;
        AGSLeaderboardsClient.SubmitScoreFailedEvent -= submitScoreFailed;
        AGSAchievementsClient.UpdateAchievementFailedEvent -= updateAchievementsFailed;
        AGSAchievementsClient.UpdateAchievementSucceededEvent -= updateAchievementsSucceeded;
        AGSLeaderboardsClient.SubmitScoreSucceededEvent += submitScoreSucceeded;
        AGSLeaderboardsClient.SubmitScoreFailedEvent += submitScoreFailed;
        AGSAchievementsClient.UpdateAchievementFailedEvent += updateAchievementsFailed;
        AGSAchievementsClient.UpdateAchievementSucceededEvent += updateAchievementsSucceeded;
        // Only one pending overlay opens per ready signal, and the leaderboard comes first. If
        // both were requested, the achievements flag stays set until a later ready signal.
        if (autoOpenLeaderboard)
        {
            autoOpenLeaderboard = false;
            ShowLeaderboard();
        }
        else if (autoOpenAchievements)
        {
            autoOpenAchievements = false;
            ShowAchievements();
        }

        cAnalyticsInterface.GameCircleConnected();
    }

    public void ShowLeaderboard()
    {
        if (AGSClient.IsServiceReady() == false)
        {
            autoOpenLeaderboard = true;
            Initialize();
        }
        else
        {
            cAnalyticsInterface.UIOpen("Leaderboards UI Open");
            AGSLeaderboardsClient.ShowLeaderboardsOverlay();
        }
    }

    public void ShowAchievements()
    {
        if (AGSClient.IsServiceReady() == false)
        {
            autoOpenAchievements = true;
            Initialize();
        }
        else
        {
            cAnalyticsInterface.UIOpen("Achievements UI Open");
            AGSAchievementsClient.ShowAchievementsOverlay();
        }
    }

   

    public void ReportScore(int score)
    {
        if (AGSClient.IsServiceReady())
        {
            AGSLeaderboardsClient.SubmitScore("YOUR_LEADERBOARD_ID", score);
        }
    }
    void submitScoreFailed(string leaderboardId, string error)
    {

    }
    void submitScoreSucceeded(string leaderboardId)
    {

    }
    public void UnlockAchievement(int id)
    {

        if(AGSClient.IsServiceReady())
        {
            // Progress 100 reports the achievement as complete. The id is mapped through the
            // achievementIdIOS table, the same table that getAchievementConstant searches.
            AGSAchievementsClient.UpdateAchievementProgress(gConstants.achievementIdIOS[id], 100.0f);
        }
    }

     void updateAchievementsFailed(string leaderBoardId, string error)
    {
        cLeaderboards.unlockAchievementFailedEvent();
       
    }

    void updateAchievementsSucceeded(string id)
    {
        cLeaderboards.unlockAchievementSucceededEvent(getAchievementConstant(id));
    }

    /// <summary>
    /// A linear scan of the first 40 table entries turns the service id back into its index. It
    /// returns -1 when no entry matches.
    /// </summary>
    int getAchievementConstant(string achievementId)
    {
        for (int i = 0; i < 40; i++)
        {
            if (achievementId.Equals(gConstants.achievementIdIOS[i]) == true)
            {
                return i;
            }
        }
        return -1;
    }
    public bool IsSignedIn()
    {
        return AGSClient.IsServiceReady();
    }

    public void CheckInit()
    {
        if ( ! AGSClient.IsServiceReady() )
        {
            ClientInit();
        }
    }
}
