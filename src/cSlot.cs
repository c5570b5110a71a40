/*
 * Holds the slot screen's bet choices and spin flag in static fields and works through the scene
 * references OnOpen finds. SpinSlots checks and takes both bets, then starts Spin as a coroutine
 * on those references. Spin turns the reels, stops them one by one, checks for a match and pays.
 * isSpinning, set by SpinSlots and cleared at Spin's end, blocks another spin and the handle
 * meanwhile.
 */
using System.Collections;
using UnityEngine;

// The party slot machine. A spin bets gold bars and party bucks (the bucks bet may be 0); three of a kind
// pays both bets times the pay table, three diamonds win a diamond. Wins count for the quests (NeedWinOnSlot).
public static class cSlot
{
	public static int betGoldFactorIndex = 0;
	public static int betBucksFactorIndex = 0;
	public static bool isSpinning = false;

	/// <summary>
	/// Set by OnOpen and cleared by OnClose; the other public methods all read it, so OnOpen has to
	/// run before any of them.
	/// </summary>
	static pUISlotReferences refs = null;

	static readonly int[] goldBets = { 5, 10, 25, 50 };
	static readonly int[] bucksBets = { 0, 1, 2, 5 };

	// the reel symbols (their sprite names) and what three of each pay, times the bets
	static readonly string[] symbols = { "cherry", "bell", "bar", "seven", "diamond" };
	/// <summary>
	/// Matched to symbols by index: three bells (index 1) pay 4 times each bet. The diamond's 0 is
	/// never read, since a diamond match takes the diamond branch.
	/// </summary>
	static readonly int[] payTable = { 2, 4, 8, 20, 0 };
	const int kDiamond = 4;

	// each reel turns this much longer than the one before
	const float kReelTurn = 0.4f;

	public static void OnOpen()
	{
		refs = GameObject.Find("UISlotReferences").GetComponent<pUISlotReferences>();
		isSpinning = false;
		NGUITools.SetActive(refs.comingSoon, false);
		NGUITools.SetActive(refs.payTableDlg, false);
		NGUITools.SetActive(refs.diamondDlg, false);
		NGUITools.SetActive(refs.moreGoldBarsDlg, false);
		NGUITools.SetActive(refs.morePartyBucksDlg, false);
		UpdateBet();
		UpdateBetBucks();
		RefreshLabels();
	}

	public static void OnClose()
	{
		refs = null;
	}

	public static void UpdateBet()
	{
		// Wraps the index, so stepping past the last bet returns to the first: index 4 becomes 0
		// and shows 5.
		betGoldFactorIndex %= goldBets.Length;
		refs.lblBet.text = goldBets[betGoldFactorIndex].ToString();
	}

	public static void UpdateBetBucks()
	{
		betBucksFactorIndex %= bucksBets.Length;
		refs.lblBetBucks.text = bucksBets[betBucksFactorIndex].ToString();
	}

	static void RefreshLabels()
	{
		if (refs == null)
		{
			return;
		}
		refs.lblGoldBars.text = cMasterPrefs.Instance.GoldBars.ToString();
		refs.lblBucks.text = cMasterPrefs.Instance.Dollars.ToString();
	}

	public static void SpinSlots()
	{
		if (isSpinning)
		{
			return;
		}
		int goldBet = goldBets[betGoldFactorIndex];
		int bucksBet = bucksBets[betBucksFactorIndex];
		if (!cData.HasEnoughBonusCoins(goldBet))
		{
			NGUITools.SetActive(refs.moreGoldBarsDlg, true);
			return;
		}
		if (!cData.HasEnoughPartyBucks(bucksBet))
		{
			NGUITools.SetActive(refs.morePartyBucksDlg, true);
			return;
		}
		// Nothing is taken unless both checks pass, and the stake is taken before the reels turn.
		cData.AddGoldbars(-goldBet);
		cData.AddDollars(-bucksBet);
		RefreshLabels();
		isSpinning = true;
		// Spin gets the references as an argument because OnClose may clear refs before it ends.
		refs.StartCoroutine(Spin(refs, goldBet, bucksBet));
	}

