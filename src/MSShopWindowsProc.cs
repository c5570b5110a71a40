/*
 * Windows store version of the shop interface, plus a small record that pairs a product ID with a
 * price. ArePurchasesEnabled returns true and GetXMLAttribute returns an empty string. None of the
 * other methods here contacts a store.
 */
using UnityEngine;
using System.Collections.Generic;

class ProdutInfo
{
	public string productID;
	public string productPrice;
}

public class MSShopWindowsProc : MSShopProcInterface 
{	
	string unfulfilledTransactionId;
	List<ProdutInfo> produts = new List<ProdutInfo>();
	
	public MSShopWindowsProc ()
	{	
	}
	
	public void StartPurchase(string productId)
	{
	}
	
	
	public void QueryProducts(string[] productIds = null)
	{
		if (gSimulation.isDevelopmentBuild)
		{
			return;
		}
	}
	
	public bool ArePurchasesEnabled()
	{
		return true;
	}
	
	public void GetPendingWindowsPurchases()
	{
	}
	
	public void CheckForWindowsConsumables()
	{
	}
	
	public void FulfillWindowsPurchase(string productId, string transactionId)
	{
	}
	
	public string GetXMLAttribute(string xml, string nodeName, string attributeName)
	{
		return string.Empty;
	}
}
