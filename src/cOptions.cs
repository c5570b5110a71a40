/*
 * Drives the settings screen through static handlers. OnOpen binds refs to the open screen's
 * reference component and OnClose clears it, so every handler that reads refs works only between
 * those two calls. Toggle handlers write a flag into cMasterPrefs.Instance and then call
 * UpdateButtonStates, which redraws the on/off controls from those stored flags. audioRefs is set
 * once by Initialize, separately from refs, and MusicOff uses it to silence music objects.
 * SendFeedback fills a URL template with device and player details and hands it to the platform to
 * open.
 */
using UnityEngine;

public static class cOptions
{
	/// <summary>
	/// Bound per visit in OnOpen and nulled in OnClose; dereferencing it at any other time throws.
	/// </summary>
	private static pUIOptionReferences refs;
	public static pAudioReferences audioRefs;

	public static void Initialize()
	{	
		// Must run before MusicOff, which reads the audio objects through this field.
		audioRefs = GameObject.Find("AudioReferences").GetComponent<pAudioReferences>();
	}

	public static void OnOpen(GameObject activeKit)
	{
		// The kit passed in must have a child named exactly "UIOptionReferences" carrying the
		// component, or the following lines throw.
		refs = activeKit.transform.FindChild("UIOptionReferences").GetComponent<pUIOptionReferences>();

		refs.lblVersion.text = "V " + gSimulation.releaseVersion;
		// Redraws right away so the buttons match the saved settings when the screen opens.
		UpdateButtonStates();

		Resources.UnloadUnusedAssets();
		
		cAnalyticsInterface.UIOpen("Settings UI Open", null);
		cLoadingView.Hide();
	}

	public static void SoundOn()
	{
		cMasterPrefs.Instance.AfxSoundOn = true;
		UpdateButtonStates();
	}

	public static void SoundOff()
	{
		cMasterPrefs.Instance.AfxSoundOn = false;
		UpdateButtonStates();
	}
	
	public static void NotificationsOn()
	{
		cMasterPrefs.Instance.NotificationsOn = true;
		UpdateButtonStates();
	}

	public static void ToggleVibration()
	{
		// Flips the stored flag; Vibrate reads the same flag, so the change applies immediately.
		cMasterPrefs.Instance.VibrationOn = !cMasterPrefs.Instance.VibrationOn;
		UpdateButtonStates();
	}
	

	public static void Vibrate()
	{
		if(cMasterPrefs.Instance.VibrationOn)
		{
			Handheld.Vibrate();
		}
	}


	public static void MusicOn()
	{
		cMasterPrefs.Instance.MusicSoundOn = true;
		// Turning music on is delegated to cAudio, while MusicOff below deactivates the audio
		// objects directly.
		cAudio.UpdateMusic();
		// These music handlers check that the options UI is active before redrawing, because refs
		// is null when that screen is not open.
		if(cUI.activeId == cUI.UI.options)
		{
			UpdateButtonStates();
		}
	}

	public static void MusicOff()
	{
		cMasterPrefs.Instance.MusicSoundOn = false;	
		NGUITools.SetActive(audioRefs.BGMusicOcean.gameObject, false);
		NGUITools.SetActive(audioRefs.BGMusicJungle.gameObject, false);
		NGUITools.SetActive(audioRefs.cupidSound.gameObject, false);
		if(cUI.activeId == cUI.UI.options)
		{
			UpdateButtonStates();
		}
	}

	public static void NotificationsOff()
	{
		cMasterPrefs.Instance.NotificationsOn = false;
		UpdateButtonStates();
	}

	private static void UpdateTableDepTextures()
	{
		UpdateCenterBtnTextures();
		UpdateHeaderFooterTextures();
	}

