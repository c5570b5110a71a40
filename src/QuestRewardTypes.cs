/// <summary>
/// Quest reward kinds, valued 0 (Coins) to 2 (Potion) in order.
/// </summary>
public enum QuestRewardTypes
{
	Coins,
	Token,
	Potion
}
