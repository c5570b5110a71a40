// Stand-in for Prime31's Google Play in-app billing plug-in (GoogleIAB, GoogleIABManager, GooglePurchase, GoogleSkuInfo).
// No store is reached: a purchase fails as cancelled by the user unless a test called GoogleIAB.PayNextPurchase(signature)
// first; then it succeeds once, signed with that signature (the studio server stand-in can be told it is paid).
// Events are raised at once, inside the call.
using System;
using System.Collections.Generic;
using Newtonsoft.Json;

namespace Prime31
{
	public class GooglePurchase
	{
		public string productId;

		public GooglePurchase(Dictionary<string, object> dict) { productId = dict["productId"].ToString(); }
	}

	public class GoogleSkuInfo
	{
		public string productId;
		public string price;
	}

	public static class GoogleIABManager
	{
		public static Action billingSupportedEvent;
		public static Action<string> billingNotSupportedEvent;
		public static Action<List<GooglePurchase>, List<GoogleSkuInfo>> queryInventorySucceededEvent;
		public static Action<string> queryInventoryFailedEvent;
		public static Action<string, string> purchaseCompleteAwaitingVerificationEvent;
		public static Action<GooglePurchase> purchaseSucceededEvent;
		public static Action<string, int> purchaseFailedEvent;
		public static Action<GooglePurchase> consumePurchaseSucceededEvent;
		public static Action<string> consumePurchaseFailedEvent;
	}

	public static class GoogleIAB
	{
		// Bought and not yet consumed (what the store keeps as owned).
		static readonly List<GooglePurchase> owned = new List<GooglePurchase>();
		static string nextSignature;
		static int orders;

		// Test hook: the next purchase succeeds, signed with this signature.
		public static void PayNextPurchase(string signature) { nextSignature = signature; }

		public static void init(string publicKey)
		{
			GoogleIABManager.billingSupportedEvent?.Invoke();
		}

		public static void queryInventory(string[] skus)
		{
			var infos = new List<GoogleSkuInfo>();
			foreach (string sku in skus) infos.Add(new GoogleSkuInfo { productId = sku, price = "$0.99" });
			GoogleIABManager.queryInventorySucceededEvent?.Invoke(new List<GooglePurchase>(owned), infos);
		}

		public static void purchaseProduct(string sku)
		{
			string signature = nextSignature;
			nextSignature = null;
			if (signature == null)
			{
				GoogleIABManager.purchaseFailedEvent?.Invoke("User cancelled.", -1005);
				return;
			}
			orders++;
			var data = new Dictionary<string, object> { { "orderId", "GPA.STANDIN." + orders }, { "productId", sku },
				{ "purchaseTime", DateTimeOffset.UtcNow.ToUnixTimeMilliseconds() }, { "purchaseState", 0 }, { "purchaseToken", "token." + orders } };
			var purchase = new GooglePurchase(data);
			owned.Add(purchase);
			GoogleIABManager.purchaseCompleteAwaitingVerificationEvent?.Invoke(JsonConvert.SerializeObject(data), signature);
			GoogleIABManager.purchaseSucceededEvent?.Invoke(purchase);
		}

		public static void consumeProduct(string sku)
		{
			GooglePurchase purchase = owned.Find(p => p.productId == sku);
			if (purchase == null)
			{
				GoogleIABManager.consumePurchaseFailedEvent?.Invoke("Item not owned: " + sku);
				return;
			}
			owned.Remove(purchase);
			GoogleIABManager.consumePurchaseSucceededEvent?.Invoke(purchase);
		}
	}
}
