public class mGeneralSettings
{
	public int defaultCoins;
	public int defaultDollars;
	public int coinsToXP;
	public int specialToXP;
	// Karma bar thresholds (the bar fills 0..100).
	public float minKarma;
	public float midKarma;
	public float maxKarma;
}
