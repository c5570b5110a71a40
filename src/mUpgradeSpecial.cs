// A special upgrade at one level: its effect values and (as every upgrade) the recipe to raise it.
public class mUpgradeSpecial : mRecipe
{
	public float value1;
	public float value2;
}
