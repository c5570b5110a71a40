// type: a QuestCellType; quantity: how many (or the level, for upgrade cells); prizeId: the prize or upgrade id.
public class mQuestCell
{
	public int type;
	public int quantity;
	public int prizeId;
	public int prizeColor;
}
