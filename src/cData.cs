/*
 * Central helper for the player's saved totals and the tuning tables. It adds and subtracts
 * currencies, XP and karma on cMasterPrefs.Instance and checks for level-ups. It also reads
 * upgrade values from gEconomy dictionaries keyed "id_level", taking the level from cUpgradesData.
 * Many karma effects pick one of three stored values by the current table's karma fill: value3
 * below midKarma, value2 from midKarma, and value1 from maxKarma. The limiter and the regen timer
 * keep their state in gSimulation and only advance when their update methods are called
 * repeatedly, each call comparing Time.time against stored stamps.
 */
using System;
using System.Linq;
using System.Security.Cryptography;
using System.Collections.Generic;
using UnityEngine;

//================================================================
//
//	MAIN DATA INTERFACE CLASS
// 
//================================================================

public static class cData
{
    /// <summary>
    /// Counts prize-dropper coins granted since the last ResetPrizeCoinLimit; AddPrizeDropperCoins
    /// stops granting at 3.
    /// </summary>
    public static int PrizeCoinLimit = 0;
    /// <summary>
    /// Indexed directly by the id passed to GetNameStringForId.
    /// </summary>
    static string[] CoinNameStrings = new string[]{
        "Gold Bar Chip",
        "XP Chip",
        "Mad Magnet",
        "Karma Chip",
        "Blitz Chip",
        "Comet Chip",
        "Portal Chip",
        "Prize Chip",
        "Buck Chip",
        "Joker Chip"
        };
    
    /// <summary>
    /// Indexes 10 to 12 are reached only through the quest-card substitution in
    /// GetKarmaUpgradeName.
    /// </summary>
    static string[] KarmaNameStrings = new string[]
    {
        "Coin Shield",
        "Coin Quake",
        "Mega Dozer",
        "Coin Cannon",
        "Coin Tornado",
        "Piggy Drum",
        "Egg Attack",
        "Mega Dozer",
        "Farm Fence",
        "Tornado",
        "Super Attack",
        "Super Dozer",
        "Super Fence"
    };
    
    static string[] SpecialsNameStrings = new string[]
    {
        "Coin Regen",
        "Regen Max",
        "Prize Luck",
        "Chips Luck"
    };

    public static void ResetPrizeCoinLimit()
    {
        PrizeCoinLimit = 0;
    }
    
    /// <summary>
    /// No XP is added while the mute window since xpMuteStamp is still open. The level check still
    /// runs, so XP gained earlier can still trigger a level-up.
    /// </summary>
    public static bool AddBasicCoinCollectXP()
    {
        int xpToAdd = gEconomy.generalSettings.coinsToXP;
        if (Time.time - gSimulation.xpMuteStamp > gSimulation.xpMuteTime) {
            cMasterPrefs.Instance.XP += xpToAdd;
        }
        
        return CheckLevelUp();
    }
    
    public static bool AddSpecialCollectionXP()
    {
        int xpToAdd = gEconomy.generalSettings.specialToXP;
        if (Time.time - gSimulation.xpMuteStamp > gSimulation.xpMuteTime) {
            cMasterPrefs.Instance.XP += xpToAdd;
        }

        return CheckLevelUp();
    }

    public static bool AddXPCoinCollectXP(int xpToAdd)
    {
        if (Time.time - gSimulation.xpMuteStamp > gSimulation.xpMuteTime) {
            cMasterPrefs.Instance.XP += xpToAdd;
        }
        
        return CheckLevelUp();
    }

    /// <summary>
    /// Unlike the collect methods, rewards ignore the XP mute window.
    /// </summary>
    public static bool AddRewardXP(int xpToAdd)
    {
        cMasterPrefs.Instance.XP += xpToAdd;
        
        return CheckLevelUp();
    }

    /// <summary>
    /// Levels are capped at 999. The comparison is strict, so XP equal to the next threshold does
    /// not level up yet. Each call gains at most one level: XP that passes two thresholds raises
    /// the level by one now and by one more on the following call.
    /// </summary>
    public static bool CheckLevelUp()
    {
        if (cMasterPrefs.Instance.Level == 999) return false;
        
        float levelexp = gEconomy.levels[cMasterPrefs.Instance.Level + 1].exp;
        
        if (cMasterPrefs.Instance.XP > levelexp) {
            cMasterPrefs.Instance.Level++;
            
            cLeaderboards.ValidateLevelUpAchievement();
            
            return true;
        }
        
        return false;
    }
    
