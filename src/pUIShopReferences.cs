using UnityEngine;

// Scene references of the shop (on the shop kit's child "UIShopReferences").
public class pUIShopReferences : MonoBehaviour
{
	// the shop camera: dragged to scroll, tweened to a tab
	public UIDraggableCamera dragComp;
	public GameObject camera;
	public GameObject scrollDetector;
	public GameObject scrollUI;
	public GameObject bottomRightBound;
	public GameObject countsGroup;
	public UISprite title;

	// one title per ShopCameraSnapTabs value
	public GameObject[] tabTitles = new GameObject[5];

	public pUIShopTab[] coinsTabs = new pUIShopTab[5];
	public pUIShopTab[] bucksTabs = new pUIShopTab[4];
	public pUIShopTab[] TokensTabs = new pUIShopTab[3];
	public pUIShopTab[] potionsTabs = new pUIShopTab[3];
	public pUIShopTab[] goldBarsTabs = new pUIShopTab[3];

	public UILabel lblCoins;
	public UILabel lblBucks;
	public UILabel lblTokens;
	public UILabel lblPotion;
	public UILabel lblGoldBars;
	public UILabel lblfreeShopCoins;

	public GameObject iBundle;
	public UILabel iBundleItemLbl2;
	public UILabel iBundleItemLbl3;
	public UISprite iBundleItemImg2;
	public UISprite iBundleItemImg3;

	public GameObject eBundle;
	public UILabel eBundleItemLblCoins;
	public UILabel eBundleItemLblBucks;
	public UILabel eBundleItemLblPotions;
	public UILabel eBundleItemLblTokens;
	public UILabel eBundleItemLblPrice;

	public GameObject banner20;
	public GameObject offerWallUI;
	public GameObject freeShopDefaultBanner;
}
