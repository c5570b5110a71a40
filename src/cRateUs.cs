using System.Collections;
using UnityEngine;

/// <summary>
/// Rate us class is used to show rate us popup
/// on specific conditions and will take the status, 
/// whether app is reviewed or user is never going to 
/// review the app or user want to review later.
/// </summary>
public class cRateUs : Singleton<cRateUs>
{
    public const string AppReviewd = "reviewed";
    public const string NeverReview = "never";
    public const string ReviewLater = "later";

    private const int NextRateUsSessionGap = 5;
    private const int SessionNoForRateUs = 5;
    public int levelForRateUs = 10;

    public void CheckStatus()
    {
        // Eligible by either level or session count.
        if (cMasterPrefs.Instance.Level >= levelForRateUs || cMasterPrefs.Instance.SessionNumber >= SessionNoForRateUs)
        {
            if (!cMasterPrefs.Instance.AppReviewed.Equals(AppReviewd)
                    && !cMasterPrefs.Instance.AppReviewed.Equals(NeverReview))
            {
                // "later" waits 5 sessions from the recorded one, for example from session 7 until
                // session 12. Any other value (not reviewed, never, or later) shows at once.
                if (cMasterPrefs.Instance.AppReviewed.Equals(ReviewLater))
                {
                    if (cMasterPrefs.Instance.RateUsSessionNumber + NextRateUsSessionGap <= 
                                        cMasterPrefs.Instance.SessionNumber)
                    {
                        StartCoroutine(ShowRateUs());
                    }
                }
                else
                {
                    StartCoroutine(ShowRateUs());
                }
            }
        }
    }

    IEnumerator ShowRateUs()
	{
        // A 3 second delay before the popup starts.
        yield return new WaitForSeconds(3);
        cHud.StartShowingRateUsFairy();
	}
}
