/*
 * Runs an in-app purchase shop as one static class. Initialize picks the store backend for the
 * current platform and subscribes the purchase callbacks. OnOpen binds the UI references, then
 * sets sale flags, prices, bundle offers and scrolling, and the Buy methods go through Purchase to
 * the store. Purchase records the pending product id and price, which the success, failure and
 * cancel handlers read for analytics. PurchaseComplete maps the returned product id to currency
 * grants, saves preferences and rebuilds the bundle offer. Most UI steps dereference refs, so they
 * need OnOpen to have run and OnClose not yet, except RefreshLabels and SnapCameraToTab, which
 * check first.
 */
using System;
using UnityEngine;

public static class cShop
{
	/// <summary>
	/// Product id from the latest Purchase call; the failure and cancel handlers report this id to
	/// analytics.
	/// </summary>
	static string currentPid = string.Empty;

	/// <summary>
	/// Price from the latest Purchase call, reported to analytics by PurchaseComplete. It stays
	/// local, since StartPurchase receives only the product id.
	/// </summary>
	public static float currentItemPrice = 0;

	/// <summary>
	/// UI references bound by OnOpen and set to null by OnClose; methods that may run while the
	/// shop is closed check it before use.
	/// </summary>
	public static pUIShopReferences refs = null;

	/// <summary>
	/// When true at OnOpen, the shop opens on the free-shop view instead of the bundle offers;
	/// OnClose resets it.
	/// </summary>
	public static bool isFreeShopRedirect = false;

	/// <summary>
	/// Tracks whether the free-shop view is showing; set by OnOpen and ShowFreeShopUI, cleared by
	/// HideFreeShopUI and OnClose.
	/// </summary>
	public static bool isFreeShopOpen = false;

	/// <summary>
	/// Thresholds for GetBundleType. The row is the pass (row 0 first, then row 1) and the column
	/// is the currency, in the order potions, bucks, spin tokens, gold bars. A currency qualifies
	/// when the player's balance is at or below its threshold in that pass.
	/// </summary>
	public static int[,] itemsCheckValueLst = new int[,] { { 0, 10, 0, 30 }, { 5, 100, 5, 200 } };

	/// <summary>
	/// Amount offered in the bundle for each currency, in the same column order as
	/// itemsCheckValueLst; a chosen bucks item, for example, gets value 15.
	/// </summary>
	public static int[] itemsValueLst = new int[] { 3, 15, 8, 30 };

	/// <summary>
	/// Set by SetBundlesData; AdjustScrollAndPrices and SnapCameraToTab read it to pick the scroll
	/// bounds and the snap offset.
	/// </summary>
	public static bool isBundleEnabled = false;

	/// <summary>
	/// The two currencies GetBundleType picked for the current offer, or null when fewer than two
	/// qualified. BuyIBundle copies them before purchasing.
	/// </summary>
	public static mBundleItems[] bundleItems = null;

	/// <summary>
	/// Pending request to scroll to a tab on the next open; SnapCameraToTab consumes it and resets
	/// it to none.
	/// </summary>
	static ShopCameraSnapTabs shopCameraSnap = ShopCameraSnapTabs.none;

	/// <summary>
	/// Side output of GetItemNamesFromUI, holding the amount for the item type that call just
	/// returned; read right after that call.
	/// </summary>
	static int quantityFromUI = 0;

	/// <summary>
	/// Product ids passed to the iOS, Amazon and Windows Universal backends at startup. Ids
	/// containing d20 are the sale variants: the Buy methods choose them when isSale is true, at a
	/// lower price than the matching d0 id.
	/// </summary>
	public static string[] productIds = new string[] { "com.lorrevex.farm.dozer.coin.carnival.gp.coins_d0_v50",
		"com.lorrevex.farm.dozer.coin.carnival.gp.coins_d0_v300",
		"com.lorrevex.farm.dozer.coin.carnival.gp.coins_d0_v650",
		"com.lorrevex.farm.dozer.coin.carnival.gp.coins_d0_v1500",
		"com.lorrevex.farm.dozer.coin.carnival.gp.coins_d0_v4000",
		"com.lorrevex.farm.dozer.coin.carnival.gp.coins_d20_v300",
		"com.lorrevex.farm.dozer.coin.carnival.gp.coins_d20_v650",
		"com.lorrevex.farm.dozer.coin.carnival.gp.coins_d20_v1500",
		"com.lorrevex.farm.dozer.coin.carnival.gp.coins_d20_v4000",
		"com.lorrevex.farm.dozer.coin.carnival.gp.partybucks_d0_v200",
		"com.lorrevex.farm.dozer.coin.carnival.gp.partybucks_d0_v30",
		"com.lorrevex.farm.dozer.coin.carnival.gp.partybucks_d0_v75",
		"com.lorrevex.farm.dozer.coin.carnival.gp.partybucks_d0_v10",
		"com.lorrevex.farm.dozer.coin.carnival.gp.partybucks_d20_v200",
		"com.lorrevex.farm.dozer.coin.carnival.gp.partybucks_d20_v30",
		"com.lorrevex.farm.dozer.coin.carnival.gp.partybucks_d20_v75",
		"com.lorrevex.farm.dozer.coin.carnival.gp.spintokens_d0_v100",
		"com.lorrevex.farm.dozer.coin.carnival.gp.spintokens_d0_v15",
		"com.lorrevex.farm.dozer.coin.carnival.gp.spintokens_d0_v35",
		"com.lorrevex.farm.dozer.coin.carnival.gp.spintokens_d20_v100",
		"com.lorrevex.farm.dozer.coin.carnival.gp.spintokens_d20_v15",
		"com.lorrevex.farm.dozer.coin.carnival.gp.spintokens_d20_v35",
		"com.lorrevex.farm.dozer.coin.carnival.gp.bronzekey_d0_v1",
		"com.lorrevex.farm.dozer.coin.carnival.gp.potions_d0_v1",
		"com.lorrevex.farm.dozer.coin.carnival.gp.potions_d0_v4",
		"com.lorrevex.farm.dozer.coin.carnival.gp.potions_d0_v15",
		"com.lorrevex.farm.dozer.coin.carnival.gp.potions_d20_v15",
		"com.lorrevex.farm.dozer.coin.carnival.gp.gbars_d0_v200",
		"com.lorrevex.farm.dozer.coin.carnival.gp.gbars_d20_v200",
		"com.lorrevex.farm.dozer.coin.carnival.gp.gbars_d0_v500",
		"com.lorrevex.farm.dozer.coin.carnival.gp.gbars_d20_v500",
		"com.lorrevex.farm.dozer.coin.carnival.gp.gbars_d0_v1200",
		"com.lorrevex.farm.dozer.coin.carnival.gp.gbars_d20_v1200",
		"com.lorrevex.farm.dozer.coin.carnival.gp.ibundle",
		"com.lorrevex.farm.dozer.coin.carnival.gp.ebundle",
		"com.lorrevex.farm.dozer.coin.carnival.gp.bbundle",
		"com.lorrevex.farm.dozer.coin.carnival.gp.starterpack"
	};

