/*
 * Drives the game's screen switcher, HUD, dialogs, options and player editor through their real
 * handlers after TestGame.Boot, then checks the active screen ids and the active state and text of
 * scene objects. Game state is static and shared, so each test starts with its own Boot. Tests of
 * saving boot twice on the same temporary folder and call WriteToDisk in between. Time passes only
 * through FrameLoop, directly or through Play. Clicks go through TestGame.Click on the handler
 * component the scene holds, so the handler's own fields choose what a click does.
 */
using System;
using System.IO;
using System.Reflection;
using UnityEngine;
using Xunit;

// Screens, HUD and dialogs (issue 4), through the game's own code from its boot.
public class ScreensTests
{
	/// <summary>
	/// Read from cHud.refs on each access rather than cached, so a later Boot that replaces the
	/// refs is seen at once.
	/// </summary>
	static pUIMainHudReferences Hud { get { return cHud.refs; } }

	/// <summary>
	/// Gives each saving test its own empty folder under the system temp path. The GUID in "N" form
	/// is 32 hex digits without dashes, so repeated or parallel runs never read each other's saves.
	/// </summary>
	static string NewFolder()
	{
		string path = Path.Combine(Path.GetTempPath(), "fd_screens_" + Guid.NewGuid().ToString("N"));
		Directory.CreateDirectory(path);
		return path;
	}

	// The game's loop: cGameStart ticks the HUD every frame (cHud.Tick keeps to once a second).
	static void Play(float seconds)
	{
		// Thirty frames stand for one second and the cast truncates, so Play(2) runs 60 frames and
		// Play(0.05f) runs 1.
		FrameLoop.Run((int)(seconds * 30));
	}

	[Fact]
	public void HandlersSwitchScreensAndTheShopGoesBackToTheSlot()
	{
		TestGame.Boot();
		// Starting on the slot machine, the HUD must be hidden, since only the active screen is
		// shown.
		cUI.SetUI(cUI.UI.slotMachine);
		Assert.False(cUI.refs.uiMainHud.activeSelf);
		Assert.True(cUI.refs.uiSlotMachine.activeSelf);

		// The more-currency button is told it sits in the slot scene and aims at the gold bars
		// tab. The click opens the shop and records the slot machine as sender, which the shop's
		// close uses below to return.
		eMoreCurrencyOk more = TestGame.Handler<eMoreCurrencyOk>();
		more.currentScene = eMoreCurrencyOk.CurrentScene.Slot;
		more.navigateTo = eMoreCurrencyOk.NavigateTo.GoldbarsTab;
		TestGame.Click(more);
		Assert.Equal(cUI.UI.shop, cUI.activeId);
		Assert.Equal(cUI.UI.slotMachine, cUI.sender);
		Assert.True(cUI.refs.uiShop.activeSelf);
		Assert.False(cUI.refs.uiSlotMachine.activeSelf);
		Assert.NotNull(cUI.refs.uiShop.transform.FindChild("UIShopReferences").gameObject.GetComponent<pUIShopReferences>());

		// Closing the shop returns to its sender, the slot machine, and leaves redirectOnCloseUI
		// at the main menu.
		TestGame.Click(TestGame.Handler<eShopCloseClicked>());
		Assert.Equal(cUI.UI.slotMachine, cUI.activeId);
		Assert.Equal(cUI.UI.mainMenu, cUI.redirectOnCloseUI);
		Assert.False(cUI.refs.uiShop.activeSelf);

		// Coins added while the HUD is hidden must still reach its label once the slot closes to
		// the main menu.
		cData.AddCoins(7);
		TestGame.Click(TestGame.Handler<eSlotCloseClicked>());
		Assert.Equal(cUI.UI.mainMenu, cUI.activeId);
		Assert.True(cUI.refs.uiMainHud.activeSelf);
		Assert.Equal(cMasterPrefs.Instance.Coins.ToString(), Hud.coinText.text);

		// without a redirect the shop closes to the main menu
		cUI.SetUI(cUI.UI.shop);
		TestGame.Click(TestGame.Handler<eShopCloseClicked>());
		Assert.Equal(cUI.UI.mainMenu, cUI.activeId);
	}

