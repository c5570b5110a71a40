// Stand-in for Prime31's Windows Phone store plug-in (Prime31.WinPhoneStore: Store, LicenseInformation, ProductLicense).
// No store is reached: a purchase fails (cancelled) unless a test called Store.PayNextPurchase(receipt) first; then it
// succeeds once with that receipt and the product's licence is active until its fulfilment is reported.
using System;
using System.Collections.Generic;
using System.Xml;

namespace Prime31.WinPhoneStore
{
	public class ProductLicense
	{
		public string productId;
		public bool isActive;
	}

	public class LicenseInformation
	{
		public ProductLicenses productLicenses = new ProductLicenses();
	}

	// Every product of the app's listing has a licence: one never bought is inactive.
	public class ProductLicenses
	{
		readonly Dictionary<string, ProductLicense> all = new Dictionary<string, ProductLicense>();

		public ProductLicense this[string productId]
		{
			get
			{
				if (!all.ContainsKey(productId))
					all[productId] = new ProductLicense { productId = productId };
				return all[productId];
			}
		}
	}

	public static class Store
	{
		static readonly LicenseInformation info = new LicenseInformation();
		static string nextReceipt;

		// Test hook: the next purchase succeeds with this receipt.
		public static void PayNextPurchase(string receipt) { nextReceipt = receipt; }

		static ProductLicense License(string productId) { return info.productLicenses[productId]; }

		// The testing listings: one licence per ProductListing (active when Purchased="true").
		public static void loadTestingLicenseXml(string xml)
		{
			var doc = new XmlDocument();
			doc.LoadXml(xml);
			foreach (XmlElement listing in doc.GetElementsByTagName("ProductListing"))
				License(listing["ProductId"].InnerText).isActive = listing.GetAttribute("Purchased") == "true";
		}

		public static LicenseInformation getLicenseInformation() { return info; }

		public static void reportProductFulfillment(string productId) { License(productId).isActive = false; }

		public static void requestProductPurchase(string productId, Action<string, Exception> completionHandler)
		{
			string receipt = nextReceipt;
			nextReceipt = null;
			if (receipt == null)
			{
				completionHandler(null, new Exception("Purchase cancelled."));
				return;
			}
			License(productId).isActive = true;
			completionHandler(receipt, null);
		}
	}
}