	/// <summary>
	/// Call once before any purchase. Handlers are added with +=, so each further call registers
	/// them again, and every store event would then run its handler once per registration.
	/// </summary>
	public static void Initialize()
    {
        if (gSimulation.platform == gSimulation.Platform.iOS)
		{
			MSShopManager.InitializeIOS(productIds);
		}
        else if (gSimulation.platform == gSimulation.Platform.Google)
		{
			// The Google backend receives the key instead of the product id list.
			MSShopManager.InitializeGoogle(gSimulation.googleKey);
		}
        else if (gSimulation.platform == gSimulation.Platform.Amazon)
		{
			MSShopManager.InitializeAmazon(productIds);
		}
        else if (gSimulation.platform == gSimulation.Platform.WP8)
		{
			MSShopManager.InitializeWP8();
		}
        else if (gSimulation.platform == gSimulation.Platform.WindowsUniversal)
		{
			MSShopManager.InitializeWindows(productIds);
		}

		MSShopManager.networkUnavailableListeners += NetworkUnavailable;
		MSShopManager.purchasesDisabledListeners += PurchasesDisabled;
		MSShopManager.purchaseSuccessListeners += PurchaseComplete;
		MSShopManager.purchaseFailedListeners += PurchaseFailed;
		MSShopManager.purchaseCanceledListeners += PurchaseCanceled;

		//set the free shop redirect flat to false ,it gets to true once user clicks on get coins button
		isFreeShopRedirect = false;
	}

	public static void OnOpen(GameObject activeKit)
	{
		// refs is bound first because every step below reads it.
		refs = activeKit.transform.FindChild("UIShopReferences").GetComponent<pUIShopReferences>();

		UpdateTabTitlesTextures();

		RefreshLabels();

		Resources.UnloadUnusedAssets();

		cLoadingView.Hide();

		cAnalyticsInterface.BankOpen();

		// Keeps the scroll tween idle until SnapCameraToTab sets it up and plays it.
		refs.dragComp.gameObject.GetComponent<TweenPosition>().enabled = false;

		// Only the normal view computes bundles, so on the free-shop path isBundleEnabled keeps
		// the value it last had.
		if (isFreeShopRedirect)
		{
			ShowFreeShopUI();
			isFreeShopOpen = true;
		}
		else
		{
			SetBundlesData();
			isFreeShopOpen = false;
		}

		// Runs after SetBundlesData because the scroll bounds depend on isBundleEnabled.
		AdjustScrollAndPrices();

		// The snap comes after the layout pass, so the tween starts from the repositioned scroll
		// content.
		if (shopCameraSnap != ShopCameraSnapTabs.none)
		{
			SnapCameraToTab();
		}

		// SetSale must come before UpdateTabsUI, which turns the isSaleEnabled flags into
		// discounted prices and banners.
		SetSale();

		UpdateTabsUI();

		cAnalyticsInterface.UIOpen("Coin Shop UI Open", null);
	}

	/// <summary>
	/// Marks tabs as on sale by setting isSaleEnabled and the buy button's isSale; it only ever
	/// sets these to true. With the weekend sale setting at 0, a valid event sale flags every tab.
	/// Otherwise, on a weekend or during a valid event sale, players who have not yet paid get the
	/// upper half of each tab list and paying players the lower half. With 4 coin tabs, for
	/// example, a new player gets indices 2 and 3.
	/// </summary>
	public static void SetSale()
	{
		if (cSaleSettings.isWeekendSale == 0)
		{
			if (cEventsManager.IsEventSaleValid())
			{
				for (int i = 0; i < refs.coinsTabs.Length; i++)
				{
					refs.coinsTabs[i].isSaleEnabled = true;
					refs.coinsTabs[i].buyBtnValues.isSale = true;
				}

				for (int i = 0; i < refs.bucksTabs.Length; i++)
				{
					refs.bucksTabs[i].isSaleEnabled = true;
					refs.bucksTabs[i].buyBtnValues.isSale = true;
				}

				for (int i = 0; i < refs.potionsTabs.Length; i++)
				{
					refs.potionsTabs[i].isSaleEnabled = true;
					refs.potionsTabs[i].buyBtnValues.isSale = true;
				}

				for (int i = 0; i < refs.TokensTabs.Length; i++)
				{
					refs.TokensTabs[i].isSaleEnabled = true;
					refs.TokensTabs[i].buyBtnValues.isSale = true;
				}

				for (int i = 0; i < refs.goldBarsTabs.Length; i++)
				{
					refs.goldBarsTabs[i].isSaleEnabled = true;
					refs.goldBarsTabs[i].buyBtnValues.isSale = true;
				}
			}
		}
		else
		{
			if (IsWeekend || cEventsManager.IsEventSaleValid())
			{
				if (!cMasterPrefs.Instance.PaidUserEventSent)
				{
					// Length / 2 is integer division, so with 5 tabs this starts at index 2 and
					// flags indices 2 through 4.
					for (int i = refs.coinsTabs.Length / 2; i < refs.coinsTabs.Length; i++)
					{
						refs.coinsTabs[i].isSaleEnabled = true;
						refs.coinsTabs[i].buyBtnValues.isSale = true;
					}

					for (int i = refs.bucksTabs.Length / 2; i < refs.bucksTabs.Length; i++)
					{
						refs.bucksTabs[i].isSaleEnabled = true;
						refs.bucksTabs[i].buyBtnValues.isSale = true;
					}

					for (int i = refs.potionsTabs.Length / 2; i < refs.potionsTabs.Length; i++)
					{
						refs.potionsTabs[i].isSaleEnabled = true;
						refs.potionsTabs[i].buyBtnValues.isSale = true;
					}

					for (int i = refs.TokensTabs.Length / 2; i < refs.TokensTabs.Length; i++)
					{
						refs.TokensTabs[i].isSaleEnabled = true;
						refs.TokensTabs[i].buyBtnValues.isSale = true;
					}

					for (int i = refs.goldBarsTabs.Length / 2; i < refs.goldBarsTabs.Length; i++)
					{
						refs.goldBarsTabs[i].isSaleEnabled = true;
						refs.goldBarsTabs[i].buyBtnValues.isSale = true;
					}
				}
				else
				{
					for (int i = 0; i < Mathf.CeilToInt(refs.coinsTabs.Length / 2); i++)
					{
						refs.coinsTabs[i].isSaleEnabled = true;
						refs.coinsTabs[i].buyBtnValues.isSale = true;
					}

					for (int i = 0; i <= Mathf.CeilToInt(refs.bucksTabs.Length / 2); i++)
					{
						refs.bucksTabs[i].isSaleEnabled = true;
						refs.bucksTabs[i].buyBtnValues.isSale = true;
					}

					for (int i = 0; i < Mathf.CeilToInt(refs.potionsTabs.Length / 2); i++)
					{
						refs.potionsTabs[i].isSaleEnabled = true;
						refs.potionsTabs[i].buyBtnValues.isSale = true;
					}

					for (int i = 0; i <= Mathf.CeilToInt(refs.TokensTabs.Length / 2); i++)
					{
						refs.TokensTabs[i].isSaleEnabled = true;
						refs.TokensTabs[i].buyBtnValues.isSale = true;
					}

					for (int i = 0; i <= Mathf.CeilToInt(refs.goldBarsTabs.Length / 2); i++)
					{
						refs.goldBarsTabs[i].isSaleEnabled = true;
						refs.goldBarsTabs[i].buyBtnValues.isSale = true;
					}
				}
			}
		}
	}

	/// <summary>
	/// Records a tab to scroll to; it takes effect only when SnapCameraToTab runs, as at the end of
	/// OnOpen.
	/// </summary>
	public static void SetCameraSnap(ShopCameraSnapTabs snap_)
	{
		shopCameraSnap = snap_;
	}

