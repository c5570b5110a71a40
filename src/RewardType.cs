/// <summary>
/// Reward kinds that cAdsManager.ShowAds takes along with an ad placement.
/// </summary>
public enum RewardType { Coins, GoldBars, Bucks, SpinTokens, Potions }
