/*
 * Reads and changes upgrade states from the master prefs by type and id; a missing state reads as
 * a new mUpgradeState, level 0 and slot 0, and each change calls SaveUpgrades for its type.
 */
using System;

public static class cUpgradesData
{
	private const int MAX_LEVEL = 10;

	public static mUpgradeState GetUpgrade(UpgradeType type, int upgradeId)
	{
		mUpgradeState state = cMasterPrefs.Instance.GetUpgrade(type, upgradeId);
		return state != null ? state : new mUpgradeState();
	}

	public static int GetUpgradeLevel(UpgradeType type, int upgradeId)
	{
		return GetUpgrade(type, upgradeId).upgradelevel;
	}

	public static int GetUpgradeState(UpgradeType type, int upgradeId)
	{
		return GetUpgrade(type, upgradeId).slotState;
	}

	public static void StartUpgradeResearch(UpgradeType type, int upgradeId)
	{
		mUpgradeState state = GetUpgrade(type, upgradeId);
		// Slot 1 marks research as running; SetResearchTime stores the time in UTC.
		state.slotState = 1;
		state.SetResearchTime(DateTime.Now);
		cMasterPrefs.Instance.SaveUpgrades(type);
	}

	public static void IncrementUpgradeLevel(UpgradeType type, int upgradeId)
	{
		mUpgradeState state = GetUpgrade(type, upgradeId);
		if(state.upgradelevel < MAX_LEVEL)
		{
			state.upgradelevel++;
		}
		// The slot clears even at level 10, where the level stays put.
		state.slotState = 0;
		cMasterPrefs.Instance.SaveUpgrades(type);
	}

	// Idle, not maxed and the player holds the recipe's prizes.
	public static bool IsUpgradeReady(UpgradeType type, int upgradeId)
	{
		mUpgradeState state = GetUpgrade(type, upgradeId);
		if(state.slotState != 0 || state.upgradelevel >= MAX_LEVEL)
		{
			return false;
		}
		// The recipe is the one for the current level.
		return cCoinLab.PlayerHasItems(cData.GetRecipeForUpgrade(type, upgradeId, state.upgradelevel));
	}
}