    /// <summary>
    /// Returns the share of the current level's XP span already earned, floored at 0.05. E.g. with
    /// thresholds 100 and 200, 150 XP gives 0.5, while 100 XP gives 0.05 instead of 0.
    /// </summary>
    public static float GetXPProgress()
    {
        float prev = gEconomy.levels[cMasterPrefs.Instance.Level].exp;
        float next;
        // At the cap there is no next entry. The span is therefore built from the last level step
        // added beyond the current XP; e.g. a step of 500 makes progress (XP-prev)/(XP-prev+500).
        if (cMasterPrefs.Instance.Level != 999) {
            next = gEconomy.levels[cMasterPrefs.Instance.Level + 1].exp;
        } else {
            //max level and exp
            next = cMasterPrefs.Instance.XP + (gEconomy.levels[cMasterPrefs.Instance.Level].exp - gEconomy.levels[cMasterPrefs.Instance.Level - 1].exp);
        }

        return Mathf.Max(0.05f, (cMasterPrefs.Instance.XP - prev) / (next - prev));
    }
    
    /// <summary>
    /// Consumes one limiter charge and restarts the waiting phase. Calling it during refilling puts
    /// the limiter back into waiting.
    /// </summary>
    public static void DecLimiter()
    {
    	gSimulation.limiterMode = 2;
    	gSimulation.limiterWaitingStartStamp = Time.time;
    	gSimulation.limiterCount -= 1;
    }

    /// <summary>
    /// Drives the limiter's state machine. Mode 2 waits limiterWaitTime after the last DecLimiter
    /// and then switches to mode 3. Mode 3 adds one charge per limiterFillInterval until the count
    /// reaches 5, then returns to mode 1, where nothing happens. Returns true only on calls that
    /// added a charge.
    /// </summary>
    public static bool UpdateLimiter()
    {
    	bool triggerLimiterUpdate = false;
    	
        if (gSimulation.limiterMode == 2)
        {
            float currentStamp = Time.time;
            float waitedTime = currentStamp - gSimulation.limiterWaitingStartStamp;
            
            if (waitedTime > gSimulation.limiterWaitTime)
            {
                gSimulation.limiterMode = 3;
            }
        }
        else if (gSimulation.limiterMode == 3)
        {
            float currentStamp = Time.time;
            // limiterLastFillStamp is not reset on entering mode 3, so an old stamp lets the first
            // charge arrive on the very next call.
            float difStamp = currentStamp - gSimulation.limiterLastFillStamp;
            
            if (difStamp > gSimulation.limiterFillInterval)
            {
                gSimulation.limiterCount += 1;
                gSimulation.limiterLastFillStamp = currentStamp;
                triggerLimiterUpdate = true;
                
                if (gSimulation.limiterCount == 5)
                {
                    gSimulation.limiterMode = 1;
                }
            }
        }

        return triggerLimiterUpdate;
    }
    
    /// <summary>
    /// Counts the regen timer down by one per call once more than a second has passed since the
    /// last step, so a longer gap between calls still moves it by only one. When it passes 0 it
    /// wraps to the online regen rate; e.g. with rate 30 the values run 1, 0, then 30 instead of
    /// -1.
    /// </summary>
    public static int DecRegenTimer()
    {
        float currentStamp = Time.time;
        float dif = currentStamp - gSimulation.regenTimerLastUpdateStamp;
        
        if (dif > 1)
        {
            gSimulation.regenTimer-=1;
            gSimulation.regenTimerLastUpdateStamp = currentStamp;
            
            if (gSimulation.regenTimer == -1) {
            	gSimulation.regenTimer = GetOnlineRegenRate();
            	gSimulation.regenTimerLastUpdateStamp = currentStamp;
        	}
        }
        
        return gSimulation.regenTimer;
    }


    
    /// <summary>
    /// Each chip getter below reads value1 from upgradesChip for its own chip id at that chip's
    /// current upgrade level.
    /// </summary>
    public static int GetXPForXPCoin()
    {
        int level = cUpgradesData.GetUpgradeLevel(UpgradeType.Chip, 2);
        string key = "2_" + level;
                
        int xpCount = (int)gEconomy.upgradesChip[key].value1;
        
        return xpCount;
    }

    /// <summary>
    /// The stored value is scaled by 100, so 0.25 becomes a karma fill of 25.
    /// </summary>
    public static float GetKarmaForKarmaCoin()
    {
        int level = cUpgradesData.GetUpgradeLevel(UpgradeType.Chip, 4);
        string key = "4_" + level;
                
        float karmaFill = gEconomy.upgradesChip[key].value1*100;
        
        return karmaFill;
    }
    
    public static float GetGoldBarCoinPercentage()
    {
        int level = cUpgradesData.GetUpgradeLevel(UpgradeType.Chip, 1);
        string key = "1_" + level;
                
        float goldBarPercentage = gEconomy.upgradesChip[key].value1;
        
        return goldBarPercentage;
    }

