/// <summary>
/// Kinds of quest card cell, valued 0 to 10 in declared order.
/// </summary>
public enum QuestCellType
{
	BonusCoin,
	PartyBuck,
	PrizeItem,
	ChipUpgradeFile,
	StarUpgradeFile,
	SpecialUpgradeFile,
	NeedScore10E,
	NeedScoreDiamond,
	NeedWinOnSlot,
	NeedTokenUsed,
	NeedKarmaPortion
}
