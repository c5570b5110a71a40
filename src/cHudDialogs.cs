/*
 * Keeps one HUD dialog open at a time: Show hides the dialog held in currentDialog before it
 * activates the new one and records its id, and the public Show methods fill their labels first
 * and then call Show. Close hides a given dialog but clears the tracking only if that id is the
 * current one, while CloseDialog clears it whatever is shown. The scene references are fetched
 * lazily from the "UIHudDialogReferences" object. The level-up and welcome-back dialogs also
 * change game state, spawning rewards and adding spin tokens.
 */
using UnityEngine;

// The HUD's dialogs: one shown at a time, its labels set; CloseDialog hides it.
public static class cHudDialogs
{
	public static mHudDialogs.DialogId currentDialogId = mHudDialogs.DialogId.none;
	private static GameObject currentDialog;
	private static pUIHudDialogReferences _refs;

	public static pUIHudDialogReferences refs
	{
		get
		{
			// Unity's null check also treats a destroyed component as null, so after a scene
			// change the references are looked up again; the object must exist by then or
			// GetComponent is called on null.
			if (_refs == null)
				_refs = GameObject.Find("UIHudDialogReferences").GetComponent<pUIHudDialogReferences>();
			return _refs;
		}
	}

	private static void Show(mHudDialogs.DialogId id, GameObject dialog)
	{
		// Re-showing the same dialog skips the hide, so it isn't switched off and on again.
		if (currentDialog != null && currentDialog != dialog)
			NGUITools.SetActive(currentDialog, false);

		currentDialog = dialog;
		currentDialogId = id;
		NGUITools.SetActive(dialog, true);
	}

	private static void Close(mHudDialogs.DialogId id, GameObject dialog)
	{
		NGUITools.SetActive(dialog, false);
		// Tracking is cleared only when id is current; if another dialog has taken over, that one
		// stays tracked and shown.
		if (currentDialogId == id)
			CloseDialog();
	}

	public static void CloseDialog()
	{
		if (currentDialog != null)
			NGUITools.SetActive(currentDialog, false);

		currentDialog = null;
		currentDialogId = mHudDialogs.DialogId.none;
	}

	public static void EnableWaiter()
	{
		NGUITools.SetActive(refs.waiter, true);
	}

	public static void DisableWaiter()
	{
		NGUITools.SetActive(refs.waiter, false);
	}

	public static void ShowLevelUpDialog(int level)
	{
		refs.levelUpLevel.text = level.ToString();
		Show(mHudDialogs.DialogId.levelUp, refs.levelUpDialog);
		// Stopping first restarts the fireworks if they were already running.
		cFireworks.StopFireworks();
		cFireworks.StartFireworks();

		// two rewards drawn at random drop on the table
		for (int i = 0; i < gSimulation.levelupRewards.Length; i++)
		{
			gSimulation.levelupRewards[i] = new mlevelupReward();
			// Integer Random.Range excludes its max, so reward types run 0 to 3 and chip ids 1 to
			// 10.
			gSimulation.levelupRewards[i].rewardType = (mlevelupReward.RewardType)Random.Range(0, 4);
			gSimulation.levelupRewards[i].chipId = Random.Range(1, 11);
		}
		cData.SpawnLevelupReward();
	}

	public static void ShowWelcomeBackDialog(mWelcomeBackDialogInfo info)
	{
		gSimulation.dailySpinTokenAwardCount = info.spinTokensToAward;
		// Tokens are added before either dialog shows, so the balance grows on the event path too.
		if (info.spinTokensToAward > 0)
			cData.AddSpinTokens(info.spinTokensToAward);

		// With tokens during a valid event the event dialog replaces the plain one, and the plain
		// dialog's labels are left unset.
		if (info.spinTokensToAward > 0 && cEventsManager.IsEventValid())
		{
			Show(mHudDialogs.DialogId.eventWelcomeBack, refs.eventWelcomeBackDialog);
			return;
		}

		refs.welcomeBackCoins.text = info.earnedCoins.ToString();
		refs.welcomeBackTokens.text = info.spinTokensToAward.ToString();
		Show(mHudDialogs.DialogId.welcomeBack, refs.welcomeBackDialog);
	}