    /// <summary>
    /// Random.value lies between 0 and 1, so value1 acts as the chance of 2 bucks; e.g. 0.3 gives 2
    /// about 30% of the time and 1 otherwise.
    /// </summary>
    public static int GetDollarsForPremiumCoin()
    {
        int level = cUpgradesData.GetUpgradeLevel(UpgradeType.Chip, 9);
        string key = "9_" + level;
                
        float rate = gEconomy.upgradesChip[key].value1;
        float value = UnityEngine.Random.value;
        int earnedBucks = 0;

        if (value < rate) {
            earnedBucks = 2;
        } else {
            earnedBucks = 1;
        }
        
        return earnedBucks;
    }

    public static int GetCoinsForBlitzCoin()
    {
        int level = cUpgradesData.GetUpgradeLevel(UpgradeType.Chip, 5);
        string key = "5_" + level;
                
        int coins = (int)gEconomy.upgradesChip[key].value1;
        
        return coins;
    }
    
    public static float GetTimeForPortalCoin()
    {
        int level = cUpgradesData.GetUpgradeLevel(UpgradeType.Chip, 7);
        string key = "7_" + level;
                
        float time = gEconomy.upgradesChip[key].value1;
        
        return time;
    }

    /// <summary>
    /// Push distance past the dozer's max position: a karma bonus of 1, 2 or 3 units plus one
    /// upgrade unit per level. E.g. mid karma at upgrade level 2 gives dozerMaxPos +
    /// 2*megaKarmaLevelUnit + 2*megaUpgradeUnit.
    /// </summary>
    public static float GetPushForMegaDozer()
    {
        float karma = cTableCurrentKarmas.GetKarmaFillForCurrentTable();

        int level = cUpgradesData.GetUpgradeLevel(UpgradeType.Karma, 3);
        int bonus = 1;
        
        if (karma >= gEconomy.generalSettings.maxKarma) {
            bonus = 3;
        } else if (karma >= gEconomy.generalSettings.midKarma) {
            bonus = 2;
        }

        float push = gSimulation.dozerMaxPos + (bonus * gSimulation.megaKarmaLevelUnit) + (level * gSimulation.megaUpgradeUnit);

        return push;
    }
    
    /// <summary>
    /// Picks value3, value2 or value1 by karma tier and doubles the result; e.g. value2 of 4 at mid
    /// karma returns 8.
    /// </summary>
    public static float GetQuakeDuration()
    {
        int level = cUpgradesData.GetUpgradeLevel(UpgradeType.Karma, 2);
        string key = "2_" + level;
        
        // isShieldRumble is a one-shot flag. It forces the level-2 entry (2.0f formats as "2",
        // giving key "2_2") and is cleared here, so whichever of this method or
        // GetMonkeyDrumDuration runs first consumes it.
        if (cTable.isShieldRumble) {
            key = "2_" + 2.0f;
            cTable.isShieldRumble = false;
        }
                
        float time = gEconomy.upgradesKarma[key].value3;
        float karma = cTableCurrentKarmas.GetKarmaFillForCurrentTable();
        
        if (karma >= gEconomy.generalSettings.maxKarma) {
            time = gEconomy.upgradesKarma[key].value1;
       } else if (karma >= gEconomy.generalSettings.midKarma) {
            time = gEconomy.upgradesKarma[key].value2;
        }
        
        return time*2;
    }
    
    /// <summary>
    /// Same three-tier pick as the quake, without the flag and without doubling.
    /// </summary>
    public static float GetTimeForCoinShield()
    {
        int level = cUpgradesData.GetUpgradeLevel(UpgradeType.Karma, 1);
        string key = "1_" + level;
                
        float time = gEconomy.upgradesKarma[key].value3;
        float karma = cTableCurrentKarmas.GetKarmaFillForCurrentTable();
        
        if (karma >= gEconomy.generalSettings.maxKarma) {
            time = gEconomy.upgradesKarma[key].value1;
        } else if (karma >= gEconomy.generalSettings.midKarma) {
            time = gEconomy.upgradesKarma[key].value2;
        }
        
        return time;
    }
    
    public static int GetBallsForCoinCannon()
    {
        int level = cUpgradesData.GetUpgradeLevel(UpgradeType.Karma, 4);
        string key = "4_" + level;

        // The tier value is truncated to a whole ball count.
        int balls = (int)gEconomy.upgradesKarma[key].value3;
        float karma = cTableCurrentKarmas.GetKarmaFillForCurrentTable();
        
        if (karma >= gEconomy.generalSettings.maxKarma) {
            balls = (int)gEconomy.upgradesKarma[key].value1;
        } else if (karma >= gEconomy.generalSettings.midKarma) {
            balls = (int)gEconomy.upgradesKarma[key].value2;
        }
        
        return balls;
    }

