/*
 * Holds editor-set references for the options screen: sound, music and notification toggles,
 * button backgrounds, theme headers, and the stats and what's-new dialogs.
 */
using UnityEngine;

// Scene references of the options screen (child "UIOptionReferences" of its kit).
public class pUIOptionReferences : MonoBehaviour
{
	public UILabel lblVersion;

	public GameObject btnSoundOn;
	public GameObject btnSoundOff;
	public GameObject btnMusicOn;
	public GameObject btnMusicOff;
	public GameObject btnNotificationsOn;
	public GameObject btnNotifcationsOff;
	public GameObject vibrationRedStrip;

	public UISprite feedbackBtnBg;
	public UISprite helpBtnBg;
	public UISprite whatsnewBtnBg;
	public GameObject backBtn;
	public GameObject jungleHeaderFooterParent;
	public GameObject oceanHeaderFooterParent;

	public GameObject dialogBlocker;

	// stats dialog
	public GameObject dialogGroup;
	/// <summary>
	/// These stats labels share names with mWelcomeBackDialogInfo's level, currentCoins,
	/// xpToNextLevel and regenLimit, though those are ints and these show text.
	/// </summary>
	public UILabel level;
	public UILabel currentCoins;
	public UILabel xpToNextLevel;
	public UILabel regenLimit;
	public UILabel OfflineRegenMin;
	public UILabel OfflineRegenSec;
	public GameObject SecLabelGrp;
	public GameObject OfflineRegenLabel;

	// what's new dialog
	public GameObject whatsNewDialogGroup;
	public UILabel currentVersion;
	public GameObject whatsNewDialogDetail;
}
