using UnityEngine;

// Video ads. The ad networks are not in this build: no video is ever ready, and asking for one shows the no-video dialog.
public class cAdsManager : Singleton<cAdsManager>
{
	public bool isVideoAdsAvailable()
	{
		return false;
	}

	public void PreLoadAds()
	{
		Debug.Log("Ads: no ad network in this build");
	}

	public void ShowAds(AdPlacement placement, RewardType rewardType)
	{
		cHudDialogs.ShowVideoNotAvailableDlg();
	}
}