    /// <summary>
    /// Picks a tornado entry by upgrade level plus karma tier (0, 1 or 2) minus one; e.g. upgrade
    /// level 2 at max karma reads tornadoList[3]. Upgrade level 0 below midKarma would give index
    /// -1, so the upgrade must be owned. initialize is called before the list is read on every
    /// request.
    /// </summary>
    public static mTornado GetTornadoInfo()
    {
        int level = 0;
        float karma = cTableCurrentKarmas.GetKarmaFillForCurrentTable();
        
        if (karma >= gEconomy.generalSettings.maxKarma) {
            level = 2;
        } else if (karma >= gEconomy.generalSettings.midKarma && 
                karma < gEconomy.generalSettings.maxKarma) {
            level = 1;
        }
        gTornadoSettings.initialize();
        int currentLevel = cUpgradesData.GetUpgradeLevel(UpgradeType.Karma, 5);

        return gTornadoSettings.tornadoList[currentLevel + level - 1];
    }

    /// <summary>
    /// Same lookup as GetTornadoInfo, driven by karma upgrade 10 instead.
    /// </summary>
    public static mTornado GetSpirtInfo()
    {
        int level = 0;
        float karma = cTableCurrentKarmas.GetKarmaFillForCurrentTable();
        
        if (karma >= gEconomy.generalSettings.maxKarma) {
            level = 2;
        } else if (karma >= gEconomy.generalSettings.midKarma && 
                karma < gEconomy.generalSettings.maxKarma) {
            level = 1;
        }
        gTornadoSettings.initialize();
        int currentLevel = cUpgradesData.GetUpgradeLevel(UpgradeType.Karma, 10);

        return gTornadoSettings.tornadoList[currentLevel + level - 1];
    }
    
    public static float GetTimeForFence()
    {
        int level = cUpgradesData.GetUpgradeLevel(UpgradeType.Karma, 9);
        string key = "9_" + level;
                
        float time = gEconomy.upgradesKarma[key].value3;
        float karma = cTableCurrentKarmas.GetKarmaFillForCurrentTable();
        
        if (karma >= gEconomy.generalSettings.maxKarma) {
            time = gEconomy.upgradesKarma[key].value1;
        } else if (karma >= gEconomy.generalSettings.midKarma) {
            time = gEconomy.upgradesKarma[key].value2;
        }
        
        return time;
    }
    
    /// <summary>
    /// Karma is read before the one-shot flag is checked. As in GetQuakeDuration, the flag forces
    /// key "6_2" and is cleared, and the result is doubled.
    /// </summary>
    public static float GetMonkeyDrumDuration()
    {
        int level = cUpgradesData.GetUpgradeLevel(UpgradeType.Karma, 6);
        string key = "6_" + level;
    	float karma = cTableCurrentKarmas.GetKarmaFillForCurrentTable();
        
        if (cTable.isShieldRumble) {
            key = "6_" + 2.0f;
            cTable.isShieldRumble = false;
        }
        
        float time = gEconomy.upgradesKarma[key].value3;
        
        if (karma >= gEconomy.generalSettings.maxKarma) {
            time = gEconomy.upgradesKarma[key].value1;
        } else if (karma >= gEconomy.generalSettings.midKarma) {
            time = gEconomy.upgradesKarma[key].value2;
        }
        
        return time*2;
    }
    
    public static int GetUmbrellaForPigme()
    {
        int level = cUpgradesData.GetUpgradeLevel(UpgradeType.Karma, 7);
        string key = "7_" + level;
                
        int count = (int)gEconomy.upgradesKarma[key].value3;
        float karma = cTableCurrentKarmas.GetKarmaFillForCurrentTable();
        
        if (karma >= gEconomy.generalSettings.maxKarma) {
            count = (int)gEconomy.upgradesKarma[key].value1;
        } else if (karma >= gEconomy.generalSettings.midKarma) {
            count = (int)gEconomy.upgradesKarma[key].value2;
        }
        
        return count;
    }

    /// <summary>
    /// Same formula as GetPushForMegaDozer, but it uses karma upgrade 8 and the karma passed in
    /// rather than the current table's fill.
    /// </summary>
    public static float GetPushForAngryMonkeyMegaDozer(float karma)
    {
        int level = cUpgradesData.GetUpgradeLevel(UpgradeType.Karma, 8);
        
        int bonus = 1;

        if (karma >= gEconomy.generalSettings.maxKarma) {
            bonus = 3;
        } else if (karma >= gEconomy.generalSettings.midKarma) {
            bonus = 2;
        }

        float push = gSimulation.dozerMaxPos + (bonus * gSimulation.megaKarmaLevelUnit) + (level * gSimulation.megaUpgradeUnit);

        return push;
    }


