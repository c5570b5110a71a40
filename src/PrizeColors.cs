/// <summary>
/// Prize colours; cQuestCard lower-cases the name into prize sprite names.
/// </summary>
public enum PrizeColors
{
	Yellow,
	Blue,
	Red
}
