// The shop's tabs in the order of refs.tabTitles; none asks for no snap.
public enum ShopCameraSnapTabs
{
	none = -1,
	snapCoins,
	snapBucks,
	snapGoldBar,
	snapPotion,
	snapSpin
}
