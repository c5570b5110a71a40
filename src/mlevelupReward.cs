/// <summary>
/// Pairs one RewardType value with an integer chipId; a new instance holds token and zero.
/// </summary>
public class mlevelupReward
{
	public enum RewardType
	{
		token,
		coins25,
		potions,
		chips
	}

	public RewardType rewardType;
	public int chipId;
}
