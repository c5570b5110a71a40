/*
 * Passes Prime31 Google in-app billing events on to static callbacks on MSShopManager. Handlers
 * are attached in OnEnable and detached in OnDisable, so a disabled or destroyed listener leaves
 * no delegates on the static manager events. Inventory results become a dictionary from product ID
 * to price. A purchase awaiting verification is repackaged as an MSIAPDetail that carries the raw
 * purchase JSON and its signature.
 */
using UnityEngine;
using System.Collections.Generic;
using Prime31;

public class MSGoogleIABEventListener : MonoBehaviour
{
#region event listeners
	
	void Awake()
	{
		// Keeps the listener alive across scene changes, so billing callbacks that arrive after a
		// scene load still have a subscriber.
		DontDestroyOnLoad( gameObject );
	}
	
	
	void OnEnable()
	{
		GoogleIABManager.billingSupportedEvent += billingSupportedEvent;
		GoogleIABManager.billingNotSupportedEvent += billingNotSupportedEvent;
		GoogleIABManager.queryInventorySucceededEvent += queryInventorySucceededEvent;
		GoogleIABManager.queryInventoryFailedEvent += queryInventoryFailedEvent;
		GoogleIABManager.purchaseCompleteAwaitingVerificationEvent += purchaseCompleteAwaitingVerificationEvent;
		GoogleIABManager.purchaseSucceededEvent += purchaseSucceededEvent;
		GoogleIABManager.purchaseFailedEvent += purchaseFailedEvent;
		GoogleIABManager.consumePurchaseSucceededEvent += consumePurchaseSucceededEvent;
		GoogleIABManager.consumePurchaseFailedEvent += consumePurchaseFailedEvent;
	}


	/// <summary>
	/// Must mirror every subscription in OnEnable; a missed removal would leave this object
	/// referenced by a static event after it is disabled.
	/// </summary>
	void OnDisable()
	{
        GoogleIABManager.billingSupportedEvent -= billingSupportedEvent;
        GoogleIABManager.billingNotSupportedEvent -= billingNotSupportedEvent;
        GoogleIABManager.queryInventorySucceededEvent -= queryInventorySucceededEvent;
        GoogleIABManager.queryInventoryFailedEvent -= queryInventoryFailedEvent;
        GoogleIABManager.purchaseCompleteAwaitingVerificationEvent -= purchaseCompleteAwaitingVerificationEvent;
        GoogleIABManager.purchaseSucceededEvent -= purchaseSucceededEvent;
        GoogleIABManager.purchaseFailedEvent -= purchaseFailedEvent;
        GoogleIABManager.consumePurchaseSucceededEvent -= consumePurchaseSucceededEvent;
        GoogleIABManager.consumePurchaseFailedEvent -= consumePurchaseFailedEvent;
	}

    void billingNotSupportedEvent(string error)
    {
        MSShopManager.GoogleBillingFailedCB();
    }
	
	void billingSupportedEvent()
	{
        MSShopManager.GoogleBillingSupportedCB();
	}

	void purchaseSucceededEvent( GooglePurchase purchase )
	{
	}
	
    void purchaseFailedEvent( string error, int errorCode )
	{
        // Only the error text is passed on; the numeric error code is dropped here.
        MSShopManager.PurchaseFailedCB(error);
	}
	
	
	void queryInventoryFailedEvent( string error )
	{
		MSShopManager.QueryProductsFailedCB();
	}
	
	
	void queryInventorySucceededEvent( List<GooglePurchase> purchases, List<GoogleSkuInfo> skus )
	{
		Prime31.Utils.logObject( purchases );
		Prime31.Utils.logObject( skus );
        Dictionary<string, string> dicProductInfo = new Dictionary<string, string>();
        foreach (var item in skus)
        {
            // Dictionary.Add throws ArgumentException on a repeated key, so two SKUs with the same
            // productId would stop this handler before MSShopManager is called.
            dicProductInfo.Add(item.productId, item.price);
        }
        MSShopManager.GoogleQueryProductsSuccessCB(purchases, dicProductInfo);
	}

    void purchaseCompleteAwaitingVerificationEvent( string purchaseData, string signature )
    {            
        // The JSON is parsed only to read productId; the unparsed string itself is kept as the
        // receipt.
        GooglePurchase purchase = new GooglePurchase( JsonExtensions.dictionaryFromJson( purchaseData ) );
        MSIAPDetail detail = new MSIAPDetail();
        detail.productID = purchase.productId;
        detail.receipt = purchaseData;
        // The signature travels in the transID field, so code handling this detail must read it
        // from there.
        detail.transID = signature;
        MSShopManager.PurchaseSuccessCB(detail);  
    }

    void consumePurchaseSucceededEvent( GooglePurchase purchase )
	{
        MSShopManager.GoogleConsumeSuccessCB();
    }
	
	void consumePurchaseFailedEvent( string error )
	{
        MSShopManager.GoogleConsumeFailedCB();
    }
#endregion
}