    //=====================================================
    //	GET UPGRADES - CHIPS - KARMA - COINS
    //
    //=====================================================
    public static mRecipe GetRecipeForUpgrade(UpgradeType upgradeType_, int upgradeId, int level)
    {
        // Any type other than Chip or Karma falls through to the special table.
        if (upgradeType_ == UpgradeType.Chip) {
            return GetRecipeForCoinUpgrade(upgradeId, level);
        } else if (upgradeType_ == UpgradeType.Karma) {
            return GetRecipeForKarmaUpgrade(upgradeId, level);
        } else {
            return GetRecipeForSpecialUpgrade(upgradeId, level);
        }
    }
    
    /// <summary>
    /// Copies the three prize/count pairs of one upgrade step from the chip table into a new
    /// recipe. The karma and special versions below do the same on their own tables.
    /// </summary>
    public static mRecipe GetRecipeForCoinUpgrade(int chipId, int level)
    {
        string key = chipId + "_" + level;
        
        mRecipe recipe = new mRecipe();
        
        recipe.prize1 = gEconomy.upgradesChip[key].prize1;
        recipe.prize1Count = gEconomy.upgradesChip[key].prize1Count;
        
        recipe.prize2 = gEconomy.upgradesChip[key].prize2;
        recipe.prize2Count = gEconomy.upgradesChip[key].prize2Count;
        
        recipe.prize3 = gEconomy.upgradesChip[key].prize3;
        recipe.prize3Count = gEconomy.upgradesChip[key].prize3Count;
        
        return recipe;
    }
    
    public static mRecipe GetRecipeForKarmaUpgrade(int coinId, int level)
    {
        string key = coinId + "_" + level;
        
        mRecipe recipe = new mRecipe();
        
        recipe.prize1 = gEconomy.upgradesKarma[key].prize1;
        recipe.prize1Count = gEconomy.upgradesKarma[key].prize1Count;
        
        recipe.prize2 = gEconomy.upgradesKarma[key].prize2;
        recipe.prize2Count = gEconomy.upgradesKarma[key].prize2Count;
        
        recipe.prize3 = gEconomy.upgradesKarma[key].prize3;
        recipe.prize3Count = gEconomy.upgradesKarma[key].prize3Count;
        
        return recipe;
    }

    public static mRecipe GetRecipeForSpecialUpgrade(int coinId, int level)
    {
        string key = coinId + "_" + level;
        
        mRecipe recipe = new mRecipe();
        
        recipe.prize1 = gEconomy.upgradesSpecial[key].prize1;
        recipe.prize1Count = gEconomy.upgradesSpecial[key].prize1Count;
        
        recipe.prize2 = gEconomy.upgradesSpecial[key].prize2;
        recipe.prize2Count = gEconomy.upgradesSpecial[key].prize2Count;
        
        recipe.prize3 = gEconomy.upgradesSpecial[key].prize3;
        recipe.prize3Count = gEconomy.upgradesSpecial[key].prize3Count;
        
        return recipe;
    }

    /// <summary>
    /// Builds one to three prize ids from chip 8's current step. value1 sets the highest id of the
    /// first draw, and value2 sets the number of draws, forced to 1 when it falls outside 1 to 3.
    /// </summary>
    public static List<int> GetPrizeIdsForPrizeCoin()
    {
        int level = cUpgradesData.GetUpgradeLevel(UpgradeType.Chip, 8);
        List<int> listPrizeIds = new List<int>();
        string key = 8 + "_" + level;
        int rareness = (int)gEconomy.upgradesChip[key].value1;
        
        int amountOfPrizes = (int)gEconomy.upgradesChip[key].value2;
        if (amountOfPrizes < 1 || amountOfPrizes > 3) {
            amountOfPrizes = 1;
        }         
        
        switch (amountOfPrizes) {
            case 1:
                // Integer Random.Range excludes its upper bound, hence rareness+1; e.g. rareness 4
                // draws from 1 to 4.
                listPrizeIds.Add(UnityEngine.Random.Range(1,rareness+1));
                break;
            case 2:
                listPrizeIds.Add(UnityEngine.Random.Range(1,rareness+1));
                // This bound comes from the upgrade level itself; e.g. level 5 draws 1 or 2.
                listPrizeIds.Add(UnityEngine.Random.Range(1,level-2));
                break;
            case 3:
                listPrizeIds.Add(UnityEngine.Random.Range(1,rareness+1));
                // Fixed ranges: 4 or 5, then 1 or 2.
                listPrizeIds.Add(UnityEngine.Random.Range(4,6));
                listPrizeIds.Add(UnityEngine.Random.Range(1,3));
                break;
        }
        return listPrizeIds;
    }
    
