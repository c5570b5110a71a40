/*
 * Reads and changes per-table prize counts held by cMasterPrefs, where each table maps a prize id
 * to an mPrizeSet of yellow, blue and red counts. Getters return 0 or null when data is missing,
 * and every add or consume goes through AddTablePrizeCount with a signed amount. IsImportantPrize
 * ties prizes to quests by checking whether a still-locked cell of the current quest card asks for
 * that exact prize and colour.
 */
using UnityEngine;
using System.Collections.Generic;

public static class cPrizeData 
{
    // Getters
    public static mPrizeSet GetPrizeForTable( int tableId, int prizeId)
    {
        Dictionary<int, mPrizeSet> allPrizesDict =  cMasterPrefs.Instance.GetTablePrizes(tableId);
        
        if( allPrizesDict != null && allPrizesDict.ContainsKey(prizeId))
        {
            return allPrizesDict[prizeId];
        }
        
        return null;
    }
    
    /// <summary>
    /// Returns 0 when the table or prize is missing and the stored count otherwise.
    /// </summary>
    public static int GetCountForPrizeWithColor( int tableId, int prizeId, int color)
    {
        mPrizeSet prizeSet = GetPrizeForTable( tableId, prizeId);
        if( prizeSet == null)
        {
            return 0;
        }
        switch( color)
        {
        case (int)PrizeColors.Yellow:
            return prizeSet.yellowCount;
            
        case (int)PrizeColors.Blue:
            return prizeSet.blueCount;
            
        case (int)PrizeColors.Red:
            return prizeSet.redCount;
            
        // With -1 from here, HasEnoughPrize is false for any required quantity of 0 or more.
        default:
            Debug.LogError("tried to get prize with invalid color :"+ color);
            return -1;
        }
    }
    
    /// <summary>
    /// Sums all three colours over prize ids 1 to Count, so the keys must be exactly 1..Count with
    /// no gaps, as GetConvertedPrizes builds them; a missing key makes the dictionary indexer
    /// throw.
    /// </summary>
    public static int GetAllPrizesCount(int tableId)
    {
        Dictionary<int, mPrizeSet> allPrizesDict =  cMasterPrefs.Instance.GetTablePrizes(tableId);
        int prizesCount = 0;
        if( allPrizesDict == null)
        {
            Debug.LogError("allPrizesDict was null in GetAllPrizesCount(int tableId)");
            return prizesCount;
        }
        
        // for each prize Type
        for( int prizeId =1; prizeId <= allPrizesDict.Count; prizeId++)
        {   
            mPrizeSet prizeSet =  allPrizesDict[prizeId];
            prizesCount += prizeSet.yellowCount;
            prizesCount += prizeSet.blueCount;
            prizesCount += prizeSet.redCount;
        }
        return prizesCount;
    }
    
    // GENERAL HELPERS
    public static bool HasEnoughPrize( int tableId, int prizeId, int color, int reqQuantity)
    {
        int prizeCount = GetCountForPrizeWithColor( tableId, prizeId, color);
        return prizeCount >= reqQuantity;
    }
    
    // Add and Remove Prizes
    public static void AddPrize( int tableId, int prizeId, int color)
    {
        cMasterPrefs.Instance.AddTablePrizeCount(tableId, prizeId, color, 1);
    }
    
    /// <summary>
    /// Each recipe slot is tied to one colour: prize1 is taken from yellow, prize2 from blue and
    /// prize3 from red, each by its own count.
    /// </summary>
    public static void ConsumePrizeWithRecipe( int tableId, mRecipe recipe)
    {   
        // remove each prize with recipe
        ConsumePrizeWithAmount( tableId, recipe.prize1, ((int)PrizeColors.Yellow), recipe.prize1Count );
        ConsumePrizeWithAmount( tableId, recipe.prize2, ((int)PrizeColors.Blue), recipe.prize2Count );
        ConsumePrizeWithAmount( tableId, recipe.prize3, ((int)PrizeColors.Red), recipe.prize3Count );
    }
    /// <summary>
    /// Consumes the prize from prize count.
    /// </summary>
    /// <param name="tableId">Table identifier.</param>
    /// <param name="prizeId">Prize identifier.</param>
    /// <param name="color">Color.</param>
    /// <param name="decrement">Amount to consume.</param>
    public static void ConsumePrizeWithAmount( int tableId, int prizeId, int color, int decrement)
    {
        // Consuming is adding the negated amount, so a decrement of 3 is passed as -3.
        cMasterPrefs.Instance.AddTablePrizeCount(tableId, prizeId, color, -1*decrement);
    }
    
    // use this when a prize earns a user some monney.
    public static bool IsImportantPrize( int tableId, int prizeId, int PrizeColor)
    {
        // Any exception from the quest lookups, such as a quest id outside
        // gEconomy.questCardsList, is logged and the prize is treated as not important.
        try
        {
            // Ocean passes the ocean id and every other table the jungle id, but
            // GetCurrentQuestCardInProgressId does not read its tableId and returns the single
            // CurrentQuestCard, so both branches check the same card.
            if( tableId == gConstants.oceanTableId)
            {
                int questId = cQuestData.GetCurrentQuestCardInProgressId(gConstants.oceanTableId);
                
                if ( questId == -1) return false;
                return IsPrizeRequiredForQuest( questId , prizeId , PrizeColor);
            }
            else
            {
                // use only jungle tables currentCard
                int questId = cQuestData.GetCurrentQuestCardInProgressId(gConstants.jungleTableId);
                
                if ( questId == -1) return false;
                
                return IsPrizeRequiredForQuest( questId , prizeId , PrizeColor);;
            }
        }
        catch (System.Exception ex)
        {
            Debug.LogError("Exception: "+ ex.Message);
            return false;
        }
    }
    
    /// <summary>
    /// Only still-locked cells count, so a prize stops being important once the cell needing it is
    /// unlocked. A match needs the PrizeItem type and the same prize id and colour; quantity is not
    /// compared.
    /// </summary>
    private static bool IsPrizeRequiredForQuest( int questId, int prizeId, int PrizeColor)
    {
        for(int cellId = 0; cellId < gEconomy.questCardsList[questId].questCells; cellId++)
        {
            bool isCellLocked = cQuestData.IsQuestCellLocked( questId , cellId);
            if( isCellLocked )
            {
                mQuestCell cell = gEconomy.questCardsList[questId].cellsList[cellId];
                if ( cell.type == (int)QuestCellType.PrizeItem && prizeId == cell.prizeId && PrizeColor == cell.prizeColor) 
                {
                    return true;
                }
            }
        }
        return false;
    }
}
