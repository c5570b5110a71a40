public static class ogConstants
{
	// A chip's value is its chip upgrade id (bonus 1 .. joker 10).
	public enum CoinType
	{
		small,
		bonus,
		xp,
		magnet,
		karma,
		blitz,
		comet,
		portal,
		prize,
		premium,
		joker
	}
}