    /// <summary>
    /// Returns four chip ids: two drawn from the eligible ids, then chip 2 twice. An id is eligible
    /// when an entry carrying it has a quality at or below chip 10's value1. Ids 2 and 3 are never
    /// drawn.
    /// </summary>
    public static List<int> GetCoinIdsForJokerCoin()
    {
        int level = cUpgradesData.GetUpgradeLevel(UpgradeType.Chip, 10);
        List<int> listPrizeIds = new List<int>();
        string key = 10 + "_" + level;
        int maxQuality = (int)gEconomy.upgradesChip[key].value1;
        
        List<int> validatedQuality = new List<int>();
        foreach (KeyValuePair<string, mUpgradeChip> entry in gEconomy.upgradesChip) {
            // The id is taken from the key's first character; e.g. "5_3" gives 5.
            int quality = (int)(Char.GetNumericValue(entry.Key[0]));
            if (quality == 2 || quality == 3) {
                continue;
            }

            // Each id is added once, on the first entry with a low enough quality.
            if (!validatedQuality.Contains(quality)) {
                if (entry.Value.quality <= maxQuality) {
                    validatedQuality.Add(quality);
                }
            }
        }

        // Draws may repeat, and at least one eligible id must exist for the index to be valid.
        for (int i = 0; i < 2; i++) {
            int rand = UnityEngine.Random.Range(0, validatedQuality.Count);
            listPrizeIds.Add(validatedQuality[rand]);
        }
        listPrizeIds.Add(2); // XP 
        listPrizeIds.Add(2); // XP again

        return listPrizeIds;
    }
    
    public static int GetOnlineRegenRate()
    {
        return gSimulation.fixedOnlineRegenRate;
    }
    
    /// <summary>
    /// Offline regen time is the level's base value plus special upgrade 1's value2.
    /// </summary>
    public static int GetOfflineRegenRate()
    {
        int level = gEconomy.levels[cMasterPrefs.Instance.Level].coinRegenOffline;
        
        int upLevel = cUpgradesData.GetUpgradeLevel(UpgradeType.Special, 1);
        string key = 1 + "_" + upLevel;
                
        int extra = (int)gEconomy.upgradesSpecial[key].value2;
        
        return level + extra;
    }
    
    /// <summary>
    /// The regen cap is the level's base value plus special upgrade 2's value1; e.g. a base of 50
    /// and an extra of 10 give 60.
    /// </summary>
    public static int GetRegenMax()
    {
        int upLevel = cUpgradesData.GetUpgradeLevel(UpgradeType.Special, 2);
        
        int level = gEconomy.levels[cMasterPrefs.Instance.Level].coinRegenLimit;
        string key = 2 + "_" + upLevel;
        int extra = (int)gEconomy.upgradesSpecial[key].value1;
        
        return (level + extra);
    }

    public static int GetXPToNextLevel()
    {
        // Returns 0 at the level cap, where no next threshold exists.
        if (cMasterPrefs.Instance.Level == 999) return 0;
        
        int nextlevelXP = gEconomy.levels[cMasterPrefs.Instance.Level+1].exp;
        
        return (nextlevelXP - cMasterPrefs.Instance.XP);
    }

    
    //================================================================
    //
    // LIMITED CURRENCIES -----------------------------------------------
    //
    //================================================================
    public static int AddSpinTokens(int tokens)
    {
        cMasterPrefs.Instance.SpinTokens += tokens;
            
        return cMasterPrefs.Instance.SpinTokens;
    }

    public static int AddDiamond(int diamond)
    {
        cMasterPrefs.Instance.Diamonds += diamond;

        // Every diamond gain rechecks the diamond achievement.
        cLeaderboards.ValidateWinADiamondAchievement();

        return cMasterPrefs.Instance.Diamonds;
    }

    public static int AddCoins(int coins)
    {
        cMasterPrefs.Instance.Coins += coins;

        return cMasterPrefs.Instance.Coins;
    }
    
    public static void AddBucks(int amount)
    {
        cMasterPrefs.Instance.Dollars += amount;
    }
    
    public static void AddCoinScore(int coinScore)
    {
        // Do not adding more than an integer field max value
        if (cMasterPrefs.Instance.CoinScore >= int.MaxValue) {
            return;
        }
        // Adds in long and then clamps, so e.g. int.MaxValue - 5 plus 10 lands on int.MaxValue
        // instead of wrapping to a negative value.
        cMasterPrefs.Instance.CoinScore = (int)Math.Min((long)cMasterPrefs.Instance.CoinScore + coinScore, int.MaxValue);

        // Check coinscore tiers
        cLeaderboards.ValidateCoinsAchievement();
    }

    public static void AddPrizeDropperCoins()
    {
        // Grants at most 3 coins until ResetPrizeCoinLimit is called. ResetPrizeDroperCoins clears
        // the saved count but not this limit.
        if (PrizeCoinLimit < 3) {
            PrizeCoinLimit++;
            cMasterPrefs.Instance.PrizeDropperCoins++;
        }
    }