	[Fact]
	public void HudShowsTheSavedCoinsLevelXpRegenAndKarma()
	{
		// Values set on the first boot are saved with WriteToDisk, and the second Boot on the same
		// folder must show them on the HUD.
		string path = NewFolder();
		TestGame.Boot(folder: path);
		cMasterPrefs.Instance.Coins = 321;
		cMasterPrefs.Instance.Level = 5;
		cMasterPrefs.Instance.XP = 134;
		cTableCurrentKarmas.SetKarmaFillForCurrentTable(50);
		cMasterPrefs.Instance.WriteToDisk();
		gSimulation.regenTimer = 7;

		TestGame.Boot(folder: path);
		// The XP and karma fills are compared to three decimal places: level 5 with 134 XP gives a
		// half bar, and a karma of 50 gives 0.45 on the first karma fill.
		Assert.Equal("321", Hud.coinText.text);
		Assert.Equal("5", Hud.levelText.text);
		Assert.Equal(0.5f, Hud.xpFill.fillAmount, 3);
		// Seven seconds of regen timer are shown as minutes and seconds, 00:07.
		Assert.Equal("00:07", Hud.regenText.text);
		Assert.Equal(0.45f, cHud.karmaFill0.fillAmount, 3);
		Assert.True(Hud.karmaBtn.activeSelf);
		Assert.False(Hud.disabled_state.activeSelf);
	}

	[Fact]
	public void TickCountsTheStarterPackTimerAndRunsTheFlyingBoxAtItsTime()
	{
		TestGame.Boot();
		// 604800 seconds is seven days. Starting the pack a week minus 3599 seconds ago leaves
		// 3599 seconds, so after two simulated seconds the label starts with 0 hours and 59
		// minutes.
		cMasterPrefs.Instance.StarterPackFirstTimeStamp = cUtils.ConvertFromTimeToUnix(DateTime.Now) - 604800 + 3599;
		cUI.SetUI(cUI.UI.mainMenu);
		// The drift tween gets a 1000-second duration and is enabled, so it cannot finish on its
		// own within the test. Only the box routine turning it off makes it disabled.
		TweenPosition drift = Hud.flyingBoxImage.GetComponent<TweenPosition>();
		drift.duration = 1000f;
		drift.enabled = true;
		// The box starts hidden and the timer label blank, so the text read after Play can only
		// come from the tick.
		NGUITools.SetActive(Hud.flyingBox, false);
		Hud.starterPackTimer.text = "";
		Play(2);
		Assert.StartsWith(" 0h:59m:", Hud.starterPackTimer.text);
		// The dialog's copy of the timer gets the same text as the HUD's.
		Assert.Equal(Hud.starterPackTimer.text, cHudDialogs.refs.starterPackTimer.text);

		// After 172 simulated seconds the box routine has not run yet; after 192 it has. Its time
		// therefore falls between those two points.
		Play(170);
		Assert.True(drift.enabled);
		Play(20);
		// its time came: the box routine ran, but with no video ready the box is not shown
		Assert.False(drift.enabled);
		Assert.False(Hud.flyingBox.activeSelf);
	}

	[Fact]
	public void StarterPackButtonGoesAfterItsWeek()
	{
		TestGame.Boot();
		// Started a week and five seconds ago, the pack's week is over, so opening the main menu
		// hides its button.
		cMasterPrefs.Instance.StarterPackFirstTimeStamp = cUtils.ConvertFromTimeToUnix(DateTime.Now) - 604800 - 5;
		cUI.SetUI(cUI.UI.mainMenu);
		Assert.False(Hud.starterPackBtn.activeSelf);
	}

