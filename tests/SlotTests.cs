/*
 * Tests the slot machine screen and the grand wheel's buttons through their scene handlers: bets,
 * spins, payouts, dialogs for missing currency and the way to the shop. OpenSlot boots, resets the
 * static bet indices, sets balances and adds eSlotSceneHelper, whose first frame fills the labels.
 * A spin is still turning 30 frames in and stands still by 40, which the loops rely on.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

// The party slot machine and the grand wheel's buttons, through their scene handlers.
public class SlotTests
{
	static cMasterPrefs Prefs { get { return cMasterPrefs.Instance; } }

	static pUISlotReferences OpenSlot(int goldBars, int bucks)
	{
		TestGame.Boot();
		// The bet indices are static and would carry over from an earlier test, so both go back to
		// the first bet.
		cSlot.betGoldFactorIndex = cSlot.betBucksFactorIndex = 0;
		cUI.SetUI(cUI.UI.slotMachine);
		Prefs.GoldBars = goldBars;
		Prefs.Dollars = bucks;
		// Balances are set before the helper is added, so the labels it fills in its first frame
		// show them.
		cUI.refs.uiSlotMachine.AddComponent<eSlotSceneHelper>();
		FrameLoop.Run(1);
		return GameObject.Find("UISlotReferences").GetComponent<pUISlotReferences>();
	}

	static eSpinSlotMachineClick SpinButton(eSpinSlotMachineClick.Type type)
	{
		eSpinSlotMachineClick spin = TestGame.Handler<eSpinSlotMachineClick>();
		spin.type = type;
		return spin;
	}

	[Fact]
	public void SlotSceneOpensAndClosesOnlyWhenTheReelsStand()
	{
		// Opened with 100 bars and 3 bucks, the default bets are 5 gold bars and 0 bucks.
		pUISlotReferences refs = OpenSlot(100, 3);
		Assert.Equal(new[] { "100", "3", "5", "0" }, new[] { refs.lblGoldBars.text, refs.lblBucks.text, refs.lblBet.text, refs.lblBetBucks.text });

		eSpinSlotMachineClick handle = SpinButton(eSpinSlotMachineClick.Type.handle);
		// A drag pulls the handle down at once. The spin starts within 8 frames and takes the
		// 5-bar bet.
		handle.gameObject.SendMessage("OnDrag", Vector2.zero);
		Assert.Equal("handle_down", refs.handle.spriteName);
		FrameLoop.Run(8); // the handle's pull, then the spin
		Assert.True(cSlot.isSpinning);
		Assert.Equal("95", refs.lblGoldBars.text);

		eSlotCloseClicked close = TestGame.Handler<eSlotCloseClicked>();
		// Closing while the reels turn keeps the slot screen. After they stop and the handle is
		// back up, the same close goes to the main menu.
		TestGame.Click(close);
		Assert.Equal(cUI.UI.slotMachine, cUI.activeId);
		FrameLoop.Run(40);
		Assert.False(cSlot.isSpinning);
		Assert.Equal("handle_up", refs.handle.spriteName);
		TestGame.Click(close);
		Assert.Equal(cUI.UI.mainMenu, cUI.activeId);
	}

	[Fact]
	public void BetButtonsStepThroughTheBetsAndWrap()
	{
		pUISlotReferences refs = OpenSlot(0, 0);
		eBet bet = TestGame.Handler<eBet>();
		eBetBucks betBucks = TestGame.Handler<eBetBucks>();
		var gold = new List<string>();
		var bucks = new List<string>();
		// Each round clicks both bet buttons once. Four clicks step the gold bet through 10, 25
		// and 50 and wrap to 5, and the bucks bet through 1, 2 and 5 and wrap to 0.
		for (int i = 0; i < 4; i++)
		{
			TestGame.Click(bet);
			TestGame.Click(betBucks);
			gold.Add(refs.lblBet.text);
			bucks.Add(refs.lblBetBucks.text);
		}
		Assert.Equal(new[] { "10", "25", "50", "5" }, gold);
		Assert.Equal(new[] { "1", "2", "5", "0" }, bucks);
	}

	[Fact]
	public void SpinsTakeTheBetsAndPayThreeOfAKindByThePayTable()
	{
		pUISlotReferences refs = OpenSlot(1000000, 100000);
		TestGame.Click(TestGame.Handler<eBetBucks>()); // bets: 5 gold bars, 1 party buck
		// Multipliers for a triple: gold is paid as bet times multiplier and bucks likewise. For
		// example, three bells return 20 bars and 4 bucks. Diamonds pay nothing but add one
		// diamond and open their dialog.
		var pays = new Dictionary<string, int> { { "cherry", 2 }, { "bell", 4 }, { "bar", 8 }, { "seven", 20 }, { "diamond", 0 } };
		eSpinSlotMachineClick spin = SpinButton(eSpinSlotMachineClick.Type.btn);
		// The seed makes the run repeat. Spins go on, up to 3000, until both a paying triple and a
		// diamond triple have been seen.
		Random.InitState(7);
		bool won = false, diamond = false;
		for (int n = 0; n < 3000 && !(won && diamond); n++)
		{
			int bars = Prefs.GoldBars, bucks = Prefs.Dollars, wins = Prefs.SlotWinUsedCount, diamonds = Prefs.Diamonds;
			TestGame.Click(spin);
			// Both bets are taken at the click, before the reels stop.
			Assert.Equal(new[] { bars - 5, bucks - 1 }, new[] { Prefs.GoldBars, Prefs.Dollars });
			FrameLoop.Run(30);
			Assert.True(cSlot.isSpinning); // the last reel still turns
			FrameLoop.Run(10);
			Assert.False(cSlot.isSpinning);

			string[] reels = refs.reels.Select(r => r.spriteName).ToArray();
			bool three = reels.Distinct().Count() == 1;
			int pay = three ? pays[reels[0]] : 0;
			Assert.Equal(new[] { bars - 5 + 5 * pay, bucks - 1 + pay }, new[] { Prefs.GoldBars, Prefs.Dollars });
			Assert.Equal(wins + (three ? 1 : 0), Prefs.SlotWinUsedCount);
			bool diamondWin = three && reels[0] == "diamond";
			Assert.Equal(diamonds + (diamondWin ? 1 : 0), Prefs.Diamonds);
			Assert.Equal(diamondWin, refs.diamondDlg.activeSelf);
			Assert.Equal(three, cFireworks.isSlotFireWork);
			cFireworks.StopFireworks();
			TestGame.Click(TestGame.Handler<eOkBtnClick>());
			Assert.False(refs.diamondDlg.activeSelf);
			won |= three && !diamondWin;
			diamond |= diamondWin;
		}
		Assert.True(won && diamond);
	}

	[Fact]
	public void TooFewGoldBarsOrBucksShowTheirDialogAndTakeNothing()
	{
		// Four bars is below the 5-bar bet, so the dialog shows and nothing is taken.
		pUISlotReferences refs = OpenSlot(4, 0);
		eSpinSlotMachineClick spin = SpinButton(eSpinSlotMachineClick.Type.btn);
		TestGame.Click(spin);
		Assert.True(refs.moreGoldBarsDlg.activeSelf);
		Assert.False(cSlot.isSpinning);
		Assert.Equal(4, Prefs.GoldBars);
		TestGame.Click(TestGame.Handler<eMoreGoldBarsDialogClose>());
		Assert.False(refs.moreGoldBarsDlg.activeSelf);

		// With enough bars but a 1-buck bet and 0 bucks, the bucks dialog shows and the bars stay
		// whole, so both balances are checked before either is taken.
		Prefs.GoldBars = 50;
		TestGame.Click(TestGame.Handler<eBetBucks>());
		TestGame.Click(spin);
		Assert.True(refs.morePartyBucksDlg.activeSelf);
		Assert.Equal(50, Prefs.GoldBars);
		TestGame.Click(TestGame.Handler<eMoreBucksDialogClose>());
		Assert.False(refs.morePartyBucksDlg.activeSelf);
	}

	[Fact]
	public void PayTableAndComingSoonShowAndHide()
	{
		pUISlotReferences refs = OpenSlot(0, 0);
		TestGame.Click(TestGame.Handler<ePayTable>());
		Assert.True(refs.payTableDlg.activeSelf);
		Assert.Contains("3 x seven = bets x 20", refs.lblPayTable.text);
		TestGame.Click(TestGame.Handler<ePayTableDlgOk>());
		Assert.False(refs.payTableDlg.activeSelf);

		TestGame.Click(TestGame.Handler<eSpin>());
		Assert.True(refs.comingSoon.activeSelf);
		// The coming-soon notice hides itself within 50 frames.
		FrameLoop.Run(50);
		Assert.False(refs.comingSoon.activeSelf);
	}

	[Fact]
	public void MoreCurrencyButtonsGoToTheShopTabOfWhatIsMissing()
	{
		OpenSlot(0, 0);
		pUIShopReferences shop = ShopGame.ShopKit();
		eMoreGoldBarsOk barsOk = TestGame.Handler<eMoreGoldBarsOk>();
		eMoreGoldBarsOk bucksOk = TestGame.Handler<eMoreGoldBarsOk>();
		// Type 1 sends the player to tab 1; the default type goes to tab 2, as the expected tab
		// numbers below state.
		bucksOk.type = 1;
		var buttons = new Dictionary<MonoBehaviour, int> { { barsOk, 2 }, { bucksOk, 1 },
			{ TestGame.Handler<eMoreGoldBarDialogOKClick>(), 2 }, { TestGame.Handler<eMorePartyBucksDialogOKClick>(), 1 } };
		foreach (var button in buttons)
		{
			cUI.SetUI(cUI.UI.slotMachine);
			TestGame.Click(button.Key);
			Assert.Equal(cUI.UI.shop, cUI.activeId);
			float offset = cShop.isBundleEnabled ? -0.56f : -0.72f;
			// The snap target is the tab index times -2 plus the shop's offset, matching where
			// ShopKit placed the titles.
			Assert.Equal(-2f * button.Value + offset, shop.dragComp.GetComponent<TweenPosition>().to.y, 3);
			TestGame.Click(TestGame.Handler<eShopCloseClicked>());
			Assert.Equal(cUI.UI.slotMachine, cUI.activeId); // the shop goes back to the slots
		}

		// With 5 bars the spin starts, and while the reels turn the gold-bar button does not leave
		// the slot.
		Prefs.GoldBars = 5;
		TestGame.Click(SpinButton(eSpinSlotMachineClick.Type.btn));
		TestGame.Click(barsOk); // not while the reels turn
		Assert.Equal(cUI.UI.slotMachine, cUI.activeId);
	}

	[Fact]
	public void WheelDialogsCloseAndASpinningWheelKeepsThePlayer()
	{
		TestGame.Boot();
		GameObject prize = GameObject.Find("WheelPrizeDialog"), diamond = GameObject.Find("WheelDiamondDialog");
		// Both wheel OK handlers leave the prize and diamond dialogs hidden.
		TestGame.Click(TestGame.Handler<eDialogOkClick>());
		TestGame.Click(TestGame.Handler<eOkWheelBtnClick>());
		Assert.False(prize.activeSelf || diamond.activeSelf);

		eMoreCurrencyOk more = TestGame.Handler<eMoreCurrencyOk>();
		more.currentScene = eMoreCurrencyOk.CurrentScene.Wheel;
		// While the wheel spins, the more-currency button does nothing and the main menu stays.
		// Once the wheel stops, the button opens the shop and sets the grand wheel as the screen
		// the shop closes to.
		cWheel.spinOn = true;
		TestGame.Click(more);
		Assert.Equal(cUI.UI.mainMenu, cUI.activeId);
		cWheel.spinOn = false;
		TestGame.Click(more);
		Assert.Equal(cUI.UI.shop, cUI.activeId);
		Assert.Equal(cUI.UI.grandWheel, cUI.redirectOnCloseUI);
	}
}
