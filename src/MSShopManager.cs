using System;
using System.Collections.Generic;
using UnityEngine;
using Prime31;

// Drives the platform's store. A purchase the store reports paid is kept in cMasterPrefs.NonAwardedIAPS until
// the studio server has checked its receipt (cServerController.VerifyReceipt -> PurchaseVerifiedCE); only then
// purchaseSuccessListeners award it. A kept receipt whose check got no answer is checked again at the next start.
public static class MSShopManager
{
	public enum Mode { IOS, Google, Amazon, WP8, Windows }

	public enum QueryState { NotStarted, Completed, Failed }

	// Google's answer when billing is unavailable (no Google account on the device).
	const int kBillingUnavailable = 3;

	public static Mode mode;
	public static QueryState queryState = QueryState.NotStarted;

	public static Action networkUnavailableListeners;
	public static Action purchasesDisabledListeners;
	public static Action purchaseCanceledListeners;
	public static Action<MSShopTranResult, string, string> purchaseSuccessListeners;
	public static Action<MSShopTranResult> purchaseFailedListeners;

	static MSShopProcInterface proc;
	static bool googleBillingSupported;
	static string currentPid = string.Empty;

	// No StoreKit or Amazon store in this build (MSStoreKitEventListener hears nothing): iOS purchases stay disabled,
	// Amazon's store is out of reach.
	public static void InitializeIOS(string[] productIds)
	{
		Setup(Mode.IOS, null);
	}

	public static void InitializeAmazon(string[] productIds)
	{
		Setup(Mode.Amazon, null);
	}

	// Billing answers through MSGoogleIABEventListener (GoogleBillingSupportedCB / GoogleBillingFailedCB).
	public static void InitializeGoogle(string publicKey)
	{
		Setup(Mode.Google, null);
		googleBillingSupported = false;
		queryState = QueryState.NotStarted;
		GoogleIAB.init(publicKey);
	}

	public static void InitializeWP8()
	{
		MSShopWP8Proc wp8 = new MSShopWP8Proc();
		Setup(Mode.WP8, wp8);
		wp8.DoFulfillmentOnStart();
	}

	public static void InitializeWindows(string[] productIds)
	{
		Setup(Mode.Windows, new MSShopWindowsProc());
		proc.QueryProducts(productIds);
		proc.CheckForWindowsConsumables();
	}

	static void Setup(Mode mode_, MSShopProcInterface proc_)
	{
		mode = mode_;
		proc = proc_;
		VerifyNextNonAwardedIAP();
	}

	public static void StartPurchase(string pid)
	{
		currentPid = pid;
		if (mode == Mode.Google && !googleBillingSupported)
		{
			PurchaseFailed(pid, kBillingUnavailable);
		}
		else if (mode == Mode.Amazon)
		{
			// no Amazon store in this build: it can't be reached
			if (networkUnavailableListeners != null)
				networkUnavailableListeners();
		}
		else if (mode != Mode.Google && (proc == null || !proc.ArePurchasesEnabled()))
		{
			if (purchasesDisabledListeners != null)
				purchasesDisabledListeners();
		}
		else if (queryState != QueryState.Completed)
		{
			// the products could not be fetched from the store
			if (networkUnavailableListeners != null)
				networkUnavailableListeners();
		}
		else if (mode == Mode.Google)
		{
			GoogleIAB.purchaseProduct(pid);
		}
		else
		{
			proc.StartPurchase(pid);
		}
	}

	// The store took the money: keep the receipt, then have it checked.
	public static void PurchaseSuccessCB(MSIAPDetail detail)
	{
		cMasterPrefs.Instance.UpdateAwardedIAPS(detail, UpdationType.tAdd);
		cMasterPrefs.Instance.WriteToDisk();
		Singleton<cServerController>.Instance.VerifyReceipt(detail);
	}

	// Windows Phone reports fulfilment before the check: the receipt is kept and checked the same way.
	public static void PurchaseSuccessCBWP8(MSIAPDetail detail)
	{
		PurchaseSuccessCB(detail);
	}

	public static void PurchaseFailedCB(string error)
	{
		if (error != null && error.ToLower().Contains("cancel"))
		{
			if (purchaseCanceledListeners != null)
				purchaseCanceledListeners();
		}
		else
		{
			PurchaseFailed(currentPid, 0);
		}
	}

	static void PurchaseFailed(string pid, int errorCode)
	{
		MSShopTranResult result = new MSShopTranResult();
		result.productId = pid;
		result.errorCode = errorCode;
		if (purchaseFailedListeners != null)
			purchaseFailedListeners(result);
	}

	// The studio server's answer on a kept receipt.
	public static void PurchaseVerifiedCE(MSIAPDetail detail, bool verified)
	{
		cMasterPrefs.Instance.UpdateAwardedIAPS(detail, UpdationType.tRemove);
		// before the award: cServerController answers one request at a time, the first one started
		VerifyNextNonAwardedIAP();
		if (verified)
		{
			if (mode == Mode.Google)
			{
				GoogleIAB.consumeProduct(detail.productID);
			}
			MSShopTranResult result = new MSShopTranResult();
			result.productId = detail.productID;
			if (purchaseSuccessListeners != null)
				purchaseSuccessListeners(result, detail.receipt, detail.transID);
		}
		else
		{
			PurchaseFailed(detail.productID, 0);
		}
		cMasterPrefs.Instance.WriteToDisk();
	}

	// The server checks one receipt at a time: the next kept one goes when the last is answered.
	static void VerifyNextNonAwardedIAP()
	{
		if (cMasterPrefs.Instance.NonAwardedIAPS.Count > 0)
		{
			Singleton<cServerController>.Instance.VerifyReceipt(cMasterPrefs.Instance.NonAwardedIAPS[0]);
		}
	}

	public static void QueryProductsSuccessCB()
	{
		queryState = QueryState.Completed;
	}

	public static void QueryProductsFailedCB()
	{
		queryState = QueryState.Failed;
	}

	public static void GoogleBillingSupportedCB()
	{
		googleBillingSupported = true;
		GoogleIAB.queryInventory(cShop.productIds);
	}

	public static void GoogleBillingFailedCB()
	{
		googleBillingSupported = false;
	}

	public static void GoogleQueryProductsSuccessCB(List<GooglePurchase> purchases, Dictionary<string, string> prices)
	{
		queryState = QueryState.Completed;
	}

	public static void GoogleConsumeSuccessCB()
	{
	}

	public static void GoogleConsumeFailedCB()
	{
		Debug.LogWarning("Google consume failed for a verified purchase");
	}
}