	[Fact]
	public void HudUpdatersShowTheSaves()
	{
		TestGame.Boot();
		// A count of 3 shows the icon at index 2 and hides the one at index 3, so the icons are
		// indexed from 0.
		cHud.UpdateLimiterIcons(3);
		Assert.True(cHud.limiters[2].activeSelf);
		Assert.False(cHud.limiters[3].activeSelf);

		// Both potion labels, the counter and the one on the potion button, show the saved count.
		cMasterPrefs.Instance.InstantKarmaCount = 4;
		cHud.UpdatePotionCount();
		Assert.Equal("4", Hud.karmaPotionCount.text);
		Assert.Equal("4", Hud.karmaPotionBtnCount.GetComponent<UILabel>().text);

		// The spin token counter is hidden at 0 tokens and shown again at 2.
		cMasterPrefs.Instance.SpinTokens = 0;
		cHud.UpdateSpinTokenOnHud();
		Assert.False(Hud.SpinTokenCounter.activeSelf);
		cMasterPrefs.Instance.SpinTokens = 2;
		cHud.UpdateSpinTokenOnHud();
		Assert.True(Hud.SpinTokenCounter.activeSelf);

		// The expected count comes from the quest data itself, so the check holds whether or not a
		// cell is ready. The counter parent is shown only when at least one cell is ready.
		int ready = cQuestData.GetReadyToUnlockQuestCellsOfCurrentQuest();
		cHud.UpdateQuestBtnCounter();
		Assert.Equal(ready > 0, Hud.questCounterParent.activeSelf);

		cMasterPrefs.Instance.XP = 24;
		cHud.UpdateXP();
		// The fill must equal cData.GetXPProgress exactly, so the HUD uses that value unchanged.
		Assert.Equal(cData.GetXPProgress(), Hud.xpFill.fillAmount);

		// the coin counter follows only while the HUD is the screen
		cHud.SetCoinText("55");
		Assert.Equal("55", Hud.coinText.text);
		cUI.SetUI(cUI.UI.options);
		cHud.SetCoinText("66");
		Assert.Equal("55", Hud.coinText.text);
	}

	[Fact]
	public void PrizeBarFillsGlowsAndDropsAPrizeWhenFull()
	{
		TestGame.Boot();
		// The drop rate comes from the economy table for the current level. Half of it, rounded
		// down by integer division, fills the bar to that fraction; for example, 250 of 500 gives
		// 0.5. Below full, the glow stays off.
		int rate = gEconomy.levels[cMasterPrefs.Instance.Level].PrizeDropRate;
		cMasterPrefs.Instance.PrizeDropperCoins = rate / 2;
		cHud.UpdatePrizeDropperBar();
		Assert.Equal((float)(rate / 2) / rate, Hud.prizeDropperFill.fillAmount, 3);
		Assert.False(Hud.prizeBarGlow.activeSelf);

		// Reaching the rate empties the bar, sets the saved dropper coins to 0 and leaves the
		// table's HUD prize flag false.
		cMasterPrefs.Instance.PrizeDropperCoins = rate;
		cHud.UpdatePrizeDropperBar();
		Assert.Equal(0f, Hud.prizeDropperFill.fillAmount);
		Assert.Equal(0, cMasterPrefs.Instance.PrizeDropperCoins);
		Assert.False(cMasterPrefs.Instance.GetHudPrizeVisible(cMasterPrefs.Instance.TableId));
	}

	[Fact]
	public void LevelUpShowsTheLevelThenTheLevelUpDialog()
	{
		TestGame.Boot();
		cMasterPrefs.Instance.Level = 3;
		// LevelUp shows the level on the HUD at once, but its dialog waits. It is not open after
		// 30 frames and is open after 50.
		cHud.LevelUp("");
		Assert.Equal("3", Hud.levelText.text);
		FrameLoop.Run(30);
		Assert.NotEqual(mHudDialogs.DialogId.levelUp, cHudDialogs.currentDialogId);
		FrameLoop.Run(20);
		Assert.Equal(mHudDialogs.DialogId.levelUp, cHudDialogs.currentDialogId);
		Assert.True(cHudDialogs.refs.levelUpDialog.activeSelf);
		Assert.Equal("3", cHudDialogs.refs.levelUpLevel.text);

		// Closing hides the dialog and resets the current dialog id to none.
		cHudDialogs.CloseDialog();
		Assert.False(cHudDialogs.refs.levelUpDialog.activeSelf);
		Assert.Equal(mHudDialogs.DialogId.none, cHudDialogs.currentDialogId);
	}

