// A quest card in the old save: which of its 12 cells are unlocked.
public class mQuestCardExt
{
	public bool[] cellsStateList = new bool[12];
}
