/*
 * Tracks quest card progress from two values on cMasterPrefs: CurrentQuestCard, the tier in
 * progress, and currentQuestCardState, a bitmask of that tier's unlocked cells. Every tier below
 * the current one counts as complete with all 12 bits set, and every tier above as locked with
 * none, so only the current tier's mask is stored. UnlockQuestCell sets one bit, then
 * CalculateCardStateForCurrentQuest counts bits against the card's questCells and, when they
 * match, grants the reward while UnlockNextQuest advances the tier and clears the mask. Readiness
 * checks compare each locked cell's requirement with balances, upgrade levels and usage counters.
 */
using UnityEngine;
using System;


public static class cQuestData
{    
    /// <summary>
    /// Width of a card mask: cells use bits 0 to 11, so a full card is 4095.
    /// </summary>
    private const int TOTAL_CELLS_PER_CARD = 12;  
    /// <summary>
    /// Highest tier id; completing it triggers the final-island handling in
    /// CalculateCardStateForCurrentQuest.
    /// </summary>
    public const int MAX_QUEST = 70;
    private static bool needToCalculateNextCardStateAsWell;
    private const int CARD_DATA_NOT_LOADED = -1;
    private const int CARD_STATE_LOCKED = 0;
    private const int CARD_STATE_IN_PROGRESS= 1;
    private const int CARD_STATE_REVEALED=  2;
    // quests card state
    private static int questCardCannonState = CARD_DATA_NOT_LOADED;
    private static int questCardShieldState = CARD_DATA_NOT_LOADED;
    private static int questCardDozerState = CARD_DATA_NOT_LOADED;
    private static int questCardTornadoState = CARD_DATA_NOT_LOADED;
    private static int questCardPigmyState = CARD_DATA_NOT_LOADED;
    private static int questCardAngryMonkeyState = CARD_DATA_NOT_LOADED;
    private static int questCardFenceState = CARD_DATA_NOT_LOADED;
    private static int questCardSpiritState = CARD_DATA_NOT_LOADED;
    
    /// <summary>
    /// Acts only on the card in progress; other tiers are ignored. Example: mask 5 (cells 0 and 2)
    /// with cellId 1 becomes 7. The mask is stored before the completion check because a completed
    /// card makes UnlockNextQuest write a fresh 0 mask for the next tier, which must not be
    /// overwritten afterwards.
    /// </summary>
    public static void UnlockQuestCell( int tierId, int cellId)
    {    
        int cardState =0;
        // if the tierId is currently in Progress
        if(tierId == cMasterPrefs.Instance.CurrentQuestCard)
        {       
            // the current card state
            cardState = GetIntWithBitSet( GetCurrentTierQuestData( tierId),cellId );
            cMasterPrefs.Instance.currentQuestCardState = cardState;
            CalculateCardStateForCurrentQuest( tierId, cMasterPrefs.Instance.currentQuestCardState);
            // Runs with the original tierId even when the card just completed and CurrentQuestCard
            // has moved on.
            cQuest.RefresCellUnLockedLabel( tierId );
        }
    }
    
    /// <summary>
    /// Completion compares the bit count with this card's questCells, not with 12, so a 9-cell card
    /// is done at mask 511. gEconomy.questCardsList is indexed by tierId directly.
    /// </summary>
    public static void CalculateCardStateForCurrentQuest( int tierId, int cardState)
    {
        int cardStateCount = GetNumberOfSetBits( cardState);
        mQuestCard questCard = gEconomy.questCardsList[ tierId];
        
        if( cardStateCount == questCard.questCells)
        {
            // reward all materials
            GiveRewardOnQuestComplete( questCard);
            
            UnlockNextQuest();

            // By this point CurrentQuestCard has already moved past the last tier; only that tier
            // also hides the crown and removes the last island's quest scale.
            if(tierId == MAX_QUEST)
            {
                cQuest.refs.CrownObject.SetActive( false);
                // last one!
                cQuest.refs.questIslands[cQuest.refs.questIslands.Length-1].destroyLastQuestScale();
            }
        }
    }
    
    
    /// <summary>
    /// Gives the reward of quest.
    /// </summary>
    /// <param name="questCard">Quest card data.</param>
    private static void GiveRewardOnQuestComplete( mQuestCard questCard)
    {
        // Only Coins, Token and Potion grant anything; any other reward type gives nothing.
        switch( questCard.rewardType)
        {
        case QuestRewardTypes.Coins:      
            cMasterPrefs.Instance.Coins += questCard.rewardQuantity;
            break;
            
        case QuestRewardTypes.Token :      
            cMasterPrefs.Instance.SpinTokens += questCard.rewardQuantity;
            break;
            
        case QuestRewardTypes.Potion :      
            cMasterPrefs.Instance.InstantKarmaCount += questCard.rewardQuantity;
            break;
        }  
    }
    
    
    /// <summary>
    /// Advances the tier, resets its mask, then marks the finished tier (new value minus one)
    /// locked and raises the completed flag before the achievement check runs.
    /// </summary>
    private static void UnlockNextQuest()
    {   
        // unlock next quest
        cMasterPrefs.Instance.CurrentQuestCard = (cMasterPrefs.Instance.CurrentQuestCard + 1);

        // set all state to 0
        cMasterPrefs.Instance.currentQuestCardState = ResetCardStates( cMasterPrefs.Instance.CurrentQuestCard );
        
        cPool.InitializeNeededPool(1);
        
        cQuest.SetQuestCardLocked( cMasterPrefs.Instance.CurrentQuestCard - 1 );
        cQuest.isQuestCompleted = true;
        cLeaderboards.ValidateQuestCardsAchievement();
    }
    