	[Fact]
	public void KarmaSwitchesItsButtonOnAtTheFirstStepAndNeonAtTheLast()
	{
		TestGame.Boot();
		// One below minKarma is under the first step. The button is off, the disabled overlay is
		// on, and the type sprite uses its _deactive variant.
		cTableCurrentKarmas.SetKarmaFillForCurrentTable(gEconomy.generalSettings.minKarma - 1);
		cHud.SetKarma();
		Assert.False(Hud.karmaBtn.activeSelf);
		Assert.True(Hud.disabled_state.activeSelf);
		Assert.EndsWith("_deactive", Hud.type_img.spriteName);

		// At maxKarma, UpdateKarmaFill alone turns on the button, the neon and the third shine,
		// and switches the sprite away from its deactive name.
		cTableCurrentKarmas.SetKarmaFillForCurrentTable(gEconomy.generalSettings.maxKarma);
		cHud.UpdateKarmaFill();
		Assert.True(Hud.karmaBtn.activeSelf);
		Assert.True(Hud.karmaNeon.activeSelf);
		Assert.True(cHud.karmaShine3);
		Assert.DoesNotContain("deactive", Hud.type_img.spriteName);
	}

	[Fact]
	public void SpawnEventAwardShowsTheEventButtonOnlyDuringAnEvent()
	{
		TestGame.Boot();
		Assert.False(Hud.freeCupidBtn.activeSelf);
		// With no event initialized, the award handler leaves the event button hidden.
		TestGame.Click(TestGame.Handler<SpawnEventAward>());
		Assert.False(Hud.freeCupidBtn.activeSelf);

		// The dates string is built from Unix times 60 seconds before and 3600 after now, and
		// InitializeEvents reads it. After that, the same click shows the event button and keeps
		// the special offer hidden.
		int now = cUtils.ConvertFromTimeToUnix(DateTime.Now);
		cMasterPrefs.Instance.EventsServerDates = "1," + (now - 60) + "," + (now + 3600);
		cEventsManager.InitializeEvents();
		TestGame.Click(TestGame.Handler<SpawnEventAward>());
		Assert.True(Hud.freeCupidBtn.activeSelf);
		Assert.False(Hud.specialOfferBtn.activeSelf);
	}

	[Fact]
	public void FlyingBoxFirstTapGivesCoinsThenDrawsARewardOrTheAdsDialog()
	{
		TestGame.Boot();
		RewardType? got = null;
		// The static callback records the reward type. It is set before any draw, so each
		// CalculateReward below reports through it.
		cFlyingBox.OnFlyingBoxRewardReceived = r => got = r;
		cFlyingBox box = new cFlyingBox();
		// On the first tap, with the first-click flag set, the reward is coins and the flag is
		// cleared, so later taps draw.
		cMasterPrefs.Instance.IsFairyClickedFirstTime = true;
		box.CalculateReward();
		Assert.Equal(RewardType.Coins, got);
		Assert.False(cMasterPrefs.Instance.IsFairyClickedFirstTime);

		bool rewarded = false, asked = false;
		// Seeding Unity's random makes the 20 draws repeat between runs. Each draw must give
		// exactly one outcome, a reward through the callback or the ads confirmation dialog, and
		// both outcomes must occur over the loop.
		UnityEngine.Random.InitState(3);
		for (int i = 0; i < 20; i++)
		{
			got = null;
			// Closing first keeps an ads dialog left from the previous draw from counting for this
			// one.
			cHudDialogs.CloseDialog();
			box.CalculateReward();
			bool ads = cHudDialogs.currentDialogId == mHudDialogs.DialogId.adsConfirmation;
			// Equality operators bind tighter than ^, so this reads as ads XOR (got != null).
			Assert.True(ads ^ got != null);
			rewarded |= got != null;
			asked |= ads;
		}
		Assert.True(rewarded && asked);
	}