	/// <summary>
	/// Tweens the scroll content so the requested tab title sits just below the tab bar. If the
	/// shop is not the active UI or a needed reference is missing, it returns at once and the
	/// request stays pending. It also returns without clearing the request when the tab index falls
	/// outside tabTitles.
	/// </summary>
	public static void SnapCameraToTab()
	{
		// failsafe 
		if (cUI.activeId != cUI.UI.shop || (refs == null || refs.tabTitles == null || refs.dragComp == null))
		{
			return;
		}

		// The enum value is used directly as an index into tabTitles, so the enum's order must
		// match the order of the tab titles.
		int activeTabIdx = (int) shopCameraSnap;
        if (activeTabIdx < 0 || activeTabIdx >= refs.tabTitles.Length)
        {
            return;
        }

        var sourcePos = refs.dragComp.gameObject.transform.position; // source
        float yAdjustment = -0.56f; // adjust it so that title comes slightly below the tabs and at a nice position.
        // Without a bundle row the content sits lower (see AdjustScrollAndPrices), so a larger
        // downward offset is used.
        if (!isBundleEnabled)
        {
            yAdjustment = -0.72f;
        }
        // Example: a title at y 2.0 gives a target y of 1.44 with bundles enabled and 1.28
        // without.
        float tabTitlePosYOffseted = refs.tabTitles[activeTabIdx].transform.position.y + yAdjustment;
		var destPos = new Vector3(sourcePos.x, tabTitlePosYOffseted, sourcePos.z); // destination vector

        // we reset command once done
		shopCameraSnap = ShopCameraSnapTabs.none;

        var tp = refs.dragComp.gameObject.GetComponent<TweenPosition>();
        tp.from = refs.dragComp.transform.position;
        tp.to = destPos;
        tp.duration = 0.5f;
        tp.worldSpace = true;
        tp.eventReceiver = refs.dragComp.gameObject;
        tp.callWhenFinished = "TweenFinish";
        // ResetToBeginning before PlayForward restarts the tween from the new from value, even if
        // it has played before.
        tp.ResetToBeginning();
        tp.PlayForward();
	}

    /// <summary>
    /// Disables the tween component so it stops driving the position once it has finished.
    /// </summary>
    public static void TweenFinished()
    {
        refs.dragComp.gameObject.GetComponent<TweenPosition>().enabled = false;
    }

	/// <summary>
	/// Writes each tab's price label and bonus percentage. A sale takes 20% off the price and shows
	/// the cut-price marker and sale banner. The bonus compares the tab quantity with a per-dollar
	/// baseline on the rounded-up price. Example: a 650-coin tab at 9.99 has base 50 × 10 = 500 and
	/// shows "30% Extra". On sale the price becomes 7.992, shown as $7.99, with base 400, giving
	/// 62.5, which is truncated to "62% Extra".
	/// </summary>
	static void UpdateTabsUI()
	{
		//Coins tab update UI
		for (int i = 0; i < refs.coinsTabs.Length; i++)
		{
			float finalPrice = refs.coinsTabs[i].price;
			// The cut-price marker is hidden first, so a tab not on sale does not keep it from an
			// earlier open.
			NGUITools.SetActive(refs.coinsTabs[i].cutPrice, false);
			if (refs.coinsTabs[i].isSaleEnabled)
			{
				finalPrice = finalPrice - (finalPrice / 100 * 20);
				NGUITools.SetActive(refs.coinsTabs[i].cutPrice, true);
			}
			NGUITools.SetActive(refs.coinsTabs[i].saleBanner, refs.coinsTabs[i].isSaleEnabled);
			refs.coinsTabs[i].priceLbl.text = "$" + finalPrice.ToString("F2");
			//50 Coins per dollar
			int baseQuantity = 50 * (int)Mathf.Ceil(finalPrice);
			float percentageExtra = ((float)refs.coinsTabs[i].Qunatity - baseQuantity) / baseQuantity * 100;
			refs.coinsTabs[i].percentageExtraLabel.text = ((int)percentageExtra).ToString() + "% Extra";
		}

		//Bucks tab update UI
		//5 Bucks per dollar
		for (int i = 0; i < refs.bucksTabs.Length; i++)
		{
			float finalPrice = refs.bucksTabs[i].price;
			NGUITools.SetActive(refs.bucksTabs[i].cutPrice, false);
			if (refs.bucksTabs[i].isSaleEnabled)
			{
				finalPrice = finalPrice - (finalPrice / 100 * 20);
				NGUITools.SetActive(refs.bucksTabs[i].cutPrice, true);
			}
			NGUITools.SetActive(refs.bucksTabs[i].saleBanner, refs.bucksTabs[i].isSaleEnabled);

			refs.bucksTabs[i].priceLbl.text = "$" + finalPrice.ToString("F2");

			// Example: 30 bucks at 4.99 gives base 25 and "20% Extra".
			int baseQuantity = 5 * (int)Mathf.Ceil(finalPrice);
			float percentageExtra = ((float)refs.bucksTabs[i].Qunatity - baseQuantity) / baseQuantity * 100;
			refs.bucksTabs[i].percentageExtraLabel.text = ((int)percentageExtra).ToString() + "% Extra";
		}

		//Tokens tab update UI
		//3 Tokens per dollar
		for (int i = 0; i < refs.TokensTabs.Length; i++)
		{
			float finalPrice = refs.TokensTabs[i].price;
			NGUITools.SetActive(refs.TokensTabs[i].cutPrice, false);
			if (refs.TokensTabs[i].isSaleEnabled)
			{
				finalPrice = finalPrice - (finalPrice / 100 * 20);
				NGUITools.SetActive(refs.TokensTabs[i].cutPrice, true);
			}
			NGUITools.SetActive(refs.TokensTabs[i].saleBanner, refs.TokensTabs[i].isSaleEnabled);

			refs.TokensTabs[i].priceLbl.text = "$" + finalPrice.ToString("F2");

			// Example: 15 tokens at 4.99 gives base 15 and "0% Extra".
			int baseQuantity = 3 * (int)Mathf.Ceil(finalPrice);
			float percentageExtra = ((float)refs.TokensTabs[i].Qunatity - baseQuantity) / baseQuantity * 100;
			refs.TokensTabs[i].percentageExtraLabel.text = ((int)percentageExtra).ToString() + "% Extra";
		}

		//Potions tab update UI
		//1 Potion per dollar
		for (int i = 0; i < refs.potionsTabs.Length; i++)
		{
			float finalPrice = refs.potionsTabs[i].price;
			NGUITools.SetActive(refs.potionsTabs[i].cutPrice, false);
			if (refs.potionsTabs[i].isSaleEnabled)
			{
				finalPrice = finalPrice - (finalPrice / 100 * 20);
				NGUITools.SetActive(refs.potionsTabs[i].cutPrice, true);
			}
			NGUITools.SetActive(refs.potionsTabs[i].saleBanner, refs.potionsTabs[i].isSaleEnabled);

			refs.potionsTabs[i].priceLbl.text = "$" + finalPrice.ToString("F2");

			// Example: 4 potions at 1.99 gives base 2 and "100% Extra".
			int baseQuantity = 1 * (int)Mathf.Ceil(finalPrice);
			float percentageExtra = ((float)refs.potionsTabs[i].Qunatity - baseQuantity) / baseQuantity * 100;
			refs.potionsTabs[i].percentageExtraLabel.text = ((int)percentageExtra).ToString() + "% Extra";
		}

		//goldbar tab update UI
		//30 gold bars per dollar
		for (int i = 0; i < refs.goldBarsTabs.Length; i++)
		{
			float finalPrice = refs.goldBarsTabs[i].price;
			NGUITools.SetActive(refs.goldBarsTabs[i].cutPrice, false);
			if (refs.goldBarsTabs[i].isSaleEnabled)
			{
				finalPrice = finalPrice - (finalPrice / 100 * 20);
				NGUITools.SetActive(refs.goldBarsTabs[i].cutPrice, true);
			}
			NGUITools.SetActive(refs.goldBarsTabs[i].saleBanner, refs.goldBarsTabs[i].isSaleEnabled);

			refs.goldBarsTabs[i].priceLbl.text = "$" + finalPrice.ToString("F2");

			// Example: 200 bars at 4.99 gives base 150 and 33.3, shown as "33% Extra".
			int baseQuantity = 30 * (int)Mathf.Ceil(finalPrice);
			float percentageExtra = ((float)refs.goldBarsTabs[i].Qunatity - baseQuantity) / baseQuantity * 100;
			refs.goldBarsTabs[i].percentageExtraLabel.text = ((int)percentageExtra).ToString() + "% Extra";
		}
	}

