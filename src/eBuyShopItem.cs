/*
 * Maps a shop button's item type and amount to the matching cShop purchase call, and passes the
 * sale flag where that call takes one. The amount must equal one of the listed values; any other
 * amount within a known type does nothing and logs nothing.
 */
using UnityEngine;
using Debug = DebugUtility.Debug;

public class eBuyShopItem : MonoBehaviour
{
    public enum ItemTypes
    {
        coins,
        bucks,
        potions,
        GoldBars,
        tokens
    }
	public int amount=0;
	public ItemTypes itemType=0;
	
	/// <summary>
	/// Hidden from the Inspector, so it stays false unless other code sets it; the 50-coin,
	/// 10-bucks, 4-potion and 1-potion buys never receive it.
	/// </summary>
	[HideInInspector]
	public bool isSale=false;

	private void OnClick()
	{
		if(itemType == ItemTypes.coins)
		{
			if(amount == 1500){
				cShop.Buy1500Coins(isSale);
			}
			else if(amount == 650){
				cShop.Buy650Coins(isSale);
			}
			else if(amount == 300){
				cShop.Buy300Coins(isSale);
			}
			else if(amount == 50){
				cShop.Buy50Coins();
			}
            else if (amount == 4000)
            {
                cShop.Buy4000Coins(isSale);
            }
        }
		else if(itemType == ItemTypes.bucks){
			if(amount == 10){
				cShop.Buy10Bucks();
			}
			else if(amount == 30){
				cShop.Buy30Bucks(isSale);
			}
			else if(amount == 75){
				cShop.Buy75Bucks(isSale);
			}
			else if(amount == 200){
				cShop.Buy200Bucks(isSale);
			}
        }
        else if (itemType == ItemTypes.tokens)
        {
            if (amount == 15)
            {
                cShop.Buy15Tokens(isSale);
            }
            else if (amount == 35)
            {
                cShop.Buy35Tokens(isSale);
            }
            else if (amount == 100)
            {
                cShop.Buy100Tokens(isSale);
            }
        }
        else if (itemType == ItemTypes.potions){
			if(amount == 15)
			{
				cShop.Buy15Potions(isSale);
			}
			else if(amount == 4)
			{
				cShop.Buy4Potions();
			}
			else if(amount == 1)
			{
				cShop.Buy1Potions();
			}
		}
        else if (itemType == ItemTypes.GoldBars)
        {
            if (amount == 200)
            {
                cShop.Buy200GoldeBars(isSale);
            }
            else if (amount == 500)
            {
                cShop.Buy500GoldeBars(isSale);
            }
            else if (amount == 1200)
            {
                cShop.Buy1200GoldeBars(isSale);
            }
        }
        else
        {
            // Reached only for an itemType outside the five enum members, such as a value cast
            // from an out-of-range integer, because each of the five members has its own branch.
            Debug.LogError("InvalidItemType: need to set the type on button from Inspector");
        }
    }
}
