// A store that MSShopManager drives itself (Windows Phone 8, Windows).
public interface MSShopProcInterface
{
	void StartPurchase(string productId);
	void QueryProducts(string[] productIds);
	bool ArePurchasesEnabled();
	void CheckForWindowsConsumables();
}
