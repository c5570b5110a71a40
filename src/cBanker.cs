public static class cBanker
{
	// A small coin pushed off the side of the table is guttered: it fills the table's karma a little.
	public static void CollectSideKarma()
	{
		cAnalyticsInterface.coinsGuttered++;
		cData.AddKarma(1f);
		cHud.UpdateKarmaFill();
	}
}
