/*
 * Reads the old save data held on gPlayer (data, dataExt and storedPrizes) and rebuilds it in the
 * newer model types: table item states, per-table prize counts, upgrade states keyed by 1-based
 * id, a quest card bitmask, a zeroed achievement map and notification info. Every method is static
 * and keeps no state, and each call builds a fresh list or dictionary. Upgrade conversion pairs a
 * slot from an old array (research start time and slot state) with a level read from a separate
 * named field, so an id's position in the array decides which level field it gets.
 */
using UnityEngine;
using System.Collections.Generic;


public static class cMasterPrefsConverter 
{

    /// <summary>
    /// Picks the old item list by table: ocean reads gPlayer.data, jungle reads gPlayer.dataExt.
    /// Any other id logs an error and leaves the list null, which the next check reports a second
    /// time and turns into a null return, so callers must handle null.
    /// </summary>
    public static List<mTableItemState> GetConvertedTableItems(int tableId)
    {
        List<mTableItem> oldTableItems = null;
        switch( tableId)
        {
        case gConstants.oceanTableId:
            oldTableItems = gPlayer.data.tableItems;
            break;
        case gConstants.jungleTableId:
            oldTableItems = gPlayer.dataExt.tableItems_Jungle;
            break;
        default:
            Debug.LogError("Invalid tableId: " + tableId);
            break;
        }
        
        if ( oldTableItems == null)
        {
            Debug.LogError("No previous data was found for tableId: "+ tableId);
            return null;
        }
        
        List<mTableItemState> convertedTableItemStates = new List<mTableItemState>();
        // Keeps the old order and count: one new mTableItemState per old item, each filled by its
        // own Populate call.
        foreach( mTableItem eachOldTableItem in oldTableItems )
        {
            mTableItemState eachConvertedItemState = new mTableItemState();
            eachConvertedItemState.Populate( eachOldTableItem );
            convertedTableItemStates.Add( eachConvertedItemState );
        }
        
        return convertedTableItemStates;
        
    }
    
    /// <summary>
    /// Builds prize ids 1 through 10 from the ten stored prize fields. Each field is a 2D array
    /// indexed [tableId, color], so the same tableId picks this table's row in every one; for key 3
    /// the yellow, blue and red counts come from prize3[tableId, each colour].totalCount.
    /// </summary>
    public static Dictionary<int, mPrizeSet> GetConvertedPrizes(int tableId)
    {   
        // Previously we have no information as to whether a prize was added or not added!! therefore new data will not have any knowledge beyond that. 
        // However the effects will be minimal: A player having over 20 wood and then loogign into the game after update, would have 0 wood
        
        Dictionary<int, mPrizeSet> tablePrizesDict = new Dictionary<int, mPrizeSet>();

        ConvertPrize(1, gPlayer.storedPrizes.prize1, tableId, tablePrizesDict);
        ConvertPrize(2, gPlayer.storedPrizes.prize2, tableId, tablePrizesDict);
        ConvertPrize(3, gPlayer.storedPrizes.prize3, tableId, tablePrizesDict);
        ConvertPrize(4, gPlayer.storedPrizes.prize4, tableId, tablePrizesDict);
        ConvertPrize(5, gPlayer.storedPrizes.prize5, tableId, tablePrizesDict);
        ConvertPrize(6, gPlayer.storedPrizes.prize6, tableId, tablePrizesDict);
        ConvertPrize(7, gPlayer.storedPrizes.prize7, tableId, tablePrizesDict);
        ConvertPrize(8, gPlayer.storedPrizes.prize8, tableId, tablePrizesDict);
        ConvertPrize(9, gPlayer.storedPrizes.prize9, tableId, tablePrizesDict);
        ConvertPrize(10, gPlayer.storedPrizes.prize10, tableId, tablePrizesDict);
        
        
        return tablePrizesDict;
    }
    
    /// <summary>
    /// Reads only the three colour columns and their totalCount; tableId must be a valid first
    /// index of prize2D or the access throws. Add throws on a repeated prizeId, which
    /// GetConvertedPrizes never passes since it uses 1 to 10 once each.
    /// </summary>
    private static void ConvertPrize( int prizeId , mPrizeStored[,] prize2D , int tableId, Dictionary<int, mPrizeSet> tablePrizesDict  )
    {
        mPrizeSet prize = new mPrizeSet();
        prize.yellowCount =prize2D[tableId, gConstants.coinColorYellow].totalCount;
        prize.blueCount = prize2D[tableId, gConstants.coinColorBlue].totalCount;
        prize.redCount = prize2D[tableId, gConstants.coinColorRed].totalCount;
        tablePrizesDict.Add(prizeId, prize);
    }
    
