/*
 * Sets up the platform's game service, then CheckForAchievements derives each achievement from
 * saved progress and unlocks every reached tier that cMasterPrefs doesn't yet mark. An unlock goes
 * to one signed-in service, and only the success event marks it, so an unconfirmed or unsent
 * unlock is sent again at the next check.
 */
using UnityEngine;

public static class cLeaderboards
{
	// Achievement ids (gConstants.achievementIds index): 0-9 level, 10-19 coins banked,
	// 20-29 chip levels summed, 30-38 quest cards done, 39 a diamond.
	private static readonly int[] levelTiers = new int[]{5, 10, 20, 30, 40, 50, 75, 100, 150, 200};
	private static readonly int[] coinTiers = new int[]{1000, 5000, 10000, 50000, 100000, 500000, 1000000, 5000000, 10000000, 50000000};
	private static readonly int[] chipTiers = new int[]{15, 20, 30, 40, 50, 60, 70, 80, 90, 100};
	private static readonly int[] questCardTiers = new int[]{1, 5, 10, 20, 30, 40, 50, 60, 70};
	private const int DIAMOND_ACHIEVEMENT = 39;

	private static cGameServiceGoogle googleService = null;
	private static cGameServiceAmazon amazonService = null;
	private static cGameServiceIOS iosService = null;

	public static void Initialize()
	{
		GameObject go = new GameObject("GameService");
		// The service components live on one object kept across scene loads.
		Object.DontDestroyOnLoad(go);
		// Reset first, so on a platform with no service all three stay null and unlocks are
		// neither sent nor marked.
		googleService = null;
		amazonService = null;
		iosService = null;

		// Sign in; once signed in the achievements earned meanwhile are sent.
		if(gSimulation.platform == gSimulation.Platform.Google)
		{
			googleService = go.AddComponent<cGameServiceGoogle>();
			googleService.Initialize();
			cGameServiceGoogle.autoCheckForAchievements = true;
			googleService.Authenticate();
		}
		else if(gSimulation.platform == gSimulation.Platform.Amazon)
		{
			amazonService = go.AddComponent<cGameServiceAmazon>();
			amazonService.Initialize();
		}
		else if(gSimulation.platform == gSimulation.Platform.iOS)
		{
			iosService = go.AddComponent<cGameServiceIOS>();
			cGameServiceIOS.autoCheckForAchievements = true;
			iosService.Authenticate();
		}
	}

	public static void CheckForAchievements()
	{
		ValidateLevelUpAchievement();
		ValidateCoinsAchievement();
		ValidateUpgradeChipsAchievement();
		ValidateQuestCardsAchievement();
		ValidateWinADiamondAchievement();
	}

	public static void ValidateLevelUpAchievement()
	{
		ValidateTiers(0, levelTiers, cMasterPrefs.Instance.Level);
	}

	public static void ValidateCoinsAchievement()
	{
		ValidateTiers(10, coinTiers, cMasterPrefs.Instance.CoinScore);
	}

	public static void ValidateUpgradeChipsAchievement()
	{
		int levels = 0;
		// Sums the upgrade levels of chips 1 to 10; e.g. ten chips at level 2 give 20, reaching
		// tiers 15 and 20 (ids 20 and 21).
		for(int chipId = 1; chipId <= 10; chipId++)
		{
			levels += cUpgradesData.GetUpgradeLevel(UpgradeType.Chip, chipId);
		}
		ValidateTiers(20, chipTiers, levels);
	}

	public static void ValidateQuestCardsAchievement()
	{
		ValidateTiers(30, questCardTiers, cQuestData.GetUnlockedQuestCount());
	}

	public static void ValidateWinADiamondAchievement()
	{
		if(cMasterPrefs.Instance.Diamonds > 0)
		{
			UnlockAchievement(DIAMOND_ACHIEVEMENT);
		}
	}

	private static void ValidateTiers(int firstId, int[] tiers, long value)
	{
		// The tiers ascend, so the loop stops at the first one not reached: level 12 unlocks ids 0
		// and 1 (tiers 5 and 10) and stops at 20.
		for(int i = 0; i < tiers.Length && value >= tiers[i]; i++)
		{
			UnlockAchievement(firstId + i);
		}
	}

	// Sent to the signed-in service; kept once the service confirms it.
	private static void UnlockAchievement(int id)
	{
		// Non-zero means the service already confirmed it, so nothing is sent.
		if(cMasterPrefs.Instance.GetAchievement(id) != 0)
		{
			return;
		}
		// Only one service gets it, Google first; if none is signed in, the id waits for a later
		// check.
		if(googleService != null && googleService.IsSignedIn())
		{
			googleService.UnlockAchievement(id);
		}
		else if(amazonService != null && amazonService.IsSignedIn())
		{
			amazonService.UnlockAchievement(id);
		}
		else if(iosService != null && iosService.IsSignedIn())
		{
			iosService.UnlockAchievement(id);
		}
	}

	public static void unlockAchievementFailedEvent()
	{
		Debug.LogWarning("Achievement unlock failed; it is sent again at the next check.");
	}

	public static void unlockAchievementSucceededEvent(int index)
	{
		if(index >= 0)
		{
			// Marks it confirmed, which makes UnlockAchievement skip this id from now on.
			cMasterPrefs.Instance.SetAchievement(index, 1);
		}
	}
}