    /// <summary>
    /// Returns CARD_DATA_NOT_LOADED (-1), after a log, for any tier outside 0..MAX_QUEST or other
    /// than the current one.
    /// </summary>
    private static int GetCurrentTierQuestData( int tierId)
    {
        if( tierId < 0 || tierId > cQuestData.MAX_QUEST || tierId != cMasterPrefs.Instance.CurrentQuestCard)
        {
            Debug.LogError("Error! Tier is invalid."+tierId);
            return cQuestData.CARD_DATA_NOT_LOADED;   
        }
        return cMasterPrefs.Instance.currentQuestCardState;
    }
    
    // total unlocked quest
    public static int GetUnlockedQuestCount()
    {
        // Completed tiers are those below the current one: with card 5 in progress this gives 4.
        return cMasterPrefs.Instance.CurrentQuestCard - 1;
    }
    
    /// <summary>
    /// The current card counts as revealed, along with every earlier tier.
    /// </summary>
    public static bool IsQuestCardRevealed(int tierId)
    {
        // current quest card
        return cMasterPrefs.Instance.CurrentQuestCard >= tierId;
    }
    
    public static bool IsQuestCardInProgress(int tierId)
    {
        return cMasterPrefs.Instance.CurrentQuestCard == tierId;
    }
    
    // quest States
    public static int GetQuestCardStateInfo( int tierId)
    {
        // Earlier tiers report the full mask 4095, later tiers 0, and the current tier its live
        // stored mask.
        if (tierId < cMasterPrefs.Instance.CurrentQuestCard)
        {
            return CompletedCardState(tierId);
        }
        else if( tierId > cMasterPrefs.Instance.CurrentQuestCard)
        {
            return LockedCardState(tierId);
        }
        else
        {
            return cMasterPrefs.Instance.currentQuestCardState;
        }
    }
    
    /// <summary>
    /// Returns -1 when CurrentQuestCard is 0 or less or beyond MAX_QUEST, for example 71 after the
    /// last card is finished.
    /// </summary>
    public static int GetCurrentQuestCardInProgressId( int tableId)
    {
         // if currentQuestCard is 0, return -1
        if( cMasterPrefs.Instance.CurrentQuestCard  > 0 &&
           cMasterPrefs.Instance.CurrentQuestCard <= MAX_QUEST)
        {   
            return cMasterPrefs.Instance.CurrentQuestCard;
        }
        else
        {
            return -1;
        }
    }
    

    
    // MARK:QUEST CELLS
    
    public static int GetReadyToUnlockQuestCellsOfCurrentQuest()
    {
        int currentQuestCard = cMasterPrefs.Instance.CurrentQuestCard;
        // A negative tier or one beyond MAX_QUEST yields 0 ready cells; other values go to the
        // per-cell scan.
        if( currentQuestCard < 0)
        {
            return 0;
        }
        else if ( currentQuestCard > MAX_QUEST)
        {
            return 0;
        }
        else
        {
            return GetReadyToUnlockQuestCells( currentQuestCard);
        }
        
    }
    