    /// <summary>
    /// Chip and Karma have their own converters; every other UpgradeType value, not only Special,
    /// falls through to the special converter.
    /// </summary>
    public static Dictionary<int, mUpgradeState> GetConvertedUpgrades( UpgradeType upgradeType_)
    {
        if( upgradeType_ == UpgradeType.Chip)
        {
            return GetConvertedCoinUpgrades();
        }
        else if( upgradeType_ == UpgradeType.Karma)
        {
            return GetConvertedKarmaUpgrades();
        }
        else
        {
            return GetConvertedSpecialUpgrades();
        }
    }
    
    /// <summary>
    /// Keys run from 1 to coinUpgrades.Length, array index plus one. Research time and slot state
    /// come from the slot, while the level comes from a named field through GetOldCoinLevelById, so
    /// an array longer than 10 gives extra entries level 0 and an error log each.
    /// </summary>
    private static  Dictionary<int, mUpgradeState> GetConvertedCoinUpgrades()
    {
        Dictionary<int, mUpgradeState> coinUpgrades = new Dictionary<int, mUpgradeState>();
        
        int coinCount = gPlayer.data.coinUpgrades.Length;
        for( int index =0 ; index < coinCount  ; index++)
        {
            mUpgradeSlot oldUpdgradeInfo = gPlayer.data.coinUpgrades[index];
            mUpgradeState newUpgradeStatus = new mUpgradeState();
            newUpgradeStatus.SetResearchTime( oldUpdgradeInfo.researchStartTime );
            newUpgradeStatus.slotState = oldUpdgradeInfo.slotState;
            int coinId = index +1;
            newUpgradeStatus.upgradelevel = GetOldCoinLevelById(coinId);
            coinUpgrades.Add( coinId , newUpgradeStatus);
        }
        
        return coinUpgrades;
    }
    
    /// <summary>
    /// Fixed mapping of coin ids 1 to 10 onto the old per-coin level fields; it has to follow the
    /// order of gPlayer.data.coinUpgrades for each level to land on its slot.
    /// </summary>
    private static int GetOldCoinLevelById( int coinId) 
    {
        switch( coinId) 
        {
        case 1: return gPlayer.data.levelBonusCoin;
            
        case 2: return gPlayer.data.levelXPCoin;
            
        case 3: return gPlayer.data.levelMagnetCoin;
            
        case 4: return gPlayer.data.levelKarmaCoin;
            
        case 5: return gPlayer.data.levelCoinBlitz;
            
        case 6: return gPlayer.data.levelCometCoin;
            
        case 7: return gPlayer.data.levelSidePortalCoin;
            
        case 8: return gPlayer.data.levelPrizeCoin;
            
        case 9: return gPlayer.data.levelPremiumCoin;
            
        case 10: return gPlayer.data.levelJokerCoin;   
            
        default:
            Debug.LogError("Invalid coinId passed to GetOldCoinLevelById() :" + coinId);
            return 0;
        }
    }
    
    /// <summary>
    /// Karma ids run across two old arrays: the first 4 slots of gPlayer.data.karmaUpgrades become
    /// ids 1 to 4, then the first 6 slots of gPlayer.dataExt.karmaUpgrades become ids 5 to 10,
    /// because karmaId keeps counting through both loops. Both arrays must be at least that long or
    /// indexing throws.
    /// </summary>
    private static  Dictionary<int, mUpgradeState> GetConvertedKarmaUpgrades()
    {
        Dictionary<int, mUpgradeState> karmaUpgrades = new Dictionary<int, mUpgradeState>();
        int oldKarmaUpgradesCount  = 4;
        
        int karmaId = 1;
        for( int index =0 ; index < oldKarmaUpgradesCount  ; index++)
        {
            ConvertKarmaUpgrade( karmaId, gPlayer.data.karmaUpgrades[index], karmaUpgrades);
            karmaId++;   
        }
        
        oldKarmaUpgradesCount = 6;            
        for( int index =0 ; index < oldKarmaUpgradesCount  ; index++)
        {
            ConvertKarmaUpgrade( karmaId, gPlayer.dataExt.karmaUpgrades[index], karmaUpgrades);
            karmaId++;   
        }
        
        return karmaUpgrades;
    }
    
    private static void ConvertKarmaUpgrade( int karmaId, mUpgradeSlot oldInfo , Dictionary<int, mUpgradeState> karmaUpgrades)
    {
        mUpgradeState newUpgradeStatus = new mUpgradeState();
        newUpgradeStatus.SetResearchTime( oldInfo.researchStartTime);
        newUpgradeStatus.slotState = oldInfo.slotState;
        newUpgradeStatus.upgradelevel = GetOldKarmaLevelById(karmaId);
        karmaUpgrades.Add( karmaId, newUpgradeStatus);
    }
    
