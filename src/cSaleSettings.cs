public static class cSaleSettings
{
	// non-zero: the shop's sale runs on weekends (cShop.SetSale), zero: only with an event sale
	public static int isWeekendSale = 1;
}
