// What the store answered for one product: errorCode 0, or the store's error (3: billing unavailable).
public class MSShopTranResult
{
	public string productId;
	public int errorCode;
}