    /// <summary>
    /// Maps the continuous ids back to old level fields: 1 to 4 read gPlayer.data, 5 to 10 read
    /// gPlayer.dataExt. The cases are not in numeric order, so read them by value; for example
    /// dataExt slot index 2 becomes id 7 and takes levelPowerupPigme.
    /// </summary>
    private static int GetOldKarmaLevelById( int karmaId)
    {
        switch(karmaId) {
            
        case 1:  return gPlayer.data.levelPowerupCoinCage;            
        case 2:  return gPlayer.data.levelPowerupCoinQuake;            
        case 3:  return gPlayer.data.levelPowerupMegaDozer;            
        case 4:  return gPlayer.data.levelPowerupCoinCannon;            
        case 5:  return gPlayer.dataExt.levelPowerupTornado;            
        case 9:  return gPlayer.dataExt.levelPowerupFence;            
        case 6:  return gPlayer.dataExt.levelPowerupMonkeyDrum;            
        case 8:  return gPlayer.dataExt.levelPowerupAngryMonkey;            
        case 7:  return gPlayer.dataExt.levelPowerupPigme;            
        case 10:  return gPlayer.dataExt.levelPowerupSpirt;      
            
        default:
            Debug.LogError("Invalid karmaId passed to GetOldKarmaLevelById() :" + karmaId);
            return 0;
        }
    }
    
    
    
    /// <summary>
    /// Same pattern as the coin converter, but GetOldSpecialLevelById knows only ids 1 to 4, so a
    /// fifth slot would get level 0 with an error log.
    /// </summary>
    private static  Dictionary<int, mUpgradeState> GetConvertedSpecialUpgrades()
    {
        Dictionary<int, mUpgradeState> specialUpgrades = new Dictionary<int, mUpgradeState>();
        int oldSpecialUpgradesCount  = gPlayer.data.specialUpgrades.Length;
        
        for( int index =0 ; index < oldSpecialUpgradesCount  ; index++)
        {
            int specialId = index +1;
            mUpgradeSlot oldInfo = gPlayer.data.specialUpgrades[index];
            mUpgradeState newUpgradeStatus = new mUpgradeState();
            newUpgradeStatus.SetResearchTime( oldInfo.researchStartTime);
            newUpgradeStatus.slotState = oldInfo.slotState;
            newUpgradeStatus.upgradelevel = GetOldSpecialLevelById(specialId);
            specialUpgrades.Add( specialId, newUpgradeStatus);
        }
        
        return specialUpgrades;
    }
    
    private static int GetOldSpecialLevelById( int specialId) 
    {
        switch( specialId) 
        {
        case 1: return gPlayer.data.levelCoinRegenTime;
            
        case 2: return gPlayer.data.levelCoinRegenTotal;
            
        case 3: return gPlayer.data.levelPrizeLuck;
            
        case 4: return gPlayer.data.levelSpecialCoinLuck;
            
        default:
            Debug.LogError("Invalid specialId passed to GetOldSpecialLevelById() :" + specialId);
            return 0;
        }
    }
    
    /// <summary>
    /// Packs one old card's 12 cell flags into an int where bit i is set when cell i was unlocked;
    /// cells 0 and 2 alone give 1 + 4 = 5. An out-of-range tierId logs and returns 0, a mask with
    /// no cells unlocked.
    /// </summary>
    public static int GetConvertedQuestCardState(int tierId)
    {
        if( tierId < 0 || tierId > cQuestData.MAX_QUEST)
        {
            Debug.LogError("Error! value is invalid."+tierId);
            return 0;   
        }
        
        // IMPORTANT: The Data stored is tierId (1 base) while the stored data is index and is index0Base
        int tierIdIndex = tierId - 1;
        
        bool[] cardData = gPlayer.dataExt.questCardsExt[tierIdIndex].cellsStateList;
        int cardState = 0;
        
        // Reads exactly 12 entries, so cellsStateList must hold at least 12 values.
        for(int index =0; index < 12 ; index++)
        {
            if( cardData[index]==false) continue;
            cardState |= (1 << index);
        }
        
        return cardState;
    }
    
    /// <summary>
    /// Achievement ids are 0-based, 0 through 39, unlike the 1-based prize and upgrade ids built
    /// above.
    /// </summary>
    public static Dictionary<int, int> InitializeAchievements()
    {
        Dictionary<int, int> achievementsDict = new Dictionary<int, int>();
        int achievementsCount = 40;
        for( int achievementId = 0; achievementId < achievementsCount; achievementId++)
        {
            // set all of them to 0
            achievementsDict.Add(achievementId, 0);
        }
        return achievementsDict;
    }
    
    /// <summary>
    /// Null means there is no old notification info to carry over; otherwise a new object is filled
    /// from the old one.
    /// </summary>
    public static mNotificationInfo GetConvertedNotification()
    {
        if( gPlayer.dataExt.notificationInfo == null)
        {
            return null;
        }
        
        mNotificationInfo notificationInfo = new mNotificationInfo();
        
        notificationInfo.PopulateWithOldData( gPlayer.dataExt.notificationInfo);
        return notificationInfo;
    }
}