    // checks if the cell is ready to be be unlocked or not
    public static int GetReadyToUnlockQuestCells( int tierId )
    {
        // Counts cells of this tier that are still locked and whose requirement is met now;
        // unlocked cells are skipped and unknown cell types never count. Prize cells are checked
        // against the table now selected, not one tied to the tier.
        mQuestCard questCard = gEconomy.questCardsList[ tierId];
        
        // for each quest in cell
        int readyToUnlockedCellsCount = 0;
        for(int cellId =0; cellId < questCard.questCells; cellId++)
        {
            mQuestCell questCell = questCard.cellsList[ cellId];
            // if cell is locked, check resource
            if(IsQuestCellUnLocked(tierId, cellId))
            {
                continue;
            }
            switch( questCell.type )
            {
            case (int)QuestCellType.BonusCoin:
                if( cData.HasEnoughBonusCoins( questCell.quantity) )
                {
                    readyToUnlockedCellsCount++;
                }
                break;
            case (int)QuestCellType.PartyBuck:
                if( cData.HasEnoughPartyBucks( questCell.quantity) )
                {
                    readyToUnlockedCellsCount++;
                }
                break;
            case (int)QuestCellType.PrizeItem:
                if( cPrizeData.HasEnoughPrize( cMasterPrefs.Instance.TableId, questCell.prizeId, questCell.prizeColor, questCell.quantity) )
                {
                    readyToUnlockedCellsCount++;
                }
                break;
                
            case (int)QuestCellType.ChipUpgradeFile:
                // For upgrade cells prizeId names the upgrade id and quantity is the minimum level
                // required.
                if( cUpgradesData.GetUpgradeLevel( UpgradeType.Chip,  questCell.prizeId) >= questCell.quantity)
                {
                    readyToUnlockedCellsCount++;
                }
                break;
                
            case (int)QuestCellType.StarUpgradeFile:
                if( cUpgradesData.GetUpgradeLevel( UpgradeType.Karma,  questCell.prizeId) >= questCell.quantity)
                {
                    readyToUnlockedCellsCount++;
                }
                break;
            case (int)QuestCellType.SpecialUpgradeFile:
                if( cUpgradesData.GetUpgradeLevel( UpgradeType.Special,  questCell.prizeId) >= questCell.quantity)
                {
                    readyToUnlockedCellsCount++;
                }
                break;
                
            case (int)QuestCellType.NeedScore10E:
                if( cMasterPrefs.Instance.CoinScore >= questCell.quantity)
                {
                    readyToUnlockedCellsCount++;
                }
                break;
                
            case (int)QuestCellType.NeedScoreDiamond:
                if( cMasterPrefs.Instance.Diamonds >= questCell.quantity)
                {
                    readyToUnlockedCellsCount++;
                }
                break;
                
            case (int)QuestCellType.NeedWinOnSlot:
                if( cMasterPrefs.Instance.SlotWinUsedCount >= questCell.quantity)
                {
                    readyToUnlockedCellsCount++;
                }
                break;
                
            case (int)QuestCellType.NeedTokenUsed:
                if( cMasterPrefs.Instance.SpinWheelUsedCount >= questCell.quantity)
                {
                    readyToUnlockedCellsCount++;
                }
                break;
            
            case (int)QuestCellType.NeedKarmaPortion:
                if( cMasterPrefs.Instance.InstantKarmaUsedCount >= questCell.quantity)
                {
                    readyToUnlockedCellsCount++;
                }
                break;
            default:
                break;
            }
            
        }
        
        return readyToUnlockedCellsCount;
    }
    
    /// <summary>
    /// Exactly 12 set bits means revealed and raises needToCalculateNextCardStateAsWell; any other
    /// count, including 0, reports in progress.
    /// </summary>
    private static int GetCalculatedStateFromCardData(int cardState)
    {
        int setBits = GetNumberOfSetBits( cardState);
        
        if( setBits == cQuestData.TOTAL_CELLS_PER_CARD)  // 12
        {
            needToCalculateNextCardStateAsWell = true;
            return cQuestData.CARD_STATE_REVEALED;
        }
        
        return cQuestData.CARD_STATE_IN_PROGRESS;
    }
    
    public static bool IsQuestCellLocked( int tierId, int cellId)
    {
        return !IsQuestCellUnLocked( tierId, cellId);
    }
    
    /// <summary>
    /// Earlier tiers answer true and later tiers false for every cellId; only the current tier
    /// tests its bit.
    /// </summary>
    public static bool IsQuestCellUnLocked( int tierId, int cellId)
    {
        if( tierId < cMasterPrefs.Instance.CurrentQuestCard)
        {   
            return true;
        }
        else if(  tierId > cMasterPrefs.Instance.CurrentQuestCard)
        {
            return false;
        }
        else
        {   // reaches here while questCard is not opened.
            return  IsBitSet( cMasterPrefs.Instance.currentQuestCardState , cellId);
        }
    }
    
