// How many of one prize a table holds, by color.
public class mPrizeSet
{
	public int yellowCount;
	public int blueCount;
	public int redCount;
}
