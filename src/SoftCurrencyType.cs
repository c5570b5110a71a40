/// <summary>
/// Soft currencies, valued 0 to 3 in declared order, Bucks first.
/// </summary>
public enum SoftCurrencyType
{
	Bucks,
	SpinTokens,
	GoldBars,
	InstantKarma
}
