/*
 * Drives the main in-game HUD through static members that cache scene references and redraw the
 * coin, level, XP, karma, prize-bar, starter-pack and offer-button widgets from the shared
 * preference and economy objects. Initialize must run first to fill the cached fields by finding
 * named scene objects. OnOpen then refreshes every widget each time the main HUD is shown. Tick
 * may be called often but does work at most once per second: it updates the starter-pack
 * countdown, counts main-menu seconds toward the next flying-box appearance and advances the
 * button swapper. The karma bar, prize bar and the two fairy popups keep their own static flags
 * here, and coroutines run on the refs component.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.Analytics;

public static class cHud
{
	// references

	public static GameObject[]		limiters = new GameObject[5];
	public static GameObject		plateGlow;
	public static UILabel			coinText;
	public static UILabel			regenText;
	public static GameObject		starOff;
	public static GameObject		counter_Glow;
	public static GameObject		plusOne;
	public static GameObject		plusOneMax;
	public static ePlusOneUpdate	plusOneUpdate;
	public static ePlusOneUpdate	plusOneMaxUpdate;
	public static UISprite			xpFill;
	public static UILabel			levelText;
	public static GameObject		karmaGlow;
	/// <summary>
	/// Holder of the effect prefabs that are spawned at runtime, such as the karma glow and karma
	/// shine.
	/// </summary>
	public static pInactiveReferences inactiveReferences;
	/// <summary>
	/// Time.time of the last Tick that did work; Tick uses it to run at most once per second.
	/// </summary>
	private static float			tickStamp = 0f;
	public static UISprite			karmaFill0;
	public static UISprite			karmaFill1;
	public static UISprite			karmaFill2;
	public static UISprite			karmaFill3;
	public static GameObject		karmaFill0Obj;
	public static GameObject		karmaFill1Obj;
	public static GameObject		karmaFill2Obj;
	public static GameObject		karmaFill3Obj;
    public static GameObject        karmaActiveButton;
	public static GameObject		karmaBg;

	
	// movie references
	public static pUIMainHudReferences	refs;
	public static pUIHudDialogReferences dlgRefs;

	// hud state
	public static float flyingBoxInvisibleTime = 180f;
	/// <summary>
	/// How long the flying box and the rate-us fairy stay up before they fade out.
	/// </summary>
	private const float flyingBoxVisibleTime = 28f;
	/// <summary>
	/// True from a successful ShowFlyingBox until HideFlyingBox. While it is true, Tick stops
	/// counting and the rate-us fairy cannot start.
	/// </summary>
	private static bool isFlyingBoxVisible = false;
	private static bool isRateUsFairyVisible = false;
	/// <summary>
	/// Seconds before a flying-box appearance at which ads are preloaded; with the default of 180
	/// this happens when timePassed is 160.
	/// </summary>
	private const float preloadAdTime = 20f;

	/// <summary>
	/// Whole seconds counted by Tick toward the next flying box. It only changes in steps of 1 or
	/// is reset to 0, which keeps the exact float equality checks in Tick reliable.
	/// </summary>
	private static float timePassed = 0f;
	/// <summary>
	/// One-shot threshold flags. UpdateKarmaFill sets karmaShine1 to karmaShine3 when the bar first
	/// reaches minKarma, midKarma or maxKarma, and ResetKarma clears them.
	/// </summary>
	public static bool	karmaShine0 = false;
	public static bool	karmaShine1 = false;
	public static bool	karmaShine2 = false;
	public static bool	karmaShine3 = false;
	public static bool	showSetCompleteDialog = false;
    public static bool  ShouldShowFreeCoinsBtn = false;
    public static bool ShouldShowVideoBtn = false;
    /// <summary>
    /// Unix time read from preferences by OnOpen; the starter pack is offered for 604800 seconds
    /// (seven days) after it. Tick reads it through SetStarterPackTimer, and it is 0 until OnOpen
    /// has run.
    /// </summary>
    private static int starterPackFirstTimeStamp = 0;
	
	/// <summary>
	/// Karma glow effect spawned by GlowKarmaBar; a non-null value stops a second one from being
	/// created.
	/// </summary>
	private static GameObject glowPfx = null;

	/// <summary>
	/// Caches all widget references, then draws the initial coin, regen, level and XP values.
	/// GameObject.Find only returns active objects, so the three holders named here must be active
	/// in the scene, or the GetComponent calls throw.
	/// </summary>
	public static void Initialize()
	{
		// look up and remember references to scene objects

		refs				= GameObject.Find("UIMainHudReferences").GetComponent<pUIMainHudReferences>();
		dlgRefs				= GameObject.Find("UIHudDialogReferences").GetComponent<pUIHudDialogReferences>();
		coinText			= refs.coinText;
		regenText			= refs.regenText;
		plateGlow			= refs.plateGlow;
		limiters[0]			= refs.limiter1;
		limiters[1]			= refs.limiter2;
		limiters[2]			= refs.limiter3;
		limiters[3]			= refs.limiter4;
		limiters[4]			= refs.limiter5;
		counter_Glow		= refs.counter_Glow;
		plusOne				= refs.plusOne;
		plusOneMax			= refs.plusOneMax;
		// The float-up components are fetched once here so the regen animations need no lookup
		// later.
		plusOneUpdate		= plusOne.GetComponent<ePlusOneUpdate>();
		plusOneMaxUpdate	= plusOneMax.GetComponent<ePlusOneUpdate>();
		xpFill				= refs.xpFill;
		levelText			= refs.levelText;
		inactiveReferences	= GameObject.Find("InactiveReferences").GetComponent<pInactiveReferences>();
		karmaGlow			= inactiveReferences.pfx_karma_glow;
		karmaFill0Obj		= refs.karmaFill0Obj;
		karmaFill1Obj		= refs.karmaFill1Obj;
		karmaFill2Obj		= refs.karmaFill2Obj;
		karmaFill3Obj		= refs.karmaFill3Obj;
		karmaFill0			= karmaFill0Obj.GetComponent<UISprite>();
		karmaFill1			= karmaFill1Obj.GetComponent<UISprite>();
		karmaFill2			= karmaFill2Obj.GetComponent<UISprite>();
		karmaFill3			= karmaFill3Obj.GetComponent<UISprite>();
		karmaBg				= refs.karmaBg;


		// init hud

		coinText.text = cMasterPrefs.Instance.Coins.ToString();

		// The regen timer is shown as seconds behind a fixed "00:" prefix, with a zero padded
		// below 10. For example, 5 gives "00:05", the same format SetCounterText uses.
		regenText.text = "00:" + gSimulation.regenTimer.ToString();
		if (gSimulation.regenTimer < 10)
			regenText.text = "00:0" + gSimulation.regenTimer;
			
		levelText.text = cMasterPrefs.Instance.Level.ToString();
		xpFill.fillAmount = cData.GetXPProgress();

		// The button swapper is set up here and is advanced later by Tick while the main menu is
		// active.
		Singleton<SwapHudButtons>.Instance.Init();
	}



	/// <summary>
	/// Refreshes every main-HUD widget each time the HUD is shown. refs is looked up again if it is
	/// null, but the karma fills and labels are only set by Initialize, so Initialize must still
	/// have run first.
	/// </summary>
	public static void OnOpen()
	{
		if (refs == null)
			refs = GameObject.Find("UIMainHudReferences").GetComponent<pUIMainHudReferences>();
		
		cUI.DeactivateList(refs.defaultDeactivationList);

		// This only turns the developer buttons on; CheckDevelopmentBuild sets them in both
		// directions.
		if (gSimulation.isDevelopmentBuild)
		{
			NGUITools.SetActive(refs.devBtnEditor, true);
			NGUITools.SetActive(refs.devBtnSpawner, true);
		}

		cBlastOuts.ResetAll();
		SetKarma();
		DisableMenuBanners();
		setSaleState();

		// The starter-pack start time is cached before SetStarterPackTimer and the window check at
		// the end read it.
		starterPackFirstTimeStamp = cMasterPrefs.Instance.StarterPackFirstTimeStamp;
		SetStarterPackTimer();
		if (!cSpawner.zombieWarningShown)
			NGUITools.SetActiveSelf(refs.ZombieWarning, false);

		// SetCoinText also re-evaluates the bottom-right offer buttons.
		SetCoinText(cMasterPrefs.Instance.Coins.ToString());

		// make karma neon-glowing if needed
		if (cTableCurrentKarmas.GetKarmaFillForCurrentTable() >= gEconomy.generalSettings.maxKarma)
			NGUITools.SetActiveSelf(refs.karmaNeon, true);
		else
			NGUITools.SetActiveSelf(refs.karmaNeon, false);
		
		// update score

		UpdateCoinScore();
		NGUITools.SetActive(refs.karmaPotionBtn, true);
		UpdatePotionCount();
		// Asks Unity to unload assets that nothing references any more; Unity does this
		// asynchronously.
		Resources.UnloadUnusedAssets();
		UpdatePrizeDropperBar();

		
		// menu overlay
		if (gSimulation.isMenuRedirected)
			cMainMenu.ShowMenuDialog();


		// The flag is set after the check. An open that happens while the flag is false therefore
		// skips the menu dialog, and later opens show it unless other code clears the flag again.
		gSimulation.isMenuRedirected = true;


		
		// get rid of the loading overlay
		cLoadingView.Hide();
		UpdateBottomRightBtns();
		cAudio.UpdateMusic();
		
        // Each tutorial arrow is hidden first and shown again only while its tutorial step is
        // still pending.
        NGUITools.SetActive(refs.tutorialArrow, false);
        if (cTutorialData.ShouldShowTutorial(TutorialSteps.tStepUpcomingPrizeChange))
            NGUITools.SetActive(refs.tutorialArrow, true);
		
        NGUITools.SetActive(refs.tutorialArrowMenu, false);
        if (cTutorialData.ShouldShowTutorial(TutorialSteps.tStepMainMenu))
            NGUITools.SetActive(refs.tutorialArrowMenu, true);
			
        NGUITools.SetActive(refs.tutorialArrowKarma, false);
        if (cTutorialData.ShouldShowTutorial(TutorialSteps.tStepKarmaPortion))
            NGUITools.SetActive(refs.tutorialArrowKarma, true);
			
		UpdateQuestBtnCounter();
		UpdateSpinTokenOnHud();

		// Current Unix seconds, compared below with the seven-day starter-pack window.
		int time = cUtils.ConvertFromTimeToUnix(System.DateTime.Now);
        // When PaidUserEventSent is false, ShowStarterPack is turned back on at every open.
        if (!cMasterPrefs.Instance.ShowStarterPack && !cMasterPrefs.Instance.PaidUserEventSent)
            cMasterPrefs.Instance.ShowStarterPack = true;
		
		// The starter-pack button is hidden if the clock is before the start stamp, more than
		// 604800 seconds past it, or the pack is switched off. Example: with stamp 1000 and now
		// 700000, the limit is 605800, so the button is hidden.
		if (time < starterPackFirstTimeStamp || time > starterPackFirstTimeStamp + 604800 || !cMasterPrefs.Instance.ShowStarterPack)
		{
			NGUITools.SetActive(refs.starterPackBtn, false);
		}
	}

	/// <summary>
	/// Writes the time left in the seven-day starter-pack window to both the HUD label and the
	/// dialog label.
	/// </summary>
	static void SetStarterPackTimer()
	{
		int currentUnix = cUtils.ConvertFromTimeToUnix(System.DateTime.Now);
		// The window ends at the stamp plus 604800 seconds (7 × 86400).
		int secondsLeft = starterPackFirstTimeStamp + 604800 - currentUnix;
		TimeSpan t = TimeSpan.FromSeconds(secondsLeft);
		string time;
		// Under one day the label shows hours, minutes and seconds; otherwise it shows days, hours
		// and minutes. {0,2:D1} right-aligns in two characters and {0,2:D2} pads to two digits. So
		// 3 h 7 m 9 s gives " 3h:07m:09s", and 2 d 5 h 4 m gives " 2d:05h:04m".
		if (t.Days < 1)
		{
			time = string.Format("{0,2:D1}", t.Hours);
			time = time + "h:" + string.Format("{0,2:D2}", t.Minutes);
			time = time + "m:" + string.Format("{0,2:D2}", t.Seconds);
			time += "s";
		}
		else
		{
			time = string.Format("{0,2:D1}", t.Days);
			time = time + "d:" + string.Format("{0,2:D2}", t.Hours);
			time = time + "h:" + string.Format("{0,2:D2}", t.Minutes);
			time += "m";
		}
		
		refs.starterPackTimer.text = time;
		dlgRefs.starterPackTimer.text = time;
		
		// The nested ifs hide the button only while the main menu is active and the current time
		// is outside the window.
		if (cUI.activeId == cUI.UI.mainMenu)
		if (currentUnix < starterPackFirstTimeStamp || currentUnix > starterPackFirstTimeStamp + 604800)
		{
			NGUITools.SetActive(refs.starterPackBtn, false);
		}
	}

	/// <summary>
	/// Chooses which bottom-right offer the main menu shows: the event reward button, the special
	/// sale offer or the free-coins video button. ShouldShowVideoBtn is cleared first, so outside
	/// the main menu it stays false and no button is changed.
	/// </summary>
	public static void UpdateBottomRightBtns()
    {

		ShouldShowVideoBtn = false;
		//check if current hud is mainmenu
		if (cUI.activeId != cUI.UI.mainMenu)
			return;
       
        if (!cMasterPrefs.Instance.ShouldShowEventRewardBtn)
            refs.freeCupidBtn.SetActive(false);

        // A pending event reward with a valid event takes priority and suppresses both the sale
        // offer and the video button.
        if (cMasterPrefs.Instance.ShouldShowEventRewardBtn && cEventsManager.IsEventValid())
        {
            refs.freeCupidBtn.SetActive(true);
            refs.specialOfferBtn.SetActive(false);
            ShouldShowVideoBtn = false;
        }
        else if (!cMasterPrefs.Instance.ShouldShowEventRewardBtn && !cEventsManager.IsEventSaleValid() && cAdsManager.Instance.isVideoAdsAvailable() && (cMasterPrefs.Instance.Coins < 5))
        {
            // This branch is reached with no pending reward and no sale. The video button shows
            // only when video ads are available and the player has fewer than 5 coins, for example
            // 3 coins.
            ShouldShowVideoBtn = true;
           	refs.specialOfferBtn.SetActive(false);
        }
        else if (!cMasterPrefs.Instance.ShouldShowEventRewardBtn && cEventsManager.IsEventSaleValid())
        {
            // During a sale, a player with PaidUserEventSent always sees the offer. Other players
            // see the video button when an ad is available and they have under 5 coins, and see
            // the offer otherwise.
            if (cMasterPrefs.Instance.PaidUserEventSent)
            {
                cEventsManager.SetHudSaleSprite(refs.specialOfferBtnSprite);
                refs.specialOfferBtn.SetActive(true);
                ShouldShowVideoBtn = false;
            }
            else if (!cMasterPrefs.Instance.PaidUserEventSent && cAdsManager.Instance.isVideoAdsAvailable() && (cMasterPrefs.Instance.Coins < 5))
            {
                refs.specialOfferBtn.SetActive(false);
                ShouldShowVideoBtn = true;
            }
            else
            {
                cEventsManager.SetHudSaleSprite(refs.specialOfferBtnSprite);
                refs.specialOfferBtn.SetActive(true);
                ShouldShowVideoBtn = false;
            }
        }
        else if (cMasterPrefs.Instance.ShouldShowEventRewardBtn || !cEventsManager.IsEventSaleValid())
        {

            // Covers the leftover cases, such as a pending reward whose event is not valid, or no
            // sale with the video conditions unmet.
            refs.specialOfferBtn.SetActive(false);
            ShouldShowVideoBtn = false;
        }

        // The free-coins button follows whatever flag the chain above settled on.
        refs.freeCoinsBtn.SetActive(ShouldShowVideoBtn);

        // Both sale-offer widgets are activated every time and then asked to refresh their own
        // state.
        refs.bumberSaleOffer.gameObject.SetActive(true);
        refs.specialSaleOffer.gameObject.SetActive(true);

        refs.bumberSaleOffer.UpdateSaleState();
        refs.specialSaleOffer.UpdateSaleState();

    }


	/// <summary>
	/// The Time.time stamp check lets this run at most once per second, however often it is called.
	/// </summary>
	public static void Tick()
	{
		float currentTime = Time.time;

		// only tick once per second

		if (currentTime - tickStamp < 1.0f)
			return;

		tickStamp = currentTime;
		SetStarterPackTimer();

		
        // The exact float comparison works because timePassed only moves in whole steps. With the
        // defaults, this fires while timePassed is 160, which is 20 seconds before the box
        // appears.
        if (flyingBoxInvisibleTime - timePassed == preloadAdTime)
		{
			cAdsManager.Instance.PreLoadAds();
		}

		// update flying box timer if we are in main menu area and flying box didn't spawn
		if (cUI.activeId == cUI.UI.mainMenu && timePassed < flyingBoxInvisibleTime && !isFlyingBoxVisible)
		{
			// Counting pauses outside the main menu and while the flying box is up, so the 180
			// seconds are main-menu seconds with no box visible.
			timePassed++;
		}

        // The box is launched at flyingBoxInvisibleTime - 1 (179 by default), so timePassed never
        // reaches the limit itself. The counter is reset even when the rate-us fairy blocks the
        // launch, so that cycle is simply skipped.
        if (timePassed == flyingBoxInvisibleTime - 1)
        {
            if (!isRateUsFairyVisible)
            {
                refs.StartCoroutine(AnimateFlyingBox());
            }
            timePassed = 0f;
        }
		
		// SwapHudButtons is only advanced while the main menu is active.
		if (cUI.activeId == cUI.UI.mainMenu)
		{
			Singleton<SwapHudButtons>.Instance.Tick();
		}
	}



	/// <summary>
	/// Only enables the TweenAlpha; it does not reset the tween to its start.
	/// </summary>
	public static void GlowCoinCounter()
	{
		TweenAlpha tAlpha = counter_Glow.GetComponent<TweenAlpha>();
		tAlpha.enabled = true;
	}



	/// <summary>
	/// Formats a seconds count as "00:SS", zero-padded below 10. For example, 7 gives "00:07" and
	/// 42 gives "00:42"; values of 100 or more print all their digits.
	/// </summary>
	public static void SetCounterText(int number)
	{
		if (number < 10)
		{
			regenText.text = "00:0" + number;
		}
		else
		{
			regenText.text = "00:" + number;
		}
	}

	/// <summary>
	/// Updates the level label, rescales the prize-bar coins to the new level's drop rate, and
	/// shows the level-up dialog after a delay.
	/// </summary>
	public static void LevelUp(string text)
	{
		levelText.text = cMasterPrefs.Instance.Level.ToString();
		// AdjustPrizeCoins reads the bar's current fill, so the fraction shown is kept while the
		// coin target changes with the level.
		AdjustPrizeCoins();
		refs.StartCoroutine(wait());

		cAnalyticsInterface.PlayAreaLevelUp();
	}

	/// <summary>
	/// Delays the level-up dialog by 1.5 seconds, then shows the tutorial arrows whose steps are
	/// still pending. Arrows are only turned on here, never off.
	/// </summary>
	static IEnumerator wait()
	{
		yield return new WaitForSeconds(1.5f);

		cHudDialogs.ShowLevelUpDialog(cMasterPrefs.Instance.Level);

        if (cTutorialData.ShouldShowTutorial(TutorialSteps.tStepUpcomingPrizeChange))
            NGUITools.SetActive(refs.tutorialArrow, true);

        if (cTutorialData.ShouldShowTutorial(TutorialSteps.tStepMainMenu))
            NGUITools.SetActive(refs.tutorialArrowMenu, true);

        if (cTutorialData.ShouldShowTutorial(TutorialSteps.tStepKarmaPortion))
            NGUITools.SetActive(refs.tutorialArrowKarma, true);
	}

	public static void UpdateXP()
	{
		xpFill.fillAmount = cData.GetXPProgress();
	}

	/// <summary>
	/// The label only changes while the main menu is active. The bottom-right buttons are
	/// re-evaluated on every call, because the video button depends on the coin count.
	/// </summary>
	public static void SetCoinText(string text)
	{
		if (cUI.activeId == cUI.UI.mainMenu)
			coinText.text = text;
		
		UpdateBottomRightBtns();
	}

	public static void PlayRegenAnimation()
	{
		// Plays only while the main HUD object is active; the max variant below checks the active
		// UI id instead.
		if (cUI.refs.uiMainHud.activeSelf) {
			cAudio.PlaySound(cAudio.Sound.coinRegen);
			NGUITools.SetActive(plusOne, true);
			plusOneUpdate.FloatUp();
		}
	}

	public static void PlayRegenAnimationMax()
	{
		if (cUI.activeId == cUI.UI.mainMenu)
		{
			cAudio.PlaySound(cAudio.Sound.coinRegen);
			NGUITools.SetActive(plusOneMax, true);
			plusOneMaxUpdate.FloatUp();
		}
	}

	/// <summary>
	/// Shows the first limiterCount of the five icons and hides the rest. For example, 3 shows
	/// indices 0 to 2, 0 hides all of them, and 5 or more shows all of them.
	/// </summary>
	public static void UpdateLimiterIcons(int limiterCount)
	{
		int i = 0;
		while (i < 5)
		{

			if (i <= limiterCount - 1)
			{
				NGUITools.SetActive(limiters[i], true);
			}
			else
			{
				NGUITools.SetActive(limiters[i], false);
			}

			i += 1;
		}

	}

	public static void BuzzLimiter()
	{
		cAudio.PlaySound(cAudio.Sound.limiterBuzz);
	}

	public static void BuzzCoinShop()
	{
	}
	
	/// <summary>
	/// Spawns the glow effect under karmaBg only once. Later calls do nothing while glowPfx refers
	/// to a live object; a destroyed Unity object compares equal to null, which would let a new one
	/// be spawned.
	/// </summary>
	public static void GlowKarmaBar()
	{
		if (glowPfx == null)
		{
			glowPfx = NGUITools.AddChild(karmaBg, inactiveReferences.pfx_karma_glow);
			glowPfx.transform.localPosition = new Vector3(0.010220f, 0.216200f, 0.000000f);
			cAudio.PlaySound(cAudio.Sound.karmaCoin);
		}
	}

	/// <summary>
	/// Sets the karma icon, and for types 1 to 5 also the title label, from the current table's
	/// karma type, then redraws the bar. Other types leave the label text as it was.
	/// </summary>
	public static void SetKarma()
	{
		int karma = cTableCurrentKarmas.GetKarmaTypeForCurrentTable();

		if (karma == 1)
		{
			refs.type_img.spriteName = "shield";
			refs.typeName.text = "COIN SHIELD";
		}
		else if (karma == 4)
		{
			refs.type_img.spriteName = "canon";
			refs.typeName.text = "COIN CANNON";
		}
		else if (karma == 2)
		{
			refs.type_img.spriteName = "quake";
			refs.typeName.text = "COIN QUAKE";
		}
        else if (karma == 5)
        {
            refs.type_img.spriteName = "tornado";
            refs.typeName.text = "TORNADO";
        }
        else if (karma == 3)
        {
            refs.type_img.spriteName = "mega_dozer";
            refs.typeName.text = "MEGA DOZER";
        }
        else if (karma == 9)
        {
            refs.type_img.spriteName = "Dozer_wall";
            // A revealed quest card swaps in the upgraded icon variant.
            if (cQuestData.IsQuestCardRevealed(61))
            {
                refs.type_img.spriteName = "SuperDozerWall";
            }
        }
        else if (karma == 6)
            refs.type_img.spriteName = "Coin_quake";
        else if (karma == 8)
        {
            refs.type_img.spriteName = "mega_dozer";
            if (cQuestData.IsQuestCardRevealed(51))
            {
                refs.type_img.spriteName = "SuperMegaDozer";
            }
        }
        else if (karma == 7 || karma == 11)
        {
            // Types 7 and 11 share this icon, and both also initialize PigmeUmbrella.
            refs.type_img.spriteName = "pharaoh_magic";

            if (cQuestData.IsQuestCardRevealed(41))
            {
                refs.type_img.spriteName = "SuperPharaohMagic";
            }
            PigmeUmbrella.Initilize();
        }
        else if (karma == 10)
        {
            refs.type_img.spriteName = "sand_storm";
        }

        // Resizes the sprite to the chosen image. UpdateKarmaFill below may still rename the
        // sprite without resizing it again.
        refs.type_img.MakePixelPerfect();


		UpdateKarmaFill(false);
	}


	/// <summary>
	/// Empties the current table's karma bar. On the ocean or jungle table it also picks a new
	/// random karma type for that table; other tables keep their type.
	/// </summary>
	public static void ResetKarma()
	{
		cTableCurrentKarmas.SetKarmaFillForCurrentTable(0);
        NGUITools.SetActive(refs.KarmaUsageTutorialArrow, false);
		
		List<int> karmaList = new List<int>();

		// Ocean pool: types 1 to 4 minus the current type, plus 5 once quest card 4 is revealed
		// and 5 is not current. At least three entries remain, so the pick never indexes an empty
		// list. For example, current type 4 with card 4 revealed gives {1, 2, 3, 5}.
		if (cTable.IsOceanTable())
		{
			if (cTableCurrentKarmas.GetKarmaTypeForTable(gConstants.oceanTableId) != 1)
				karmaList.Add(1);

			if (cTableCurrentKarmas.GetKarmaTypeForTable(gConstants.oceanTableId) != 4)
				karmaList.Add(4);

			if (cTableCurrentKarmas.GetKarmaTypeForTable(gConstants.oceanTableId) != 2)
				karmaList.Add(2);

			if (cTableCurrentKarmas.GetKarmaTypeForTable(gConstants.oceanTableId) != 3)
				karmaList.Add(3);

			if (cTableCurrentKarmas.GetKarmaTypeForTable(gConstants.oceanTableId) != 5 && cQuestData.IsQuestCardRevealed(4))
				karmaList.Add(5);
			
			// Random.Range with int bounds excludes the maximum, so each entry is equally likely.
			// The if chain below maps 1 to 4 to themselves and anything else to 5, so the picked
			// value is kept.
			int nextKarmaType = karmaList[UnityEngine.Random.Range(0, karmaList.Count)];
			int newNextKarma = cTableCurrentKarmas.GetKarmaTypeForTable(gConstants.oceanTableId);

			if (nextKarmaType == 1)
				newNextKarma = 1;
			else if (nextKarmaType == 4)
				newNextKarma = 4;
			else if (nextKarmaType == 2)
				newNextKarma = 2;
			else if (nextKarmaType == 3)
				newNextKarma = 3;
			else
				newNextKarma = 5;
			
			cTableCurrentKarmas.SetKarmaTypeForTable(gConstants.oceanTableId, newNextKarma);

		}
		else if (cTable.IsJungleTable())
		{
			// The jungle pool always contains 6, even when 6 is current, so it is never empty.
			// Types 9, 8, 7 and 10 join only when their quest cards are revealed and they are not
			// the current type.
			karmaList.Add(6);

            if (cTableCurrentKarmas.GetKarmaTypeForTable(gConstants.jungleTableId) != 9 && cQuestData.IsQuestCardRevealed(31))
                karmaList.Add(9);

            if (cTableCurrentKarmas.GetKarmaTypeForTable(gConstants.jungleTableId) != 8 && cQuestData.IsQuestCardRevealed(21))
                karmaList.Add(8);

            if (cTableCurrentKarmas.GetKarmaTypeForTable(gConstants.jungleTableId) != 7 && cQuestData.IsQuestCardRevealed(11))
                karmaList.Add(7);

            if (cTableCurrentKarmas.GetKarmaTypeForTable(gConstants.jungleTableId) != 10 && cQuestData.IsQuestCardRevealed(71))
                karmaList.Add(10);

            // As in the ocean case, the chain maps 9, 8, 6 and 7 to themselves and anything else
            // to 10.
            int nextKarmaType = karmaList[UnityEngine.Random.Range(0, karmaList.Count)];
            int newNextKarma = 10;

            if (nextKarmaType == 9)
                newNextKarma = 9;
            else if (nextKarmaType == 8)
                newNextKarma = 8;
            else if (nextKarmaType == 6)
                newNextKarma = 6;
            else if (nextKarmaType == 7)
                newNextKarma = 7;
            else
                newNextKarma = 10;

            cTableCurrentKarmas.SetKarmaTypeForTable(gConstants.jungleTableId, newNextKarma);
        }

        // The threshold flags are cleared so the next fills replay their shine; karmaShine0 is not
        // changed here.
        karmaShine1 = false;
        karmaShine2 = false;
        karmaShine3 = false;
        NGUITools.SetActive(refs.karmaNeon, false);

        // SetKarma already calls UpdateKarmaFill(false). The second call, with effects on, plays
        // the collect sound and blink, because a bar below minKarma crosses no threshold and
        // leaves newFill at 0.
        SetKarma();
        UpdateKarmaFill();
    }

	/// <summary>
	/// Redraws the karma bar, the button's enabled state and the icon, and fires one-shot effects
	/// when the fill first reaches a threshold. useFx only controls the collect sound and blink at
	/// the end.
	/// </summary>
	public static void UpdateKarmaFill(bool useFx = true)
	{
        DisableKarmaBtn();
        // reset bars
        karmaFill0.fillAmount = 0;
        karmaFill1.fillAmount = 0;
        karmaFill2.fillAmount = 0;
        karmaFill3.fillAmount = 0;

		// calculate coin amounts

     	float barCoins = Mathf.Min(100f, cTableCurrentKarmas.GetKarmaFillForCurrentTable());
		// The fill is capped at 100 and drawn over 90% of the sprite: 50 gives 0.45, and 100 or
		// more gives 0.9.
		float amount = barCoins/100f * 0.9f;
				
		// Every branch sets karmaFill0 to the same amount, so the other three fills stay at zero
		// after the reset above.
		if (barCoins < gEconomy.generalSettings.minKarma)
		{
			karmaFill0.fillAmount = amount;
		}
		else if (barCoins < gEconomy.generalSettings.midKarma)
		{
			karmaFill0.fillAmount = amount;
		}
		else if (barCoins < gEconomy.generalSettings.maxKarma)
		{
			karmaFill0.fillAmount = amount;
		}
		else
		{ 
			karmaFill0.fillAmount = amount;
		}

		int karmaType = cTableCurrentKarmas.GetKarmaTypeForCurrentTable();


		// Shield active, icon changes
		if (barCoins >= gEconomy.generalSettings.minKarma)
		{
			// At minKarma or above, the button is enabled and the active icon is used. Every type
			// except the cannon (4) also turns off the table cannon's flares.
			EnableKarmaBtn();
			
			if (karmaType == 1)
			{
                cTableCannon.DisableAllFlares();
                refs.type_img.spriteName = "shield";
            }
            else if (karmaType == 4)
            {
				refs.type_img.spriteName = "canon";
			}
			else if (karmaType == 3)
			{
				cTableCannon.DisableAllFlares();
				refs.type_img.spriteName = "mega_dozer";
			}
			else if (karmaType == 5)
			{
				cTableCannon.DisableAllFlares();
				refs.type_img.spriteName = "tornado";
			}
			else if (karmaType == 6)
			{
				cTableCannon.DisableAllFlares();
				refs.type_img.spriteName = "Coin_quake";
			}
            else if (karmaType == 9)
            {
                cTableCannon.DisableAllFlares();
                refs.type_img.spriteName = "Dozer_wall";
                if (cQuestData.IsQuestCardRevealed(61))
                {
                    refs.type_img.spriteName = "SuperDozerWall";
                }
            }
            else if (karmaType == 8)
            {
                cTableCannon.DisableAllFlares();
                refs.type_img.spriteName = "mega_dozer";
                if (cQuestData.IsQuestCardRevealed(51))
                {
                    refs.type_img.spriteName = "SuperMegaDozer";
                }
            }
			else if (karmaType == 7)
			{
				cTableCannon.DisableAllFlares();
				refs.type_img.spriteName = "pharaoh_magic";
                if (cQuestData.IsQuestCardRevealed(41))
                {
                    refs.type_img.spriteName = "SuperPharaohMagic";
                }
            }
			else if (karmaType == 10)
			{
				cTableCannon.DisableAllFlares();
				refs.type_img.spriteName = "sand_storm";
			}
            else
            {
                // Any other type, such as 2 or 11, falls back to the coin-quake icon.
                cTableCannon.DisableAllFlares();
				refs.type_img.spriteName = "Coin_quake";	
            }
		}
		else 
		{
			// Below minKarma the deactivated icon variants are used. A type with no case here,
			// such as 11, keeps the icon it already had.
			if (karmaType == 1) refs.type_img.spriteName = "shield_deactive";
			else if (karmaType == 4) refs.type_img.spriteName = "canon_deactive";
			else if (karmaType == 3) refs.type_img.spriteName = "mega_dozer_deactive";
			else if (karmaType == 5) refs.type_img.spriteName = "tornado_deactive";
			else if (karmaType == 2) refs.type_img.spriteName = "Coin_quake_deactive";
			else if (karmaType == 9)
			{
				refs.type_img.spriteName = "Dozer_wall_deactive";
                if (cQuestData.IsQuestCardRevealed(61))
                {
                    refs.type_img.spriteName = "SuperDozerWallDeactive";
                }
            }
			else if (karmaType == 6) refs.type_img.spriteName = "Coin_quake_deactive";
            else if (karmaType == 8)
            {
                refs.type_img.spriteName = "mega_dozer_deactive";

                if (cQuestData.IsQuestCardRevealed(51))
                {
                    refs.type_img.spriteName = "SuperMegaDozerDeactive";
                }
            }
            else if (karmaType == 7)
            {
                refs.type_img.spriteName = "pharaoh_magicde_active";
                if (cQuestData.IsQuestCardRevealed(41))
                {
                    refs.type_img.spriteName = "SuperPharaohMagicDeactive";
                }
            }
            else if (karmaType == 10) refs.type_img.spriteName = "sand_storm_deactive";
		}

		// find fill amount indicator
		bool fillIndicated = false;
		// Only the highest unflagged threshold is handled per call, and each flag makes its
		// threshold fire once. Example: with all flags clear and the bar jumping past maxKarma,
		// this call sets only karmaShine3 (newFill 3). A later call at the same fill then sets
		// karmaShine2 and fires again with newFill 2.
		int newFill = 0;
		if (barCoins >= gEconomy.generalSettings.maxKarma && !karmaShine3)
		{
			fillIndicated = true;
			karmaShine3 = true;
			newFill = 3;
			// Reaching maxKarma plays the karma-up sound and lights the neon, and skips the
			// collect sound below.
			cAudio.PlaySound(cAudio.Sound.karmaUp);
			refs.karmaNeon.SetActive(true);
		}
		else if (barCoins >= gEconomy.generalSettings.midKarma && !karmaShine2)
		{
			fillIndicated = true;
			karmaShine2 = true;
			newFill = 2;
		}
		else if (barCoins >= gEconomy.generalSettings.minKarma && !karmaShine1)
		{
			fillIndicated = true;
			karmaShine1 = true;
			newFill = 1;
		}


		// do karma fill specific animations
		if (fillIndicated)
		{
			// Each newly reached threshold spawns a shine effect on the karma button. For the
			// cannon type it also updates the flares to the level reached.
			NGUITools.AddChild(refs.karmaBtn, inactiveReferences.pfx_karmaShine);
			if (cTableCurrentKarmas.GetKarmaTypeForCurrentTable() == 4)
				cTableCannon.UpdateFlares(newFill);
		}

		// newFill is 0 when no threshold was crossed. So, with useFx on, every call that does not
		// newly reach maxKarma plays the collect sound and blink.
		if (newFill < 3 && useFx)
		{
			cAudio.PlaySound(cAudio.Sound.karmaCollect);
			refs.karmaBlink.StartAlpha();
		}
	}
	
	/// <summary>
	/// Shows the disabled placeholder in place of the karma button; EnableKarmaBtn does the
	/// reverse.
	/// </summary>
	public static void DisableKarmaBtn()
	{
		NGUITools.SetActive(refs.disabled_state, true);
		NGUITools.SetActive(refs.karmaBtn, false);
	}

	public static void EnableKarmaBtn(GameObject btn = null)
	{
        // Also shows the usage tutorial arrow while that step is pending, and hides it otherwise.
        if(cTutorialData.ShouldShowKarmaUsedStep())
            NGUITools.SetActive(refs.KarmaUsageTutorialArrow, true);
        else
            NGUITools.SetActive(refs.KarmaUsageTutorialArrow, false);

        NGUITools.SetActive(refs.disabled_state, false);
        NGUITools.SetActive(refs.karmaBtn, true);
	}

	/// <summary>
	/// Redraws the score label and then the quest counter, which only updates in the main menu.
	/// </summary>
	public static void UpdateCoinScore()
	{
		refs.score.text = cMasterPrefs.Instance.CoinScore.ToString();
		UpdateQuestBtnCounter();
	}

    /// <summary>
    /// Sets the prize-bar coins to amount percent of the level's drop rate, using integer division,
    /// and draws the fill as coins divided by rate. Example: amount 50 with rate 200 gives 100
    /// coins and a fill of 0.5. The glow, prize icon and full-bar handling of UpdatePrizeDropperBar
    /// are not applied here.
    /// </summary>
    public static void UpdatePrizeDropperBarSantaCollect(int amount)
    {
        int prizeCollectPercentage = gEconomy.levels[cMasterPrefs.Instance.Level].PrizeDropRate;
        cMasterPrefs.Instance.PrizeDropperCoins = amount * prizeCollectPercentage / 100;
        float newPercentage = 1f / prizeCollectPercentage * cMasterPrefs.Instance.PrizeDropperCoins;
        refs.prizeDropperFill.fillAmount = newPercentage;
    }

	/// <summary>
	/// Draws the prize bar as PrizeDropperCoins divided by the level's PrizeDropRate and turns the
	/// glow on from 80%. Once the bar is full, it resets the bar and spawns a prize.
	/// </summary>
	public static void UpdatePrizeDropperBar()
	{
		int prizeCollectPercentage;
        prizeCollectPercentage = gEconomy.levels[cMasterPrefs.Instance.Level].PrizeDropRate;

        // A default user starts at 80% of the rate; for example, rate 150 gives 120 coins. The
        // flag is cleared so this seeding happens only once.
        if(cPlayerPrefs.IsDefaultUser)
        {
            cMasterPrefs.Instance.PrizeDropperCoins = 80 * prizeCollectPercentage / 100;
            cPlayerPrefs.IsDefaultUser = false;
        }

        float newPercentage = 1f / prizeCollectPercentage * cMasterPrefs.Instance.PrizeDropperCoins;
		refs.prizeDropperFill.fillAmount = newPercentage;
        // The glow shows from a fill of 0.8, so the seeded 80% starts with the glow on.
        NGUITools.SetActive(refs.prizeBarGlow, newPercentage >= 0.8f);
		
		// Whether the next-prize icon or the gift box shows is stored per table.
		if (cMasterPrefs.Instance.GetHudPrizeVisible(cMasterPrefs.Instance.TableId))
		{
			ShowNextPrizeOnFillBar2D();
		}
		else
		{
			HideNextPrizeOnFillBar2D();
		}

		// A full bar (1 or more) clears the coins, restores the gift box, marks the table's prize
		// hidden and spawns a prize through ResetPrizeBar.
		if (newPercentage >= 1)
		{
			cData.ResetPrizeDroperCoins();
			HideNextPrizeOnFillBar2D();
			cMasterPrefs.Instance.SetHudPrizeVisible(cMasterPrefs.Instance.TableId,false);
			ResetPrizeBar();
		}
	}

	public static void ShowGlowOnPrizeChange()
    {
        NGUITools.SetActive(refs.prizeBarGlow, true);
    }

	private static bool alreadyShowingNextPrize = false;
	private static void HideNextPrizeOnFillBar2D()
	{
		refs.giftBox.SetActive(true);
		refs.nextPrize2D.SetActive(false);
		alreadyShowingNextPrize = false;
	}

	public static void ShowNextPrizeOnFillBar2D()
	{
		refs.giftBox.SetActive(false);
		refs.nextPrize2D.SetActive(true);
		mNextPrize np = cNextBarPrize.GetNextPrize();
		string nextPrizeSpriteName = cQuestCard.GetPrizeSpriteName(cMasterPrefs.Instance.TableId, np.prizeId, np.prizeColor);
		refs.nextPrize2D.GetComponent<UISprite>().spriteName = nextPrizeSpriteName;
		refs.nextPrize2D.GetComponent<UISprite>().MakePixelPerfect();
		alreadyShowingNextPrize = true;
	}

	
	/// <summary>
	/// GetComponentsInChildren includes the object's own Transform, and with true also inactive
	/// children, so the whole hierarchy including go moves to the layer.
	/// </summary>
	private static void SetLayerRecursively(GameObject go, int layerNumber)
	{
		foreach (Transform child in go.GetComponentsInChildren<Transform>(true))
		{
			child.gameObject.layer = layerNumber;
		}
	}
	
	/*
	 * Resets the prize bar to zero and spawn a new prize
	 */
	public static void ResetPrizeBar()
	{

		NGUITools.SetActive(refs.prizeBarGlow, false);
		refs.prizeDropperFill.fillAmount = 0f;
		
		cSpawner.SpawnPrize();
	}

	/// <summary>
	/// Converts the bar's current fill into coins at the current level's drop rate, truncating. For
	/// example, fill 0.5 with rate 250 gives 125, and fill 0.333 with rate 100 gives 33. LevelUp
	/// relies on this to keep the visible fraction when the rate changes.
	/// </summary>
	public static void AdjustPrizeCoins()
	{
		int prizeCollectPercentage;

		
		prizeCollectPercentage = gEconomy.levels[cMasterPrefs.Instance.Level].PrizeDropRate;


		
		cMasterPrefs.Instance.PrizeDropperCoins = (int)(refs.prizeDropperFill.fillAmount * prizeCollectPercentage);
		
		
	}

    private static void setSaleState()
    {
        if (DateTime.Now.DayOfWeek == DayOfWeek.Saturday || DateTime.Now.DayOfWeek == DayOfWeek.Sunday)
            DisableMenuBanners();
    }

	static void DisableMenuBanners()
	{
	}
	
	/// <summary>
	/// Does nothing once gSimulation.taphereShown is true. The flag is set before the table check,
	/// so a call on a non-jungle table also uses it up. On a jungle table the hint is shown below
	/// level 3 and hidden otherwise.
	/// </summary>
	public static void EnableTapHere()
	{
		if (gSimulation.taphereShown)
			return;

		gSimulation.taphereShown = true;

		if (cTable.IsJungleTable())
			NGUITools.SetActiveSelf(refs.tapHere, cMasterPrefs.Instance.Level < 3);
	}
	
	public static void DisableTapHere()
	{
        // The null check covers a hint object that is absent or already destroyed.
        if (cTable.IsJungleTable() && refs.tapHere != null)
			NGUITools.SetActiveSelf(refs.tapHere, false);
	}

	/// <summary>
	/// Shows the potion button, with its count badge only when InstantKarmaCount is nonzero.
	/// </summary>
	public static void EnablePotionBtn()
	{
		NGUITools.SetActive(refs.karmaPotionBtn, true);
		if (cMasterPrefs.Instance.InstantKarmaCount == 0)
		{
			NGUITools.SetActive(refs.karmaPotionBtnCount, false);
		}
		else
		{
			NGUITools.SetActive(refs.karmaPotionBtnCount, true);
		}
	}

	public static void UpdatePotionCount()
	{
		// Returns early when the HUD references are not loaded yet.
		if (refs == null || refs.karmaPotionBtnCount == null) return;
		// Unlike EnablePotionBtn, this shows the badge even when the count is 0;
		// UpdatePotionBtnFreeTries then decides which parent is visible.
		NGUITools.SetActive(refs.karmaPotionBtnCount, true);
		refs.karmaPotionBtnCount.GetComponent<UILabel>().text = cMasterPrefs.Instance.InstantKarmaCount.ToString();
		refs.karmaPotionCount.text = cMasterPrefs.Instance.InstantKarmaCount.ToString();
		UpdatePotionBtnFreeTries();

	}

	public static void UpdatePotionBtnFreeTries()
	{
		// The free-tries display replaces the count while any free tries remain and the current
		// quest card is below 11.
		if(cMasterPrefs.Instance.InstantKarmaFreeTries > 0 && cMasterPrefs.Instance.CurrentQuestCard < 11)
		{
			NGUITools.SetActive(refs.karmaPotionBtnCountParent, false);
			NGUITools.SetActive(refs.karmaPotionBtnFreeTries, true);
		}
		else{
			NGUITools.SetActive(refs.karmaPotionBtnCountParent, true);
			NGUITools.SetActive(refs.karmaPotionBtnFreeTries, false);
		}
	}
	
	/// <summary>
	/// Reports whether any table power-up is running; the || chain stops at the first effect query
	/// that returns true.
	/// </summary>
	public static bool isPowerUpActive()
    {
        if (cTable.isPortalActive() || cTable.isQuakeOn() || cTable.isShieldActive() || cTable.isTornadoActive() ||
                cTable.isMegaDozerActive() || cTable.isCannonActive() || cTable.isCoinQuakeEgyptOn() ||
                cTable.isPigmyAmbushActive() || cTable.isMonkeyMegaDozerActive() || cTable.isSpiritCallActive() ||
                cTable.isJungleFenceActive())
            return true;

        return false;
    }

	/// <summary>
	/// Only updates in the main menu with references loaded. The badge shows the number of quest
	/// cells ready to unlock. On quest card 1 it also turns on the quest tutorial arrow, which this
	/// method never turns off.
	/// </summary>
	public static void UpdateQuestBtnCounter()
	{
        if (cUI.activeId != cUI.UI.mainMenu || refs == null)
			return;

		int cellsReadyToUnlock = cQuestData.GetReadyToUnlockQuestCellsOfCurrentQuest();

		if (cellsReadyToUnlock > 0)
		{
			refs.questCounterParent.SetActive(true);
			refs.questCounterLabel.text = cellsReadyToUnlock.ToString();
            if (cMasterPrefs.Instance.CurrentQuestCard == 1)
            {
                NGUITools.SetActive(refs.questTutorialArrow, true);
            }
		}
		else {
			refs.questCounterParent.SetActive(false);
		}
	}

    /// <summary>
    /// Shows the spin-token indicator when at least one token is held. Like the quest counter, it
    /// is skipped outside the main menu.
    /// </summary>
    public static void UpdateSpinTokenOnHud()
    {
        if (cUI.activeId != cUI.UI.mainMenu || refs == null)
			return;

        if (cMasterPrefs.Instance.SpinTokens > 0)
        {
            refs.SpinTokenCounter.SetActive(true);
        }
        else {
            refs.SpinTokenCounter.SetActive(false);
        }
    }

    /// <summary>
    /// Unlike OnOpen, which only turns the developer buttons on, this sets them to match the flag
    /// in both directions.
    /// </summary>
    public static void CheckDevelopmentBuild(bool isDevelopmentBuild)
    {
        if (isDevelopmentBuild)
        {
            NGUITools.SetActive(refs.devBtnEditor, true);
            NGUITools.SetActive(refs.devBtnSpawner, true);
        }
        else
        {
            NGUITools.SetActive(refs.devBtnEditor, false);
            NGUITools.SetActive(refs.devBtnSpawner, false);
        }
    }

    /// <summary>
    /// The hammer sound plays by activating its object and stops by deactivating it. With effects
    /// sound off, the call returns before either, so a sound already playing is not stopped.
    /// </summary>
    public static void PlayHammerSound(bool Play)
    {
        if(!cMasterPrefs.Instance.AfxSoundOn)
        return;

        if (Play)
            NGUITools.SetActive(refs.HammerSound, true);
        else
            NGUITools.SetActive(refs.HammerSound, false);
    }
	
	/// <summary>
	/// Runs on refs as a coroutine: fade in, stay up 28 seconds, fade out, then deactivate after
	/// the 1-second fade. If ShowFlyingBox returns early because no video ad is available, the
	/// waits still run and the final deactivation still happens.
	/// </summary>
	static IEnumerator AnimateFlyingBox()
	{
		ShowFlyingBox();
		yield return new WaitForSeconds(flyingBoxVisibleTime);
		HideFlyingBox();
        yield return new WaitForSeconds(1);// wait for the fade-out tween before deactivating the object
        NGUITools.SetActive(refs.flyingBox, false);
	}

	private static void ShowFlyingBox()
	{     
        // The position tween is stopped on every show; EnableTweenPosition turns it back on.
        DisableTweenPosition();

		// Without a video ad, the box stays hidden and isFlyingBoxVisible stays false, so Tick
		// keeps counting through this cycle.
		if (!cAdsManager.Instance.isVideoAdsAvailable())
		{
			return;
		}
		NGUITools.SetActive(refs.flyingBox, true);
		// The collider is enabled only while the box is shown so it can be tapped; HideFlyingBox
		// disables it at the start of the fade-out.
		refs.flyingBox.GetComponent<BoxCollider>().enabled = true;

		// Update the TweenAlpha
		TweenAlpha tAlpha = refs.flyingBox.GetComponent<TweenAlpha>();
		// The tween is reset before from and to are changed, so the 1-second fade starts at alpha
		// 0 each time.
		tAlpha.ResetToBeginning();
		tAlpha.from = 0f;
		tAlpha.to = 1f;
		tAlpha.duration = 1;
		tAlpha.Play(true);


        isFlyingBoxVisible = true;
        cAudio.PlaySound(cAudio.Sound.fairySpawn);
	}

	/// <summary>
	/// Can be called before the 28 seconds end. The fade and collider change only happen when the
	/// box is marked visible, while the flag is always cleared. So when AnimateFlyingBox later
	/// calls this again, nothing fades twice.
	/// </summary>
	public static void HideFlyingBox()
	{
		if (isFlyingBoxVisible)
		{
			// Update the TweenAlpha
			TweenAlpha tAlpha = refs.flyingBox.GetComponent<TweenAlpha>();
			tAlpha.ResetToBeginning();
			tAlpha.from = 1f;
			tAlpha.to = 0f;
			tAlpha.duration = 1;
			tAlpha.Play (true);
			
			refs.flyingBox.GetComponent<BoxCollider>().enabled = false;
		}

        isFlyingBoxVisible = false;
	}

    public static void EnableRateUsFairyTweenPosition()
    {
        TweenPosition tPosition = refs.rateUsFairy.GetComponentInChildren<TweenPosition>();
        tPosition.enabled = true;
    }

    public static void DisableRateUsFairyTweenPosition()
    {
        TweenPosition tPosition = refs.rateUsFairy.GetComponentInChildren<TweenPosition>();
        tPosition.enabled = false;
    }

    public static void EnableTweenPosition()
    {
        TweenPosition tPosition = refs.flyingBoxImage.GetComponent<TweenPosition>();
        tPosition.enabled = true;
    }

    public static void DisableTweenPosition()
    {
        TweenPosition tPosition = refs.flyingBoxImage.GetComponent<TweenPosition>();
        tPosition.enabled = false;
    }

    /// <summary>
    /// Starts the flying box directly, independent of Tick's counter, unless the rate-us fairy is
    /// up. It does not check whether the box is already showing.
    /// </summary>
    public static void StartShowingPrizeFairy()
    {
        if (!isRateUsFairyVisible)
        {
            refs.StartCoroutine(AnimateFlyingBox());
        }
    }
    /// <summary>
    /// Keeps the two popups apart: the rate-us fairy starts only when neither it nor the flying box
    /// is visible and refs has been found.
    /// </summary>
    public static void StartShowingRateUsFairy()
    {
        if (!isFlyingBoxVisible && !isRateUsFairyVisible && refs != null)
        {
            refs.StartCoroutine(AnimateRateUsFairy());
        }
    }

    /// <summary>
    /// Same timing as AnimateFlyingBox: 1-second fade in, 28 seconds visible, 1-second fade out,
    /// then deactivate.
    /// </summary>
    static IEnumerator AnimateRateUsFairy()
    {
        ShowRateUsFairy();
        yield return new WaitForSeconds(flyingBoxVisibleTime);
        HideRateUsFairy();
        yield return new WaitForSeconds(1);// wait for the fade-out tween before deactivating the object
        NGUITools.SetActive(refs.rateUsFairy, false);
    }

    /// <summary>
    /// Unlike ShowFlyingBox, there is no ad check. The fairy always appears and sets
    /// isRateUsFairyVisible, which blocks flying-box launches until it hides.
    /// </summary>
    private static void ShowRateUsFairy()
    {
        DisableRateUsFairyTweenPosition();

        NGUITools.SetActive(refs.rateUsFairy, true);
        refs.rateUsFairy.GetComponent<BoxCollider>().enabled = true;

        // Update the TweenAlpha
        TweenAlpha tAlpha = refs.rateUsFairy.GetComponent<TweenAlpha>();
        tAlpha.ResetToBeginning();
        tAlpha.from = 0f;
        tAlpha.to = 1f;
        tAlpha.duration = 1;
        tAlpha.Play(true);


        isRateUsFairyVisible = true;
        cAudio.PlaySound(cAudio.Sound.fairySpawn);
    }

    /// <summary>
    /// Clears the flag even when nothing was visible, as HideFlyingBox does.
    /// </summary>
    public static void HideRateUsFairy()
    {
        if (isRateUsFairyVisible)
        {
            // Update the TweenAlpha
            TweenAlpha tAlpha = refs.rateUsFairy.GetComponent<TweenAlpha>();
            tAlpha.ResetToBeginning();
            tAlpha.from = 1f;
            tAlpha.to = 0f;
            tAlpha.duration = 1;
            tAlpha.Play(true);

            refs.rateUsFairy.GetComponent<BoxCollider>().enabled = false;
        }

        isRateUsFairyVisible = false;
    }

	
}
