/*
 * Loads or builds the player's save state into the static gPlayer fields. LoadOldPrefsFromDisk
 * reads an XML save from PlayerPrefs, reports suspect data to the server, applies a level-300 XP
 * patch and loads the extension objects. When the save is missing or deserializes to null, it
 * falls back to SetDefaultData, marks IsDefaultUser and returns false. LoadPrefsFromServerResponse
 * instead takes the player objects from a parsed server reply and clears its junk pools.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Xml;
using System.Xml.Serialization;
using System.IO;
using DebugUtility;
using P31RestKit;

public static class cPlayerPrefs 
{
	public const string kSaveKey 			= "game_save";
	public const string kNotFound 			= "not_found";
	public const string kXPUpdate1 			= "kXPUpdate1";
	public const string kAppReviewed 		= "kAppReviewed";
	/// <summary>
	/// Set to true only by PlayerNotFound; nothing here sets it back to false.
	/// </summary>
	public static bool IsDefaultUser		= false;

	#region OLD_PREFS_HOLDER
	public static bool LoadOldPrefsFromDisk()
	{
		// kNotFound is the fallback value, so a missing key is recognised by comparing against it.
		string xmlString = PlayerPrefs.GetString(kSaveKey, kNotFound);
		
		if(xmlString == kNotFound)
		{
			DebugUtility.Debug.LogWarning("Player Not found");
			PlayerNotFound();
			return false;
		}
			
		XmlSerializer deserializer			= new XmlSerializer(typeof(mPlayer));
		StringReader xmlStringReader		= new StringReader(xmlString);
		// A null XmlResolver keeps the reader from resolving external resources referenced in the
		// stored XML.
		XmlReader xmlReader					= XmlReader.Create(xmlStringReader, new XmlReaderSettings { XmlResolver = null });
		gPlayer.data	= (mPlayer)deserializer.Deserialize(xmlReader);	
		
		if(gPlayer.data == null)
		{
			Singleton<cServerController>.Instance.SendBadData(gConstants.ErrorCodes.BadPrefsDataNullLoad, xmlString);
			PlayerNotFound();			
			return false;
		}
			
		// An XP below 2 is reported to the server, but loading continues with that value.
		if(gPlayer.data.xp < 2)
		{
			Singleton<cServerController>.Instance.SendBadData(gConstants.ErrorCodes.BadPrefsInvalidExpLoad, xmlString);
		}
		
		
		if(gPlayer.data.level == 300)
			Patch300EconomyLevelUsersXp();

		

		// storedPrizes is always replaced by a new object here rather than loaded, while both
		// extension objects load their own stored state.
		gPlayer.dataExt			= new mPlayerExt();
		gPlayer.storedPrizes	= new mStoredPrizes();		
		gPlayer.dataExt.Load();
		gPlayer.dataExt2		= new mPlayerExt2();
		gPlayer.dataExt2.Load();
		
		gPlayer.dataExt.ClearJunkPoolPrefsOnDisk ();
		return true;
	}

	private static void PlayerNotFound()
	{		
		SetDefaultData();
		IsDefaultUser = true;
	}

	public static void LoadPrefsFromServerResponse(mPlayerJson jsonPlayer, Dictionary<string, object> user_data)
	{	

		// Replaces data and dataExt with the reply's objects; dataExt2 is updated in place, so it
		// must already exist, e.g. via InitializeOldPrefsObjectsIfNull.
		gPlayer.data				= jsonPlayer.player;
		gPlayer.dataExt				= jsonPlayer.playerExt;
		
		gPlayer.dataExt2.LoadExt2FromServerResponse(user_data);		
		ClearJunkPrefs ();
		
	}

	private static void ClearJunkPrefs()
	{
		gPlayer.dataExt.spawnPool.Clear();
		gPlayer.dataExt.vodooSpawnPool.Clear();
		gPlayer.dataExt.notNeededPool.Clear();
	}

	private static void Patch300EconomyLevelUsersXp()
	{
		// Clamps a level-300 player whose XP falls outside the range from levels[299].exp to
		// levels[301].exp. For example, if levels[301].exp is 5000, an XP of 7000 becomes 4990.
		int maxXP = gEconomy.levels[301].exp;
		int minXP = gEconomy.levels[300].exp;
		int secMinXP = gEconomy.levels[299].exp;

		if(gPlayer.data.xp > maxXP || gPlayer.data.xp < secMinXP)
			gPlayer.data.xp = maxXP - 10;
	}
	
	/// <summary>
	/// Builds a fresh level-1 player with every upgrade at 1, ten three-slot prize arrays and fresh
	/// extension objects, then fills both tables from the bundled layout.
	/// </summary>
	private static void SetDefaultData()
	{
		gPlayer.data			= new mPlayer();
		gPlayer.data.soundOn 	= true;
		gPlayer.data.notificationsOn	= true;
		gPlayer.data.level				= 1;
		gPlayer.data.xp					= 1;
		gPlayer.data.coins				= gEconomy.generalSettings.defaultCoins;			
		gPlayer.data.spinTokens			= 1;
		gPlayer.data.dollars			= gEconomy.generalSettings.defaultDollars;
	
		gPlayer.data.levelBonusCoin			= 1;
		gPlayer.data.levelXPCoin			= 1;
		gPlayer.data.levelMagnetCoin		= 1;
		gPlayer.data.levelKarmaCoin			= 1;
		gPlayer.data.levelCoinBlitz			= 1;
		gPlayer.data.levelCometCoin			= 1;
		gPlayer.data.levelSidePortalCoin	= 1;
		gPlayer.data.levelPrizeCoin			= 1;
		gPlayer.data.levelPremiumCoin		= 1;
		gPlayer.data.levelJokerCoin			= 1;
		gPlayer.data.levelCoinRegenTime		= 1;
		gPlayer.data.levelCoinRegenTotal	= 1;
		gPlayer.data.levelPrizeLuck			= 1;
		gPlayer.data.levelSpecialCoinLuck	= 1;
		
		gPlayer.data.levelPowerupCoinCage			= 1;
		gPlayer.data.levelPowerupCoinCannon			= 1;
		gPlayer.data.levelPowerupMegaDozer			= 1;
		gPlayer.data.levelPowerupCoinQuake			= 1;

		gPlayer.data.prize1		= new mPrizeStored[3];
		gPlayer.data.prize2		= new mPrizeStored[3];
		gPlayer.data.prize3		= new mPrizeStored[3];
		gPlayer.data.prize4		= new mPrizeStored[3];
		gPlayer.data.prize5		= new mPrizeStored[3];
		gPlayer.data.prize6		= new mPrizeStored[3];
		gPlayer.data.prize7		= new mPrizeStored[3];
		gPlayer.data.prize8		= new mPrizeStored[3];
		gPlayer.data.prize9		= new mPrizeStored[3];
		gPlayer.data.prize10	= new mPrizeStored[3];
		
		gPlayer.data.karma			= 0;
		gPlayer.data.karmaType		= (int)KarmaTypeId.dozer;

		gPlayer.data.tableItems	= new List<mTableItem>();

		gPlayer.dataExt						= new mPlayerExt();
		gPlayer.dataExt.SetDefaultData();
		gPlayer.dataExt2		= new mPlayerExt2();
		gPlayer.dataExt2.SetDefaultData();

		// Must run after dataExt is created above, because it writes dataExt.tableItems_Jungle.
		LoadDefaultTables();
	}

	public static void InitializeOldPrefsObjectsIfNull()
	{
		if(gPlayer.data == null)
			gPlayer.data			= new mPlayer();

		if(gPlayer.dataExt == null)
			gPlayer.dataExt			= new mPlayerExt();

		if(gPlayer.dataExt2 == null)
			gPlayer.dataExt2		= new mPlayerExt2();
		
		if(gPlayer.storedPrizes == null)
			gPlayer.storedPrizes	= new mStoredPrizes();
	}

	private static void LoadDefaultTables()
	{
		// The same bundled text is deserialized twice so that the ocean and jungle tables get two
		// separate lists.
		TextAsset tblJunk = Resources.Load("defaultTableSeriliazed") as TextAsset;
		XmlSerializer deserializerJunk		= new XmlSerializer(typeof(List<mTableItem>));
		StringReader xmlStringReaderJunk	= new StringReader(tblJunk.ToString());
		gPlayer.data.tableItems		= (List<mTableItem>)deserializerJunk.Deserialize(xmlStringReaderJunk);


		XmlSerializer deserializerJunk2		= new XmlSerializer(typeof(List<mTableItem>));
		StringReader xmlStringReaderJunk2	= new StringReader(tblJunk.ToString());
		gPlayer.dataExt.tableItems_Jungle	= (List<mTableItem>)deserializerJunk2.Deserialize(xmlStringReaderJunk2);
	}
	#endregion
}