	[Fact]
	public void OptionsShowTheVersionAndSwitchesThatAreSaved()
	{
		string path = NewFolder();
		TestGame.Boot(folder: path);
		cUI.SetUI(cUI.UI.options);
		pUIOptionReferences opt = cUI.refs.uiOptions.transform.FindChild("UIOptionReferences").gameObject.GetComponent<pUIOptionReferences>();
		// The version label is "V", a space and gSimulation.releaseVersion.
		Assert.Equal("V " + gSimulation.releaseVersion, opt.lblVersion.text);

		cOptions.SoundOff();
		cOptions.MusicOff();
		cOptions.NotificationsOff();
		// ToggleVibration flips the saved flag, so the test records whatever value results instead
		// of expecting one. The red strip shows exactly when vibration is off.
		cOptions.ToggleVibration();
		Assert.False(opt.btnSoundOn.activeSelf);
		Assert.True(opt.btnSoundOff.activeSelf);
		Assert.True(opt.btnMusicOff.activeSelf);
		// MusicOff also deactivates the jungle background music object.
		Assert.False(cOptions.audioRefs.BGMusicJungle.gameObject.activeSelf);
		Assert.True(opt.btnNotifcationsOff.activeSelf);
		Assert.Equal(!cMasterPrefs.Instance.VibrationOn, opt.vibrationRedStrip.activeSelf);
		bool vibration = cMasterPrefs.Instance.VibrationOn;
		// The switches are saved to the fresh folder, and the second boot on it must read all four
		// back.
		cMasterPrefs.Instance.WriteToDisk();

		TestGame.Boot(folder: path);
		Assert.False(cMasterPrefs.Instance.AfxSoundOn);
		Assert.False(cMasterPrefs.Instance.MusicSoundOn);
		Assert.False(cMasterPrefs.Instance.NotificationsOn);
		Assert.Equal(vibration, cMasterPrefs.Instance.VibrationOn);

		cUI.SetUI(cUI.UI.options);
		opt = cUI.refs.uiOptions.transform.FindChild("UIOptionReferences").gameObject.GetComponent<pUIOptionReferences>();
		// MusicOn turns on only the background music of the current table's kind, jungle or ocean.
		cOptions.MusicOn();
		Assert.True(opt.btnMusicOn.activeSelf);
		Assert.Equal(cTable.IsJungleTable(), cOptions.audioRefs.BGMusicJungle.gameObject.activeSelf);
		Assert.Equal(cTable.IsOceanTable(), cOptions.audioRefs.BGMusicOcean.gameObject.activeSelf);
	}

	[Fact]
	public void OptionsOpenFeedbackHelpStatsAndWhatsNew()
	{
		TestGame.Boot();
		cUI.SetUI(cUI.UI.options);
		pUIOptionReferences opt = cUI.refs.uiOptions.transform.FindChild("UIOptionReferences").gameObject.GetComponent<pUIOptionReferences>();
		// SendFeedback and GotoHelp each add one entry to Application.openedURLs, in call order.
		// The first is a mailto link whose encoded subject ends in the chosen topic and whose body
		// holds "Level: 1" and a line break; the second is gSimulation.helpURL.
		cOptions.SendFeedback("Bug");
		cOptions.GotoHelp();
		Assert.StartsWith("mailto:support%40studio.example?subject=Farm%20Dozer:%20Coin%20Carnival%20%7C%20Google%20%7C%20Bug", Application.openedURLs[0]);
		Assert.Contains("Level%3A%201%0A", Application.openedURLs[0]);
		Assert.Equal(gSimulation.helpURL, Application.openedURLs[1]);

		// Ninety seconds of offline regeneration are split into 1 minute and 30 seconds, and the
		// level is shown as text.
		mWelcomeBackDialogInfo info = new mWelcomeBackDialogInfo();
		info.level = 4;
		info.offlineRegenTime = 90;
		cOptions.ShowStatsDialog(info);
		Assert.True(opt.dialogGroup.activeSelf);
		Assert.Equal("4", opt.level.text);
		Assert.Equal("1", opt.OfflineRegenMin.text);
		Assert.Equal("30", opt.OfflineRegenSec.text);

		// The What's New dialog shows "VERSION" and the release version. Closing it hides the
		// dialog and its blocker.
		cOptions.ShowWhatsNewDialog();
		Assert.True(opt.whatsNewDialogGroup.activeSelf);
		Assert.Equal("VERSION " + gSimulation.releaseVersion, opt.currentVersion.text);
		cOptions.CloseWhatsNewDialog();
		Assert.False(opt.whatsNewDialogGroup.activeSelf);
		Assert.False(opt.dialogBlocker.activeSelf);
	}

