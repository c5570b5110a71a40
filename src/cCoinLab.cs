/*
 * Runs a static upgrade-lab screen with three tabs: Chip, Karma and Special. Each tab is a set of
 * slot cells showing an upgrade's level, the prize counts its recipe needs, and buttons that
 * depend on its research state. OnOpen must run first, because it looks up refs and builds the
 * current tab; OnClose clears refs and resets the navigation state. Tick is polled and advances
 * research timers for all three tabs once per second, and completes an upgrade when less than one
 * second is left. It only touches cells when the lab is the active UI and initialized. Dialogs
 * block input to the scroller and background cameras by zeroing their event masks until HideDialog
 * restores them.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public static class cCoinLab
{
	/// <summary>
	/// Set by OnOpen from the child object "UICoinLabReferences" and nulled by OnClose. Most UI
	/// methods here read it without a null check, so they may only run while the lab is open.
	/// </summary>
	public static pUICoinLabReferences refs = null;
	
	//=======================================================================================
	// Achievements & Upgrades
	//=======================================================================================
	private static float coinTickStamp;

	/// <summary>
	/// Selects which slot set, background and data tab most methods act on. OnClose resets it to
	/// Chip.
	/// </summary>
	private static UpgradeType currentTab = UpgradeType.Chip;

	/// <summary>
	/// Maps a Chip upgrade id (1-based) to the seconds left in its research, as last written by
	/// TickSlots. OnOpen clears it.
	/// </summary>
	public static Dictionary<int, double> secondsLeftInUpgrade = new Dictionary<int, double>();
	 
	//=======================================================================================
	// UI
	//=======================================================================================
	public static void SetTabToOpen(UpgradeType tab_, int id)
	{
		 // Marks a deep-link open, so OnOpen keeps the computed camera offset instead of resetting
		 // it for the jungle Chip case.
		 isNormalNavigation = false;
		 currentTab = tab_;
	
		if(currentTab != UpgradeType.Special)
		{
			float xOffset = (currentTab == UpgradeType.Karma) ? -600 : -280 ;
			if(currentTab == UpgradeType.Karma)
			{
				// Karma ids are mapped to a row: id 5 goes to row 0 and other ids drop by 6. For
				// example, id 9 becomes row 3, giving an offset of -744.
				if(id == 5)
				{
					id = 0;
				}
				else
				{
					id = id - 6;
				}
			}
			
			// Chip ids above 2 move up one row. For example, id 4 becomes row 3.
			if((currentTab == UpgradeType.Chip) && id > 2)
			{
				id--;
			}
			
			// Each row is 248 units tall. The offset is applied to the camera's y position by
			// UpdateCameraPosition when SetTab runs.
			dragCameraOffset = 0 - (248 * id);
			
		}
	}
	
	public static void OnOpen(GameObject sceneGroup)
	{
		// Timer entries from a previous session are dropped; TickSlots refills the Chip ones
		// within a second.
		secondsLeftInUpgrade.Clear();
		refs = sceneGroup.transform.Find("UICoinLabReferences").GetComponent<pUICoinLabReferences>();
		// On normal navigation into the Chip tab on the jungle table, the camera starts at 0
		// instead of the default 1200.
		if(isNormalNavigation && (currentTab == UpgradeType.Chip) && cTable.IsJungleTable() )
		{
			dragCameraOffset = 0f ;
		}
		// The tab is forced so its cells are built even though currentTab may already equal it.
		SetTab(currentTab, true);
		// The flag is set only after the tab is built, because TickSlots and GetSlotCellsForTab
		// update cells only while it is true.
		uiInitialized = true;
		refs.scrollDetector.enabled = true;
		cUI.openingUI = false;
		Resources.UnloadUnusedAssets();
		
		// The static flag is never reset by OnClose, so the chip-upgrade achievement check runs
		// only once while this static state lives.
		if(!achievementsCheckedPerSession)
		{
			cLeaderboards.ValidateUpgradeChipsAchievement();
			achievementsCheckedPerSession = true;
		}
		setKarmaTextandLabels();
		
		Dictionary<string, object> analyticsMap = new Dictionary<string, object>();
		analyticsMap.Add("Dollars", cMasterPrefs.Instance.Dollars.ToString());
		cAnalyticsInterface.UIOpen("Upgrade UI Open",analyticsMap);
		cLoadingView.Hide();		
	}
	
	public static void OnClose()
	{
		// Clearing activeDialogElements here does not deactivate the dialog objects; it only drops
		// the list.
		refs = null;
		uiInitialized = false;
		currentTab = UpgradeType.Chip;
		isNormalNavigation = true;
		activeDialogElements.Clear();
	}
	
	/// <summary>
	/// When quest cards 41, 51 and 61 are revealed, karma cells 7, 8 and 9 switch to their "super"
	/// sprite and label. OnOpen and the end of LoadSlots both call this.
	/// </summary>
	private static void setKarmaTextandLabels()
	{
		if(cQuestData.IsQuestCardRevealed(41))
		{
			refs.karmaSprite_7.spriteName = "karma_super_magic_pharaoh";
			refs.karmaLabel_7.text = "Super Attack";
			refs.karmaLabel_7.MakePixelPerfect();
		}
		if(cQuestData.IsQuestCardRevealed(51))
		{
			refs.karmaSprite_8.spriteName = "karma_super_mega_dozer";
			refs.karmaLabel_8.text = "Super Dozer";
			refs.karmaLabel_8.MakePixelPerfect();
		}
		if(cQuestData.IsQuestCardRevealed(61))
		{
			refs.karmaSprite_9.spriteName = "karma_super_dozer_wall";
			refs.karmaLabel_9.text = "Super Fence";
			refs.karmaLabel_9.MakePixelPerfect();
		}
	}

	public static void RefreshBucks()
	{
		// Null-checked, so it can be called whether or not the lab is open.
		if(refs != null)
		{
			refs.dollars.text = cMasterPrefs.Instance.Dollars.ToString();
		}
	}
	
	/// <summary>
	/// Rebuilds every cell of one tab. Each cell is first reset by HideDynamic, then only the
	/// widgets for its level, recipe progress and research state are turned back on. The bg-neon
	/// update runs first and returns early unless the lab is the active UI.
	/// </summary>
	public static void LoadSlots(UpgradeType type)
	{
		// Update dollars
		refs.dollars.text = cMasterPrefs.Instance.Dollars.ToString();

		List<GameObject> slotSet = null;
		if(type == UpgradeType.Chip)
		{
			UpdateCoinCellsBgNeon();		
			slotSet = refs.coin_slot_set;
		}
		else if(type == UpgradeType.Karma)
		{
			UpdateKarmaCellsBgNeon();
			slotSet = refs.karma_slot_set;
		}
		else
		{
			UpdateSpecialsCellsBgNeon();
			slotSet = refs.special_slot_set;
		}

		// Holds the 1-based upgrade id passed to the data layer. For Special, id 3 is skipped, so
		// the third cell reads id 4 and the fourth reads id 5.
		int count = 1;
		// A separate 0-based index is used only to look up karma names.
		int karmaSlotIncrement = 0;
		foreach(GameObject go in slotSet)
		{
			pSlotReferences slotRefs = go.GetComponent<pSlotReferences>();
			HideDynamic(slotRefs);

			if(type == UpgradeType.Karma)
			{
				slotRefs.lblName.text = cData.GetNameStringForId(karmaSlotIncrement,UpgradeType.Karma);
				karmaSlotIncrement += 1;
			}
			else if( type == UpgradeType.Special && count == 3 )
			{
				count++;
			}
			// Level 10 is the maximum. Stars 0 to level-1 are switched on, so levelStars needs at
			// least as many entries as the level.
			int currentUpgradeLevel = cUpgradesData.GetUpgradeLevel(type, count);
			slotRefs.lblLevel.text = "Level " + currentUpgradeLevel;
			
			// Turn on the stars
			for(int i=0; i<currentUpgradeLevel; i++)
			{
				NGUITools.SetActive(slotRefs.levelStars[i], true);
			}
			
			// Update checks and label
			int tableId = gConstants.jungleTableId;
			// 1 INDEX IN JUNGLE TABLE
			mRecipe recipe = cData.GetRecipeForUpgrade(type, count, currentUpgradeLevel);
			
			// Prize 1 is counted in yellow, prize 2 in blue and prize 3 in red, all on the jungle
			// table. PlayerHasItems uses the same pairing.
			int ownedPrize1 = cPrizeData.GetCountForPrizeWithColor(tableId, recipe.prize1, gConstants.coinColorYellow);
			int ownedPrize2 = cPrizeData.GetCountForPrizeWithColor(tableId, recipe.prize2, gConstants.coinColorBlue);
			int ownedPrize3 = cPrizeData.GetCountForPrizeWithColor(tableId, recipe.prize3, gConstants.coinColorRed);
			// A state of 0 means idle and 1 means researching.
			int state = cUpgradesData.GetUpgradeState(type, count);
			
			// Prize 1
			if(ownedPrize1 >= recipe.prize1Count || currentUpgradeLevel == 10 || state == 1)
			{
				NGUITools.SetActive(slotRefs.checks[0], true);
				NGUITools.SetActive(slotRefs.lblCount1.gameObject, false);
			}
			else
			{
				// Shows owned against needed, for example "2/5".
				slotRefs.lblCount1.text = ownedPrize1 + "/" + recipe.prize1Count;
				NGUITools.SetActive(slotRefs.lblCount1.gameObject, true);
			}
			
			// Prize 2
			if(ownedPrize2 >= recipe.prize2Count || currentUpgradeLevel == 10 || state == 1)
			{
				NGUITools.SetActive(slotRefs.checks[1], true);
				NGUITools.SetActive(slotRefs.lblCount2.gameObject, false);
			}
			else
			{
				slotRefs.lblCount2.text = ownedPrize2 + "/" + recipe.prize2Count;
				NGUITools.SetActive(slotRefs.lblCount2.gameObject, true);
			}
			
			// Prize 3
			if(ownedPrize3 >= recipe.prize3Count || currentUpgradeLevel == 10 || state == 1)
			{
				NGUITools.SetActive(slotRefs.checks[2], true);
				NGUITools.SetActive(slotRefs.lblCount3.gameObject, false);
			}
			else
			{
				slotRefs.lblCount3.text = ownedPrize3 + "/" + recipe.prize3Count;
				NGUITools.SetActive(slotRefs.lblCount3.gameObject, true);
			}

			if(currentUpgradeLevel == 10)
			{
				NGUITools.SetActive(slotRefs.maxedOut, true);
			}
			else if(state == 0)  // Not researching
			{
				NGUITools.SetActive(slotRefs.btnResearch, true);
			
				NGUITools.SetActive(slotRefs.btnInstant, true);
				NGUITools.SetActive(slotRefs.lblInstantCost.gameObject, true);
				// Costs are looked up by the next level, so an upgrade at level 3 reads entry 4 of
				// researchSpeedups.
				slotRefs.lblInstantCost.text = gEconomy.researchSpeedups[currentUpgradeLevel + 1].instantCost.ToString();
			}
			else if(state == 1)  // Currently researching
			{
				NGUITools.SetActive(slotRefs.fillBar, true);
				NGUITools.SetActive(slotRefs.fillBarCover, true);

				NGUITools.SetActive(slotRefs.btnSpeedUp, true);
				NGUITools.SetActive(slotRefs.lblTime.gameObject, true);
				NGUITools.SetActive(slotRefs.btnSpeedUp, true);
				NGUITools.SetActive(slotRefs.lblSpeedUpCost.gameObject, true);
				// The speed-up button shows the dollar price that DoSpeedUpUpgrade charges for
				// this level.
				slotRefs.lblSpeedUpCost.text = gEconomy.researchSpeedups[currentUpgradeLevel + 1].dollars.ToString();
			}
			
			count++;
		}
		setKarmaTextandLabels();
	}
	
	private static void UpdateBtnTextures(pSlotReferences slotRefs_)
	{
		
		string buyBtnName = string.Empty;
		string instantBuyBtnName = string.Empty;
		string speedUpBtnName = string.Empty;

		switch((cMasterPrefs.Instance.TableId))
		{
			case gConstants.oceanTableId : 
			return;
			case gConstants.jungleTableId : 
			{
			buyBtnName = "j.upgrade_btn"; 
			instantBuyBtnName = "j.instant_upgrade_btn";
			speedUpBtnName = "j.speedup_btn";
			}
			break;
		}
		
		UISprite buyBtnUISprite = null;
		buyBtnUISprite = slotRefs_.btnResearch.GetComponentInChildren<UISprite>();
		if(buyBtnUISprite != null)
		{
				buyBtnUISprite.spriteName = buyBtnName;
				buyBtnUISprite.MakePixelPerfect();
		}
		buyBtnUISprite = slotRefs_.btnInstant.GetComponentInChildren<UISprite>();
		if(buyBtnUISprite != null)
		{
				buyBtnUISprite.spriteName = instantBuyBtnName; 
				buyBtnUISprite.MakePixelPerfect();
		}
		buyBtnUISprite = slotRefs_.btnSpeedUp.GetComponentInChildren<UISprite>();
		if(buyBtnUISprite != null)
		{
				buyBtnUISprite.spriteName = speedUpBtnName;
				buyBtnUISprite.MakePixelPerfect();
		}
	}
	
	private static void UpdateFillBarTextures(pSlotReferences slotRefs_)
	{
		
		string fillBarFrameName = string.Empty;
		string fillBarUISpriteName = string.Empty;
		switch((cMasterPrefs.Instance.TableId))
		{
			case gConstants.oceanTableId : 
			return;
			case gConstants.jungleTableId : 
			{
			fillBarFrameName = "j.anim_"; 
			fillBarUISpriteName = "j.upgrading_bar";
			}
			break;
		}
		
		UISpriteAnimation fillBarUISpriteAnim =  slotRefs_.fillBar.GetComponent<UISpriteAnimation>();
		if(fillBarUISpriteAnim != null)
		{
			fillBarUISpriteAnim.namePrefix = fillBarFrameName;
		}
		UISprite fillBarUISprite = slotRefs_.fillBarCover.GetComponent<UISprite>();
		if(fillBarUISprite != null)
		{
			fillBarUISprite.spriteName = fillBarUISpriteName;
			fillBarUISprite.MakePixelPerfect();
		}
	}
	
	//=======================================================================================
	// Research timers
	//=======================================================================================
	
	public static void Tick()
	{
		// Time.time is game time, used only for throttling. The research itself is measured with
		// wall-clock DateTime in TickSlots.
		float tempTimeStamp = Time.time;
		
		// Work runs at most once per second. coinTickStamp starts at 0, so the first pass happens
		// once Time.time reaches 1.
		if(tempTimeStamp - coinTickStamp < 1.0)
		{
			return;
		}
		
		coinTickStamp = tempTimeStamp;

		// All tabs are ticked, not just the visible one, so research completes whichever tab is
		// shown. Cell updates are gated inside TickSlots.
		TickSlots(UpgradeType.Chip);
		TickSlots(UpgradeType.Karma);
		TickSlots(UpgradeType.Special);
	}
	
	/// <summary>
	/// For each researching slot, time left is the research period for the next level minus the
	/// wall-clock time since research started. Cells are only touched for the visible tab.
	/// </summary>
	private static void TickSlots(UpgradeType tab)
	{
		int totalSlotCount = GetTotalCellsForTab(tab);
		// This is null for hidden tabs or when the lab is not initialized; the later cell accesses
		// are gated to match.
		List<GameObject> currentCells = tab == currentTab ? GetSlotCellsForTab() : null;

		for(int slotId = 1; slotId <= totalSlotCount; slotId++)
		{
			mUpgradeState state = cUpgradesData.GetUpgrade(tab, slotId);
			int upgradeLevel = state.upgradelevel;

			if(state.slotState == 1)
			{
				
				DateTime currentTime = DateTime.Now;
				DateTime researchStartTime = state.GetResearchTime();
				
				// The elapsed time comes from DateTime.Now, so it keeps growing while the game is
				// not running and follows the device clock.
				TimeSpan elapsedTime = currentTime.Subtract(researchStartTime);
				
				float researchPeriod = gEconomy.researchSpeedups[upgradeLevel + 1].researchTime;
				// For example, a 3600 s period with 3000 s elapsed gives 600 s left.
				double timeLeft = researchPeriod - elapsedTime.TotalSeconds;

				// The cell index is id-1 for Chip and Karma. Special ids of 4 or more map to id-2
				// to skip the spacer id 3, so id 4 goes to index 2.
				int index = slotId - 1;
				if(tab == UpgradeType.Chip)
				{
					UpdateNotificationInfo(slotId,timeLeft);
				}
				else
				{
					if(tab == UpgradeType.Special)
					{
						index = slotId >= 4 ? slotId - 2 : slotId -1;
					}
					else
					{
						// Karma cell indices are right.
						// Nothing to do here
					}
				}

				if(cUI.activeId == cUI.UI.coinLab && uiInitialized && tab == currentTab)
				{
					pSlotReferences slotRefs = currentCells[index].GetComponent<pSlotReferences>();
					UpdateResearchBar(slotRefs, elapsedTime, researchPeriod, timeLeft);
				}
				
				// The upgrade completes when less than one second is left: its level rises, a
				// notification is shown and the tab is reloaded if visible.
				if(timeLeft < 1)
				{
					cUpgradesData.IncrementUpgradeLevel(tab, slotId);
					// The local copy is bumped so the notification reports the new level without a
					// second data read.
					upgradeLevel++;
					cLabNotification.ShowNotification(tab, slotId, upgradeLevel, false);
					cAnalyticsInterface.UpgradCompleted(tab, slotId);

					if(currentCells != null)
					{
						// Turn off the bgNeon indicating a completed upgrade
						NGUITools.SetActive(currentCells[index].GetComponent<pSlotReferences>().bgNeon, false);
					}

					if(cUI.activeId == cUI.UI.coinLab && uiInitialized && tab == currentTab)
					{
						LoadSlots(currentTab);
					}
				}
			}
		}
	}

	private static List<GameObject> GetSlotCellsForTab()
	{
		// Returns null unless the lab is the active UI, refs is set and OnOpen has finished.
		if(cUI.activeId == cUI.UI.coinLab)
		{
			if(refs != null && uiInitialized)
			{
				if (currentTab == UpgradeType.Chip)
				{
					return refs.coin_slot_set;
				}
				else if (currentTab == UpgradeType.Karma)
				{
					return refs.karma_slot_set;
				}
				return refs.special_slot_set;
			}
		}

		return null;
	}

	/// <summary>
	/// Chip and Karma report 10 upgrade ids; Special reports 4.
	/// </summary>
	private static int GetTotalCellsForTab(UpgradeType tab)
	{
		if(tab == UpgradeType.Chip)
		{
			return 10;
		}
		else if (tab == UpgradeType.Karma)
		{
			return 10;
		}

		return 4;
	}
	
	private static void UpdateNotificationInfo(int upgradeId_, double timeLeft_)
	{
		// The remove-then-add pair overwrites any earlier value for this id.
		if(secondsLeftInUpgrade.ContainsKey(upgradeId_))
		{
			 secondsLeftInUpgrade.Remove(upgradeId_);
		}
		
		secondsLeftInUpgrade.Add(upgradeId_, timeLeft_);
	}
	
	/// <summary>
	/// The fill is elapsed over period, capped at 1; for example, 900 s of 3600 s gives 0.25. The
	/// label shows time left as HH:MM:SS, so 3725 s reads "01:02:05". TimeSpan.Hours drops whole
	/// days.
	/// </summary>
	private static void UpdateResearchBar(pSlotReferences slotRefs, TimeSpan elapsedTime, float researchPeriod, double timeLeft)
	{
		TimeSpan timeSpan = TimeSpan.FromSeconds(timeLeft);

		slotRefs.fillBar.GetComponent<UISprite>().fillAmount = Mathf.Min(1, (float)elapsedTime.TotalSeconds / researchPeriod);
		
		// Change the label last
		string timeStr = string.Format("{0,2:D2}", timeSpan.Hours);
		timeStr = timeStr + ":" + string.Format("{0,2:D2}", timeSpan.Minutes);
		timeStr = timeStr + ":" + string.Format("{0,2:D2}", timeSpan.Seconds);
		slotRefs.lblTime.text = timeStr;
	}
	
	/// <summary>
	/// Turns off every state-dependent widget so LoadSlots can turn on only what applies. The count
	/// labels are not touched, because LoadSlots sets them on both branches.
	/// </summary>
	public static void HideDynamic(pSlotReferences slotRefs)
	{
		foreach(GameObject star in slotRefs.levelStars)
		{
			NGUITools.SetActive(star, false);
		}
		
		foreach(GameObject check in slotRefs.checks)
		{
			// Checks use SetActiveSelf, unlike the other widgets, which use SetActive.
			NGUITools.SetActiveSelf(check, false);
		}
		
		NGUITools.SetActive(slotRefs.fillBar, false);
		NGUITools.SetActive(slotRefs.fillBarCover, false);
		NGUITools.SetActive(slotRefs.btnResearch, false);
		NGUITools.SetActive(slotRefs.btnSpeedUp, false);
		NGUITools.SetActive(slotRefs.maxedOut, false);
		NGUITools.SetActive(slotRefs.lblTime.gameObject, false);

		NGUITools.SetActive(slotRefs.btnInstant, false);
		NGUITools.SetActive(slotRefs.lblInstantCost.gameObject, false);
		NGUITools.SetActive(slotRefs.lblSpeedUpCost.gameObject, false);
	}
	
	//=======================================================================================
	// NGUI callbacks
	//=======================================================================================

	public static void SetTab(UpgradeType id, bool forceTab = false)
	{
		// Repeated clicks on the shown tab do nothing unless forceTab is set, as OnOpen does.
		if(currentTab == id && !forceTab)
		{
			return;
		}
		currentTab = id;
		if(id == UpgradeType.Chip)
		{
			SetCoinTab();
		}
		else if(id == UpgradeType.Karma)
		{
			SetKarmaTab();
		}
		else
		{
			SetSpecialsTab();
			// The Special tab always opens scrolled to 0, whatever offset a deep link set.
			dragCameraOffset = 0f;
		}
		// This consumes dragCameraOffset and resets it to 0.
		UpdateCameraPosition();
	}
	
	/// <summary>
	/// Shows the Chip header and cells, recolors the background, hides the other tabs' cells, then
	/// fills the cells. LoadSlots needs refs set.
	/// </summary>
	private static void SetCoinTab()
	{
		int count = 0;
		NGUITools.SetActive(refs.tab_coins, true);
		NGUITools.SetActive(refs.tab_karma, false);
		NGUITools.SetActive(refs.tab_special, false);
		
		foreach(GameObject slot in refs.coin_slot_set)
		{
			NGUITools.SetActive(slot, true);
			count++;
		}
		
		UpdateBackground();
		HideOtherTabWidgets();
		LoadSlots(UpgradeType.Chip);		
	}

	private static void UpdateCoinCellsBgNeon()
	{
		if(!IsLabSceneAndRefrencesSet())
		{
			return;
		}

		// Upgrade cell index
		int upgradeCellIndex = 1;

		// LOOP Through all cells and turn them on/off.
		foreach(GameObject slot in refs.coin_slot_set)
		{
			// The neon marks a cell whose upgrade is ready, with the 1-based id matching the
			// cell's order.
			NGUITools.SetActive(slot.GetComponent<pSlotReferences>().bgNeon,
								cUpgradesData.IsUpgradeReady(UpgradeType.Chip, upgradeCellIndex));
			upgradeCellIndex++;
		}
	}
	
	private static void SetKarmaTab()
	{
		NGUITools.SetActive(refs.tab_coins, false);
		NGUITools.SetActive(refs.tab_karma, true);
		NGUITools.SetActive(refs.tab_special, false);

		// The first karma cell corresponds to 5 in this switch. The first cell is always unlocked,
		// and the second to fifth unlock with quest cards 11, 21, 31 and 71. Later cells match no
		// case and keep their lock state as is.
		int questCardNumber = 5;
		foreach(GameObject slot in refs.karma_slot_set)
		{
			NGUITools.SetActive(slot, true);

			switch (questCardNumber)
			{
				case 5:
					UpdateLockedCellUI(slot, true);
					break;
				case 6:	// Need super mega dozer
					UpdateLockedCellUI(slot, cQuestData.IsQuestCardRevealed(11));
					break;
				case 7:	// Need dozer wall
					UpdateLockedCellUI(slot, cQuestData.IsQuestCardRevealed(21));
					break;
				case 8:	// Need ice floe
					UpdateLockedCellUI(slot, cQuestData.IsQuestCardRevealed(31));
					break;
				case 9:	// Need karma bomb
					UpdateLockedCellUI(slot, cQuestData.IsQuestCardRevealed(71));
					break;
			}

			questCardNumber++;
		}

		UpdateBackground();
		HideOtherTabWidgets();
		LoadSlots(UpgradeType.Karma);		
	}

	private static void UpdateLockedCellUI(GameObject slot, bool isRevealed)
	{
		// A revealed cell shows its unlock widgets and hides the quest button; an unrevealed one
		// does the opposite.
		NGUITools.SetActive(slot.GetComponent<pSlotReferences>().unlockStates, isRevealed);
		NGUITools.SetActive(slot.GetComponent<pSlotReferences>().btnQuest, !isRevealed);
	}

	private static void UpdateKarmaCellsBgNeon()
	{
		if(!IsLabSceneAndRefrencesSet())
		{
			return;
		}

		int karmaCellIndex = 1;
		foreach(GameObject slot in refs.karma_slot_set)
		{
			NGUITools.SetActive(slot.GetComponent<pSlotReferences>().bgNeon,
								cUpgradesData.IsUpgradeReady(UpgradeType.Karma, karmaCellIndex));
			karmaCellIndex++;
		}
	}

	private static bool IsLabSceneAndRefrencesSet()
	{
		// Only karma_slot_set is checked among the slot sets, though callers iterate other sets.
		return 	cUI.activeId == cUI.UI.coinLab &&
						refs != null &&
						refs.karma_slot_set != null;
	}
	
	private static void SetSpecialsTab()
	{
		NGUITools.SetActive(refs.tab_coins, false);
		NGUITools.SetActive(refs.tab_karma, false);
		NGUITools.SetActive(refs.tab_special, true);
		
		foreach(GameObject slot in refs.special_slot_set)
		{
			NGUITools.SetActive(slot, true);
		}
		
		UpdateBackground();
		HideOtherTabWidgets();
		LoadSlots(UpgradeType.Special);		
	}

	private static void UpdateSpecialsCellsBgNeon()
	{
		if(!IsLabSceneAndRefrencesSet())
		{
			return;
		}
		// Upgrade cell index
		int upgradeCellIndex = 1;

		// LOOP Through all cells and turn them on/off.
		foreach(GameObject slot in refs.special_slot_set)
		{
			// Id 3 is skipped here to match LoadSlots, so the neon of each cell follows the same
			// id its data comes from.
			if(upgradeCellIndex == 3)
			{
				// Third cell in a special tab is a spacing cell (disabled.)
				upgradeCellIndex++;
			}

			bool isUpgradeReady = cUpgradesData.IsUpgradeReady(UpgradeType.Special, upgradeCellIndex);
			NGUITools.SetActive(slot.GetComponent<pSlotReferences>().bgNeon, isUpgradeReady);
			upgradeCellIndex++;
		}
	}

	private static void UpdateBackground()
	{
		switch(currentTab)
		{
			case UpgradeType.Chip:
				// Colors are given as 0–255 channel values divided by 255.
				refs.camBackground.GetComponent<Camera>().backgroundColor = new Color(200.0f/255.0f,50.0f/255.0f,141.0f/255.0f,1.0f);
				refs.bgGlowLeft.color = new Color(53.0f/255.0f, 36.0f/255.0f, 226.0f/255.0f, 1.0f);
				break;

			case UpgradeType.Karma:
				refs.camBackground.GetComponent<Camera>().backgroundColor = new Color(67.0f/255.0f,2.0f/255.0f,135.0f/255.0f,1.0f);
				refs.bgGlowLeft.color = new Color(1.0f/255.0f,164.0f/255.0f,44.0f/255.0f,1.0f);
				break;

			default: // Special
				refs.camBackground.GetComponent<Camera>().backgroundColor = new Color(144.0f/255.0f,10.0f/255.0f,15.0f/255.0f,1.0f);
				refs.bgGlowLeft.color = new Color(164.0f/255.0f,109.0f/255.0f,15.0f/255.0f,1.0f);
				break;
		}
	}

	private static void HideOtherTabWidgets()
	{
		// Deactivates the cells of the two tabs not shown, so only the current tab's cells stay
		// active.
		switch(currentTab)
		{
			case UpgradeType.Chip:
				// Deactivating Karma tab cells.
				foreach(GameObject slot in refs.karma_slot_set)
				{
					NGUITools.SetActive(slot, false);
				}

				// Deactivating Special tab cells.
				foreach(GameObject slot in refs.special_slot_set)
				{
					NGUITools.SetActive(slot, false);
				}

				break;

			case UpgradeType.Karma:
				// Deactivating Coin tab cells.
				foreach(GameObject slot in refs.coin_slot_set)
				{
					NGUITools.SetActive(slot, false);
				}

				// Deactivating Special tab cells.
				foreach(GameObject slot in refs.special_slot_set)
				{
					NGUITools.SetActive(slot, false);
				}
				break;

			default: // Special
				// Deactivating Karma tab cells.
				foreach(GameObject slot in refs.karma_slot_set)
				{
					NGUITools.SetActive(slot, false);
				}

				// Deactivating Coin tab cells.
				foreach(GameObject slot in refs.coin_slot_set)
				{
					NGUITools.SetActive(slot, false);
				}
				break;
		}
	}
	
	private static void UpdateCameraPosition()
	{
		SpringPosition springPosition = refs.draggable_camera.GetComponent<SpringPosition>();
		
		if(springPosition != null)
		{
			// Any running SpringPosition is removed so it cannot move the camera away from the
			// position set next.
			UnityEngine.Object.Destroy(springPosition);
		}
		
		refs.draggable_camera.GetComponent<Camera>().transform.localPosition = new Vector3(0, dragCameraOffset, 0);
		// The offset is one-shot: after use it returns to 0, so later tab switches start at the
		// top.
		dragCameraOffset = 0;
	}
	
	/// <summary>
	/// Starts research on a 1-based upgrade id of the current tab, but only if the player owns
	/// every ingredient. Prizes are consumed from the jungle table before research is marked
	/// started.
	/// </summary>
	public static void StartResearch(int upgradedId)
	{
		int currentUpgradeLevel = cUpgradesData.GetUpgradeLevel(currentTab, upgradedId);
		mRecipe recipe = cData.GetRecipeForUpgrade(currentTab, upgradedId, currentUpgradeLevel);
		bool checkJungleRecipe = false ;
		int worldIndexForPrize  = gConstants.jungleTableId;
		if(!PlayerHasItems(recipe, checkJungleRecipe))
		{
			// Doesn't have enough stuff.
			ShowNeedRecipeDialog();
		}
		else
		{
			cPrizeData.ConsumePrizeWithRecipe(worldIndexForPrize, recipe);
			int currentSlotId = upgradedId - 1;
			cUpgradesData.StartUpgradeResearch(currentTab, upgradedId);

			if(currentTab == UpgradeType.Chip)
			{
				NGUITools.SetActive(refs.coin_slot_set[currentSlotId].GetComponent<pSlotReferences>().bgNeon, false);
			}
			else if(currentTab == UpgradeType.Karma)
			{
				NGUITools.SetActive(refs.karma_slot_set[currentSlotId].GetComponent<pSlotReferences>().bgNeon, false);
			}
			else
			{
				// Takes into account the third spacing cell in special tab.
				currentSlotId = currentSlotId >= 3 ? currentSlotId - 1 : currentSlotId;
				NGUITools.SetActive(refs.special_slot_set[currentSlotId].GetComponent<pSlotReferences>().bgNeon, false);
			}

			LoadSlots(currentTab);
			// Ticking right away shows the fill bar and timer without waiting for the next
			// one-second Tick.
			TickSlots(currentTab);
			// The notification reports the level the research will reach.
			cLabNotification.ShowNotification(currentTab, upgradedId, currentUpgradeLevel + 1, true);
		}
	}
	
	public static bool PlayerHasItems(mRecipe recipe, bool checkJungleRecipe = false)
	{
		int worldIndexForPrize = gConstants.jungleTableId ;
		// All three counts must meet the recipe. An ingredient with a required count of 0 always
		// passes.
		bool firstRecipeAvailable = cPrizeData.GetCountForPrizeWithColor(worldIndexForPrize, recipe.prize1, gConstants.coinColorYellow) >= recipe.prize1Count;
		bool secondRecipeAvailable = cPrizeData.GetCountForPrizeWithColor(worldIndexForPrize, recipe.prize2, gConstants.coinColorBlue) >= recipe.prize2Count;
		bool thirdRecipeAvailable = cPrizeData.GetCountForPrizeWithColor(worldIndexForPrize, recipe.prize3, gConstants.coinColorRed) >= recipe.prize3Count;
		return firstRecipeAvailable && secondRecipeAvailable && thirdRecipeAvailable;
	}
	
	public static void ShowNeedDollarsDialog()
	{
		// Dialog parts are recorded in activeDialogElements so HideDialog can turn them all off
		// later.
		foreach(GameObject dlgItem in refs.dlgNeedDollarsRegular)
		{
			Activate(dlgItem);
		}
		foreach(GameObject dlgItem in refs.dlgNeedDollarsTweenables)
		{
			ActivateWithTween(dlgItem);
		}
		// Zeroing the event masks stops the scroller and background cameras from taking input
		// under the dialog.
		DisableMasks();
	}
	
	public static void ShowNeedRecipeDialog()
	{
		foreach(GameObject dlgItem in refs.dlgNeedRecipeRegular)
		{
			Activate(dlgItem);
		}
		foreach(GameObject dlgItem in refs.dlgNeedRecipeTweenables)
		{
			ActivateWithTween(dlgItem);
		}
		DisableMasks();
	}
	
	private static void DisableMasks()
	{
		refs.camScroller.eventReceiverMask = 0;
		refs.camBackground.eventReceiverMask = 0;
	}
	
	/// <summary>
	/// A speed-up charges the researchSpeedups dollars price for the next level.
	/// </summary>
	public static void DoSpeedUpUpgrade(int upgradeId)
	{
		DoUpgrade(true, upgradeId, currentTab);
	}
	
	/// <summary>
	/// An instant upgrade charges instantCost and needs no prior research.
	/// </summary>
	public static void DoInstantUpgrade(int upgradeId)
	{
		DoUpgrade(false, upgradeId, currentTab);
	}
	
	/// <summary>
	/// Both public callers pass currentTab, so the level lookup with upgradeType and the later
	/// calls with currentTab refer to the same tab. Maxed upgrades return without charging.
	/// </summary>
	private static void DoUpgrade(bool isSpeedUp_, int upgradeId_, UpgradeType upgradeType)
	{
		int currentUpgradeLevel = cUpgradesData.GetUpgradeLevel(upgradeType, upgradeId_);
		
		if(currentUpgradeLevel >= 10)
		{
			return;
		}

		int dollarsToSpend = 0;
		
		if(isSpeedUp_)
		{
			dollarsToSpend = gEconomy.researchSpeedups[currentUpgradeLevel + 1].dollars;
			cAnalyticsInterface.BucksConsSpeedTry(currentTab+""+upgradeId_,dollarsToSpend);
		}
		else
		{
			dollarsToSpend = gEconomy.researchSpeedups[currentUpgradeLevel + 1].instantCost;
			cAnalyticsInterface.BucksConsTry(upgradeType+""+upgradeId_,dollarsToSpend);
		}
		
		// For example, a cost of 50 with 30 dollars opens the need-dollars dialog, and nothing
		// changes.
		if(dollarsToSpend > cMasterPrefs.Instance.Dollars)
		{
			ShowNeedDollarsDialog();
			return;
		}
		
		// The dollars are deducted before the level rises. The success analytics are sent after
		// LoadSlots has redrawn the cells.
		cMasterPrefs.Instance.Dollars -= dollarsToSpend;
		cUpgradesData.IncrementUpgradeLevel(currentTab, upgradeId_);
		int newUpgradeLevel = cUpgradesData.GetUpgradeLevel(currentTab, upgradeId_);
		cLabNotification.ShowNotification(currentTab, upgradeId_, newUpgradeLevel, false, true);
		cAnalyticsInterface.UpgradCompleted(currentTab, upgradeId_);
		LoadSlots(currentTab);
		if(isSpeedUp_)
		{
			cAnalyticsInterface.BucksConsSpeedSuccess(currentTab+""+upgradeId_,dollarsToSpend);
			
		}
		else
		{
			cAnalyticsInterface.BucksConsSuccess(upgradeType+""+upgradeId_,dollarsToSpend);
		}
	}
	
	public static void DialogClosed()
	{
		HideDialog();
	}
	
	
	//=======================================================================================
	// UI
	//=======================================================================================
	

	public static List<GameObject> activeDialogElements = new List<GameObject>();
	
	/// <summary>
	/// The camera's y for the next SetTab. It starts at 1200, is set by SetTabToOpen or OnOpen, and
	/// is zeroed by UpdateCameraPosition.
	/// </summary>
	public static float dragCameraOffset = 1200f;
	/// <summary>
	/// False after SetTabToOpen, true again after OnClose.
	/// </summary>
	public static bool isNormalNavigation = true;
	
	/// <summary>
	/// True only between the end of OnOpen and OnClose; TickSlots and GetSlotCellsForTab depend on
	/// it.
	/// </summary>
	public static bool uiInitialized = false;
	private static bool achievementsCheckedPerSession = false;
	
	private static void HideDialog()
	{
		foreach(GameObject dlgItem in activeDialogElements)
		{
			NGUITools.SetActive(dlgItem, false);
		}
		Camera camScroller = refs.camScroller.GetComponent<Camera>();
		Camera camBackground = refs.camBackground.GetComponent<Camera>();
		
		
		// Restores the event masks from each camera's culling mask, undoing DisableMasks.
		refs.camScroller.eventReceiverMask = camScroller.cullingMask;
		refs.camBackground.eventReceiverMask = camBackground.cullingMask;
		
		activeDialogElements.Clear();
	}
	
	private static void Activate(GameObject dlgItem)
	{
		NGUITools.SetActive(dlgItem, true);
		activeDialogElements.Add(dlgItem);
	}

	private static void ActivateWithTween(GameObject dlgItem)
	{
		NGUITools.SetActive(dlgItem, true);
		// The item must carry a TweenScale, which is enabled with a 0.2 s duration.
		TweenScale tween = dlgItem.GetComponent<TweenScale>();
		tween.enabled = true;
		tween.duration = 0.2f;

		activeDialogElements.Add(dlgItem);
	}

	/// <summary>
	/// Indexes 0–8 are chips, 9–18 are specials and 19–23 are karma. Some karma texts change once
	/// quest card 41 or 51 is revealed. Any other index leaves the label's previous text. The
	/// dialog then fades in.
	/// </summary>
	public static void ShowInfoDialog(int buttonIndex)
	{	
		UILabel text = refs.infoText.GetComponent<UILabel>();
		GameObject bg = refs.infoDlgBg;
		switch(buttonIndex)
		{
			// Chips
			case 0:
				text.text = "Banking a Gold Bar Chip gives you gold bars that are used to unlock some quest squares. Upgrading this chip increases the chance for getting two Gold Bars instead of one.";
				break;
			case 1:
				text.text = "Banking an XP Chip gives you bonus XP. Upgrading this chip increases the amount of XP that you will get.";
				break;
			case 2:
				text.text = "Banking a Karma Chip gives you bonus karma. Upgrading this chip increases the amount of Karma that you will get.";
				break;
			case 3:
				text.text = "A Blitz Chip drops a shower of free coins onto the table. Upgrading this chip increases the number coins in the shower.";
				break;
			case 4:
				text.text = "A Comet Chip summons a comet that lands on the table and helps you bank coins. Upgrading this chip increases the number of comets that land.";
				break;
			case 5:
				text.text = "A Portal Chip creates a portal on the sides of the table and coins that fall off the sides will be banked instead of lost while the portal is on. Upgrading this chip increases the amount of time that the portal remains on.";
				break;
			case 6:
				text.text = "A Prize Chip instantly spawns prizes on the table. Upgrading this chip increases the rarity of the prize that spawns and if you upgrade to level 5 and above, you will get two prizes to spawn.";
				break;
			case 7:
				text.text = "A Buck Chip gives you Party Bucks that are used for instant upgrades and to unlock some quest squares. Upgrading this chip increases the chance for getting two Bucks instead of one.";
				break;
			case 8:
				text.text = "A Joker Chip spawns a mix of special chips. Upgrading this chip increases the chance for getting more powerful chips in the mix, for example Prize Chips instead of XP Chips.";
				break;
				
			// Specials
			case 9:
				text.text = "It gets the Fences along the sides of your table shielding coins falling off from the sides. Upgrading it increases the duration for which the fences stay along the sides of your table.";
				break;
			case 10:
				text.text = "Piggy Drum jolts your table to bank coins. Upgrading this power will increase the time for the Shocks to stay on your table. Upgrading this power increase the intensity and duration of the drum shocks. ";
				break;
			case 11:
				text.text = "The Mega Dozer pushes the dozer out to a greater distance.Upgrading this power increases the distance that the dozer is pushed out.";
				break;
			case 12:
				text.text = "The Coin Cannon shoots cannon balls that help bank coins. Upgrading this power increases the number of cannon balls that shoot out.";
				break;
			case 13:
				text.text = "The Tornado calls forth a powerful swirling wind that helps bank coins. Upgrading this power increases the size of the tornado and banks more coins.";
				break;
			case 14:
				text.text = "Offline Regen determines the time after which your coins are regenerated, while you are away from the game. Upgrading this chip decreases the time after your coins wil be regenrated.";
				break;
			case 15:
				text.text = "Regen Max decides how many coins you can regenerate at most while you are away. Upgrading this ability increases the total number of coins you can regenerate while away.";
				break;
			case 16:
				text.text = "Prize Luck decides how often prizes appear on the table. Upgrading this ability increases the chance for prizes to spawn on the table.";
				break;
			case 17:
				text.text = "Chips Luck decides how often rare chips appear on the table. Upgrading this ability increases the chance for rare chips to spawn on the table.";
				break;
			case 18:
				text.text = "Banking an XP Chip gives you bonus XP.Upgrading this chip increases the amount of XP that you will get.";
				break;
			
			// Karmas
			case 19:
				if(cQuestData.IsQuestCardRevealed(51))
				{
					text.text = "It summons a Fence along sides of the table and makes the table move faster. Upgrading it makes the Fence stay longer and move the dozer quicker.";
				}
				else
				{
					text.text = "It gets the Fences along the sides of your table shielding coins falling off from the sides. Upgrading it increases the duration for which the fences stay along the sides of your table.";
				}
				break;
			case 20:
				text.text = "Piggy Drum jolts your table to bank coins. Upgrading this power will increase the time for the Shocks to stay on your table. Upgrading this power increase the intensity and duration of the drum shocks.";
				break;
			case 21:
				if(cQuestData.IsQuestCardRevealed(51))
				{
					text.text = "It makes the dozer reach to reach farther on the table plus it activates portal on the sides to prevent the coins falling off the sides. Upgrading it makes the dozer reach out farther than before and the portal to stay longer.";
				}
				else
				{
					text.text = "Mega Dozer makes your dozer reach out farther on your table. Upgrading this power further increase the distance your dozer will push out to.";
				}
				break;
			case 22:
				if(cQuestData.IsQuestCardRevealed(41))
				{
					text.text = "It makes eggs fired on your table and coins rain on your table. Upgrading it increases the number of eggs fired and coins thrown.";
				}
				else
				{
					text.text = "It will unleash eggs on your table to bank maximum coins. Upgrading it will increase the number of Eggs fired on your table.";
				}
				break;
			case 23:
				text.text = "It summons swirling tornado on your table. Upgrading this power increases the intensity of the tornado on your table.";
				break;
				
			default:
				break;
		}
		
		// Caps the text at 7 lines, each 400 wide.
		text.maxLineCount = 7;
		text.lineWidth    = 400;
		
		NGUITools.SetActive(refs.infoDialog, true);
		
		TweenAlpha bgTween 		= bg.GetComponent<TweenAlpha>();
		TweenAlpha labelTween 	= refs.infoText.GetComponent<TweenAlpha>();
		
		// The background fades to 0.6 alpha and the label to full alpha, both over 0.25 s.
		bgTween.from 			= 0f;
		labelTween.from 		= 0f;
		
		bgTween.to 				= 0.6f;
		labelTween.to 			= 1f;
		
		bgTween.duration 		= 0.25f;
		labelTween.duration 	= 0.25f;
		
		// The finish callback is cleared so no handler runs when the fade ends.
		bgTween.eventReceiver	= null;
		bgTween.callWhenFinished= string.Empty;
		
		bgTween.Play(true);
		labelTween.Play(true);
	}
}
