// Reaching an upgrade level: research seconds, bucks to speed it up, bucks to upgrade at once.
public class mResearchSpeedup
{
	public int researchTime;
	public int dollars;
	public int instantCost;
}