	private static void UpdateCenterBtnTextures()
	{
		string centerBtnSpriteName = string.Empty;
		string backBtnSpriteName = string.Empty;

		// Ocean returns early and leaves the sprites as they are; jungle sets both names; any
		// other TableId falls through with both names still empty and assigns those.
		switch (cMasterPrefs.Instance.TableId)
		{
			case (int)TableID.oceans:
                    return;
			case (int)TableID.jungle:
				centerBtnSpriteName = "option_jungle_button";
				backBtnSpriteName = "back_button_jungle";
				break;
		}
		refs.feedbackBtnBg.spriteName = centerBtnSpriteName;
		refs.helpBtnBg.spriteName = centerBtnSpriteName;
		refs.whatsnewBtnBg.spriteName = centerBtnSpriteName;
		// GetComponentsInChildren includes the button itself, so index 0 is the first UISprite
		// found on the button or beneath it.
		refs.backBtn.GetComponentsInChildren<UISprite>()[0].spriteName = backBtnSpriteName;
	}
	
	private static void UpdateHeaderFooterTextures()
	{
		switch (cMasterPrefs.Instance.TableId)
		{
			case (int)TableID.oceans:
				return;
			case (int)TableID.jungle:
				refs.jungleHeaderFooterParent.SetActive(true);
				refs.oceanHeaderFooterParent.SetActive(false);
				break;
		}
	}

	private static void UpdateButtonStates()
	{
		// Each pair shows exactly one button: the one matching the stored flag, e.g. AfxSoundOn
		// true shows btnSoundOn and hides btnSoundOff.
		NGUITools.SetActive(refs.btnSoundOn, cMasterPrefs.Instance.AfxSoundOn);
		NGUITools.SetActive(refs.btnSoundOff, !cMasterPrefs.Instance.AfxSoundOn);
		NGUITools.SetActive(refs.btnMusicOn, cMasterPrefs.Instance.MusicSoundOn);
		NGUITools.SetActive(refs.btnMusicOff, !cMasterPrefs.Instance.MusicSoundOn);
		NGUITools.SetActive(refs.btnNotificationsOn, cMasterPrefs.Instance.NotificationsOn);
		NGUITools.SetActive(refs.btnNotifcationsOff, !cMasterPrefs.Instance.NotificationsOn);
		// The red strip is visible only while vibration is off.
		refs.vibrationRedStrip.SetActive (!cMasterPrefs.Instance.VibrationOn);
	}

	public static void SendFeedback(string feedbackType)
	{
		cAnalyticsInterface.FeedbackClicked();
		string os = @"OS%3A%20" + WWW.EscapeURL(Application.platform.ToString()) + "%20(" + WWW.EscapeURL(SystemInfo.operatingSystem) + ")%0A";
		string version = "Version:%20" + gSimulation.releaseVersion+ "%0A";
		string platform = "Platform%3A%20" + gSimulation.platform + "%0A";
		string deviceID = "DID%3A%20" + WWW.EscapeURL(SystemInfo.deviceUniqueIdentifier) + "%0A";
		string language = "Language:%20" + Application.systemLanguage.ToString() + "%0A";
		// gSimulation.platform and feedbackType are inserted without escaping, so they reach the
		// URL exactly as given.
		string prefixedSubject = string.Format("{0}%20%7C%20{1}%20%7C%20{2}%20%7C%20{3}", "Farm Dozer: Coin Carnival".Replace(" ", "%20"), gSimulation.platform, feedbackType, cUtils.GetSpenderCategory());
		string Device = "Device:%20" + WWW.EscapeURL(SystemInfo.deviceModel) + "%0A";
		string Memory = "Memory:%20" + SystemInfo.systemMemorySize + "%0A";
		string GPU = "GPU:%20" + WWW.EscapeURL(SystemInfo.graphicsDeviceVendor) + "%20" + WWW.EscapeURL(SystemInfo.graphicsDeviceName) + "%20" + SystemInfo.graphicsMemorySize + "%0A";
		
		// game specific info
		string quest = "Quest:%20" + cMasterPrefs.Instance.CurrentQuestCard.ToString() + "%0A";
		string level = "Level%3A%20" + cMasterPrefs.Instance.Level.ToString() + "%0A";
		string Rated = "Rated:%20" + cMasterPrefs.Instance.AppReviewed + "%0A";
		string fbUserName = "Facebook%20Name:%20" + WWW.EscapeURL(gSimulation.fbUserName).Replace("+","%20") + "%0A";

		GPU = GPU.Replace("+","%20");
		os = os.Replace("+","%20");

		// The template's _Name_ placeholders are each replaced at every occurrence; a placeholder
		// missing from the template simply drops that field.
		string emailMessageBody = gSimulation.supportMailTo;
		emailMessageBody = emailMessageBody.Replace("_Facebook_", fbUserName);
		emailMessageBody = emailMessageBody.Replace("_Language_", language);
		emailMessageBody = emailMessageBody.Replace("_Device_", Device);
		emailMessageBody = emailMessageBody.Replace("_Quest_", quest);
		emailMessageBody = emailMessageBody.Replace("_Subject_", prefixedSubject);
		emailMessageBody = emailMessageBody.Replace("_OS_", os);
		emailMessageBody = emailMessageBody.Replace("_Version_", version);
		emailMessageBody = emailMessageBody.Replace("_Platform_", platform);
		emailMessageBody = emailMessageBody.Replace("_DID_", deviceID);
		emailMessageBody = emailMessageBody.Replace("_Level_", level);
		emailMessageBody = emailMessageBody.Replace("_Rated_", Rated);
		emailMessageBody = emailMessageBody.Replace("_Memory_", Memory);
		emailMessageBody = emailMessageBody.Replace("_GPU_", GPU);
		
		Application.OpenURL(emailMessageBody);
	}

