/*
 * A quest card: its id, cell count and cells, and the reward's type and amount.
 */
using System.Collections.Generic;

public class mQuestCard
{
	public int id;
	public int questCells;
	public List<mQuestCell> cellsList;
	public QuestRewardTypes rewardType;
	public int rewardQuantity;
}