	static void UpdateTabTitlesTextures()
	{
		string titlePath = string.Empty;
		string halfCirclePath = string.Empty;
		// The ocean table returns before any work; only the jungle table sets the title and back
		// button sprite names.
		switch (cMasterPrefs.Instance.TableId)
		{
			case gConstants.oceanTableId:
				return;
			case gConstants.jungleTableId:
				titlePath = "j_main_title_all_four_tabs_bg";
				halfCirclePath = "back_button_jungle";
				break;
		}

		foreach (var tabTitle in refs.tabTitles)
		{
		}
	}

	/// <summary>
	/// Chooses which bundle offer to show. On a weekend or during a valid event sale it fills the
	/// fixed e-bundle labels (300 coins, 30 bucks, 6 potions, 15 tokens, $9.99), which match what
	/// PurchaseCompletEBundle grants. Otherwise it asks GetBundleType for two currencies and shows
	/// the i-bundle, or disables bundles when fewer than two qualify.
	/// </summary>
	public static void SetBundlesData()
	{
		if (IsWeekend || cEventsManager.IsEventSaleValid())
		{
			isBundleEnabled = true;
			refs.eBundleItemLblCoins.text = 300.ToString();
			refs.eBundleItemLblBucks.text = 30.ToString();
			refs.eBundleItemLblPotions.text = 6.ToString();
			refs.eBundleItemLblTokens.text = 15.ToString();
			refs.eBundleItemLblPrice.text = "$" + 9.99f.ToString("F2");
			NGUITools.SetActive(refs.eBundle, true);
		}
		else
		{
			isBundleEnabled = true;
			bundleItems = GetBundleType();
			if (bundleItems != null && bundleItems.Length >= 2 && bundleItems[0] != null && bundleItems[1] != null)
			{
				// Item 1
				NGUITools.SetActive(refs.iBundle, refs.scrollUI.activeSelf);

				refs.iBundleItemLbl2.text = bundleItems[0].value.ToString();
				refs.iBundleItemLbl3.text = bundleItems[1].value.ToString();

				string imgName = string.Empty;
				// The sprite names set here are what GetItemNamesFromUI maps back to item types
				// when a purchase completes with no queued items.
				for (int i = 0; i < 2; i++)
				{
					if (bundleItems[i].itemType == mBundleItems.ItemType.bucks)
					{
						imgName = "bottom_buck_icon";
					}
					else if (bundleItems[i].itemType == mBundleItems.ItemType.goldBars)
					{
						imgName = "goldbar_bottom";
					}
					else if (bundleItems[i].itemType == mBundleItems.ItemType.potion)
					{
						imgName = "potion_bottom";
					}
					else if (bundleItems[i].itemType == mBundleItems.ItemType.spinToken)
					{
						imgName = "bottom_token_icon";
					}

					if (i == 0)
					{
						refs.iBundleItemImg2.spriteName = imgName;
					}
					else
					{
						refs.iBundleItemImg3.spriteName = imgName;
					}
                }
                // Always resizing the sprite, so our UI looks clean and proper sized.
                refs.iBundleItemImg2.MakePixelPerfect();
                refs.iBundleItemImg3.MakePixelPerfect();
			}
			else
			{
				// Both bundle rows stay hidden, and AdjustScrollAndPrices then uses the no-bundle
				// layout.
				isBundleEnabled = false;
				NGUITools.SetActive(refs.iBundle, false);
				NGUITools.SetActive(refs.eBundle, false);
			}
		}
	}

	/// <summary>
	/// Records the product id and price for the later callbacks and shows the waiter before
	/// starting the store purchase; the success and cancel handlers hide it.
	/// </summary>
	public static void Purchase(string pid, float price)
	{
        currentItemPrice = price;
        cAnalyticsInterface.BankIAPTry(pid);
		currentItemPrice = price;
		currentPid = pid;
		cHudDialogs.EnableWaiter();
		MSShopManager.StartPurchase(pid);
	}

	public static void NetworkUnavailable()
	{
		cHudDialogs.ShowNetworkDialog();
	}

	public static void PurchasesDisabled()
	{
        // Only iOS gets a dialog; on other platforms this event is ignored.
        if (gSimulation.platform == gSimulation.Platform.iOS)
		{
			cHudDialogs.ShowEnableIOSPaymentsDialog();
		}
	}

	public static void PurchaseFailed(MSShopTranResult result)
	{
		// The failure is reported under the id stored by Purchase.
		cAnalyticsInterface.BankIAPFailed(currentPid);
		if (result.errorCode == 3)
		{
			cHudDialogs.ShowGoogleLoginError();
		}
		else
		{
			cHudDialogs.ShowErrorDialog();
		}
	}

	public static void PurchaseCanceled()
	{
		cAnalyticsInterface.BankIAPCancel(currentPid);
		cHudDialogs.DisableWaiter();
	}