	public static void ShowAdsConfirmationDialog()
	{
		Show(mHudDialogs.DialogId.adsConfirmation, refs.adsConfirmationDialog);
	}

	// purchase messages

	// the message ends the purchase: the waiter goes
	private static void ShowPurchaseDialog(string title, string message)
	{
		DisableWaiter();
		refs.purchaseTitle.text = title;
		refs.purchaseMessage.text = message;
		Show(mHudDialogs.DialogId.purchase, refs.purchaseDialog);
	}

	public static void ShowNetworkDialog()
	{
		ShowPurchaseDialog("No Connection", "Unable to reach the store. Check your internet connection and try again.");
	}

	public static void ShowEnableIOSPaymentsDialog()
	{
		ShowPurchaseDialog("Purchases Disabled", "In-app purchases are disabled on this device. Enable them in the device settings.");
	}

	public static void ShowGoogleLoginError()
	{
		ShowPurchaseDialog("Sign In Required", "Sign in to your Google account in the Play Store to make purchases.");
	}

	public static void ShowErrorDialog()
	{
		ShowPurchaseDialog("Purchase Failed", "The purchase could not be completed. Please try again later.");
	}

	public static void ClosePurchaseDialog()
	{
		Close(mHudDialogs.DialogId.purchase, refs.purchaseDialog);
	}

	// facebook

	public static void ShowFBLoadingDialog()
	{
		refs.fbTitle.text = "Facebook";
		refs.fbMessage.text = "Connecting...";
		// The spinner shows while connecting; ShowFBErrorDialog and CloseFBDlg switch it off.
		NGUITools.SetActive(refs.fbLoading, true);
		Show(mHudDialogs.DialogId.fb, refs.fbDialog);
	}

	public static void ShowFBErrorDialog(string message, string title)
	{
		refs.fbTitle.text = title;
		refs.fbMessage.text = message;
		NGUITools.SetActive(refs.fbLoading, false);
		Show(mHudDialogs.DialogId.fb, refs.fbDialog);
	}

	public static void CloseFBDlg()
	{
		NGUITools.SetActive(refs.fbLoading, false);
		Close(mHudDialogs.DialogId.fb, refs.fbDialog);
	}

	public static void ShowFbRetrieveDialog(int level)
	{
		refs.fbRetrieveLevel.text = level.ToString();
		Show(mHudDialogs.DialogId.fbRetrieve, refs.fbRetrieveDialog);
	}

	// one-line notices

	private static void ShowMessage(string message)
	{
		refs.messageText.text = message;
		// All notices share messageDialog under one id, so a new notice overwrites the text of one
		// already shown.
		Show(mHudDialogs.DialogId.message, refs.messageDialog);
	}

	public static void ShowInternetRequiredDlg()
	{
		ShowMessage("An internet connection is required.");
	}

	public static void ShowLeaderboardNotAvailableDlg()
	{
		ShowMessage("Leaderboards are not available right now.");
	}

	public static void ShowRewardNotAvailableDlg()
	{
		ShowMessage("The reward is not available right now.");
	}

	public static void ShowVideoNotAvailableDlg()
	{
		ShowMessage("No video is available right now. Please try again later.");
	}

	public static void UpdateKarmaDlgBuyBtn()
	{
		// The buy button shows only when no instant-karma potion is left: a count of 0 shows it, 2
		// hides it.
		NGUITools.SetActive(refs.karmaDlgBuyBtn, cMasterPrefs.Instance.InstantKarmaCount == 0);
		refs.karmaDlgPotionCount.text = cMasterPrefs.Instance.InstantKarmaCount.ToString();
	}
}
