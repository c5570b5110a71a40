/// <summary>
/// A prize drawn from the pools; cNextBarPrize copies its id and color into mNextPrize.
/// </summary>
public struct mPoolPrize
{
	public int id;
	public int color;
}