	/// <summary>
	/// Handles a successful store purchase. A null result is reported to the server and stops
	/// processing. The first success sets PaidUserEventSent, which also switches SetSale to the
	/// lower half of the tabs. The product id picks the grant. The second Add argument is a price
	/// added into the IAP totals, and bonus items pass 0, so they add only counts: the 4000-coin
	/// pack adds 50 to TotalIAPCount even though it also grants potions and gold bars.
	/// </summary>
	public static void PurchaseComplete(MSShopTranResult result, string receipt, string signature)
	{
		if (object.Equals(result, null))
		{
			string info = string.Empty;
			if (object.Equals(result, null))
			{
				info = "MSShopTranResult object is null";
			}
			Singleton<cServerController>.Instance.SendBadData(gConstants.ErrorCodes.InAppNullExceptionError, info);
			return;
		}

		if (!cMasterPrefs.Instance.PaidUserEventSent)
		{
			cAnalyticsInterface.UserPaid();
			cMasterPrefs.Instance.PaidUserEventSent = true;
		}

		// purchase complete
		string pid = result.productId;
		cHudDialogs.DisableWaiter();

		int quantity = 0;

		// The sale and regular ids of a pack grant the same amounts; only the price paid differs.
		if (pid == "com.lorrevex.farm.dozer.coin.carnival.gp.coins_d0_v50" || pid == "com.lorrevex.farm.dozer.coin.carnival.gp.coins_d20_v50")
		{
			quantity = 50;
			AddCoins(50, (int)Math.Ceiling(1.0f));
		}
		else if (pid == "com.lorrevex.farm.dozer.coin.carnival.gp.coins_d0_v300" || pid == "com.lorrevex.farm.dozer.coin.carnival.gp.coins_d20_v300")
		{
			quantity = 300;
			AddCoins(300, (int)Math.Ceiling(5.0f));
		}
		else if (pid == "com.lorrevex.farm.dozer.coin.carnival.gp.coins_d0_v650" || pid == "com.lorrevex.farm.dozer.coin.carnival.gp.coins_d20_v650")
		{
			quantity = 650;
			AddCoins(650, (int)Math.Ceiling(10.0f));
		}
		else if (pid == "com.lorrevex.farm.dozer.coin.carnival.gp.coins_d0_v1500" || pid == "com.lorrevex.farm.dozer.coin.carnival.gp.coins_d20_v1500")
		{
			quantity = 1500;
			AddCoins(1500, (int)Math.Ceiling(20.0f));
		}
		else if (pid == "com.lorrevex.farm.dozer.coin.carnival.gp.coins_d0_v4000" || pid == "com.lorrevex.farm.dozer.coin.carnival.gp.coins_d20_v4000")
		{
			quantity = 4000;
			AddCoins(4000, (int)Math.Ceiling(50.0f));
			AddPotions(5, 0);
			AddGoldBars(25, 0);
		}
		else if (pid == "com.lorrevex.farm.dozer.coin.carnival.gp.partybucks_d0_v200" || pid == "com.lorrevex.farm.dozer.coin.carnival.gp.partybucks_d20_v200")
		{
			quantity = 200;
			AddBucks(200, (int)Math.Ceiling(20.0f));
			AddPotions(10, 0);
			AddCoins(250, 0);
		}
		else if (pid == "com.lorrevex.farm.dozer.coin.carnival.gp.partybucks_d0_v75" || pid == "com.lorrevex.farm.dozer.coin.carnival.gp.partybucks_d20_v75")
		{
			quantity = 75;
			AddBucks(75, (int)Math.Ceiling(10.0f));
		}
		else if (pid == "com.lorrevex.farm.dozer.coin.carnival.gp.partybucks_d0_v30" || pid == "com.lorrevex.farm.dozer.coin.carnival.gp.partybucks_d20_v30")
		{
			quantity = 30;
			AddBucks(30, (int)Math.Ceiling(5.0f));
		}
		else if (pid == "com.lorrevex.farm.dozer.coin.carnival.gp.partybucks_d0_v10")
		{
			quantity = 10;
			AddBucks(10, (int)Math.Ceiling(2.0f));
		}
		else if (pid == "com.lorrevex.farm.dozer.coin.carnival.gp.spintokens_d0_v100" || pid == "com.lorrevex.farm.dozer.coin.carnival.gp.spintokens_d20_v100")
		{
			quantity = 100;
			AddTokens(100, (int)Math.Ceiling(20.0f));
			AddPotions(5, 0);
			AddGoldBars(100, 0);
		}
		else if (pid == "com.lorrevex.farm.dozer.coin.carnival.gp.spintokens_d0_v35" || pid == "com.lorrevex.farm.dozer.coin.carnival.gp.spintokens_d20_v35")
		{
			quantity = 35;
			AddTokens(35, (int)Math.Ceiling(10.0f));
		}
		else if (pid == "com.lorrevex.farm.dozer.coin.carnival.gp.spintokens_d0_v15" || pid == "com.lorrevex.farm.dozer.coin.carnival.gp.spintokens_d20_v15")
		{
			quantity = 15;
			AddTokens(15, (int)Math.Ceiling(5.0f));
		}
		else if (pid == "com.lorrevex.farm.dozer.coin.carnival.gp.potions_d0_v1")
		{
			quantity = 1;
			AddPotions(1, (int)Math.Ceiling(1.0f));
		}
		else if (pid == "com.lorrevex.farm.dozer.coin.carnival.gp.potions_d0_v4")
		{
			quantity = 4;
			AddPotions(4, (int)Math.Ceiling(2.0f));
		}
		else if (pid == "com.lorrevex.farm.dozer.coin.carnival.gp.potions_d0_v15" || pid == "com.lorrevex.farm.dozer.coin.carnival.gp.potions_d20_v15")
		{
			quantity = 15;
			AddPotions(15, (int)Math.Ceiling(5.0f));
		}
		else if (pid == "com.lorrevex.farm.dozer.coin.carnival.gp.gbars_d0_v200" || pid == "com.lorrevex.farm.dozer.coin.carnival.gp.gbars_d20_v200")
		{
			quantity = 200;
			AddGoldBars(quantity, (int)Math.Ceiling(5.0f));
		}
		else if (pid == "com.lorrevex.farm.dozer.coin.carnival.gp.gbars_d0_v500" || pid == "com.lorrevex.farm.dozer.coin.carnival.gp.gbars_d20_v500")
		{
			quantity = 500;
			AddGoldBars(quantity, (int)Math.Ceiling(10.0f));
		}
		else if (pid == "com.lorrevex.farm.dozer.coin.carnival.gp.gbars_d0_v1200" || pid == "com.lorrevex.farm.dozer.coin.carnival.gp.gbars_d20_v1200")
		{
			quantity = 1200;
			AddGoldBars(quantity, (int)Math.Ceiling(20.0f));
			AddPotions(10, 0);
			AddTokens(5, 0);
		}

		else if (pid == "com.lorrevex.farm.dozer.coin.carnival.gp.bronzekey_d0_v1")
		{
			cQuestCard.isCellPurchased = true;
			// The card id is read before RevealCell and then passed to OpenCard.
			int cardId = cMasterPrefs.Instance.CurrentQuestCard;
			cQuestCard.RevealCell(cQuestCard.cardsTableId);

			cQuest.OpenCard(cardId);
		}
		else if (pid == "com.lorrevex.farm.dozer.coin.carnival.gp.ibundle")
		{
			// Key and bundle products leave quantity at 0, so analytics records 0 for them.
			PurchaseCompletIBundle();
		}
		else if (pid == "com.lorrevex.farm.dozer.coin.carnival.gp.ebundle")
		{
			PurchaseCompletEBundle();
		}
		else if (pid == "com.lorrevex.farm.dozer.coin.carnival.gp.bbundle")
		{
			PurchaseCompletBBundle();
		}
		else if (pid == "com.lorrevex.farm.dozer.coin.carnival.gp.starterpack")
		{
			PurchaseCompletSBundle();
		}
		// Grants are written to disk before the server and analytics calls.
		cMasterPrefs.Instance.WriteToDisk();
		Singleton<cServerController>.Instance.SetIAPData(pid);
		cAnalyticsInterface.BankIAPSuccess(result.productId, currentItemPrice, quantity, receipt, signature);
		cAudio.PlaySound(cAudio.Sound.coinBuyComplete);
		// Balances have changed, so GetBundleType may now pick different currencies; this rebuilds
		// the offer when the shop is open.
		RecalculateBundle();
	}

