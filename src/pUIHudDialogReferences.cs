using UnityEngine;

// Scene references of the HUD's dialogs and of the main menu (on "UIHudDialogReferences").
public class pUIHudDialogReferences : MonoBehaviour
{
	public GameObject waiter;

	public GameObject levelUpDialog;
	public UILabel levelUpLevel;

	public GameObject welcomeBackDialog;
	public UILabel welcomeBackCoins;
	public UILabel welcomeBackTokens;
	public GameObject eventWelcomeBackDialog;

	// the shop's purchase messages
	public GameObject purchaseDialog;
	public UILabel purchaseTitle;
	public UILabel purchaseMessage;

	public GameObject adsConfirmationDialog;

	public GameObject fbDialog;
	public UILabel fbTitle;
	public UILabel fbMessage;
	public GameObject fbLoading;
	public GameObject fbRetrieveDialog;
	public UILabel fbRetrieveLevel;

	// a one-line notice: no internet, no video, no reward, no leaderboard
	public GameObject messageDialog;
	public UILabel messageText;

	public GameObject karmaDlgBuyBtn;
	public UILabel karmaDlgPotionCount;

	public UILabel starterPackTimer;

	// main menu
	public GameObject menuDialog;
	public GameObject fbConnectBtn;
	public GameObject retrieveBtn;
	public UILabel retrieveLevel;
}
