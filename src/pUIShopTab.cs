using UnityEngine;

// One pack of a shop tab: its price in dollars and quantity as set in the scene, and its widgets.
public class pUIShopTab : MonoBehaviour
{
	public float price;
	public int Qunatity;
	public bool isSaleEnabled;
	public eBuyShopItem buyBtnValues;
	public UILabel priceLbl;
	public GameObject cutPrice;
	public GameObject saleBanner;
	public UILabel percentageExtraLabel;
}