    public static void ResetPrizeDroperCoins()
    {
        cMasterPrefs.Instance.PrizeDropperCoins = 0;
    }

    public static int SubCoins(int coins)
    {
        cMasterPrefs.Instance.Coins -= coins;

        return cMasterPrefs.Instance.Coins;
    }

    //================================================================
    //
    // UNLIMITED & LIMITED CURRENCIES ---------------------------------
    //
    //================================================================

    public static void AddGoldbars(int quantity)
    {
        cMasterPrefs.Instance.GoldBars += quantity;
    }
    
    public static int AddDollars(int dollars)
    {
        cMasterPrefs.Instance.Dollars += dollars;
        
        return cMasterPrefs.Instance.Dollars;
    }
    
    public static void AddKarma(float karma)
    {
        // Karma goes into the current table's fill, not into saved prefs.
        cTableCurrentKarmas.UpdateKarmaFillForCurrentTable(karma);
    }

    public static void AddPotions(int amount)
    {
        cMasterPrefs.Instance.InstantKarmaCount += amount;
    }

    public static void SubPotions(int amount)
    {
        cMasterPrefs.Instance.InstantKarmaCount -= amount;
    }

    /// <summary>
    /// Counts ocean table slots that currently hold a spawned object; empty slots are skipped.
    /// </summary>
    public static int GetTableCoinsCount()
    {
        int counter = 0;
        foreach (mTableInstance instance in gSimulation.tableItems_Ocean)
        {
            if(instance.instance != null)
            {
                counter++;
            }
        }
        
        return counter;
    }

    //===========================================================	
    public static bool HasEnoughBonusCoins(int quantity)
    {
        return cMasterPrefs.Instance.GoldBars >= quantity;
    }

    //===========================================================
    // Used to buy upgrade with dollars instead of chips
    //===========================================================
    public static bool HasEnoughPartyBucks(int quantity)
    {
        if (cMasterPrefs.Instance.Dollars >= quantity)
        {
            return true;
        }
        else
        {
            return false;
        }
    }

    public static bool IsLoginDialogCanceled()
    {
        return cMasterPrefs.Instance.LoginDailogCanceled == 1;
    }
    
    public static void CancelLoginDialog()
    {
        cMasterPrefs.Instance.LoginDailogCanceled = 1;
    }
    
    public static void LoginDialogShown()
    {
        // Stores the time as a float Unix timestamp. LoginDialogShownStamp returns the time
        // elapsed since then, in the same units.
        cMasterPrefs.Instance.LoginDailogShownTime = (float)cNotifications.ConvertToUnixTimestamp(DateTime.UtcNow);
    }
    
    public static float LoginDialogShownStamp()
    {
        return (float)(cNotifications.ConvertToUnixTimestamp(DateTime.UtcNow) - cMasterPrefs.Instance.LoginDailogShownTime);
    }

    public static void SetWelcomeBackDialogInfo()
    {
        // Shows the dialog only on the main menu and only when the offline gap reaches the offline
        // regen time. Regen coins are consumed, while incentive coins are added to the earned
        // total but left in gSimulation.
        if (gSimulation.difLastTimeStamp < GetOfflineRegenRate() || cUI.activeId != cUI.UI.mainMenu) return;

        mWelcomeBackDialogInfo info;
        info = new mWelcomeBackDialogInfo();

        if (gSimulation.regenCoins > 0) {
            info.earnedCoins = gSimulation.regenCoins;
            gSimulation.regenCoins = 0;
        }
        if (gSimulation.incentiveCoins > 0) {
            info.incentiveCoins = gSimulation.incentiveCoins;
        }
        info.earnedCoins = info.earnedCoins + gSimulation.incentiveCoins;

        info.level = cMasterPrefs.Instance.Level;
        info.currentCoins = cMasterPrefs.Instance.Coins;
        info.xpToNextLevel = cData.GetXPToNextLevel();
        info.regenLimit = cData.GetRegenMax();
        info.playRegenTime = cData.GetOnlineRegenRate();
        info.offlineRegenTime = cData.GetOfflineRegenRate();

        int spinTokensToAward = 0;
        DateTime nextAwardTimeStamp = cMasterPrefs.Instance.NextAwardTimeStamp;
        // Daily spin tokens: once today reaches the stored award date, playing on that exact date
        // extends the streak and any later date restarts it at 1. The award equals the streak.
        // E.g. an award on Monday stores Tuesday; returning Tuesday gives 2 tokens, returning
        // Thursday gives 1, and a second visit on Monday gives none.
        int dateResult = DateTime.Now.Date.CompareTo(nextAwardTimeStamp.Date);
        if (dateResult >= 0)
        {
            if (DateTime.Now.Date.Equals(nextAwardTimeStamp.Date)) {
                cMasterPrefs.Instance.ConsectivePlayDays++;
            } else {
                cMasterPrefs.Instance.ConsectivePlayDays = 1;
            }
            spinTokensToAward = cMasterPrefs.Instance.ConsectivePlayDays;
            // The next stamp is now plus one day in local time; only its date part is compared
            // later.
            cMasterPrefs.Instance.NextAwardTimeStamp = DateTime.Now.AddDays(1);
        }
        info.spinTokensToAward = spinTokensToAward;

        cHudDialogs.ShowWelcomeBackDialog(info);
    }

