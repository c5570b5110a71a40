/*
 * Entry points for the free section of the shop. OnOpen preloads ads, records the visit for
 * analytics and refreshes the shop labels and banner. ShowVideo records whether the request is for
 * a spin reward. The remaining methods route the three failure cases to their dialogs.
 */
using UnityEngine;

public static class  cFreeShop
{

    private static string flurryAdSpace = string.Empty;
    private const int coinRewards = 10;
    private const int otherRewards = 1;
	public const int kVideoSeenCoinsReward = 15;
	public const int kVideoSeenBucksReward = 1;
	public const int kVideoSeenSpinTokenReward = 1;

    /// <summary>
    /// Set by ShowVideo from its optional argument, which defaults to false.
    /// </summary>
    static bool spinReward = false;

	public enum RewardType { bucks, token, coin }
    static bool flurryVideoAvailable = false;
    static bool adColonyVideoAvailable = false;
    static RewardType rewardType;

    public static bool interstitialAdsRecieved = false;

	public static void OnOpen()
	{
        cAdsManager.Instance.PreLoadAds();
        cAnalyticsInterface.BankFree();
        cShop.RefreshLabels();
        // The default free-shop banner is used only while the bundle is not enabled.
        cShop.SetFreeShopDefaultBanner(!cShop.isBundleEnabled);
    }

    public static void ShowVideo(bool isSpinReward = false)
    {   
            spinReward = isSpinReward;
    }

   

    public static void GiveRewardOnVideoSuccess()
    {
    }

    public static void NoVideoAvailable()
    {
        cHudDialogs.ShowVideoNotAvailableDlg();
    }

    public static void NoInternetAccess()
    {
        cHudDialogs.ShowInternetRequiredDlg();
    }

    public static void RewardFailed()
    {
        cHudDialogs.ShowRewardNotAvailableDlg();
    }
}