	/// <summary>
	/// Grants 150 coins plus the two bundle items. It prefers the copy BuyIBundle queued. If a slot
	/// is missing, it reads the item back from the bundle sprite on screen. If the shop is not
	/// showing, it grants a fixed default set of all four currencies and stops.
	/// </summary>
	static void PurchaseCompletIBundle()
	{
		int quantity = 150;
		cData.AddCoins(quantity);
		// iBundle
		// Item 1
		mBundleItems.ItemType itemType;
		for (int i = 0; i < 2; i++)
		{
			if (gSimulation.bundleItemsInBuyQueue != null && gSimulation.bundleItemsInBuyQueue[i] != null)
			{
				itemType = gSimulation.bundleItemsInBuyQueue[i].itemType;
				quantity = gSimulation.bundleItemsInBuyQueue[i].value;
				AwardUserBundleItem(itemType, quantity);
			}
			else
			{
				if (cUI.activeId == cUI.UI.shop && refs != null && refs.iBundleItemImg2 != null)
				{
					string imgName = i == 0 ? refs.iBundleItemImg2.spriteName : refs.iBundleItemImg3.spriteName;
					itemType = GetItemNamesFromUI(imgName);
					// GetItemNamesFromUI sets quantityFromUI as a side effect, so that call must
					// come before quantityFromUI is read here.
					AwardUserBundleItem(itemType, quantityFromUI);
				}
				else
				{
					// The default set gives 15 bucks, 30 gold bars, 5 potions and 8 tokens, the
					// same amounts GetItemNamesFromUI assigns per sprite.
					cData.AddDollars(15);
					cData.AddGoldbars(30);
					cData.AddPotions(5);
					cData.AddSpinTokens(8);
					string info = "Awarding user Default IBundle data. Missed awarding IAP for user:" + cFBStateManager.fbId + " ==name:" +
					 cFBStateManager.fbName;

					RefreshLabels();
					return;
				}
			}
		}
		RefreshLabels();
	}

	/// <summary>
	/// Maps a bundle sprite name to its item type and stores the matching amount in quantityFromUI;
	/// unknown names fall back to spin tokens with 8.
	/// </summary>
	static mBundleItems.ItemType GetItemNamesFromUI(string imgName)
	{
		mBundleItems.ItemType itemType = mBundleItems.ItemType.none;

		if (imgName == "bottom_buck_icon")
		{
			itemType = mBundleItems.ItemType.bucks;
			quantityFromUI = 15;
		}
		else if (imgName == "goldbar_bottom")
		{
			itemType = mBundleItems.ItemType.goldBars;
			quantityFromUI = 30;
		}
		else if (imgName == "potion_bottom")
		{
			quantityFromUI = 5;
			itemType = mBundleItems.ItemType.potion;
		}
		else if (imgName == "bottom_token_icon")
		{
			quantityFromUI = 8;
			itemType = mBundleItems.ItemType.spinToken;
		}
		else
		{
			quantityFromUI = 8;
			itemType = mBundleItems.ItemType.spinToken;
		}

		return itemType;
	}

	/// <summary>
	/// An item type of none, or any other unmatched value, grants nothing.
	/// </summary>
	static void AwardUserBundleItem(mBundleItems.ItemType type, int quantity)
	{
		if (type == mBundleItems.ItemType.bucks)
		{
			cData.AddDollars(quantity);
		}
		else if (type == mBundleItems.ItemType.goldBars)
		{
			cData.AddGoldbars(quantity);
		}
		else if (type == mBundleItems.ItemType.potion)
		{
			cData.AddPotions(quantity);
		}
		else if (type == mBundleItems.ItemType.spinToken)
		{
			cData.AddSpinTokens(quantity);
		}
	}

	/// <summary>
	/// Grants fixed amounts, then refreshes the shop labels if the shop is active, or the main menu
	/// HUD if the main menu is; on other screens nothing is refreshed.
	/// </summary>
	static void PurchaseCompletEBundle()
	{
		cData.AddCoins(300);
		cData.AddDollars(30);
		cData.AddPotions(6);
		cData.AddSpinTokens(15);

		if (cUI.activeId == cUI.UI.shop)
		{
			RefreshLabels();
		}
		else if (cUI.activeId == cUI.UI.mainMenu)
		{
			if (gSimulation.isMenuOpened)
			{
				cMainMenu.ShowMenuDialog();
				cHud.UpdatePotionCount();
			}
			else
			{
				cHud.UpdatePotionCount();
				cHud.SetCoinText(cMasterPrefs.Instance.Coins.ToString());
			}
		}
	}

	/// <summary>
	/// Same grant-then-refresh pattern as the e-bundle, with larger fixed amounts; the starter pack
	/// below grants the identical set.
	/// </summary>
	static void PurchaseCompletBBundle()
	{
		cData.AddGoldbars(300);
		cData.AddCoins(600);
		cData.AddDollars(50);
		cData.AddPotions(12);
		cData.AddSpinTokens(30);
		if (cUI.activeId == cUI.UI.shop)
		{
			RefreshLabels();
		}
		else if (cUI.activeId == cUI.UI.mainMenu)
		{
			if (gSimulation.isMenuOpened)
			{
				cMainMenu.ShowMenuDialog();
				cHud.UpdatePotionCount();
			}
			else
			{
				cHud.UpdatePotionCount();
				cHud.SetCoinText(cMasterPrefs.Instance.Coins.ToString());
			}
		}
	}

	static void PurchaseCompletSBundle()
	{
		DebugUtility.Debug.Log("Hello i am in S purchase complete S bundle");
		cData.AddGoldbars(300);
		cData.AddCoins(600);
		cData.AddDollars(50);
		cData.AddPotions(12);
		cData.AddSpinTokens(30);
		if (cUI.activeId == cUI.UI.shop)
		{
			RefreshLabels();
		}
		else if (cUI.activeId == cUI.UI.mainMenu)
		{
			if (gSimulation.isMenuOpened)
			{
				cMainMenu.ShowMenuDialog();
				cHud.UpdatePotionCount();
			}
			else
			{
				cHud.UpdatePotionCount();
				cHud.SetCoinText(cMasterPrefs.Instance.Coins.ToString());
			}
		}
	}

	/// <summary>
	/// Acts only while the shop is the active UI, since both steps write through refs.
	/// </summary>
	static void RecalculateBundle()
	{
		if (cUI.activeId == cUI.UI.shop)
		{
			SetBundlesData();
			AdjustScrollAndPrices();
		}
	}

	/// <summary>
	/// RefreshLabels and SnapCameraToTab check for this null refs when they are called after the
	/// shop closes.
	/// </summary>
	public static void OnClose()
	{
		isFreeShopOpen = false;
		isFreeShopRedirect = false;

		cHudDialogs.currentDialogId = mHudDialogs.DialogId.none;
		refs = null;
	}

	/// <summary>
	/// Positions depend on isBundleEnabled, so call this after that flag is set. With bundles the
	/// bottom bound sits at y -228 and the content at y 301; without them they sit at -381 and 225.
	/// </summary>
	static void AdjustScrollAndPrices()
	{

		if (isBundleEnabled)
		{
			refs.bottomRightBound.transform.localPosition = new Vector3(258, -228f, 0);
			refs.dragComp.gameObject.transform.localPosition = new Vector3(refs.dragComp.transform.localPosition.x, 301, 0);
		}
		else if (!isBundleEnabled)
		{
			refs.bottomRightBound.transform.localPosition = new Vector3(258, -381f, 0);
			refs.dragComp.gameObject.transform.localPosition = new Vector3(refs.dragComp.transform.localPosition.x, 225f, 0);
		}
	}

	/// <summary>
	/// Switches to the offer-wall view: scrolling input and the currency counters are disabled and
	/// the scroll view hidden before cFreeShop.OnOpen runs.
	/// </summary>
	public static void ShowFreeShopUI()
	{
		isFreeShopOpen = true;

		refs.dragComp.enabled = false;
		refs.scrollDetector.SetActive(false);
		refs.countsGroup.SetActive(false);

		NGUITools.SetActive(refs.offerWallUI, true);
		NGUITools.SetActive(refs.banner20, false);
		NGUITools.SetActive(refs.scrollUI, false);
		refs.camera.GetComponent<Camera>().backgroundColor = new Color(219f / 255f, 34f / 255f, 138f / 255f);
		refs.title.spriteName = "Free_shop_title";
		cFreeShop.OnOpen();
	}

