/// <summary>
/// Two counts for one stored prize and color, total and consumed, both starting at zero.
/// </summary>
public struct mPrizeStored
{
	public int totalCount;
	public int consumedCount;
}
