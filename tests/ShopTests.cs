/*
 * Tests the shop screen, store purchases and receipt checks through the game's handlers after
 * TestGame.Boot. ShopGame builds the shop kit as the scene holds it, opens it and clicks buy
 * buttons, and the tests let a few frames pass so store callbacks and the test server's answers
 * arrive. Boot's paid list and PayNextPurchase pair a purchase with a signature. A purchase is
 * awarded only after its receipt is answered, and until then it waits in NonAwardedIAPS, which
 * survives a reboot on the same folder. Tests that change gSimulation.platform set it back to
 * Google, because it is static.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using Prime31;
using Prime31.WinPhoneStore;
using UnityEngine;
using Xunit;

// The shop's kit, its buttons and dialogs as the scene holds them.
static class ShopGame
{
	// The hidden shop kit as the scene holds it: eShopSceneHelper and the drag on the shop camera, tab titles apart.
	public static pUIShopReferences ShopKit()
	{
		GameObject kit = cUI.refs.uiShop;
		// The kit is deactivated before eShopSceneHelper is added, so the helper starts only when
		// SetUI shows the shop.
		kit.SetActive(false);
		pUIShopReferences refs = kit.transform.FindChild("UIShopReferences").GetComponent<pUIShopReferences>();
		refs.dragComp = kit.AddComponent<UIDraggableCamera>();
		// Each tab title gets a new object at y = -2 times its index, so tab 2 sits at -4. The
		// snap checks add the shop's offset to these heights.
		for (int i = 0; i < refs.tabTitles.Length; i++)
		{
			refs.tabTitles[i] = new GameObject("tabTitle" + i);
			refs.tabTitles[i].transform.position = new Vector3(0, -2f * i, 0);
		}
		kit.AddComponent<eShopSceneHelper>();
		return refs;
	}

	public static pUIShopReferences OpenShop()
	{
		pUIShopReferences refs = ShopKit();
		cUI.SetUI(cUI.UI.shop);
		return refs;
	}

	public static void Buy(eBuyShopItem.ItemTypes type, int amount)
	{
		// The item type and amount choose the product bought; for example, GoldBars with 500 goes
		// out as the gbars_d0_v500 product in the checks below.
		eBuyShopItem buy = TestGame.Handler<eBuyShopItem>();
		buy.itemType = type;
		buy.amount = amount;
		TestGame.Click(buy);
	}
}

public class ShopTests
{
	/// <summary>
	/// Product ids are this prefix plus a product name such as ibundle or coins_d0_v50.
	/// </summary>
	const string Sku = "com.lorrevex.farm.dozer.coin.carnival.gp.";
	static cMasterPrefs Prefs { get { return cMasterPrefs.Instance; } }

	// how many of sku the Google store holds bought and not consumed
	static int Owned(string sku)
	{
		int count = 0;
		GoogleIABManager.queryInventorySucceededEvent = (purchases, skus) => count = purchases.Count(p => p.productId == sku);
		GoogleIAB.queryInventory(new string[0]);
		return count;
	}

	[Fact]
	public void ShopSceneOpensWithCurrencyLabelsPricesAndSalePrices()
	{
		TestGame.Boot();
		Prefs.GoldBars = 42;
		pUIShopReferences refs = ShopGame.ShopKit();
		// Prices, quantities and the sale flag are set while the kit is hidden, so the helper
		// reads them when it wakes.
		refs.coinsTabs[1].price = 4.99f;
		refs.coinsTabs[1].Qunatity = 300;
		refs.coinsTabs[2].price = 9.99f;
		refs.coinsTabs[2].Qunatity = 650;
		refs.coinsTabs[2].isSaleEnabled = true;
		cUI.SetUI(cUI.UI.shop); // shows the kit: eShopSceneHelper wakes and opens the shop

		Assert.Equal("42", refs.lblGoldBars.text);
		Assert.Equal(Prefs.Coins.ToString(), refs.lblCoins.text);
		Assert.Equal("$4.99", refs.coinsTabs[1].priceLbl.text);
		Assert.Equal("20% Extra", refs.coinsTabs[1].percentageExtraLabel.text); // 300 coins for 5 x 50
		Assert.False(refs.coinsTabs[1].cutPrice.activeSelf);
		Assert.Equal("$7.99", refs.coinsTabs[2].priceLbl.text); // 20% off
		Assert.True(refs.coinsTabs[2].cutPrice.activeSelf && refs.coinsTabs[2].saleBanner.activeSelf);
	}

	[Fact]
	public void TopItemSnapsTheShopCameraToItsTab()
	{
		TestGame.Boot();
		pUIShopReferences refs = ShopGame.OpenShop();
		TweenPosition tween = refs.dragComp.GetComponent<TweenPosition>();
		eTopItemClicked item = TestGame.Handler<eTopItemClicked>();
		// snapGoldBar aims at tab 2, so after 20 frames the camera rests at -4 plus the offset,
		// which depends on whether bundles are shown.
		item.snapToTab = ShopCameraSnapTabs.snapGoldBar;
		TestGame.Click(item);
		FrameLoop.Run(20);
		float offset = cShop.isBundleEnabled ? -0.56f : -0.72f;
		Assert.Equal(-4f + offset, refs.dragComp.transform.position.y, 3);

		// A second click starts the snap again. Five frames in, the tween still runs until its
		// finish message is delivered by hand.
		TestGame.Click(item);
		FrameLoop.Run(5);
		Assert.True(tween.enabled);
		tween.eventReceiver.SendMessage(tween.callWhenFinished, tween); // the tween's end message reaches cShop
		Assert.False(tween.enabled);
	}

	[Fact]
	public void FreeShopOpensClosesAndOffersNoVideo()
	{
		TestGame.Boot();
		pUIShopReferences refs = ShopGame.OpenShop();
		// The offer wall replaces the paid scroll and sets isFreeShopOpen.
		TestGame.Click(TestGame.Handler<eOpenOfferWall>());
		Assert.True(cShop.isFreeShopOpen && refs.offerWallUI.activeSelf);
		Assert.False(refs.scrollUI.activeSelf);

		eWatchVideoClick video = TestGame.Handler<eWatchVideoClick>();
		TestGame.Click(video); // coins video: cAdsManager has none
		Assert.Equal(mHudDialogs.DialogId.message, cHudDialogs.currentDialogId);
		cHudDialogs.CloseDialog();
		video.rewardType = RewardType.Potions;
		Prefs.VideoForPotionTimeStamp = cUtils.ConvertFromTimeToUnix(DateTime.Now); // within the 48 h wait
		TestGame.Click(video);
		Assert.Equal(mHudDialogs.DialogId.message, cHudDialogs.currentDialogId);

		// The same close handler acts twice: from the free shop it returns to the paid shop, and
		// from there it goes to the main menu.
		eShopCloseClicked close = TestGame.Handler<eShopCloseClicked>();
		TestGame.Click(close); // back to the paid shop
		Assert.Equal(cUI.UI.shop, cUI.activeId);
		Assert.True(refs.scrollUI.activeSelf && !cShop.isFreeShopOpen);
		TestGame.Click(close);
		Assert.Equal(cUI.UI.mainMenu, cUI.activeId);

		cShop.isFreeShopRedirect = true; // "get coins": the free shop alone, closing goes home
		cUI.SetUI(cUI.UI.shop);
		Assert.True(cShop.isFreeShopOpen);
		TestGame.Click(close);
		Assert.Equal(cUI.UI.mainMenu, cUI.activeId);
	}

	[Fact]
	public void UnpaidPurchaseIsCancelledAndAwardsNothing()
	{
		TestGame.Boot();
		int coins = Prefs.Coins;
		// With no PayNextPurchase, the store does not pay. After three frames the waiter is hidden
		// and nothing is kept, awarded or sent to the server as ins_iap.
		ShopGame.Buy(eBuyShopItem.ItemTypes.coins, 300);
		FrameLoop.Run(3);
		Assert.False(cHudDialogs.refs.waiter.activeSelf);
		Assert.Equal(coins, Prefs.Coins);
		Assert.Empty(Prefs.NonAwardedIAPS);
		Assert.DoesNotContain(TestGame.server.Iaps, f => f["path"] == "iap/ins_iap");
	}

	[Fact]
	public void PaidPurchaseIsAwardedOnceTheServerVerifiesItsReceipt()
	{
		string folder = TestGame.Boot(paid: "sig-500");
		int bars = Prefs.GoldBars, coins = Prefs.Coins, owned = Owned(Sku + "gbars_d0_v500");
		GoogleIAB.PayNextPurchase("sig-500");
		ShopGame.Buy(eBuyShopItem.ItemTypes.GoldBars, 500);
		Assert.Single(Prefs.NonAwardedIAPS); // kept until the server answers
		Assert.Equal(bars, Prefs.GoldBars);
		FrameLoop.Run(3);

		Assert.Equal(bars + 500, Prefs.GoldBars);
		Assert.Equal(coins, Prefs.Coins);
		Assert.Empty(Prefs.NonAwardedIAPS);
		Assert.Equal(owned, Owned(Sku + "gbars_d0_v500")); // consumed
		Assert.Equal(Sku + "gbars_d0_v500", TestGame.server.Iaps.Last(f => f["path"] == "iap/ins_iap")["pid"]);
		// A reboot on the same folder still shows the 500 bars, so the award was saved.
		TestGame.Boot(folder: folder);
		Assert.Equal(bars + 500, Prefs.GoldBars);
	}

	[Fact]
	public void InvalidReceiptAwardsNothing()
	{
		TestGame.Boot();
		int coins = Prefs.Coins, bars = Prefs.GoldBars;
		// A signature that this boot did not list is refused. The bundle gives nothing, is not
		// kept, and the purchase dialog is titled with the failure.
		GoogleIAB.PayNextPurchase("sig-forged");
		eBuyBundle bundle = TestGame.Handler<eBuyBundle>();
		bundle.type = BundleType.bBundle;
		TestGame.Click(bundle);
		FrameLoop.Run(3);
		Assert.Equal(coins, Prefs.Coins);
		Assert.Equal(bars, Prefs.GoldBars);
		Assert.Empty(Prefs.NonAwardedIAPS);
		Assert.Equal("Purchase Failed", cHudDialogs.refs.purchaseTitle.text);
	}

	[Fact]
	public void BundleButtonsBuyTheirPacks()
	{
		TestGame.Boot(paid: new[] { "sig-i", "sig-e", "sig-b", "sig-ev" });
		cShop.bundleItems = cShop.GetBundleType(); // what the shop offers this player
		string[] signatures = { "sig-i", "sig-e", "sig-b" };
		// Bundle types 0, 1 and 2 are bought in turn, each with its own signature and three frames
		// for the answer.
		for (int i = 0; i < 3; i++)
		{
			GoogleIAB.PayNextPurchase(signatures[i]);
			eBuyBundle bundle = TestGame.Handler<eBuyBundle>();
			bundle.type = (BundleType)i;
			TestGame.Click(bundle);
			FrameLoop.Run(3);
		}
		// Balances are read after the three bundles, so the last check measures only the event
		// bundle: 300 coins, 30 bucks, 6 potions and 15 spin tokens.
		int coins = Prefs.Coins, bucks = Prefs.Dollars, potions = Prefs.InstantKarmaCount, tokens = Prefs.SpinTokens;
		GoogleIAB.PayNextPurchase("sig-ev");
		TestGame.Click(TestGame.Handler<eBuyEventBundle>());
		FrameLoop.Run(3);

		// The server sees the products in purchase order, and the event bundle goes out under the
		// ebundle id.
		Assert.Equal(new[] { "ibundle", "ebundle", "bbundle", "ebundle" }.Select(p => Sku + p),
			TestGame.server.Iaps.Where(f => f["path"] == "iap/ins_iap").Select(f => f["pid"]));
		Assert.Equal(new[] { coins + 300, bucks + 30, potions + 6, tokens + 15 },
			new[] { Prefs.Coins, Prefs.Dollars, Prefs.InstantKarmaCount, Prefs.SpinTokens });
	}

	[Fact]
	public void KeptReceiptsAreCheckedAgainAtStart()
	{
		string folder = TestGame.Boot();
		int bars = Prefs.GoldBars;
		Environment.SetEnvironmentVariable("UNITY_WWW_BASE", "http://127.0.0.1:1/"); // the server out of reach
		GoogleIAB.PayNextPurchase("sig-k1");
		ShopGame.Buy(eBuyShopItem.ItemTypes.GoldBars, 200);
		FrameLoop.Run(3);
		GoogleIAB.PayNextPurchase("sig-k2");
		ShopGame.Buy(eBuyShopItem.ItemTypes.GoldBars, 500);
		FrameLoop.Run(3);
		// Neither verification reached the server, so both receipts are kept and no bars are
		// given.
		Assert.Equal(2, Prefs.NonAwardedIAPS.Count);
		Assert.Equal(bars, Prefs.GoldBars);

		TestGame.Boot(folder: folder, paid: new[] { "sig-k1", "sig-k2" }); // one check at a time, both answered
		FrameLoop.Run(6);
		// 200 plus 500 gives 700 once both kept receipts are answered within six frames.
		Assert.Equal(bars + 700, Prefs.GoldBars);
		Assert.Empty(Prefs.NonAwardedIAPS);
	}

	[Fact]
	public void StoreTroublesReachTheirDialogsThatEndThePurchase()
	{
		TestGame.Boot();
		// Raising store events by hand sets the state the next purchase meets. A failed inventory
		// query leads to No Connection, with the waiter hidden.
		GoogleIABManager.queryInventoryFailedEvent("no network");
		ShopGame.Buy(eBuyShopItem.ItemTypes.coins, 50);
		Assert.Equal("No Connection", cHudDialogs.refs.purchaseTitle.text);
		Assert.False(cHudDialogs.refs.waiter.activeSelf);
		TestGame.Click(TestGame.Handler<eShopDlgClosed>());
		Assert.False(cHudDialogs.refs.purchaseDialog.activeSelf);

		// Billing not supported leads to Sign In Required.
		GoogleIABManager.billingNotSupportedEvent("no account");
		ShopGame.Buy(eBuyShopItem.ItemTypes.coins, 50);
		Assert.Equal("Sign In Required", cHudDialogs.refs.purchaseTitle.text);

		// On iOS the same purchase is titled Purchases Disabled; on Amazon it is titled No
		// Connection.
		TestGame.Boot(gSimulation.Platform.iOS);
		ShopGame.Buy(eBuyShopItem.ItemTypes.coins, 50);
		Assert.Equal("Purchases Disabled", cHudDialogs.refs.purchaseTitle.text);

		TestGame.Boot(gSimulation.Platform.Amazon);
		ShopGame.Buy(eBuyShopItem.ItemTypes.coins, 50);
		Assert.Equal("No Connection", cHudDialogs.refs.purchaseTitle.text);
		Assert.False(cHudDialogs.refs.waiter.activeSelf);
		// The platform is static, so it is set back to Google for the tests that follow.
		gSimulation.platform = gSimulation.Platform.Google;
	}

	[Fact]
	public void WindowsPhoneFulfilsAndVerifiesPurchases()
	{
		LicenseInformation store = Prime31.WinPhoneStore.Store.getLicenseInformation();
		store.productLicenses[Sku + "coins_d0_v50"].isActive = true;
		TestGame.Boot(gSimulation.Platform.WP8, null, "wp8-receipt"); // coins_d0_v50 was paid, never fulfilled
		// The receipt passed to Boot lets the start-up check fulfil the pending product. After
		// three frames its license is inactive, and a single ins_iap request carries its id.
		FrameLoop.Run(3);
		Assert.False(store.productLicenses[Sku + "coins_d0_v50"].isActive);
		Assert.Equal(Sku + "coins_d0_v50", TestGame.server.Iaps.Single(f => f["path"] == "iap/ins_iap")["pid"]);

		int coins = Prefs.Coins;
		// A new 650-coin purchase is awarded, and its license is turned off once fulfilled.
		Prime31.WinPhoneStore.Store.PayNextPurchase("wp8-receipt");
		ShopGame.Buy(eBuyShopItem.ItemTypes.coins, 650);
		FrameLoop.Run(3);
		Assert.Equal(coins + 650, Prefs.Coins);
		Assert.False(store.productLicenses[Sku + "coins_d0_v650"].isActive);
		gSimulation.platform = gSimulation.Platform.Google;
	}

	[Fact]
	public void BronzeKeyRevealsTheChosenQuestCell()
	{
		TestGame.Boot(paid: "sig-key");
		// Card 4 and cell 2 are the targets. The cell unlocks only after the receipt is answered,
		// and cell 1 of the same card stays locked.
		Prefs.CurrentQuestCard = 4;
		cQuestCard.cardsTableId = 2;
		GoogleIAB.PayNextPurchase("sig-key");
		cShop.BuyBronzeKey();
		Assert.False(cQuestData.IsQuestCellUnLocked(Prefs.CurrentQuestCard, 2));
		FrameLoop.Run(3);
		Assert.True(cQuestData.IsQuestCellUnLocked(Prefs.CurrentQuestCard, 2));
		Assert.False(cQuestData.IsQuestCellUnLocked(Prefs.CurrentQuestCard, 1));
	}

	[Fact]
	public void ReceiptServerAndAnalyticsRequestsReachTheServer()
	{
		TestGame.Boot();
		// Each verifier is initialized for its store mode before its call, with two frames for
		// each request. The server log is then searched by path for the signature, transaction id
		// and user id sent, and for the two analytics requests under iap.
		MSRVS.Initialize(MSShopManager.Mode.Google);
		MSRVS.VerifyGoogleReceipt("{\"productId\":\"p1\"}", "sig-rvs");
		FrameLoop.Run(2);
		MSRVS.Initialize(MSShopManager.Mode.IOS);
		MSRVS.VerifyAppleReceipt("ios-receipt", "t-1", "p2");
		FrameLoop.Run(2);
		MSRVS.Initialize(MSShopManager.Mode.Amazon);
		MSRVS.VerifyAmazonReceipt("amazon-token", "p3");
		MSRVS.ReceiveUserId("amazon-user");
		FrameLoop.Run(2);
		var web = new GameObject("web").AddComponent<MSAnalyticsWebHelper>();
		web.SendRequest("http://203.0.113.10/cp_v3/cp_gs/index.php/iap/?login=1", MSAnalyticsWebHelper.RequestType.Login);
		web.SendReportValueRequest("http://203.0.113.10/cp_v3/cp_gs/index.php/iap/?v=2", MSAnalyticsWebHelper.RequestType.ReportInAppValue, 2f, true);
		FrameLoop.Run(2);

		var iaps = TestGame.server.Iaps;
		Assert.Equal("sig-rvs", iaps.Single(f => f["path"] == "rvs-google")["signature"]);
		Assert.Equal("t-1", iaps.Single(f => f["path"] == "rvs-ios")["transaction_id"]);
		Assert.Equal("amazon-user", iaps.Single(f => f["path"] == "rvs-amazon")["user_id"]);
		Assert.Equal(2, iaps.Count(f => f["path"] == "iap"));
	}
}
