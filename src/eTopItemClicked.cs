/*
 * Snaps the shop camera to this button's tab; the click is ignored while the free shop is open.
 */
using UnityEngine;


public class eTopItemClicked : MonoBehaviour
{
	
	public ShopCameraSnapTabs snapToTab=ShopCameraSnapTabs.none;
	
	private void OnClick()
	{
        if (!cShop.isFreeShopOpen)
        {
            cShop.SetCameraSnap(snapToTab);
            cShop.SnapCameraToTab();
        }
    }	
}
