/// <summary>
/// Ad placements passed with a reward type to cAdsManager.ShowAds.
/// </summary>
public enum AdPlacement { Shop, GetMore }