	[Fact]
	public void PlayerEditorSetsTheLevelAndShowsTheSaves()
	{
		TestGame.Boot();
		// A fresh boot opens the editor with the default dollars, level 1 and the chip upgrade
		// bonus for level 1.
		cPlayerEditor.OnOpen();
		Assert.Equal("Dollars = " + gEconomy.generalSettings.defaultDollars, cPlayerEditor.refs.dollars.text);
		Assert.Equal("Level = 1", cPlayerEditor.refs.level.text);
		Assert.Equal("Bonus = " + cUpgradesData.GetUpgradeLevel(UpgradeType.Chip, 1), cPlayerEditor.refs.upgradeBonus.text);

		// Raising two levels from 1 sets level 3, sets XP to that level's exp plus one, and
		// refreshes the HUD level and XP bar.
		cPlayerEditor.IncPlayerLevel(2);
		Assert.Equal(3, cMasterPrefs.Instance.Level);
		Assert.Equal(gEconomy.levels[3].exp + 1, cMasterPrefs.Instance.XP);
		Assert.Equal("3", Hud.levelText.text);
		Assert.Equal(cData.GetXPProgress(), Hud.xpFill.fillAmount);

		// A step that would land on level 1000 is not applied, and the level stays 3.
		cPlayerEditor.IncPlayerLevel(997);
		Assert.Equal(3, cMasterPrefs.Instance.Level);
	}

	[Fact]
	public void EventRewardBankGivesCoinsOrGoldBarsAndCloses()
	{
		TestGame.Boot();
		// The dialog's object fields are replaced with bare GameObjects, so their active state can
		// be read without the scene's art.
		cEventRewardBankDlg dlg = TestGame.Handler<cEventRewardBankDlg>();
		dlg.okBtn = new GameObject("ok");
		dlg.rewardSelectUI = new GameObject("select");
		dlg.rewardTitle = new GameObject("title");
		dlg.coinReward25 = new GameObject("c25");
		dlg.coinReward50 = new GameObject("c50");
		dlg.goldBarReward10 = new GameObject("g10");
		dlg.goldBarReward20 = new GameObject("g20");
		// InitializeDlg resets the dialog before each choice. Choices are messaged by method name,
		// as the scene's buttons would send them.
		dlg.InitializeDlg();
		int coins = cMasterPrefs.Instance.Coins;
		dlg.gameObject.SendMessage("CoinsClicked");
		int won = cMasterPrefs.Instance.Coins - coins;
		// The coin win must be 25 or 50 with only the matching tile shown; any other amount fails
		// the check.
		Assert.True(won == 25 ? dlg.coinReward25.activeSelf : won == 50 && dlg.coinReward50.activeSelf);
		Assert.True(dlg.okBtn.activeSelf);
		Assert.False(dlg.rewardSelectUI.activeSelf);
		Assert.Equal(cMasterPrefs.Instance.Coins.ToString(), Hud.coinText.text);

		dlg.InitializeDlg();
		int bars = cMasterPrefs.Instance.GoldBars;
		dlg.gameObject.SendMessage("GoldBarsClicked");
		int barsWon = cMasterPrefs.Instance.GoldBars - bars;
		// The gold bar choice likewise gives 10 or 20 with its matching tile.
		Assert.True(barsWon == 10 ? dlg.goldBarReward10.activeSelf : barsWon == 20 && dlg.goldBarReward20.activeSelf);

		// An ads confirmation dialog is opened first, so OK is seen closing both the bank and the
		// current HUD dialog.
		cHudDialogs.ShowAdsConfirmationDialog();
		dlg.gameObject.SendMessage("OkClicked");
		Assert.False(dlg.gameObject.activeSelf);
		Assert.Equal(mHudDialogs.DialogId.none, cHudDialogs.currentDialogId);
	}

