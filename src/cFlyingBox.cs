/*
 * Decides what a click on the flying box gives. The first click is always a free coin reward.
 * Later clicks give a free reward about 30% of the time and otherwise open the ads confirmation
 * dialog. Rewards are reported through the static OnFlyingBoxRewardReceived delegate, which is
 * invoked without a null check, so a handler must be attached first.
 */
using UnityEngine;
using System;

public class cFlyingBox
{
    public static System.Action<RewardType> OnFlyingBoxRewardReceived;
    float probabilityFreeReward = 0.3f;
    float probability;

  public void CalculateReward()
    {
        if (cMasterPrefs.Instance.IsFairyClickedFirstTime)
        {
            cMasterPrefs.Instance.IsFairyClickedFirstTime = false;
            OnFlyingBoxRewardReceived(RewardType.Coins); //Free reward
        }
        else
        {
            // For example, 0.25 is not above 0.3, so a free reward is given. A value of 0.6 opens
            // the ads dialog instead.
            probability = UnityEngine.Random.Range(0.0f, 1.0f);
            if (probability > probabilityFreeReward)
            {
                cHudDialogs.ShowAdsConfirmationDialog();
            }
            else
            {
                GiveFreeReward(); //Free reward
            }
        }
 
    }

  private void GiveFreeReward()
  {
      // Coins and gold bars each cover 40% of the range, bucks and spin tokens 10% each. For
      // example, 0.85 falls in the bucks band.
      float prob = UnityEngine.Random.Range(0.0f, 1.0f);

      if (prob > 0.0f && prob < 0.4f)
      {
          OnFlyingBoxRewardReceived(RewardType.Coins);
      }
      else if (prob > 0.4f && prob < 0.8f)
      {
          OnFlyingBoxRewardReceived(RewardType.GoldBars);
      }
      else if (prob > 0.8f && prob < 0.9f)
      {
          OnFlyingBoxRewardReceived(RewardType.Bucks);
      }
      else if (prob > 0.9f && prob < 1.0f)
      {
          OnFlyingBoxRewardReceived(RewardType.SpinTokens);
      }
  }
}
