// A karma power at one upgrade level: value1, value2, value3 for a full, middle and low karma bar.
public class mUpgradeKarma
{
	public float value1;
	public float value2;
	public float value3;
	public int prize1;
	public int prize1Count;
	public int prize2;
	public int prize2Count;
	public int prize3;
	public int prize3Count;
}
