/*
 * Windows Phone store version of the shop interface, built on the Prime31 WinPhoneStore plugin. In
 * development builds the constructor loads a test license listing, and it always marks product
 * querying as completed. A purchase receipt becomes an MSIAPDetail and is fulfilled: the product's
 * license is looked up, and if the license is active the store is told it was fulfilled and
 * MSShopManager is notified. DoFulfillmentOnStart runs the same fulfillment for each ID in
 * cShop.productIds, with an empty receipt and transaction ID.
 */
using UnityEngine;
using Prime31.WinPhoneStore;

public class MSShopWP8Proc : MSShopProcInterface 
{	
	public MSShopWP8Proc ()
	{
		if (gSimulation.isDevelopmentBuild)
		{
			// Three listings: one durable and two consumables. The third uses the real coin
			// product ID, so StartPurchase can buy that product unchanged in development builds.
			string testLicenseXml = "<?xml version=\"1.0\"?>" +
				"<ProductListings><ProductListing Key=\"test1key\" Purchased=\"false\" Fulfilled=\"false\"><Name>Test Durable Product</Name>" +
					"<Description>A sample product listing</Description><ProductId>test.durable.1</ProductId><ProductType>Durable</ProductType>" +
					"<FormattedPrice>$1.00</FormattedPrice><ImageUri></ImageUri><Keywords>test;product</Keywords><Tag>Additional text</Tag>" +
				"</ProductListing><ProductListing Key=\"test2key\" Purchased=\"false\" Fulfilled=\"false\">" +
					"<Name>Test Consumable Product</Name><Description>A sample product listing</Description>" +
					"<ProductId>test.consumable.1</ProductId><ProductType>Consumable</ProductType><FormattedPrice>$0.99</FormattedPrice>" +	
                    "<ImageUri></ImageUri><Keywords>test;product</Keywords><Tag>Additional text</Tag></ProductListing>" +
                    "<ProductListing Key=\"test3key\" Purchased=\"false\" Fulfilled=\"false\">" +
					"<Name>Test Consumable Product</Name><Description>A sample product listing</Description>" +
					"<ProductId>com.lorrevex.farm.dozer.coin.carnival.gp.coins_d0_v1500</ProductId><ProductType>Consumable</ProductType><FormattedPrice>" + 19.99f + "</FormattedPrice>" +	
					"<ImageUri></ImageUri><Keywords>test;product</Keywords><Tag>Additional text</Tag></ProductListing>" +
				"</ProductListings>";
			
			Store.loadTestingLicenseXml(testLicenseXml);
		}
        // Set here rather than after a store query, because QueryProducts reports success without
        // contacting the store.
        MSShopManager.queryState = MSShopManager.QueryState.Completed;
	}
	
	public void DoFulfillmentOnStart()
	{
		var info = Store.getLicenseInformation();
		var licenses = info.productLicenses;
		
		for (int i = 0; i < cShop.productIds.Length; i++)
		{
			// Each detail gets an empty receipt and transaction ID, because at start-up there is
			// no purchase response to take them from.
			MSIAPDetail detail = new MSIAPDetail();
			detail.productID = cShop.productIds[i];
			detail.receipt = string.Empty;
			detail.transID = string.Empty;
			var license = licenses[detail.productID];
        	FullfillItemsIfUnfulfilled (license,  detail);
		}
	}
	
	public void DoFulfillment(string productId, MSIAPDetail detail)
	{
		var info = Store.getLicenseInformation();
		var licenses = info.productLicenses;
		var license = licenses[productId];
        FullfillItemsIfUnfulfilled (license,  detail);
	}
    
	void FullfillItemsIfUnfulfilled( ProductLicense license, MSIAPDetail detail )
	{
		// Only an active license is reported fulfilled and credited; an inactive one is skipped
		// and no callback fires.
		if( license.isActive )
        {
            Store.reportProductFulfillment(license.productId);
			MSShopManager.PurchaseSuccessCBWP8(detail);
        }
	}
	
	public void StartPurchase(string productId)
	{
		// In development builds every product except the coin ID in the test listing is redirected
		// to the test consumable, to match the XML loaded in the constructor.
		if (gSimulation.isDevelopmentBuild && productId!="com.lorrevex.farm.dozer.coin.carnival.gp.coins_d0_v1500")
			productId = "test.consumable.1";
		
		// The callback captures productId after any redirection, so the detail and the fulfillment
		// use the test ID in that case.
		Store.requestProductPurchase(productId, (receipt, error) =>
                                     {
		    if( receipt != null )
		    {
				MSIAPDetail detail = new MSIAPDetail();
				detail.productID = productId;
				detail.receipt = receipt;
				detail.transID = string.Empty;
				
				DoFulfillment(productId, detail);
		    }
			else if (error != null)
			{
				MSShopManager.PurchaseFailedCB(error.ToString());
			}
		});
	}
	
	public void QueryProducts(string[] productIds)
	{
        // Reports success at once, without asking the store for prices.
        MSShopManager.QueryProductsSuccessCB();
	}
	
	public bool ArePurchasesEnabled()
	{
		return true;
	}
	
	public void CheckForWindowsConsumables()
	{
	}
}
