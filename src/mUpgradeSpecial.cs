public class mUpgradeSpecial
{
	public float value1;
	public float value2;
	public int prize1;
	public int prize1Count;
	public int prize2;
	public int prize2Count;
	public int prize3;
	public int prize3Count;
}