	[Fact]
	public void WelcomeBackAwardsTheDailyTokensAndTheEventDialogShowsThem()
	{
		TestGame.Boot();
		// ShowWelcomeBackDialog awards spinTokensToAward when shown, so the saved tokens rise by 3
		// before any click, and the earned coins appear on its label.
		int tokens = cMasterPrefs.Instance.SpinTokens;
		mWelcomeBackDialogInfo info = new mWelcomeBackDialogInfo();
		info.earnedCoins = 40;
		info.spinTokensToAward = 3;
		cHudDialogs.ShowWelcomeBackDialog(info);
		Assert.Equal(tokens + 3, cMasterPrefs.Instance.SpinTokens);
		Assert.Equal(mHudDialogs.DialogId.welcomeBack, cHudDialogs.currentDialogId);
		Assert.Equal("40", cHudDialogs.refs.welcomeBackCoins.text);

		// The event dialog is built inactive and given its textures, positions and labels. It is
		// activated only after an event running now is initialized, so it sets itself up with the
		// event on.
		GameObject go = new GameObject("eventWelcome");
		go.SetActive(false);
		cEventWelcomeBackDialogue dlg = go.AddComponent<cEventWelcomeBackDialogue>();
		dlg.backgroundTexture = new GameObject("bg").AddComponent<UITexture>();
		dlg.spinTokenCount = new GameObject("count").AddComponent<UILabel>();
		dlg.OkBtn = new GameObject("okBtn");
		dlg.Textures = new Texture[] { new Texture2D(), new Texture2D() };
		dlg.OkBtnPos = new[] { new Vector3(0, 0, 0), new Vector3(0, -50, 0) };
		dlg.labelPos = new[] { new Vector3(0, 0, 0), new Vector3(10, 20, 0) };
		int now = cUtils.ConvertFromTimeToUnix(DateTime.Now);
		cMasterPrefs.Instance.EventsServerDates = "1," + (now - 60) + "," + (now + 3600);
		cEventsManager.InitializeEvents();
		go.SetActive(true);
		// With the event on, the dialog uses the second texture and the second button position,
		// and the count label reads X3.
		Assert.Equal("X3", dlg.spinTokenCount.text);
		Assert.Equal(-50f, dlg.OkBtn.transform.localPosition.y);
		Assert.Same(dlg.Textures[1], dlg.backgroundTexture.mainTexture);
	}

	[Fact]
	public void DialogsShowOneAtATimeWithTheirTextAndClose()
	{
		TestGame.Boot();
		eWatchVideoClick watch = TestGame.Handler<eWatchVideoClick>();
		// A coin video for the GetMore placement with no video loaded shows the message dialog,
		// with text about the video.
		watch.placement = AdPlacement.GetMore;
		watch.rewardType = RewardType.Coins;
		TestGame.Click(watch);
		Assert.Equal(mHudDialogs.DialogId.message, cHudDialogs.currentDialogId);
		Assert.True(cHudDialogs.refs.messageDialog.activeSelf);
		Assert.Contains("video", cHudDialogs.refs.messageText.text);

		// The Facebook error dialog hides the message dialog, since one dialog shows at a time. It
		// takes the message as its first argument and the title as its second.
		cHudDialogs.ShowFBErrorDialog("Unable to connect facebook!", "Error!");
		Assert.False(cHudDialogs.refs.messageDialog.activeSelf);
		Assert.True(cHudDialogs.refs.fbDialog.activeSelf);
		Assert.Equal("Error!", cHudDialogs.refs.fbTitle.text);
		Assert.Equal("Unable to connect facebook!", cHudDialogs.refs.fbMessage.text);
		cHudDialogs.CloseFBDlg();
		Assert.False(cHudDialogs.refs.fbDialog.activeSelf);
		Assert.Equal(mHudDialogs.DialogId.none, cHudDialogs.currentDialogId);

		// The network dialog uses the purchase dialog, and eShopDlgClosed closes it and clears the
		// current dialog id.
		cHudDialogs.ShowNetworkDialog();
		Assert.True(cHudDialogs.refs.purchaseDialog.activeSelf);
		TestGame.Click(TestGame.Handler<eShopDlgClosed>());
		Assert.False(cHudDialogs.refs.purchaseDialog.activeSelf);
		Assert.Equal(mHudDialogs.DialogId.none, cHudDialogs.currentDialogId);
	}
}
