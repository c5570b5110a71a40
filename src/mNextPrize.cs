/// <summary>
/// A prize id and color number, both zero until assigned.
/// </summary>
public class mNextPrize
{
	public int prizeId;
	public int prizeColor;
}
