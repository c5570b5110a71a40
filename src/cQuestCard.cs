// The quest card's cells: a locked cell can be bought with a bronze key (cShop).
public static class cQuestCard
{
	// the cell being bought is paid with the key, not with the cell's own resources
	public static bool isCellPurchased = false;

	// the cell of the current card that the key is for
	public static int cardsTableId = 0;

	public static void RevealCell(int cellId)
	{
		if (isCellPurchased)
		{
			isCellPurchased = false;
			cQuestData.UnlockQuestCell(cMasterPrefs.Instance.CurrentQuestCard, cellId);
		}
	}

	// e.g. "prize3_red" on the ocean table, "j_prize3_red" on the jungle table
	public static string GetPrizeSpriteName(int tableId, int prizeId, int prizeColor)
	{
		string prefix = tableId == gConstants.jungleTableId ? "j_" : string.Empty;
		return prefix + "prize" + prizeId + "_" + ((PrizeColors)prizeColor).ToString().ToLower();
	}
}