	public static void GotoHelp()
	{
		Application.OpenURL(gSimulation.helpURL);
	}

	public static void OnClose()
	{
		refs = null;
	}

	public static void ShowStatsDialog(mWelcomeBackDialogInfo info)
	{
		NGUITools.SetActiveSelf(refs.dialogBlocker, true);
		ActivateTween(refs.dialogGroup);

		refs.level.text = info.level.ToString();
		refs.currentCoins.text = info.currentCoins.ToString();
		refs.xpToNextLevel.text = info.xpToNextLevel.ToString();
		refs.regenLimit.text = info.regenLimit.ToString();

		// Only the minutes and seconds components are shown, e.g. 125 seconds gives 2 and 5, and
		// 3725 seconds also gives 2 and 5 because the hour is not displayed.
		System.TimeSpan s = System.TimeSpan.FromSeconds(info.offlineRegenTime);

		refs.OfflineRegenMin.text = s.Minutes.ToString();
		refs.OfflineRegenSec.text = s.Seconds.ToString();

		// With a whole-minute value such as 120 seconds, the seconds group is hidden and the
		// label's anchor is nudged left to close the gap.
		if(s.Seconds <= 0)
		{
			NGUITools.SetActiveSelf(refs.SecLabelGrp, false);

			if(refs.OfflineRegenLabel.GetComponent<UIAnchor>())
			{
				refs.OfflineRegenLabel.GetComponent<UIAnchor>().relativeOffset.x = -0.05f;
			}
		}
	}

	public static void ShowWhatsNewDialog()
	{
		NGUITools.SetActiveSelf(refs.dialogBlocker, true);
		NGUITools.SetActiveSelf(refs.whatsNewDialogGroup, true);

		refs.currentVersion.text = "VERSION " + gSimulation.releaseVersion;
		// Resets the detail text to a fixed local position each time the dialog opens.
		refs.whatsNewDialogDetail.transform.localPosition = new Vector3(-172f, 132f, 0f);
	}
	
	public static void CloseWhatsNewDialog()
	{
		NGUITools.SetActiveSelf(refs.dialogBlocker, false);
		NGUITools.SetActiveSelf(refs.whatsNewDialogGroup, false);
	}

	private static void ActivateTween(GameObject dlgItem)
	{
		NGUITools.SetActive(dlgItem, true);
		// Expects a TweenScale on the dialog item; enabling it starts the 0.2-second scale
		// animation.
		TweenScale tween = dlgItem.GetComponent<TweenScale>();
		tween.enabled = true;
		tween.duration = 0.2f;
	}
}