	/// <summary>
	/// Reverses ShowFreeShopUI and rebuilds the bundle offer, since the free-shop path in OnOpen
	/// skipped SetBundlesData.
	/// </summary>
	public static void HideFreeShopUI()
	{
		isFreeShopOpen = false;
		refs.countsGroup.SetActive(true);
		NGUITools.SetActive(refs.offerWallUI, false);
		NGUITools.SetActive(refs.scrollUI, true);
		RecalculateBundle();
		refs.camera.GetComponent<Camera>().backgroundColor = new Color(81f / 255f, 9f / 255f, 129f / 255f);
		refs.dragComp.enabled = true;
		refs.scrollDetector.SetActive(true);

		// Puts the counters back at vertical position 368.7.
		refs.countsGroup.transform.localPosition = new Vector3(refs.countsGroup.transform.localPosition.x, 368.7f, 0f);
		refs.title.spriteName = "title";
	}

	/// <summary>
	/// Does nothing unless the shop is active and refs are bound, so grant methods can call it from
	/// purchase callbacks at any time.
	/// </summary>
	public static void RefreshLabels()
	{
		if (cUI.activeId == cUI.UI.shop && refs != null && refs.lblBucks != null)
		{
			refs.lblBucks.text = cMasterPrefs.Instance.Dollars.ToString();
			refs.lblCoins.text = cMasterPrefs.Instance.Coins.ToString();
			refs.lblTokens.text = cMasterPrefs.Instance.SpinTokens.ToString();
			refs.lblPotion.text = cMasterPrefs.Instance.InstantKarmaCount.ToString();
			refs.lblGoldBars.text = cMasterPrefs.Instance.GoldBars.ToString();
			refs.lblfreeShopCoins.text = cMasterPrefs.Instance.Coins.ToString();
		}
	}

	public static void SetFreeShopDefaultBanner(bool enable)
	{
		NGUITools.SetActive(refs.freeShopDefaultBanner, enable);
	}

	/// <summary>
	/// Adds coins and adds the amount and price into the IAP totals; on the main menu the HUD shows
	/// the new total returned by cData.AddCoins.
	/// </summary>
	public static void AddCoins(int amount, int price)
	{
		int total = cData.AddCoins(amount);

		// analytics
		cMasterPrefs.Instance.IapCoinsCount += amount;
		cMasterPrefs.Instance.IapCoinsPrice += price;
		cMasterPrefs.Instance.TotalIAPCount += price;

		if (cUI.activeId == cUI.UI.mainMenu)
		{
			cHud.SetCoinText(total.ToString());
		}
		RefreshLabels();
	}

	public static void AddBucks(int amount, int price)
	{
		cData.AddDollars(amount);

		// analytics
		cMasterPrefs.Instance.IapBucksCount += amount;
		cMasterPrefs.Instance.IapBucksPrice += price;
		cMasterPrefs.Instance.TotalIAPCount += price;

		RefreshLabels();
	}

	public static void AddTokens(int amount, int price)
	{
		cData.AddSpinTokens(amount);

		// analytics
		cMasterPrefs.Instance.IapTokenCount += amount;
		cMasterPrefs.Instance.IapTokenPrice += price;
		cMasterPrefs.Instance.TotalIAPCount += price;

		RefreshLabels();
	}

	/// <summary>
	/// Unlike the other Add methods, labels are refreshed only when the shop is active; on the main
	/// menu the potion HUD and karma dialog button are updated instead.
	/// </summary>
	public static void AddPotions(int amount, int price)
	{
		cData.AddPotions(amount);

		// analytics
		cMasterPrefs.Instance.IapPotionsCount += amount;
		cMasterPrefs.Instance.IapPotionsPrice += price;
		cMasterPrefs.Instance.TotalIAPCount += price;

		if (cUI.activeId == cUI.UI.mainMenu)
		{
			cHud.UpdatePotionCount();
			cHudDialogs.UpdateKarmaDlgBuyBtn();
		}

		if (cUI.activeId == cUI.UI.shop)
		{
			RefreshLabels();
		}
	}

	public static void AddGoldBars(int amount, int price)
	{
		cData.AddGoldbars(amount);

		// analytics
		cMasterPrefs.Instance.IapGoldbarsCount += amount;
		cMasterPrefs.Instance.IapGoldbarsPrice += price;
		cMasterPrefs.Instance.TotalIAPCount += price;

		RefreshLabels();
	}

	/// <summary>
	/// The sale flag selects the d20 id at the lower price; the price only feeds analytics, through
	/// currentItemPrice.
	/// </summary>
	public static void Buy4000Coins(bool isSale)
	{
		if (isSale)
		{
			Purchase("com.lorrevex.farm.dozer.coin.carnival.gp.coins_d20_v4000", 39.99f);
		}
		else
		{
			Purchase("com.lorrevex.farm.dozer.coin.carnival.gp.coins_d0_v4000", 49.99f);
		}
	}

	public static void Buy1500Coins(bool isSale)
	{
		if (isSale)
		{
			Purchase("com.lorrevex.farm.dozer.coin.carnival.gp.coins_d20_v1500", 15.99f);
		}
		else
		{
			Purchase("com.lorrevex.farm.dozer.coin.carnival.gp.coins_d0_v1500", 19.99f);
		}
	}

	public static void Buy650Coins(bool isSale)
	{
		if (isSale)
		{
			Purchase("com.lorrevex.farm.dozer.coin.carnival.gp.coins_d20_v650", 7.99f);
		}
		else
		{
			Purchase("com.lorrevex.farm.dozer.coin.carnival.gp.coins_d0_v650", 9.99f);
		}
	}

	public static void Buy300Coins(bool isSale)
	{
		if (isSale)
		{
			Purchase("com.lorrevex.farm.dozer.coin.carnival.gp.coins_d20_v300", 3.99f);
		}
		else
		{
			Purchase("com.lorrevex.farm.dozer.coin.carnival.gp.coins_d0_v300", 4.99f);
		}
	}

	public static void Buy50Coins()
	{
		Purchase("com.lorrevex.farm.dozer.coin.carnival.gp.coins_d0_v50", 0.99f);
	}

	public static void Buy200Bucks(bool isSale)
	{
		if (isSale)
		{
			Purchase("com.lorrevex.farm.dozer.coin.carnival.gp.partybucks_d20_v200", 15.99f);
		}
		else
		{
			Purchase("com.lorrevex.farm.dozer.coin.carnival.gp.partybucks_d0_v200", 19.99f);
		}
	}

	public static void Buy75Bucks(bool isSale)
	{
		if (isSale)
		{
			Purchase("com.lorrevex.farm.dozer.coin.carnival.gp.partybucks_d20_v75", 7.99f);
		}
		else
		{
			Purchase("com.lorrevex.farm.dozer.coin.carnival.gp.partybucks_d0_v75", 9.99f);
		}
	}

	public static void Buy30Bucks(bool isSale)
	{
		if (isSale)
		{
			Purchase("com.lorrevex.farm.dozer.coin.carnival.gp.partybucks_d20_v30", 3.99f);
		}
		else
		{
			Purchase("com.lorrevex.farm.dozer.coin.carnival.gp.partybucks_d0_v30", 4.99f);
		}
	}

	public static void Buy10Bucks()
	{
		Purchase("com.lorrevex.farm.dozer.coin.carnival.gp.partybucks_d0_v10", 1.99f);
	}

