/*
 * Drives the coin lab, the quest cards and the achievement services through the game's own static
 * controllers after a full TestGame.Boot. Small helpers open the lab, reach slot widgets by index
 * and seed table 1 with a recipe's prizes, so that research has something to consume. Research
 * deadlines run on DateTime.Now, not on FrameLoop time, so tests move a research's start time back
 * to make it due and then run frames for the lab's tick. Tests that change static platform flags
 * restore them in finally blocks, so later boots start from the defaults.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using GooglePlayGames;
using UnityEngine;
using Xunit;

// Coin lab research, quest cards and achievements, through the game's own code booted as the game boots.
public class CoinLabQuestTests
{
	/// <summary>
	/// Shortcut to the preferences singleton that the tests read and write.
	/// </summary>
	static cMasterPrefs Prefs { get { return cMasterPrefs.Instance; } }

	/// <summary>
	/// The refs are read after the UI switch, so a lab opened by SetUI is in place before the
	/// caller uses them.
	/// </summary>
	static pUICoinLabReferences OpenLab()
	{
		cUI.SetUI(cUI.UI.coinLab);
		return cCoinLab.refs;
	}

	/// <summary>
	/// Slot indexes are zero-based: the chip tests read chip n at index n-1.
	/// </summary>
	static pSlotReferences Slot(List<GameObject> set, int index) { return set[index].GetComponent<pSlotReferences>(); }

	/// <summary>
	/// Counts a prize of one color on table 1, which is where GiveRecipe puts prizes.
	/// </summary>
	static int Count(int prizeId, int color) { return cPrizeData.GetCountForPrizeWithColor(1, prizeId, color); }

	/// <summary>
	/// Looks up the recipe for the upgrade's current level, then adds each of its three prizes to
	/// table 1 as colors 0, 1 and 2, in the amounts the recipe asks for. The recipe is returned so
	/// callers can compare counts before and after research.
	/// </summary>
	static mRecipe GiveRecipe(UpgradeType type, int id)
	{
		mRecipe r = cData.GetRecipeForUpgrade(type, id, cUpgradesData.GetUpgradeLevel(type, id));
		Prefs.AddTablePrizeCount(1, r.prize1, 0, r.prize1Count);
		Prefs.AddTablePrizeCount(1, r.prize2, 1, r.prize2Count);
		Prefs.AddTablePrizeCount(1, r.prize3, 2, r.prize3Count);
		return r;
	}

	/// <summary>
	/// Found by object name, so each call reads the label's current text.
	/// </summary>
	static string Notice() { return GameObject.Find("LabNotification").GetComponent<UILabel>().text; }

	[Fact]
	public void LabOpensOnTheAskedTabAndSwitchesTabs()
	{
		TestGame.Boot();
		// Asked for before the lab opens, so opening shows the Karma tab rather than the coins
		// tab.
		cCoinLab.SetTabToOpen(UpgradeType.Karma, 7);
		pUICoinLabReferences refs = OpenLab();
		Assert.True(refs.tab_karma.activeSelf);
		Assert.False(refs.tab_coins.activeSelf);
		Assert.False(refs.coin_slot_set[0].activeSelf);
		Assert.Equal(-248f, refs.draggable_camera.transform.localPosition.y);
		Assert.Equal("Coin Shield", Slot(refs.karma_slot_set, 0).lblName.text);

		cCoinLab.SetTab(UpgradeType.Special);
		Assert.True(refs.tab_special.activeSelf);
		Assert.True(refs.special_slot_set[2].activeSelf);
		Assert.False(refs.karma_slot_set[0].activeSelf);
		Assert.Equal("Level 1", Slot(refs.special_slot_set, 0).lblLevel.text);
	}

	[Fact]
	public void ResearchConsumesTheRecipeOrAsksForIt()
	{
		TestGame.Boot();
		pUICoinLabReferences refs = OpenLab();
		// The mask is set to -1 first, so the test can see it drop to 0 while the dialog is open
		// and come back when the dialog closes.
		refs.camScroller.eventReceiverMask = -1;
		// No prizes have been given yet, so research cannot start and the need-recipe dialog opens
		// instead.
		cCoinLab.StartResearch(1);
		Assert.True(refs.dlgNeedRecipeTweenables[0].activeSelf);
		Assert.Equal(0, (int)refs.camScroller.eventReceiverMask);
		Assert.Equal(0, cUpgradesData.GetUpgradeState(UpgradeType.Chip, 1));
		cCoinLab.DialogClosed();
		Assert.False(refs.dlgNeedRecipeTweenables[0].activeSelf);
		Assert.Equal(-1, (int)refs.camScroller.eventReceiverMask);

		mRecipe r = GiveRecipe(UpgradeType.Chip, 1);
		// Counts are taken before research, so the checks compare differences and hold whatever
		// the boot already put on the table.
		int yellow = Count(r.prize1, 0), blue = Count(r.prize2, 1);
		cCoinLab.StartResearch(1);
		Assert.Equal(yellow - r.prize1Count, Count(r.prize1, 0));
		Assert.Equal(blue - r.prize2Count, Count(r.prize2, 1));
		Assert.Equal(1, cUpgradesData.GetUpgradeState(UpgradeType.Chip, 1));
		Assert.True(Slot(refs.coin_slot_set, 0).fillBar.activeSelf);
		Assert.Equal("Researching Gold Bar Chip Level 2", Notice());
	}

	[Fact]
	public void TickCompletesResearchOnlyWhenItsTimeIsUp()
	{
		TestGame.Boot();
		pUICoinLabReferences refs = OpenLab();
		GiveRecipe(UpgradeType.Chip, 2);
		cCoinLab.StartResearch(2);
		List<string> log = new List<string>();
		// The hook collects every logged message while the frames run. The finally block removes
		// it even when an assertion fails.
		Application.LogCallback hook = (message, stack, type) => log.Add(message);
		Application.logMessageReceived += hook;
		try
		{
			// Forty frames at the default 1/30 s step are about 1.33 s of frame time, far short of
			// the research time. The level must stay 1 with more than 290 seconds left.
			FrameLoop.Run(40);
			Assert.Equal(1, cUpgradesData.GetUpgradeLevel(UpgradeType.Chip, 2));
			Assert.StartsWith("00:0", Slot(refs.coin_slot_set, 1).lblTime.text);
			Assert.True(cCoinLab.secondsLeftInUpgrade[2] > 290);

			// Moving the start back by the full research time makes the research due on the next
			// tick. These tests index researchSpeedups by the level the upgrade moves to.
			cUpgradesData.GetUpgrade(UpgradeType.Chip, 2).SetResearchTime(DateTime.Now.AddSeconds(-gEconomy.researchSpeedups[2].researchTime));
			FrameLoop.Run(40);
		}
		finally { Application.logMessageReceived -= hook; }
		Assert.Equal(2, cUpgradesData.GetUpgradeLevel(UpgradeType.Chip, 2));
		Assert.Equal(0, cUpgradesData.GetUpgradeState(UpgradeType.Chip, 2));
		Assert.Equal("XP Chip research complete: Level 2", Notice());
		Assert.Contains(log, m => m.Contains("Chip Upgraded") && m.Contains("Chip_ID=2"));
		Assert.True(Slot(refs.coin_slot_set, 1).btnResearch.activeSelf);

		// research on another tab completes with the lab closed
		cUpgradesData.StartUpgradeResearch(UpgradeType.Karma, 1);
		cUI.SetUI(cUI.UI.mainMenu);
		cUpgradesData.GetUpgrade(UpgradeType.Karma, 1).SetResearchTime(DateTime.Now.AddSeconds(-gEconomy.researchSpeedups[2].researchTime));
		FrameLoop.Run(40);
		Assert.Equal(2, cUpgradesData.GetUpgradeLevel(UpgradeType.Karma, 1));
	}

	[Fact]
	public void SpeedUpAndInstantUpgradeSpendBucksOrAskForThem()
	{
		TestGame.Boot();
		pUICoinLabReferences refs = OpenLab();
		// One dollar is not enough, so the need-dollars dialog opens and the level stays at 1.
		Prefs.Dollars = 1;
		cCoinLab.DoInstantUpgrade(3);
		Assert.True(refs.dlgNeedDollarsTweenables[0].activeSelf);
		Assert.Equal(1, cUpgradesData.GetUpgradeLevel(UpgradeType.Chip, 3));
		cCoinLab.DialogClosed();

		Prefs.Dollars = 20;
		cCoinLab.DoInstantUpgrade(3);
		Assert.Equal(20 - gEconomy.researchSpeedups[2].instantCost, Prefs.Dollars);
		Assert.Equal(2, cUpgradesData.GetUpgradeLevel(UpgradeType.Chip, 3));
		Assert.Equal("Mad Magnet upgraded to Level 2 with Party Bucks", Notice());

		GiveRecipe(UpgradeType.Chip, 3);
		cCoinLab.StartResearch(3);
		int before = Prefs.Dollars;
		// Speed-up charges the next level's dollar price and completes the running research at
		// once: level 3, slot state back to 0, and the dollars label updated.
		cCoinLab.DoSpeedUpUpgrade(3);
		Assert.Equal(before - gEconomy.researchSpeedups[3].dollars, Prefs.Dollars);
		Assert.Equal(3, cUpgradesData.GetUpgradeLevel(UpgradeType.Chip, 3));
		Assert.Equal(0, cUpgradesData.GetUpgradeState(UpgradeType.Chip, 3));
		Assert.Equal(Prefs.Dollars.ToString(), refs.dollars.text);
	}

	[Fact]
	public void InfoDialogExplainsTheUpgrade()
	{
		TestGame.Boot();
		pUICoinLabReferences refs = OpenLab();
		cCoinLab.ShowInfoDialog(13);
		Assert.True(refs.infoDialog.activeSelf);
		Assert.Contains("Tornado", refs.infoText.GetComponent<UILabel>().text);
		Assert.Equal(0.6f, refs.infoDlgBg.GetComponent<TweenAlpha>().to);
	}

	[Fact]
	public void UpgradeRulesCapTheLevelAndNeedAnIdleSlotWithTheRecipe()
	{
		TestGame.Boot();
		Assert.False(cUpgradesData.IsUpgradeReady(UpgradeType.Karma, 1));
		GiveRecipe(UpgradeType.Karma, 1);
		Assert.True(cUpgradesData.IsUpgradeReady(UpgradeType.Karma, 1));
		cUpgradesData.StartUpgradeResearch(UpgradeType.Karma, 1);
		// A started research makes the upgrade not ready, and the saved Karma JSON shows slotState
		// 1.
		Assert.False(cUpgradesData.IsUpgradeReady(UpgradeType.Karma, 1));
		Assert.Contains("\"slotState\":1", PlayerPrefs.GetString("MPK_UPGRADES_KARMA"));

		// Twelve increments stop at level 10, and the slot state goes back to 0.
		for (int i = 0; i < 12; i++)
			cUpgradesData.IncrementUpgradeLevel(UpgradeType.Karma, 1);
		Assert.Equal(10, cUpgradesData.GetUpgradeLevel(UpgradeType.Karma, 1));
		Assert.Equal(0, cUpgradesData.GetUpgradeState(UpgradeType.Karma, 1));
		GiveRecipe(UpgradeType.Karma, 1);
		// A maxed upgrade is not ready even when its recipe is held.
		Assert.False(cUpgradesData.IsUpgradeReady(UpgradeType.Karma, 1));
		Assert.NotNull(cUpgradesData.GetUpgrade(UpgradeType.Special, 9));

		// A maxed upgrade is not bought again.
		Prefs.Dollars = 500;
		OpenLab();
		cCoinLab.SetTab(UpgradeType.Karma);
		cCoinLab.DoInstantUpgrade(1);
		Assert.Equal(500, Prefs.Dollars);
		Assert.True(Slot(cCoinLab.refs.karma_slot_set, 0).maxedOut.activeSelf);
	}

	[Fact]
	public void SlotsShowTheRecipeCountsTheQuestLocksAndSkipTheSpecialSpacer()
	{
		TestGame.Boot();
		// Two increments take Special 4 from level 1 to 3. The special tab shows it at index 2,
		// not 3.
		cUpgradesData.IncrementUpgradeLevel(UpgradeType.Special, 4);
		cUpgradesData.IncrementUpgradeLevel(UpgradeType.Special, 4);
		mRecipe r = cData.GetRecipeForUpgrade(UpgradeType.Chip, 1, 1);
		pUICoinLabReferences refs = OpenLab();
		pSlotReferences slot = Slot(refs.coin_slot_set, 0);
		// No prize of the level-1 recipe is held, so the count reads 0 out of the amount needed.
		Assert.Equal("0/" + r.prize1Count, slot.lblCount1.text);
		Assert.Equal(gEconomy.researchSpeedups[2].instantCost.ToString(), slot.lblInstantCost.text);
		Assert.True(slot.levelStars[0].activeSelf);
		Assert.False(slot.levelStars[1].activeSelf);

		cCoinLab.SetTab(UpgradeType.Karma);
		// Karma slot 0 shows its unlock states, while slot 1 shows the quest button instead.
		Assert.True(Slot(refs.karma_slot_set, 0).unlockStates.activeSelf);
		Assert.True(Slot(refs.karma_slot_set, 1).btnQuest.activeSelf);
		Assert.False(Slot(refs.karma_slot_set, 1).unlockStates.activeSelf);

		cCoinLab.SetTab(UpgradeType.Special);
		Assert.Equal("Level 3", Slot(refs.special_slot_set, 2).lblLevel.text);
	}

	[Fact]
	public void UnlockingTheLastCellPaysTheCardAndMovesToTheNext()
	{
		TestGame.Boot();
		int coins = Prefs.Coins;
		Prefs.CurrentQuestCard = 4;
		// The jungle table's needed pool is built with card 4 current, so it can be checked for
		// the card's prizes.
		cPool.InitializeNeededPool(gConstants.jungleTableId);
		cQuestData.UnlockQuestCell(4, 0);
		// Unlocking cell 0 sets state 1, and only the first cell's unlocked label shows.
		Assert.Equal(1, Prefs.currentQuestCardState);
		Assert.True(cQuest.refs.cellUnlockedLabels[0].activeSelf);
		Assert.False(cQuest.refs.cellUnlockedLabels[1].activeSelf);
		mQuestCell last = gEconomy.questCardsList[4].cellsList[1];
		// True while the needed pool still asks for that cell's prize id and color.
		Func<bool> lastNeeded = () => cPool.neededPoolJungle.Any(p => p.id == last.prizeId && p.color == last.prizeColor);
		Assert.True(lastNeeded());
		cQuestData.UnlockQuestCell(4, 1);
		cQuestData.UnlockQuestCell(4, 2);

		// Finishing the card pays its reward in coins, moves on to card 5 with state 0, and drops
		// the prize from the needed pool.
		Assert.Equal(coins + gEconomy.questCardsList[4].rewardQuantity, Prefs.Coins);
		Assert.Equal(5, Prefs.CurrentQuestCard);
		Assert.Equal(0, Prefs.currentQuestCardState);
		Assert.True(cQuest.isQuestCompleted);
		Assert.False(lastNeeded());
	}

	[Fact]
	public void TheFirstCardsAndTheDiamondCardsAskForWhatTheySay()
	{
		TestGame.Boot();
		// Makes the given card current and counts its cells that are ready to unlock.
		Func<int, int> ready = card =>
		{
			Prefs.CurrentQuestCard = card;
			return cQuestData.GetReadyToUnlockQuestCellsOfCurrentQuest();
		};
		Assert.Equal(0, ready(1));
		Prefs.CoinScore = 100;
		Assert.Equal(1, ready(1)); // bank 100 coins
		Assert.Equal(0, ready(2));
		Prefs.SlotWinUsedCount = 1;
		Assert.Equal(1, ready(2)); // win once on Party Slots
		cPrizeData.AddPrize(Prefs.TableId, gEconomy.questCardsList[3].cellsList[0].prizeId, (int)PrizeColors.Yellow);
		// A yellow prize does not satisfy the cell; only the red one does.
		Assert.Equal(0, ready(3));
		cPrizeData.AddPrize(Prefs.TableId, gEconomy.questCardsList[3].cellsList[0].prizeId, (int)PrizeColors.Red);
		Assert.Equal(1, ready(3)); // one red prize
		// Each of these cards has a diamond-score cell, and cards 1 to 3 each have exactly one
		// cell.
		foreach (int card in new[] { 11, 21, 31, 41, 51, 61 })
			Assert.Contains(gEconomy.questCardsList[card].cellsList, c => c.type == (int)QuestCellType.NeedScoreDiamond);
		Assert.Equal(new[] { 1, 1, 1 }, new[] { 1, 2, 3 }.Select(c => gEconomy.questCardsList[c].questCells));
	}

	[Fact]
	public void TheLastQuestCardHidesTheCrownAndStopsTheLastIsland()
	{
		TestGame.Boot();
		// The pulse tween on the last island is captured before the final card is finished, and
		// must be gone afterwards.
		TweenScale pulse = cQuest.refs.questIslands[6].GetComponent<TweenScale>();
		Prefs.CurrentQuestCard = 70;
		Prefs.currentQuestCardState = 0;
		for (int cell = 0; cell < gEconomy.questCardsList[70].questCells; cell++)
			cQuestData.UnlockQuestCell(70, cell);
		// One frame lets the quest screen react to the finished card: card 71 current, the crown
		// hidden and no card in progress.
		FrameLoop.Run(1);
		Assert.Equal(71, Prefs.CurrentQuestCard);
		Assert.False(cQuest.refs.CrownObject.activeSelf);
		Assert.True(pulse == null);
		Assert.Equal(-1, cQuestData.GetCurrentQuestCardInProgressId(1));
	}

	[Fact]
	public void QuestQueriesTellDoneCurrentAndLockedCards()
	{
		TestGame.Boot();
		Prefs.CurrentQuestCard = 5;
		Prefs.currentQuestCardState = 5;
		Assert.True(cQuestData.IsQuestCardRevealed(5));
		Assert.False(cQuestData.IsQuestCardRevealed(6));
		Assert.True(cQuestData.IsQuestCardInProgress(5));
		Assert.False(cQuestData.IsQuestCardInProgress(4));
		Assert.Equal(0xFFF, cQuestData.GetQuestCardStateInfo(4));
		// The current card reports its own state, and a later card reports 0.
		Assert.Equal(5, cQuestData.GetQuestCardStateInfo(5));
		Assert.Equal(0, cQuestData.GetQuestCardStateInfo(6));
		// State 5 has bits 0 and 2 set: two unlocked cells, with cell 1 still locked.
		Assert.Equal(2, cQuestData.GetUnlockedQuestCellsCount(5));

		// Card 5's locked cell 1 needs one yellow prize 3.
		Assert.Equal(0, cQuestData.GetReadyToUnlockQuestCellsOfCurrentQuest());
		Prefs.AddTablePrizeCount(Prefs.TableId, 3, 0, 1);
		Assert.Equal(1, cQuestData.GetReadyToUnlockQuestCellsOfCurrentQuest());

		// Unlocking a cell on an earlier card leaves the current card's state alone.
		cQuestData.UnlockQuestCell(4, 1);
		Assert.Equal(5, Prefs.currentQuestCardState);
	}

	[Fact]
	public void CardBuilderShowsCellsRewardAndLock()
	{
		TestGame.Boot();
		cQuestCardBuilder builder = GameObject.Find("QuestCardDialog").GetComponent<cQuestCardBuilder>();
		builder.SetQuestCard(5);
		Assert.True(builder.questCellRefs.cellsList[2].activeSelf);
		Assert.False(builder.questCellRefs.cellsList[3].activeSelf);
		Assert.Equal("EGG ATTACK  [ 5/10 ]", builder.headerLbl.text);
		Assert.Equal("   Reward:        2", builder.rewardLbl.text);
		Assert.Equal("spin_token", builder.rewardImage.spriteName);
		Assert.True(builder.LockGroup.activeSelf);
		Assert.Equal(421, builder.questCardBg.height);

		Prefs.CurrentQuestCard = 6;
		// Once card 6 is current, card 5 shows its reward as given and hides its lock.
		builder.SetQuestCard(5);
		Assert.StartsWith("Rewarded:", builder.rewardLbl.text);
		Assert.False(builder.LockGroup.activeSelf);
	}

	[Fact]
	public void QuestMapHidesRevealedLocksAndSnapsToTheCurrentWorld()
	{
		TestGame.Boot();
		Prefs.CurrentQuestCard = 25;
		cQuestCardLocked done = GameObject.Find("Tier20").GetComponent<cQuestCardLocked>();
		cQuestCardLocked locked = GameObject.Find("Tier30").GetComponent<cQuestCardLocked>();
		done.questTier = 20;
		locked.questTier = 30;
		cQuestScroller scroller = GameObject.Find("QuestScroller").GetComponent<cQuestScroller>();
		// Seven title objects are placed 10 units apart downward, giving the scroller world
		// positions to snap between.
		scroller.tabTitles = new GameObject[7];
		for (int i = 0; i < 7; i++)
		{
			scroller.tabTitles[i] = new GameObject("World" + i);
			scroller.tabTitles[i].transform.position = new Vector3(0, -10 * i, 0);
		}
		// One frame runs the scroller's and the locks' start-up against current card 25: tier 20
		// is unlocked and tier 30 stays locked.
		FrameLoop.Run(1);
		Assert.False(done.LockedImage.activeSelf);
		Assert.True(locked.LockedImage.activeSelf);
		Assert.Same(scroller, cQuestScroller.Instance);
		Assert.Equal(-21.5f, scroller.dragComp.GetComponent<SpringPosition>().target.y, 3);
		Assert.Equal(cQuestScroller.QuestCameraSnapTabs.none, scroller.currentSnap);
	}

	[Fact]
	public void GoogleSendsEarnedAchievementsOnceSignedInAndKeepsThem()
	{
		// With sign-in unavailable during boot, the achievements earned below are only recorded,
		// not sent.
		PlayGamesPlatform.signInAvailable = false;
		TestGame.Boot();
		cGameServiceGoogle google = GameObject.Find("GameService").GetComponent<cGameServiceGoogle>();
		Prefs.Level = 5;
		cData.AddCoinScore(1000);
		for (int i = 0; i < 5; i++)
			cUpgradesData.IncrementUpgradeLevel(UpgradeType.Chip, 1);
		Prefs.CurrentQuestCard = 2;
		cData.AddDiamond(1);
		Assert.Empty(PlayGamesPlatform.Instance.achievements);

		try
		{
			PlayGamesPlatform.signInAvailable = true;
			cGameServiceGoogle.autoCheckForAchievements = true;
			// Signing in with auto-check sends the five earned achievements and marks them 1 in
			// the preferences. Achievement 1 stays 0.
			google.Authenticate();
			int[] earned = { 0, 10, 20, 30, 39 };
			Assert.Equal(earned.Select(i => gConstants.achievementIds[i]), PlayGamesPlatform.Instance.achievements.Select(a => a.Key));
			Assert.All(earned, i => Assert.Equal(1, Prefs.GetAchievement(i)));
			Assert.Equal(0, Prefs.GetAchievement(1));
			// Checking again sends nothing new; the count stays 5.
			cLeaderboards.CheckForAchievements();
			Assert.Equal(5, PlayGamesPlatform.Instance.achievements.Count);

			google.ReportScore(1234);
			google.ShowLeaderboard();
			google.ShowAchievements();
			Assert.Contains(new KeyValuePair<string, long>("YOUR_LEADERBOARD_ID", 1234), PlayGamesPlatform.Instance.scores);
			Assert.Equal(new[] { "leaderboard YOUR_LEADERBOARD_ID", "achievements" }, PlayGamesPlatform.Instance.shown);
		}
		finally { PlayGamesPlatform.signInAvailable = false; }
	}

	[Fact]
	public void AmazonAndIOSServicesRecordTheAchievementsTheyConfirm()
	{
		try
		{
			// With the service available, one diamond unlocks achievement 39 at 100 percent, and
			// the unlock is recorded.
			AGSClient.serviceAvailable = true;
			TestGame.Boot(gSimulation.Platform.Amazon);
			cData.AddDiamond(1);
			Assert.Contains(new KeyValuePair<string, float>(gConstants.achievementIdIOS[39], 100f), AGSAchievementsClient.updated);
			Assert.Equal(1, Prefs.GetAchievement(39));

			// With the service unavailable, boot shows the message dialog and the diamond records
			// nothing.
			AGSClient.serviceAvailable = false;
			TestGame.Boot(gSimulation.Platform.Amazon);
			Assert.Equal(mHudDialogs.DialogId.message, cHudDialogs.currentDialogId);
			cData.AddDiamond(1);
			Assert.Equal(0, Prefs.GetAchievement(39));

			TestGame.Boot(gSimulation.Platform.iOS);
			cGameServiceIOS ios = GameObject.Find("GameService").GetComponent<cGameServiceIOS>();
			// A failed unlock records nothing; a confirmed id records only its own achievement.
			ios.unlockAchievementFailedEvent("offline");
			ios.unlockAchievementSucceededEvent(gConstants.achievementIdIOS[7]);
			Assert.Equal(1, Prefs.GetAchievement(7));
			Assert.Equal(0, Prefs.GetAchievement(6));
		}
		finally
		{
			// Restores the static platform and service flags, so later tests boot the default
			// Google setup.
			AGSClient.serviceAvailable = false;
			gSimulation.platform = gSimulation.Platform.Google;
		}
	}
}
