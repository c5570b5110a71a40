/*
 * Connects to Google Play Games through Unity's Social API for leaderboards and achievements.
 * Initialize must run first: it activates the Play Games platform so that Social calls reach it. A
 * show request made before sign-in sets a pending flag and starts Authenticate.
 * AuthenticationComplete then performs one pending action, and AuthenticationFailed clears all of
 * them. Achievement results are mapped back from the service id to an index and passed to
 * cLeaderboards.
 */
using UnityEngine;
using GooglePlayGames;
using GooglePlayGames.BasicApi;
using DebugUtility;
using Debug = DebugUtility.Debug;

public class cGameServiceGoogle : MonoBehaviour
{
    public cGameServiceGoogle()
    {

    }

    private static bool autoOpenLeaderboard = false;
    private static bool autoOpenAchievements = false;
    /// <summary>
    /// This flag is public, so other code can ask for an achievement check to run after the next
    /// successful sign-in.
    /// </summary>
    public static bool autoCheckForAchievements = false;

    public void Initialize()
    {
        PlayGamesClientConfiguration config = new PlayGamesClientConfiguration.Builder()
            .Build();
        PlayGamesPlatform.InitializeInstance(config);
        // recommended for debugging:
        PlayGamesPlatform.DebugLogEnabled = true;
        // Activate the Google Play Games platform
        PlayGamesPlatform.Activate();
    }

    public void Authenticate()
    {
        if (Social.localUser.authenticated == false)
        {
            // The callback fires later. The log line below runs as soon as the request starts, not
            // when sign-in ends.
            Social.localUser.Authenticate((bool success) =>
             {
                 if (success)
                 {
                     AuthenticationComplete();
                 }
                 else
                 {
                     AuthenticationFailed();
                 }
             });

            Debug.Log("...ERRORR... Authenticating.");
        }
        else
        {
            Debug.Log(" ...ERROR... Already authenticated.");
        }

        


    }
    public void AuthenticationComplete()
    {
        Debug.Log("...ERRORR... Authentication Complete.");
        // Only one pending action runs per sign-in, in this order: leaderboard, achievements, then
        // the achievement check. Any others stay set.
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
        else if (autoCheckForAchievements)
        {
            autoCheckForAchievements = false;
            cLeaderboards.CheckForAchievements();
        }

        cAnalyticsInterface.GoogleConnected();

    }

    /// <summary>
    /// Clearing every pending flag stops a later sign-in from opening an overlay the user asked for
    /// during the failed attempt.
    /// </summary>
    public void AuthenticationFailed()
    {
        Debug.Log("...ERRORR... Authentication Failed.");
        autoOpenLeaderboard = false;
        autoOpenAchievements = false;
        autoCheckForAchievements = false;
    }


    public  void ShowLeaderboard()
    {

        if (Social.localUser.authenticated == false)
        {
            autoOpenLeaderboard = true;
            Debug.Log("...ERRORR... Gonaa authenticate.");
            Authenticate();
        }
        else
        {
            cAnalyticsInterface.UIOpen("Leaderboards UI Open");
            PlayGamesPlatform.Instance.ShowLeaderboardUI("YOUR_LEADERBOARD_ID");
        }
    }

    public void ShowAchievements()
    {
        if (Social.localUser.authenticated == false)
        {
            autoOpenAchievements = true;
            Debug.Log("...ERRORR... Gonaa authenticate.");
            Authenticate();
        }

        else
        {
            cAnalyticsInterface.UIOpen("Acievements UI Open");
            PlayGamesPlatform.Instance.ShowAchievementsUI();
        }
    }

    public void ReportScore(int score)
    {
        if (Social.localUser.authenticated == true)
        {
            Social.ReportScore(score, "YOUR_LEADERBOARD_ID", (bool success) =>
            {
            });
        }
    }

    /// <summary>
    /// Unlike ReportScore, this does not check sign-in first. Progress 100 marks the achievement
    /// complete. The callback reports the outcome using the id from the achievementIds table.
    /// </summary>
    public void UnlockAchievement(int id)
    {
        Social.ReportProgress(gConstants.achievementIds[id], 100, (bool success) => {
            if (success)
            {
                unlockAchievementSucceededEvent(gConstants.achievementIds[id], true);
            }
            else
            {
                unlockAchievementFailedEvent(gConstants.achievementIds[id], "error unlocking achievement");
            }
            return;
        });

    }

    void unlockAchievementFailedEvent(string achievementId, string error)
    {
        cLeaderboards.unlockAchievementFailedEvent();
    }

    void unlockAchievementSucceededEvent(string achievementId, bool isNew)
    {

        cLeaderboards.unlockAchievementSucceededEvent(getAchievementConstant(achievementId));

    }

    /// <summary>
    /// This searches the achievementIds table, not the achievementIdIOS table used by the Amazon
    /// and iOS classes. It returns -1 when none of the first 40 entries match.
    /// </summary>
    int getAchievementConstant(string achievementId)
    {
        for (int i = 0; i < 40; i++)
        {
            if (achievementId.Equals(gConstants.achievementIds[i]) == true)
            {
                return i;
            }
        }
        return -1;
    }
    public bool IsSignedIn()
    {
        return Social.localUser.authenticated;
    }
   
}
