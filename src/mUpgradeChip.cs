// A chip at one upgrade level: its effect values, its quality (the joker chip's draw) and the recipe to raise it.
public class mUpgradeChip : mRecipe
{
	public float value1;
	public float value2;
	public int quality;
}
