/*
 * The iOS counterpart of the game service classes, with the same pending-request flags and result
 * callbacks. AuthenticationComplete runs at most one pending action, preferring the leaderboard,
 * then achievements, then the achievement check, and reports the connection for analytics.
 * AuthenticationFailed clears all three flags. Achievement results are mapped to an index through
 * achievementIdIOS before going to cLeaderboards, and IsSignedIn always returns false.
 */
using UnityEngine;

public class cGameServiceIOS: MonoBehaviour
{
 
    public cGameServiceIOS()
    {

    }

    private static bool autoOpenLeaderboard = false;
    private static bool autoOpenAchievements = false;
    /// <summary>
    /// This flag is public so other code can ask for an achievement check after the next completed
    /// sign-in.
    /// </summary>
    public static bool autoCheckForAchievements = false;

    public void Authenticate()
    {
    }
    public void AuthenticationComplete()
    {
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

        cAnalyticsInterface.GameCenterConnected();
    }

    public void AuthenticationFailed(string error)
    {
       
        autoOpenLeaderboard = false;
        autoOpenAchievements = false;
        autoCheckForAchievements = false;
    }
    public void playerLoggedOut()
    {

    }

 
    public void ShowLeaderboard()
    {
       
    }

    public void ShowAchievements()
    {
      
    }

    public void ReportScore(int score)
    {
      
    }

    public void UnlockAchievement(int id)
    {
       
    }

    public void unlockAchievementFailedEvent(string error)
    {
        cLeaderboards.unlockAchievementFailedEvent();
    }

    public void unlockAchievementSucceededEvent(string achievementId)
    {

        cLeaderboards.unlockAchievementSucceededEvent(getAchievementConstant(achievementId));

    }

    /// <summary>
    /// A linear scan of the first 40 entries of achievementIdIOS. It returns -1 when the id is not
    /// found.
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
        return false;
    }

    public void ResetAchievements()
    {
    }
   
}