    /// <summary>
    /// Spawns one table object per queued level-up reward. The prefab is chosen by reward type, and
    /// for chips by chip id. Each spawn plays the appear sound and gets the spawn effect attached.
    /// </summary>
    public static void SpawnLevelupReward()
    {
        GameObject reward = null;
        
        foreach (mlevelupReward rewardItem in gSimulation.levelupRewards)
        {
            if (rewardItem.rewardType == mlevelupReward.RewardType.token)
            {
                reward = cSpawner.TableSpawn(cSpawner.coinRefData.spinToken);
            }
            else if (rewardItem.rewardType == mlevelupReward.RewardType.coins25)
            {
                reward = cSpawner.TableSpawn(cSpawner.coinRefData.coin25);
            }
            else if (rewardItem.rewardType == mlevelupReward.RewardType.potions)
            {
                reward = cSpawner.TableSpawn(cSpawner.coinRefData.potion);
            }
            else if (rewardItem.rewardType == mlevelupReward.RewardType.chips)
            {
                GameObject provider = cSpawner.coinRefData.coinTypeBonus;

                // Chip ids 1 and 3, and any unlisted id, use the bonus chip prefab.
                switch (rewardItem.chipId)
                {
                    case 2: provider = cSpawner.coinRefData.coinTypeXP; break;
                    case 4: provider = cSpawner.coinRefData.coinTypeKarma; break;
                    case 5: provider = cSpawner.coinRefData.coinTypeBlitz; break;
                    case 6: provider = cSpawner.coinRefData.coinTypeComet; break;
                    case 7: provider = cSpawner.coinRefData.coinTypeSidePortal; break;
                    case 8: provider = cSpawner.coinRefData.coinTypePrize; break;
                    case 9: provider = cSpawner.coinRefData.coinTypePremium; break;
                    case 10: provider = cSpawner.coinRefData.coinTypeJoker; break;
                    default: provider = cSpawner.coinRefData.coinTypeBonus; break;
                }

                reward = cSpawner.TableSpawn(provider);
            }
            
            if (rewardItem != null)
            {
                cAudio.PlaySound(cAudio.Sound.specialAppear);

                Quaternion rot = Quaternion.Euler(0, 0, 0);
                GameObject pfx_appear = (GameObject)MonoBehaviour.Instantiate(cSpawner.coinRefData.pfx_special_spawn, reward.transform.position, rot);
                // The effect is parented to the reward so that it moves with it.
                pfx_appear.transform.parent = reward.transform;
            }
        }
    }

    public static string GetNameStringForId(int id, UpgradeType upgradeType)
    {
        // Stays empty for an out-of-range id or an unhandled type; karma names go through the
        // quest substitution.
        string name = string.Empty;

        switch (upgradeType)
        {
            case UpgradeType.Chip:
                if (id >= 0 && id < CoinNameStrings.Length) name = CoinNameStrings[id];
                break;
            case UpgradeType.Karma:
                if (id >= 0 && id < KarmaNameStrings.Length) name = GetKarmaUpgradeName(id);
                break;
            case UpgradeType.Special:
                if (id >= 0 && id < SpecialsNameStrings.Length) name = SpecialsNameStrings[id];
                break;
        }

        return name;
    }

    private static string GetKarmaUpgradeName(int cellID)
    {
        // Maps a zero-based id to a one-based cell. Cells 7, 8 and 9 become 11, 12 and 13 once
        // quest cards 41, 51 and 61 are revealed, and the cell is then turned back into an index;
        // e.g. id 6 with card 41 revealed reads index 10.
        cellID++;
        if (cellID == 7 && cQuestData.IsQuestCardRevealed(41))
        {
            cellID = 11;
        } 
        else if (cellID == 8 && cQuestData.IsQuestCardRevealed(51))
        {
            cellID = 12;
        }
        else if (cellID == 9 && cQuestData.IsQuestCardRevealed(61))
        {
            cellID = 13;
        }
        return KarmaNameStrings[cellID - 1];       
    }
}