	static IEnumerator Spin(pUISlotReferences r, int goldBet, int bucksBet)
	{
		int[] stops = new int[r.reels.Length];
		for (int i = 0; i < stops.Length; i++)
		{
			stops[i] = Random.Range(0, symbols.Length);
		}

		float stopTime = Time.time;
		int turn = 0;
		for (int i = 0; i < stops.Length; i++)
		{
			// Reel i stops (i + 1) × 0.4 s after the start: 0.4, 0.8 and 1.2 s for three reels.
			stopTime += kReelTurn;
			while (Time.time < stopTime)
			{
				turn++;
				for (int k = i; k < stops.Length; k++)
				{
					// Only reels not yet stopped keep cycling; with turn 7, reel 2 shows symbols[9
					// % 5], the diamond.
					r.reels[k].spriteName = symbols[(turn + k) % symbols.Length];
				}
				yield return null;
			}
			r.reels[i].spriteName = symbols[stops[i]];
		}

		bool threeOfAKind = true;
		for (int i = 1; i < stops.Length; i++)
		{
			threeOfAKind &= stops[i] == stops[0];
		}
		// With three reels, 5 of the 125 equally likely outcomes land here.
		if (threeOfAKind)
		{
			cMasterPrefs.Instance.SlotWinUsedCount++;
			cFireworks.StopFireworks();
			cFireworks.isSlotFireWork = true;
			cFireworks.StartFireworks();
			if (stops[0] == kDiamond)
			{
				cData.AddDiamond(1);
				NGUITools.SetActive(r.diamondDlg, true);
			}
			else
			{
				// Example: bets of 25 and 2 on three bells pay 100 bars and 8 bucks, a net gain of
				// 75 and 6.
				cData.AddGoldbars(goldBet * payTable[stops[0]]);
				cData.AddDollars(bucksBet * payTable[stops[0]]);
			}
		}
		isSpinning = false;
		// Returns at once if the screen was closed mid-spin and refs is null.
		RefreshLabels();
	}

	public static void AnimateHandle()
	{
		if (isSpinning)
		{
			return;
		}
		refs.handle.spriteName = "handle_down";
		refs.StartCoroutine(HandleUp(refs.handle));
	}

	static IEnumerator HandleUp(UISprite handle)
	{
		yield return new WaitForSeconds(0.3f);
		handle.spriteName = "handle_up";
	}

	// what eSpin opens is not in the game yet: its "coming soon" sign shows for a moment
	public static void HighlightComingSoon()
	{
		NGUITools.SetActive(refs.comingSoon, true);
		refs.StartCoroutine(HideComingSoon(refs.comingSoon));
	}

	static IEnumerator HideComingSoon(GameObject comingSoon)
	{
		yield return new WaitForSeconds(1.5f);
		NGUITools.SetActive(comingSoon, false);
	}

	public static void ShowPayTableDlg()
	{
		string[] lines = new string[symbols.Length];
		for (int i = 0; i < symbols.Length; i++)
		{
			lines[i] = "3 x " + symbols[i] + " = " + (i == kDiamond ? "1 diamond" : "bets x " + payTable[i]);
		}
		refs.lblPayTable.text = string.Join("\n", lines);
		NGUITools.SetActive(refs.payTableDlg, true);
	}

	public static void HidePayTableDlg()
	{
		NGUITools.SetActive(refs.payTableDlg, false);
	}

	public static void HideDiamonddialog()
	{
		NGUITools.SetActive(refs.diamondDlg, false);
	}

	public static void HideMoreGoldBarDialog()
	{
		NGUITools.SetActive(refs.moreGoldBarsDlg, false);
	}

	public static void HideMorePartyBucksDialog()
	{
		NGUITools.SetActive(refs.morePartyBucksDlg, false);
	}
}
