/*
 * Keeps per-table prize pools and draws random prizes from them. The not-needed and all-quest
 * pools are fixed id/color lists filled at startup. The needed pools are rebuilt from the current
 * quest card's locked prize cells by InitializeNeededPool. Getters choose the ocean or jungle list
 * through cTable's current-table checks and return a random entry. The revealed flags, set while a
 * needed pool is rebuilt, make that table's needed pool count as unavailable once no quest card is
 * in progress.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// c pool. - pool of all three types.....
/// </summary>
public static class cPool
{
	/// <summary>
	/// Rebuilt by InitializeNeededPool; each entry is a locked prize cell of the table's quest card
	/// in progress.
	/// </summary>
	public static List<mPoolPrize> neededPoolOcean = new List<mPoolPrize>();
	public static List<mPoolPrize> neededPoolJungle= new List<mPoolPrize>();
	public static List<mPoolPrize> allQuestPoolOcean = new List<mPoolPrize>();
	public static List<mPoolPrize> allQuestPoolJungle = new List<mPoolPrize>();

	static List<mPoolPrize> notNeededPoolOcean = new List<mPoolPrize>();
	static List<mPoolPrize> notNeededPoolJungle = new List<mPoolPrize>();

	/// <summary>
	/// True when the table had no quest card in progress at its last rebuild;
	/// IsNeededPrizeAvailable then reports no needed prize.
	/// </summary>
	static bool IsOceansAllCardsRevealed = false;
	static bool IsJunglesAllCardsRevealed = false;

	
	public static void Initialize()
	{
		InitializeNotNeededPools();
		InitializeAllQuestPools();
		InitializeNeededPools();
	}

	public static void InitializeNeededPools()
	{
		IsJunglesAllCardsRevealed = false;

		// Resets only the jungle flag and rebuilds only the jungle needed pool.
		InitializeNeededPool(gConstants.jungleTableId);
	}

	public static void InitializeNotNeededPools()
	{
		InitializeNotNeededPoolOcean();
		InitializeNotNeededPoolJungle();
	}

	public static void InitializeAllQuestPools()
	{
		InitializeAllQuestPoolOcean();
		InitializeAllQuestPoolJungle();
	}
	
	#region NEEDED_ITEM_POOL
	public static void InitializeNeededPool( int tableId)
	{
		// Any tableId other than jungle rebuilds the ocean list.
		var neededPool = neededPoolOcean;
		
		if(tableId == (int)TableID.jungle)		
			neededPool = neededPoolJungle;
		
		neededPool.Clear ();
	
		int questCardInProgress = cQuestData.GetCurrentQuestCardInProgressId (tableId);
		// A card id of -1 means no card is in progress; the pool is then left empty and the
		// table's revealed flag is set.
		bool isCardsRevealed = (questCardInProgress == -1);

		SetAllCardsRevealed(tableId, isCardsRevealed);
		
		if(!isCardsRevealed)
		{
			mQuestCard qCard = gEconomy.questCardsList[questCardInProgress];
			
			int totalCount = qCard.questCells;
			mQuestCell q;
			mPoolPrize pizePool;
			
			for(int loop=0; loop< totalCount; loop++)
			{
				q = qCard.cellsList[loop];
				
				// Only prize cells that are still locked are added, e.g. a 9-cell card whose cells
				// 2 and 5 are locked prize items yields 2 entries.
				if(q.type == (int)QuestCellType.PrizeItem && cQuestData.IsQuestCellLocked(questCardInProgress, loop))
				{							
					pizePool = new mPoolPrize ();
					pizePool.id			= q.prizeId;
					pizePool.color		= q.prizeColor;
					neededPool.Add (pizePool);
				}			
			}
		}
	}

	private static void SetAllCardsRevealed(int tableId, bool allRevealed)
	{
		// Table ids other than ocean or jungle change neither flag.
		if(tableId == (int)TableID.oceans)
		IsOceansAllCardsRevealed = allRevealed;
		
		else if(tableId == (int)TableID.jungle)
			IsJunglesAllCardsRevealed = allRevealed;		
	}
	#endregion

	#region NOT_NEEDED_ITEM_POOL
	private static void InitializeNotNeededPoolOcean()
	{
		// List.Add appends, so running this again would put a second copy of every entry into the
		// pool. The ocean not-needed list holds 16 entries: 6 yellow, 4 blue and 6 red.
		mPoolPrize tempPrize;

		tempPrize = new mPoolPrize();
		tempPrize.color = gConstants.coinColorYellow;
		tempPrize.id = 2;
		notNeededPoolOcean.Add(tempPrize);
		tempPrize.id = 3;
		notNeededPoolOcean.Add(tempPrize);
		tempPrize.id = 4;
		notNeededPoolOcean.Add(tempPrize);
		tempPrize.id = 5;
		notNeededPoolOcean.Add(tempPrize);
		tempPrize.id = 6;
		notNeededPoolOcean.Add(tempPrize);
		tempPrize.id = 7;
		notNeededPoolOcean.Add(tempPrize);

		tempPrize.color = gConstants.coinColorBlue;
		tempPrize.id = 1;
		notNeededPoolOcean.Add(tempPrize);
		tempPrize.id = 3;
		notNeededPoolOcean.Add(tempPrize);
		tempPrize.id = 5;
		notNeededPoolOcean.Add(tempPrize);
		tempPrize.id = 8;
		notNeededPoolOcean.Add(tempPrize);

		tempPrize.color = gConstants.coinColorRed;
		tempPrize.id = 1;
		notNeededPoolOcean.Add(tempPrize);
		tempPrize.id = 2;
		notNeededPoolOcean.Add(tempPrize);
		tempPrize.id = 4;
		notNeededPoolOcean.Add(tempPrize);
		tempPrize.id = 6;
		notNeededPoolOcean.Add(tempPrize);
		tempPrize.id = 7;
		notNeededPoolOcean.Add(tempPrize);
		tempPrize.id = 8;
		notNeededPoolOcean.Add(tempPrize);
	}

	private static void InitializeNotNeededPoolJungle()
	{
		mPoolPrize tempPrize;
		
		// Holds 14 entries: 4 yellow, 3 blue and 7 red.
		tempPrize = new mPoolPrize();
		tempPrize.color = gConstants.coinColorYellow;
		tempPrize.id = 2;
		notNeededPoolJungle.Add(tempPrize);
		tempPrize.id = 3;
		notNeededPoolJungle.Add(tempPrize);
		tempPrize.id = 4;
		notNeededPoolJungle.Add(tempPrize);
		tempPrize.id = 5;
		notNeededPoolJungle.Add(tempPrize);
		
		tempPrize.color = gConstants.coinColorBlue;
		tempPrize.id = 1;
		notNeededPoolJungle.Add(tempPrize);
		tempPrize.id = 5;
		notNeededPoolJungle.Add(tempPrize);
		tempPrize.id = 8;
		notNeededPoolJungle.Add(tempPrize);
		
		tempPrize.color = gConstants.coinColorRed;
		tempPrize.id = 1;
		notNeededPoolJungle.Add(tempPrize);
		tempPrize.id = 2;
		notNeededPoolJungle.Add(tempPrize);
		tempPrize.id = 3;
		notNeededPoolJungle.Add(tempPrize);
		tempPrize.id = 4;
		notNeededPoolJungle.Add(tempPrize);
		tempPrize.id = 6;
		notNeededPoolJungle.Add(tempPrize);
		tempPrize.id = 7;
		notNeededPoolJungle.Add(tempPrize);
		tempPrize.id = 8;
		notNeededPoolJungle.Add(tempPrize);
	}
	#endregion

	#region ALL_QUEST_POOL
	public static void InitializeAllQuestPoolOcean()
	{
		mPoolPrize tempPrize;
		// Repeats weight the draw: red ids 10 and 9 each appear twice among the 16 entries, so
		// each has a 2-in-16 chance.
		tempPrize = new mPoolPrize();
		
		tempPrize.color = gConstants.coinColorYellow;
		tempPrize.id = 1;
		allQuestPoolOcean.Add(tempPrize);
		tempPrize.id = 10;
		allQuestPoolOcean.Add(tempPrize);
		tempPrize.id = 9;
		allQuestPoolOcean.Add(tempPrize);
		tempPrize.id = 8;
		allQuestPoolOcean.Add(tempPrize);
		
		
		tempPrize.color = gConstants.coinColorBlue;
		tempPrize.id = 2;
		allQuestPoolOcean.Add(tempPrize);
		tempPrize.id = 9;
		allQuestPoolOcean.Add(tempPrize);
		tempPrize.id = 4;
		allQuestPoolOcean.Add(tempPrize);
		tempPrize.id = 10;
		allQuestPoolOcean.Add(tempPrize);
		tempPrize.id = 6;
		allQuestPoolOcean.Add(tempPrize);
		tempPrize.id = 7;
		allQuestPoolOcean.Add(tempPrize);
		
		tempPrize.color = gConstants.coinColorRed;
		tempPrize.id = 10;
		allQuestPoolOcean.Add(tempPrize);
		tempPrize.id = 3;
		allQuestPoolOcean.Add(tempPrize);
		tempPrize.id = 9;
		allQuestPoolOcean.Add(tempPrize);
		tempPrize.id = 5;
		allQuestPoolOcean.Add(tempPrize);
		tempPrize.id = 9;
		allQuestPoolOcean.Add(tempPrize);
		tempPrize.id = 10;
		allQuestPoolOcean.Add(tempPrize);
	}
	
	public static void InitializeAllQuestPoolJungle()
	{
		mPoolPrize tempPrize;
		// 16 entries; red id 9 appears twice, so it has a 2-in-16 chance.
		tempPrize = new mPoolPrize();
		
		tempPrize.color = gConstants.coinColorYellow;
		tempPrize.id = 1;
		allQuestPoolJungle.Add(tempPrize);
		tempPrize.id = 6;
		allQuestPoolJungle.Add(tempPrize);
		tempPrize.id = 7;
		allQuestPoolJungle.Add(tempPrize);
		tempPrize.id = 10;
		allQuestPoolJungle.Add(tempPrize);
		tempPrize.id = 9;
		allQuestPoolJungle.Add(tempPrize);
		tempPrize.id = 8;
		allQuestPoolJungle.Add(tempPrize);
		
		tempPrize.color = gConstants.coinColorBlue;
		tempPrize.id = 2;
		allQuestPoolJungle.Add(tempPrize);
		tempPrize.id = 9;
		allQuestPoolJungle.Add(tempPrize);
		tempPrize.id = 3;
		allQuestPoolJungle.Add(tempPrize);
		tempPrize.id = 4;
		allQuestPoolJungle.Add(tempPrize);
		tempPrize.id = 10;
		allQuestPoolJungle.Add(tempPrize);
		tempPrize.id = 6;
		allQuestPoolJungle.Add(tempPrize);
		
		tempPrize.color = gConstants.coinColorRed;
		tempPrize.id = 10;
		allQuestPoolJungle.Add(tempPrize);
		tempPrize.id = 9;
		allQuestPoolJungle.Add(tempPrize);
		tempPrize.id = 5;
		allQuestPoolJungle.Add(tempPrize);
		tempPrize.id = 9;
		allQuestPoolJungle.Add(tempPrize);
	}
	
	#endregion

	#region GETTER_QUEST_ITEMS

	/// <summary>
	/// Gets the prize from all three pools, with about 12 percent chance from the needed pool, 8 percent from allQuest and rest 
	/// from notNeeded
	/// </summary>
	/// <returns>The prize from all three pools.</returns>
	public static mPoolPrize GetPrizeFromAllThreePools()
	{
		// The integer Range excludes its maximum, so val runs from 1 to 99. Values 1–12 (12 of 99)
		// try the needed pool, falling back to all-quest when it is unavailable; 13–20 (8 values)
		// use all-quest; 21–99 (79 values) use not-needed.
		int val = UnityEngine.Random.Range(1, 100);

		if(val <= 12)
		{
			if(IsNeededPrizeAvailable())
				return GetPrizeFromNeededPools();
			else
				return GetPrizeFromAllQuestPools();
		}
		else if(val <= 20)
		{
			return GetPrizeFromAllQuestPools();
		}
		else
			return GetPrizeFromNotNeededPools();
	}

	/// <summary>
	/// Determines whether this instance is needed prize available.

	/// </summary>
	/// <returns><c>true</c> if this instance is needed prize available; otherwise, <c>false</c>.</returns>
	public static bool IsNeededPrizeAvailable()
	{
		// If the current table is neither ocean nor jungle, both flag checks are skipped and the
		// ocean needed pool is used.
		if(cTable.IsOceanTable()  && IsOceansAllCardsRevealed)
			return false;
		else if(cTable.IsJungleTable() && IsJunglesAllCardsRevealed)
			return false;

		List<mPoolPrize> neededPoolForTable = GetNeededPoolForCurrentTable ();

		return neededPoolForTable.Count > 0;
	}

	static List<mPoolPrize> GetNeededPoolForCurrentTable()
	{
		List<mPoolPrize> neededPool = neededPoolOcean;
		
		if(cTable.IsJungleTable())
			neededPool = neededPoolJungle;
		
		return neededPool;
	}

	/// <summary>
	/// Gets the prize from comman pool ie all current quest pool.
	/// </summary>
	/// <returns>The prize from needed pools.</returns>
	public static mPoolPrize GetPrizeFromNeededPools()
	{
		if(IsNeededPrizeAvailable())
		{
			List<mPoolPrize> neededPool = GetNeededPoolForCurrentTable();	
			// Index runs from 0 to Count-1; the availability check above guarantees Count is at
			// least 1.
			int selectedIndex = UnityEngine.Random.Range(0, neededPool.Count);

			return neededPool[selectedIndex];
		}
		else
		{
			Debug.LogError("Invalid condition");
			// The fallback prize has id spotValue.prize and the struct or class default color.
			return new mPoolPrize(){id = (int)spotValue.prize};
		}
	}
	
	/// <summary>
	/// Gets a random bought prize from the allQuest or notNeeded pool of the current table.
	/// </summary>
	/// <returns>The prize from pools.</returns>
	public static mPoolPrize GetRandomBoughtPrize()
	{
		// val runs from 0 to 99, so values 0–40 (41 of 100) use the all-quest pool and the rest
		// use the not-needed pool.
		int val = UnityEngine.Random.Range(0, 100);
		
		if(val <= 40)
			return GetPrizeFromAllQuestPools();		
		else
			return GetPrizeFromNotNeededPools();
	}

	static mPoolPrize GetPrizeFromNotNeededPools()
	{
		// Any non-ocean table uses the jungle list, whereas the needed-pool lookup defaults to
		// ocean.
		List<mPoolPrize> notNeededPool = cTable.IsOceanTable() ? notNeededPoolOcean : notNeededPoolJungle;		
		int selectedIndex = UnityEngine.Random.Range(0, notNeededPool.Count);
		
		return notNeededPool[selectedIndex];
	}

	private static mPoolPrize GetPrizeFromAllQuestPools()
	{
		List<mPoolPrize> allQuestPool = cTable.IsOceanTable() ? allQuestPoolOcean : allQuestPoolJungle;
		int selectedIndex = UnityEngine.Random.Range(0, allQuestPool.Count);
		
		return allQuestPool[selectedIndex];
	}

	public static mPoolPrize GetRandomPrizeFromAllPrizes()
	{
		// Ignores the pools and the current table, giving id 1–10 and color 0–2 because the
		// integer Range maximum is exclusive.
		return new mPoolPrize(){id = UnityEngine.Random.Range(1,11), color = UnityEngine.Random.Range(0,3)};
	}

	#endregion
}
