// exp: the XP a player has at this level (cumulative); coinRegenOffline: seconds a coin takes to come back
// while away; coinRegenLimit: the most coins that come back; PrizeDropRate: coins that fill the prize bar.
public class mLevel
{
	public int exp;
	public int coinRegenOffline;
	public int coinRegenLimit;
	public int PrizeDropRate;
}