    public static int GetUnlockedQuestCellsCount( int tierId)
    {
        // Completed tiers report 12 whatever that card's questCells is.
        if( tierId < cMasterPrefs.Instance.CurrentQuestCard)
        {   
            return cQuestData.TOTAL_CELLS_PER_CARD;
        }
        else if(  tierId > cMasterPrefs.Instance.CurrentQuestCard)
        {
            return 0;
        }
        else
        {   // reaches here while questCard is not opened.
            return GetNumberOfSetBits(cMasterPrefs.Instance.currentQuestCardState);
        }
        
    }
    
    /// <summary>
    /// cellId is a shift count and needs to stay in 0..11 to fit the card mask.
    /// </summary>
    private static int GetIntWithBitSet( int cardState , int cellId)
    {
        return cardState | (1 << cellId);
    }
    
    private static bool IsBitSet( int cardState , int cellId)
    {
        return (cardState & (1 << cellId)) != 0 ;
    }
    
    /// <summary>
    /// Counts bits by shifting right while the value is positive, so 13 (binary 1101) gives 3 and
    /// any negative value, such as -1, gives 0.
    /// </summary>
    public static  int GetNumberOfSetBits(int number)
    {  
        int setBits = 0;
        while (number > 0)
        {
            if ((number & 1) == 1)
            {
                setBits++;
            }
            number >>= 1;
        }
        return setBits;
    }
    
    /// <summary>
    /// The result is 0 for every input: all flags are false so no bit gets set, and out-of-range
    /// input returns 0 after a log. The upper bound 71 accepts the value UnlockNextQuest produces
    /// after tier 70.
    /// </summary>
    private static int ResetCardStates(int tierId)
    {
        if( tierId  < 0 || tierId > 71)
        {
            Debug.LogError("Error! value is invalid."+tierId);
            return 0;
        }
        
        bool[] cardData = new bool[ cQuestData.TOTAL_CELLS_PER_CARD ];
        
        // resets all card state
        for(int index =0; index < cQuestData.TOTAL_CELLS_PER_CARD ; index++)
        {
            cardData[index] = false;
        }
        
        int cardState = 0;
        
        for(int index =0; index < cQuestData.TOTAL_CELLS_PER_CARD ; index++)
        {
            if( cardData[index]==false) continue;
            cardState |= (1 << index);
        }
        
        return cardState;
    }
    
    /// <summary>
    /// Builds the full 12-bit mask, 4095, for a tier below the current one; returns -1 for the
    /// current or a later tier, and 0 with a log outside 0..MAX_QUEST.
    /// </summary>
    private static int CompletedCardState( int tierId)
    {
        if( tierId < 0 || tierId > cQuestData.MAX_QUEST)
        {
            Debug.LogError("Error! value is invalid."+tierId);
            return 0;   
        }
        else if( tierId < cMasterPrefs.Instance.CurrentQuestCard)
        {
            bool[] cardData = new bool[ cQuestData.TOTAL_CELLS_PER_CARD ];
            
            // sets all card state
            for(int index =0; index < cQuestData.TOTAL_CELLS_PER_CARD ; index++)
            {
                cardData[index] = true;
            }
            
            int cardState = 0;
            
            for(int index =0; index < cQuestData.TOTAL_CELLS_PER_CARD ; index++)
            {
                if( cardData[index]==false) continue;
                cardState |= (1 << index);
            }
            
            return cardState;
        }
        else
        {
            return -1;
        }
    }
    
    /// <summary>
    /// Returns 0 for a tier above the current one and for an out-of-range tier (after a log), and
    /// -1 for the current or an earlier tier.
    /// </summary>
    private static int LockedCardState( int tierId)
    {
        if( tierId < 0 || tierId > cQuestData.MAX_QUEST)
        {
            Debug.LogError("Error! value is invalid."+tierId);
            return 0;   
        }
        else if( tierId > cMasterPrefs.Instance.CurrentQuestCard)
        {
            bool[] cardData = new bool[ cQuestData.TOTAL_CELLS_PER_CARD ];
            
            // resets all card state
            for(int index =0; index < cQuestData.TOTAL_CELLS_PER_CARD ; index++)
            {
                cardData[index] = false;
            }
            
            int cardState = 0;
            
            for(int index =0; index < cQuestData.TOTAL_CELLS_PER_CARD ; index++)
            {
                if( cardData[index]==false) continue;
                cardState |= (1 << index);
            }
            
            return cardState;
        }
        else
        {
            return -1;
        }
    }
   
}