	public static void Buy35Tokens(bool isSale)
	{
		if (isSale)
		{
			Purchase("com.lorrevex.farm.dozer.coin.carnival.gp.spintokens_d20_v35", 7.99f);
		}
		else
		{
			Purchase("com.lorrevex.farm.dozer.coin.carnival.gp.spintokens_d0_v35", 9.99f);
		}
	}

	public static void Buy15Tokens(bool isSale)
	{
		if (isSale)
		{
			Purchase("com.lorrevex.farm.dozer.coin.carnival.gp.spintokens_d20_v15", 3.99f);
		}
		else
		{
			Purchase("com.lorrevex.farm.dozer.coin.carnival.gp.spintokens_d0_v15", 4.99f);
		}
	}

	public static void Buy100Tokens(bool isSale)
	{
		if (isSale)
		{
			Purchase("com.lorrevex.farm.dozer.coin.carnival.gp.spintokens_d20_v100", 15.99f);
		}
		else
		{
			Purchase("com.lorrevex.farm.dozer.coin.carnival.gp.spintokens_d0_v100", 19.99f);
		}
	}

	public static void BuyBronzeKey()
	{
		Purchase("com.lorrevex.farm.dozer.coin.carnival.gp.bronzekey_d0_v1", 4.99f);
	}

	public static void Buy15Potions(bool isSale)
	{
		if (isSale)
		{
			Purchase("com.lorrevex.farm.dozer.coin.carnival.gp.potions_d20_v15", 3.99f);
		}
		else
		{
			Purchase("com.lorrevex.farm.dozer.coin.carnival.gp.potions_d0_v15", 4.99f);
		}
	}

	public static void Buy4Potions()
	{
		Purchase("com.lorrevex.farm.dozer.coin.carnival.gp.potions_d0_v4", 1.99f);
	}

	/// <summary>
	/// Also sets cUI.sender to potion and logs a bank open before purchasing.
	/// </summary>
	public static void Buy1Potions()
	{
		cUI.sender = cUI.UI.potion;
		cAnalyticsInterface.BankOpen();
		Purchase("com.lorrevex.farm.dozer.coin.carnival.gp.potions_d0_v1", 0.99f);
	}

	public static void Buy1200GoldeBars(bool isSale)
	{
		if (isSale)
		{
			Purchase("com.lorrevex.farm.dozer.coin.carnival.gp.gbars_d20_v1200", 15.99f);
		}
		else
		{
			Purchase("com.lorrevex.farm.dozer.coin.carnival.gp.gbars_d0_v1200", 19.99f);
		}
	}

	public static void Buy500GoldeBars(bool isSale)
	{
		if (isSale)
		{
			Purchase("com.lorrevex.farm.dozer.coin.carnival.gp.gbars_d20_v500", 7.99f);
		}
		else
		{
			Purchase("com.lorrevex.farm.dozer.coin.carnival.gp.gbars_d0_v500", 9.99f);
		}

	}

	public static void Buy200GoldeBars(bool isSale)
	{
		if (isSale)
		{
			Purchase("com.lorrevex.farm.dozer.coin.carnival.gp.gbars_d20_v200", 3.99f);
		}
		else
		{
			Purchase("com.lorrevex.farm.dozer.coin.carnival.gp.gbars_d0_v200", 4.99f);
		}
	}
	/// <summary>
	/// Copies the two offered items into gSimulation.bundleItemsInBuyQueue, so the grant matches
	/// what was shown even if bundleItems is recomputed before the purchase completes. With no
	/// valid offer it hides both bundle rows and redoes the layout instead of purchasing.
	/// </summary>
	public static void BuyIBundle()
	{
		if (bundleItems != null && bundleItems.Length >= 2 && bundleItems[0] != null && bundleItems[1] != null)
		{
			// Buy Operation
			mBundleItems[] itemsInBuyQueue = new mBundleItems[2];
			itemsInBuyQueue[0] = new mBundleItems();
			itemsInBuyQueue[0].itemType = bundleItems[0].itemType;
			itemsInBuyQueue[0].value = bundleItems[0].value;

			itemsInBuyQueue[1] = new mBundleItems();
			itemsInBuyQueue[1].itemType = bundleItems[1].itemType;
			itemsInBuyQueue[1].value = bundleItems[1].value;

			gSimulation.bundleItemsInBuyQueue = itemsInBuyQueue;

			Purchase("com.lorrevex.farm.dozer.coin.carnival.gp.ibundle", 4.99f);
		}
		else
		{
			isBundleEnabled = false;
			NGUITools.SetActive(refs.iBundle, false);
			NGUITools.SetActive(refs.eBundle, false);
			AdjustScrollAndPrices();
		}
	}

	public static void BuyEBundle()
	{
		Purchase("com.lorrevex.farm.dozer.coin.carnival.gp.ebundle", 9.99f);
	}

	public static void BuyBBundle()
	{
		Purchase("com.lorrevex.farm.dozer.coin.carnival.gp.bbundle", 19.99f);
	}

	public static void BuyStarterBundle()
	{
		cAnalyticsInterface.StarterBundlePurchased();
		Purchase("com.lorrevex.farm.dozer.coin.carnival.gp.starterpack", 9.99f);
	}

	/// <summary>
	/// Picks two different currencies the player is low on. Pass 0 checks balances against the
	/// first threshold row and pass 1 against the second. Currencies are visited in the order
	/// potions, bucks, tokens, gold bars, and the first two matches are returned with amounts from
	/// itemsValueLst; lastIdx stops the first pick being chosen again. Example: 3 potions, 50
	/// bucks, 20 tokens and 100 gold bars fail pass 0, then pass 1 picks potions (3 ≤ 5) and bucks
	/// (50 ≤ 100). Returns null if fewer than two qualify.
	/// </summary>
	public static mBundleItems[] GetBundleType()
	{
		int lastIdx = -1;
		int counter = 0;
		int[] currentAmounts = new int[]
		{
				cMasterPrefs.Instance.InstantKarmaCount,
				cMasterPrefs.Instance.Dollars,
				cMasterPrefs.Instance.SpinTokens,
				cMasterPrefs.Instance.GoldBars
		};

		mBundleItems.ItemType[] itemNames = new mBundleItems.ItemType[]
		{
				mBundleItems.ItemType.potion,
				mBundleItems.ItemType.bucks,
				mBundleItems.ItemType.spinToken,
				mBundleItems.ItemType.goldBars
		};

		mBundleItems[] items = new mBundleItems[2];

		for (int c = 0; c < 2; c++)
		{
			for (int i = 0; i < currentAmounts.Length; i++)
			{
				if (currentAmounts[i] <= itemsCheckValueLst[c, i] &&
					lastIdx != i)
				{
					counter++;
					lastIdx = i;
					items[counter - 1] = new mBundleItems();
					items[counter - 1].itemType = itemNames[i];
					items[counter - 1].value = itemsValueLst[i];

					// Returning at two matches means later currencies are not checked once two are
					// found.
					if (counter == items.Length)
					{
						// Initialize the items being displayed on UI.
						return items;
					}
				}
			}
		}
		return null;

	}

	/// <summary>
	/// Uses local device time, so the weekend window follows the device's time zone.
	/// </summary>
	static bool IsWeekend
	{
		get
		{
			return System.DateTime.Now.DayOfWeek == DayOfWeek.Saturday ||
				   System.DateTime.Now.DayOfWeek == DayOfWeek.Sunday;
		}
	}
}
