/*
 * Tests for saves and the economy, run through the game's own loaders and rules. Launch sets up a
 * new app run on an install folder: it points UNITY_DATA_PATH at the folder, clears the statics of
 * the old save, loads the economy asset and creates a new cMasterPrefs. NewPlayer then runs the
 * old-save conversion on an empty folder, giving a default player. The tests cover the disk round
 * trip of master prefs, the conversion of old XML saves, the JSON state used to restore a player
 * from the cloud, and economy rules read from gEconomy, including levels, upgrades, karma, prizes,
 * tutorial steps and prize pools. All of this state is static, so each test launches first.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Serialization;
using UnityEngine;
using Xunit;

// Saves (old XML save, master prefs, cloud state) and the economy rules, through the game's own code.
public class SavesAndEconomyTests
{
	static string NewFolder()
	{
		// The GUID in "N" format, 32 hex digits with no hyphens, gives every install its own
		// folder.
		string path = Path.Combine(Path.GetTempPath(), "fd_saves_" + Guid.NewGuid().ToString("N"));
		Directory.CreateDirectory(path);
		return path;
	}

	// A new app run on the install at path: the economy loaded, no old save in memory, a new cMasterPrefs.
	static void Launch(string path)
	{
		FrameLoop.Reset();
		// The restore test reads this same variable back to relaunch on the current install.
		Environment.SetEnvironmentVariable("UNITY_DATA_PATH", path);
		// Clearing the old-save statics keeps data from an earlier run out of this one.
		gPlayer.data = null;
		gPlayer.dataExt = null;
		gPlayer.dataExt2 = null;
		gPlayer.storedPrizes = new mStoredPrizes();
		// The economy is loaded before cMasterPrefs is created.
		cSettingsLoader.LoadEconomy((TextAsset)Resources.Load("economy", typeof(TextAsset)));
		new GameObject("MasterPrefs").AddComponent<cMasterPrefs>();
	}

	static cMasterPrefs NewPlayer()
	{
		Launch(NewFolder());
		// On an empty folder, no old save is found, and the conversion writes the defaults.
		cPlayerPrefs.LoadOldPrefsFromDisk();
		cMasterPrefs.Instance.ConvertOldPrefsToToMaster();
		return cMasterPrefs.Instance;
	}

	/// <summary>
	/// Serializes a value with XmlSerializer into a string, in the form of an old XML save.
	/// </summary>
	static string Xml<T>(T value)
	{
		StringWriter writer = new StringWriter();
		new XmlSerializer(typeof(T)).Serialize(writer, value);
		return writer.ToString();
	}

	[Fact]
	public void NewPlayerGetsDefaultsThatTheNextRunReadsBackFromDisk()
	{
		string path = NewFolder();
		Launch(path);
		// A fresh install has neither the converted flag nor an old save.
		Assert.False(cMasterPrefs.Instance.HaveOldPrefsConvertedToMaster());
		Assert.False(cPlayerPrefs.LoadOldPrefsFromDisk());
		cMasterPrefs.Instance.ConvertOldPrefsToToMaster();
		// Writing to disk is what lets the next Launch find the keys.
		cMasterPrefs.Instance.WriteToDisk();

		// Every master key the conversion touches, as the next run finds them in the file.
		string[] expected = ("COINS_COUNT COIN_SCORE CURRENT_QUEST_CARD CURRENT_QUEST_CARD_STATE DOLLARS_COUNT GOLD_BARS INSTANT_KARMA_COUNT " +
			"INSTANT_KARMA_FREE_TRIES LEVEL_COUNT LOGIN_DIALOG_CANCELED PRIZE_DROPPER_COINS SPIN_TOKEN_COUNT TABLE_ID TOTAL_PRIZES_OCEAN_TABLE " +
			"TUTORIAL_INFO XP_COUNT LOGIN_DIALOG_SHOWN_TIME ACHIEVEMENTS AFX_SOUND_ON APP_REVIEWED JUNGLE_HUD_PRIZE_VISIBLE JUNGLE_TABLE_ITEMS " +
			"JUNGLE_TABLE_PRIZES MUSIC_SOUND_ON NEXT_PRIZES NOTIFICATIONS_ON NOTIFICATION_DATA OCEAN_HUD_PRIZE_VISIBLE OCEAN_TABLE_ITEMS " +
			"OCEAN_TABLE_PRIZES PAID_USER_EVENT_SENT SHOULD_SHOW_EVENT_BTN TABLES_SELECTED_KARMA_FILLS TABLES_SELECTED_KARMA_TYPES " +
			"UPGRADES_CHIPS UPGRADES_KARMA UPGRADES_SPECIAL USER_FB_ID USER_LIKED_US_FB").Split(' ').Select(k => "MPK_" + k).ToArray();

		// The next run of the same install: no old save is read (gPlayer stays empty), everything comes from disk.
		Launch(path);
		// Passing the key as the message makes a failure name the missing key.
		Assert.All(expected, key => Assert.True(PlayerPrefs.HasKey(key), key));
		cMasterPrefs prefs = cMasterPrefs.Instance;
		Assert.True(prefs.HaveOldPrefsConvertedToMaster());
		Assert.Equal(gEconomy.generalSettings.defaultCoins, prefs.Coins);
		Assert.Equal(gEconomy.generalSettings.defaultDollars, prefs.Dollars);
		Assert.Equal(1, prefs.Level);
		Assert.Equal(1, prefs.XP);
		// The defaults place 24 items on each table.
		Assert.Equal(24, prefs.OceanTableItems.Count);
		Assert.Equal(24, prefs.JungleTableItems.Count);
		Assert.Equal(1, prefs.GetUpgrade(UpgradeType.Karma, 10).upgradelevel);
		Assert.Equal(0, prefs.GetTablePrizes(gConstants.jungleTableId)[10].redCount);
		Assert.Equal((int)KarmaTypeId.dozer, prefs.TablesSelectedkarmaTypes[0]);
	}

	[Fact]
	public void OldXmlSaveIsConvertedWithItsValues()
	{
		Launch(NewFolder());
		mPlayer old = new mPlayer();
		old.coins = 1234;
		old.level = 7;
		// XP just above level 7's threshold keeps XP consistent with the level.
		old.xp = gEconomy.levels[7].exp + 5;
		old.levelXPCoin = 3;
		old.levelPowerupCoinCannon = 2;
		old.levelCoinRegenTotal = 4;
		old.karma = 40f;
		old.prize3[(int)PrizeColors.Blue].totalCount = 6;
		old.coinUpgrades[0].slotState = 1;
		old.coinUpgrades[0].researchStartTime = new DateTime(2016, 5, 1, 12, 0, 0);
		old.tableItems = new List<mTableItem> { new mTableItem { name = "coinTypeXP", posX = -2f, posZ = 1f, rotW = 1f } };
		mPlayerExt ext = new mPlayerExt();
		ext.SetDefaultData();
		ext.coinScore = 500;
		ext.levelPowerupTornado = 4;
		// An empty jungle list must convert to no jungle items.
		ext.tableItems_Jungle = new List<mTableItem>();
		// A pool entry is added so the check at the end can see pools removed from the stored old
		// save.
		ext.spawnPool.Add(new mPoolPrize { id = 2 });
		// Both old saves are stored as XML under their old keys before they are loaded.
		PlayerPrefs.SetString(cPlayerPrefs.kSaveKey, Xml(old));
		PlayerPrefs.SetString(mPlayerExt.kSaveKey, Xml(ext));

		Assert.True(cPlayerPrefs.LoadOldPrefsFromDisk());
		cMasterPrefs.Instance.ConvertOldPrefsToToMaster();

		cMasterPrefs prefs = cMasterPrefs.Instance;
		Assert.Equal(1234, prefs.Coins);
		Assert.Equal(7, prefs.Level);
		Assert.Equal(old.xp, prefs.XP);
		Assert.Equal(500, prefs.CoinScore);
		Assert.Equal(40f, prefs.TablesSelectedkarmaFills[gConstants.oceanTableId]);
		Assert.Equal(6, prefs.GetTablePrizes(gConstants.oceanTableId)[3].blueCount);
		// The asserts here trace each old field to its new home. levelXPCoin becomes Chip 2 at
		// level 3, levelPowerupCoinCannon becomes Karma 4, levelCoinRegenTotal becomes Karma 5,
		// levelPowerupTornado becomes Special 2, and the first coin upgrade becomes Chip 1 with
		// its slot state and research time.
		Assert.Equal(3, prefs.GetUpgrade(UpgradeType.Chip, 2).upgradelevel);
		Assert.Equal(2, prefs.GetUpgrade(UpgradeType.Karma, 4).upgradelevel);
		Assert.Equal(4, prefs.GetUpgrade(UpgradeType.Karma, 5).upgradelevel);
		Assert.Equal(4, prefs.GetUpgrade(UpgradeType.Special, 2).upgradelevel);
		mUpgradeState research = prefs.GetUpgrade(UpgradeType.Chip, 1);
		Assert.Equal(1, research.slotState);
		Assert.Equal(old.coinUpgrades[0].researchStartTime, research.GetResearchTime());
		Assert.Equal("coinTypeXP", prefs.OceanTableItems.Single().name);
		Assert.Equal(-2f, prefs.OceanTableItems[0].posX);
		Assert.Empty(prefs.JungleTableItems);
		// The old pools are dropped from the old save on disk.
		Assert.DoesNotContain("<mPoolPrize>", PlayerPrefs.GetString(mPlayerExt.kSaveKey, ""));
	}

	[Fact]
	public void CloudStateRestoresOnAnotherInstallOfTheSameFacebookUser()
	{
		cMasterPrefs first = NewPlayer();
		first.UserFbId = "fb42";
		first.Coins = 4321;
		first.Level = 12;
		first.XP = gEconomy.levels[12].exp + 3;
		// Raises Karma 3 from 1 to 2, adds one red prize 5 on the jungle table and drops one ocean
		// item (24 to 23), so that each change can be checked after the restore.
		cUpgradesData.IncrementUpgradeLevel(UpgradeType.Karma, 3);
		cPrizeData.AddPrize(gConstants.jungleTableId, 5, (int)PrizeColors.Red);
		List<mTableItemState> items = first.OceanTableItems;
		items.RemoveAt(0);
		first.SaveTableItems(gConstants.oceanTableId, items);
		string json = first.GetStateJsonForServer();

		cMasterPrefs second = NewPlayer();
		// A player with no matching Facebook id gets the mismatch message back. A matching id
		// returns an empty string and applies the state.
		Assert.Equal("local and server facebook Ids mismatch.", second.SetStateFromServerJson(json));
		second.UserFbId = "fb42";
		Assert.Equal(string.Empty, second.SetStateFromServerJson(json));
		Assert.Equal(4321, second.Coins);
		Assert.Equal(12, second.Level);
		Assert.Equal(gEconomy.levels[12].exp + 3, second.XP);
		Assert.Equal(2, cUpgradesData.GetUpgradeLevel(UpgradeType.Karma, 3));
		Assert.Equal(1, cPrizeData.GetCountForPrizeWithColor(gConstants.jungleTableId, 5, (int)PrizeColors.Red));
		Assert.Equal(23, second.OceanTableItems.Count);

		// the next run builds its state before it reads the starter pack time and the event dates: the saved ones go
		second.StarterPackFirstTimeStamp = 1700000000;
		second.EventsServerDates = "2026-12-01";
		second.WriteToDisk();
		// Relaunches on the second install's folder and rebuilds the state JSON from what that run
		// read from disk.
		Launch(Environment.GetEnvironmentVariable("UNITY_DATA_PATH"));
		Dictionary<string, object> state = JSONPlatformHelper.Deserialize<Dictionary<string, object>>(cMasterPrefs.Instance.GetStateJsonForServer());
		// Convert.ToInt64 accepts whichever numeric type the JSON helper returns for the number.
		Assert.Equal(1700000000L, Convert.ToInt64(state["MPK_STARTERPACK_FIRST_TIMESTAMP"]));
		Assert.Equal("2026-12-01", state["MPK_EVENTS_SERVER_KEYS"]);
	}

	[Fact]
	public void EconomyLoadsAndTheRulesAnswerFromIt()
	{
		NewPlayer();
		// These counts are those of the economy asset loaded by Launch.
		Assert.Equal(999, gEconomy.levels.Count);
		Assert.Equal(100, gEconomy.upgradesChip.Count);
		Assert.Equal(100, gEconomy.upgradesKarma.Count);
		Assert.Equal(40, gEconomy.upgradesSpecial.Count);
		Assert.Equal(70, gEconomy.questCardsList.Count);
		Assert.All(gEconomy.questCardsList.Values, card => Assert.InRange(card.questCells, 1, 12));

		// Economy keys pair an upgrade id with a level. "2_1" is chip upgrade 2 at the new
		// player's level 1.
		Assert.Equal((int)gEconomy.upgradesChip["2_1"].value1, cData.GetXPForXPCoin());
		Assert.Equal(gEconomy.levels[1].coinRegenLimit + (int)gEconomy.upgradesSpecial["2_1"].value1, cData.GetRegenMax());
		// A new player has 1 XP, so the XP needed for the next level is levels[2].exp minus 1.
		Assert.Equal(gEconomy.levels[2].exp - 1, cData.GetXPToNextLevel());
		mRecipe recipe = cData.GetRecipeForUpgrade(UpgradeType.Karma, 7, 1);
		Assert.Equal(gEconomy.upgradesKarma["7_1"].prize2, recipe.prize2);
		Assert.Equal(gEconomy.upgradesKarma["7_1"].prize1Count, recipe.prize1Count);
	}

	[Fact]
	public void XpAboveTheNextLevelsExpLevelsUpAndProgressStartsOver()
	{
		cMasterPrefs prefs = NewPlayer();
		int next = gEconomy.levels[2].exp;
		// Reaching exactly levels[2].exp does not level up. One more XP point does, and the call
		// then returns true.
		Assert.False(cData.AddRewardXP(next - prefs.XP));
		Assert.Equal(1, prefs.Level);
		Assert.True(cData.AddRewardXP(1));
		Assert.Equal(2, prefs.Level);
		Assert.Equal(0.05f, cData.GetXPProgress());
		// The midpoint between the level 2 and level 3 thresholds gives a progress of about 0.5.
		prefs.XP = (gEconomy.levels[2].exp + gEconomy.levels[3].exp) / 2;
		Assert.Equal(0.5f, cData.GetXPProgress(), 1);
	}

	[Fact]
	public void LimiterWaitsThenRefillsAndRegenTimerWrapsToTheOnlineRate()
	{
		NewPlayer();
		gSimulation.limiterCount = 5;
		gSimulation.limiterMode = 1;
		gSimulation.limiterLastFillStamp = 0f;
		cData.DecLimiter();
		Assert.Equal(4, gSimulation.limiterCount);
		// Runs for the wait time divided by the frame step, plus two frames. The first update then
		// moves the mode from 1 to 3 and returns false, and the second refills the count to 5 and
		// returns to mode 1.
		FrameLoop.Run((int)(gSimulation.limiterWaitTime / FrameLoop.step) + 2);
		Assert.False(cData.UpdateLimiter());
		Assert.Equal(3, gSimulation.limiterMode);
		Assert.True(cData.UpdateLimiter());
		Assert.Equal(1, gSimulation.limiterMode);
		Assert.Equal(5, gSimulation.limiterCount);

		gSimulation.regenTimer = 0;
		gSimulation.regenTimerLastUpdateStamp = Time.time;
		// After 40 frames, about 1.33 seconds from a timer at 0, each decrement wraps to the
		// online regen rate.
		FrameLoop.Run(40);
		Assert.Equal(cData.GetOnlineRegenRate(), cData.DecRegenTimer());
		Assert.Equal(cData.GetOnlineRegenRate(), cData.DecRegenTimer());
	}

	[Fact]
	public void KarmaPowersGrowWithTheBarAndTheTornadoReadsItsOwnUpgrade()
	{
		NewPlayer();
		mUpgradeKarma cannon = gEconomy.upgradesKarma["4_1"];
		// The number of cannon balls follows the karma bar: value3 when empty, value2 at midKarma,
		// and value1 when full. Adding 500 is capped at a fill of 100.
		Assert.Equal((int)cannon.value3, cData.GetBallsForCoinCannon());
		cTableCurrentKarmas.SetKarmaFillForCurrentTable(gEconomy.generalSettings.midKarma);
		Assert.Equal((int)cannon.value2, cData.GetBallsForCoinCannon());
		cTableCurrentKarmas.UpdateKarmaFillForCurrentTable(500f);
		Assert.Equal(100f, cTableCurrentKarmas.GetKarmaFillForCurrentTable());
		Assert.Equal((int)cannon.value1, cData.GetBallsForCoinCannon());

		// Full bar: two steps above the tornado's level; the cannon's level does not count.
		for (int i = 0; i < 5; i++)
			cUpgradesData.IncrementUpgradeLevel(UpgradeType.Karma, 4);
		cUpgradesData.IncrementUpgradeLevel(UpgradeType.Karma, 5);
		// The tornado settings are initialized before the tornado info is read.
		gTornadoSettings.initialize();
		Assert.Equal(gTornadoSettings.tornadoList[3].xRange, cData.GetTornadoInfo().xRange);
	}

	[Fact]
	public void KarmaTypeOutsideItsTableFallsBackToTheTablesDefault()
	{
		NewPlayer();
		// Type 8 on the ocean table and type 2 on the jungle table fall back to each table's
		// default, 4 and 6.
		cTableCurrentKarmas.SetKarmaTypeForTable(gConstants.oceanTableId, 8);
		cTableCurrentKarmas.SetKarmaTypeForTable(gConstants.jungleTableId, 2);
		Assert.Equal(4, cTableCurrentKarmas.GetKarmaTypeForTable(gConstants.oceanTableId));
		Assert.Equal(6, cTableCurrentKarmas.GetKarmaTypeForTable(gConstants.jungleTableId));
	}

	[Fact]
	public void AnUpgradeIsReadyOnlyWithItsRecipeWhichIsThenConsumed()
	{
		NewPlayer();
		int jungle = gConstants.jungleTableId;
		mRecipe recipe = cData.GetRecipeForUpgrade(UpgradeType.Chip, 3, 1);
		Assert.False(cUpgradesData.IsUpgradeReady(UpgradeType.Chip, 3));
		cMasterPrefs.Instance.AddTablePrizeCount(jungle, recipe.prize1, (int)PrizeColors.Yellow, recipe.prize1Count);
		// Blue gets one prize more than the recipe needs. After consuming the recipe, exactly that
		// one is left, while yellow, added at exactly the needed count, drops below 1.
		cMasterPrefs.Instance.AddTablePrizeCount(jungle, recipe.prize2, (int)PrizeColors.Blue, recipe.prize2Count + 1);
		cMasterPrefs.Instance.AddTablePrizeCount(jungle, recipe.prize3, (int)PrizeColors.Red, recipe.prize3Count);
		Assert.True(cUpgradesData.IsUpgradeReady(UpgradeType.Chip, 3));

		cPrizeData.ConsumePrizeWithRecipe(jungle, recipe);
		Assert.Equal(1, cPrizeData.GetCountForPrizeWithColor(jungle, recipe.prize2, (int)PrizeColors.Blue));
		Assert.False(cPrizeData.HasEnoughPrize(jungle, recipe.prize1, (int)PrizeColors.Yellow, 1));
		// a prize the table does not hold counts none
		Assert.False(cPrizeData.HasEnoughPrize(jungle, 11, (int)PrizeColors.Red, 1));
	}

	[Fact]
	public void ChipEffectsFollowTheirUpgradeLevel()
	{
		NewPlayer();
		// At level 1 a premium coin gives 1 buck. Four increments reach level 5, where 100 draws
		// include both 1 and 2. Five more make it always 2.
		Assert.Equal(1, cData.GetDollarsForPremiumCoin());
		for (int i = 0; i < 4; i++)
			cUpgradesData.IncrementUpgradeLevel(UpgradeType.Chip, 9);
		// level 5: half the premium coins give two bucks
		List<int> bucks = Enumerable.Range(0, 100).Select(i => cData.GetDollarsForPremiumCoin()).ToList();
		Assert.Contains(1, bucks);
		Assert.Contains(2, bucks);
		for (int i = 0; i < 5; i++)
			cUpgradesData.IncrementUpgradeLevel(UpgradeType.Chip, 9);
		Assert.Equal(2, cData.GetDollarsForPremiumCoin());

		List<int> prizes = cData.GetPrizeIdsForPrizeCoin();
		Assert.Single(prizes);
		// A prize coin yields one id, from 1 up to value1 of chip upgrade 8 at level 1.
		Assert.InRange(prizes[0], 1, (int)gEconomy.upgradesChip["8_1"].value1);
		// After its first two entries, the joker coin gives coin id 2 twice.
		Assert.Equal(new[] { 2, 2 }, cData.GetCoinIdsForJokerCoin().Skip(2));
		Assert.Equal(gEconomy.levels[1].coinRegenOffline, cData.GetOfflineRegenRate());
		cUpgradesData.IncrementUpgradeLevel(UpgradeType.Special, 1);
		// One level of Special 1 lowers the offline regen rate below the level 1 base.
		Assert.True(cData.GetOfflineRegenRate() < gEconomy.levels[1].coinRegenOffline);
	}

	[Fact]
	public void TutorialStepShowsUntilMarkedAndOnlyWhenItsConditionHolds()
	{
		cMasterPrefs prefs = NewPlayer();
		Assert.True(cTutorialData.ShouldShowTutorial(TutorialSteps.tStepTapHere));
		Assert.False(cTutorialData.ShouldShowTutorial(TutorialSteps.tStepMainMenu));
		cTutorialData.MarkTutorialStepComplete(TutorialSteps.tStepTapHere);
		Assert.False(cTutorialData.ShouldShowTutorial(TutorialSteps.tStepTapHere));
		// TutorialInfo is a bit mask with one bit per completed step, here only tStepTapHere.
		Assert.Equal(1 << (int)TutorialSteps.tStepTapHere, prefs.TutorialInfo);
	}

	[Fact]
	public void NeededPoolHoldsTheLockedPrizeCellsOfTheCurrentCard()
	{
		cMasterPrefs prefs = NewPlayer();
		prefs.CurrentQuestCard = 4;
		mQuestCard card = gEconomy.questCardsList[4];
		cPool.InitializeNeededPool(gConstants.jungleTableId);
		// The needed pool gets one entry per prize-item cell of quest card 4, and the first cell's
		// prize counts as important.
		Assert.Equal(card.cellsList.Count(c => c.type == (int)QuestCellType.PrizeItem), cPool.neededPoolJungle.Count);
		mQuestCell cell = card.cellsList[0];
		Assert.True(cPrizeData.IsImportantPrize(gConstants.jungleTableId, cell.prizeId, cell.prizeColor));

		// With the card state set to 1, the first cell's prize is left out of the rebuilt pool.
		prefs.currentQuestCardState = 1;
		cPool.InitializeNeededPool(gConstants.jungleTableId);
		Assert.DoesNotContain(cPool.neededPoolJungle, p => p.id == cell.prizeId && p.color == cell.prizeColor);

		// the ocean table draws from its own pools
		prefs.TableId = gConstants.oceanTableId;
		cPool.Initialize();
		// 100 draws on the ocean table all return prize ids from 1 to 10.
		for (int i = 0; i < 100; i++)
			Assert.InRange(cPool.GetPrizeFromAllThreePools().id, 1, 10);
	}
}
