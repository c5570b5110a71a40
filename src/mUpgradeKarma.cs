// A karma power at one upgrade level: value1, value2, value3 for a full, middle and low karma bar.
public class mUpgradeKarma : mRecipe
{
	public float value1;
	public float value2;
	public float value3;
}
