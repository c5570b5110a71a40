/*
 * A plain data holder for one player's state: settings, currencies, level and xp, per-coin and
 * power-up upgrade levels, ten stored prize arrays, table items, dozer position, karma and upgrade
 * slot arrays. Numeric fields start at zero, and the constructor adds nothing.
 */
using System.Collections.Generic;
using UnityEngine;

public class mPlayer {
    public bool inTutorialMode = false;
    public int tutorialId;

    /// <summary>
    /// soundOn and notificationsOn have no initializer, so a new player starts with both false.
    /// </summary>
    public bool soundOn;
    public bool notificationsOn;
    public int dollars = 0;
    public int coins = 0;
    public int level = 0;
    public int xp = 0;
    public int spinTokens = 0;
    public int levelBonusCoin = 0;
    public int levelXPCoin = 0;
    public int levelMagnetCoin = 0;
    public int levelKarmaCoin = 0;
    public int levelCoinBlitz = 0;
    public int levelCometCoin = 0;
    public int levelSidePortalCoin = 0;
    public int levelPrizeCoin = 0;
    public int levelPremiumCoin = 0;
    public int levelJokerCoin = 0;

    public int levelCoinRegenTime = 0;
    public int levelCoinRegenTotal = 0;

    public int levelPrizeLuck = 0;
    public int levelSpecialCoinLuck = 0;

    public int levelPowerupCoinCage = 0;
    public int levelPowerupCoinQuake = 0;
    public int levelPowerupMegaDozer = 0;
    public int levelPowerupCoinCannon = 0;
    /// <summary>
    /// Each of the ten prize arrays has three slots, and each slot holds its type's default value
    /// until assigned.
    /// </summary>
    public mPrizeStored[] prize1 = new mPrizeStored[3];
    public mPrizeStored[] prize2 = new mPrizeStored[3];
    public mPrizeStored[] prize3 = new mPrizeStored[3];
    public mPrizeStored[] prize4 = new mPrizeStored[3];
    public mPrizeStored[] prize5 = new mPrizeStored[3];
    public mPrizeStored[] prize6 = new mPrizeStored[3];
    public mPrizeStored[] prize7 = new mPrizeStored[3];
    public mPrizeStored[] prize8 = new mPrizeStored[3];
    public mPrizeStored[] prize9 = new mPrizeStored[3];
    public mPrizeStored[] prize10 = new mPrizeStored[3];
    /// <summary>
    /// tableItems starts null, unlike the fixed-size arrays around it, so it must be assigned
    /// before use.
    /// </summary>
    public List<mTableItem> tableItems;

    public UnityEngine.Vector3 dozerPos;

    public float karma = 0f;
    public int karmaType = 0;
    /// <summary>
    /// There are ten coin upgrade slots, the same count as the ten level...Coin fields above,
    /// against four karma and four special slots.
    /// </summary>
    public mUpgradeSlot[] coinUpgrades = new mUpgradeSlot[10];
    public mUpgradeSlot[] karmaUpgrades = new mUpgradeSlot[4];
    public mUpgradeSlot[] specialUpgrades = new mUpgradeSlot[4];

    public mPlayer()
    {
        
    }
}
