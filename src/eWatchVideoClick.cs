/*
 * Shows an ad for the set placement and reward; potion rewards from the Shop or GetMore placements
 * must first pass a cooldown on the stored potion video timestamp.
 */
using UnityEngine;
using System;
public class eWatchVideoClick : MonoBehaviour
{
    public RewardType rewardType;
    public AdPlacement placement;
    void OnClick()
    {
        if (placement == AdPlacement.Shop && rewardType == RewardType.Potions)
        {
            DisplayAdForPotion();
        }
        else if (placement == AdPlacement.GetMore && rewardType == RewardType.Potions)
        {
            DisplayAdForPotion();
        }
        else
        {
            cAdsManager.Instance.ShowAds(placement, rewardType);
        }
    }

    void DisplayAdForPotion()
    {
        double timestamp = cUtils.ConvertFromTimeToUnix(DateTime.Now);
        double differenceFrmLastTimestamp = timestamp - cMasterPrefs.Instance.VideoForPotionTimeStamp;
        // While less than 172800 ConvertFromTimeToUnix units have passed since the stored stamp,
        // the no-video notice shows instead; a gap of exactly 172800 allows the ad.
        if (differenceFrmLastTimestamp < 172800d)
        {
            cFreeShop.NoVideoAvailable();
        }
        else
        {
            cAdsManager.Instance.ShowAds(placement, rewardType);
        }
    }
}
