// The prizes an upgrade takes: prize1 in yellow, prize2 in blue, prize3 in red.
public class mRecipe
{
	public int prize1;
	public int prize1Count;
	public int prize2;
	public int prize2Count;
	public int prize3;
	public int prize3Count;
}
