/*
 * Turns game moments into analytics calls. Each method builds a string-keyed parameter dictionary
 * from its arguments and from shared state in cMasterPrefs.Instance, cUI and gSimulation, then
 * hands it to cAnalytics. Most methods report the same moment twice: once through
 * LogEventWithParameters and once as a design event whose name or value flattens the same data.
 * The ad, platform, connection, upgrade and purchase-bundle methods go through SendUACustomEvent
 * only. The coinsBanked and coinsGuttered fields hold per-level totals that PlayAreaEnd reads and
 * then zeroes, so anything counted after that call belongs to the next level.
 */
using UnityEngine;
using System.Collections.Generic;

public static class cAnalyticsInterface
{
#region MetricNames

	/// <summary>
	/// Event names for the first log call of their methods; many other methods pass literal names
	/// inline instead.
	/// </summary>
	const string	Bank_Open							= "BankOpen";
	const string	Bank_IAP_Try						= "BankIAPTry";
	const string	Bank_IAP_Success					= "BankIAPSuccess";

	const string	Soft_Currency_Earned				= "Currency:Earned";
	const string 	Soft_Currency_Consumed				= "Currency:Consumed";

	/// <summary>
	/// ADS_NETWORK is shared by AdImpression and SendAdsImpressionsAnalytics, so both report under
	/// one event name and are told apart only by their parameter keys.
	/// </summary>
	const string    ADS_NETWORK                         = "Ad Impression";
	const string    ADS_NETWORK_HEALTH                  = "Ad Network Health";


#endregion

	/// <summary>
	/// Per-level running totals that PlayAreaEnd turns into a banking percentage and then resets to
	/// zero.
	/// </summary>
	public static float	coinsGuttered;
	public static float coinsBanked=0;

	public static void BankOpen()
	{
		Dictionary<string, object> parameters = new Dictionary<string, object>();
		// The same sender text goes to both backends, so the two reports for one bank opening
		// carry matching values.
		parameters.Add( "Sender", cUI.sender.ToString() );
		
		cAnalytics.LogEventWithParameters( Bank_Open, parameters );
		
		cAnalytics.LogGADesignEvent ("Bank_Open" , cUI.sender.ToString ());
	}
	
	public static void BankIAPTry(string producId)
	{
		Dictionary<string, object> parameters = new Dictionary<string, object>();
		parameters.Add( "IAP_Item", producId );
		
		cAnalytics.LogEventWithParameters( Bank_IAP_Try, parameters );
		
		// The design event uses "IAP_Item" as its event name, with the product id as its value.
		cAnalytics.LogGADesignEvent("IAP_Item" , producId);
	}

		
	public static void UserPaid()
	{
		Dictionary<string, object> parameters = new Dictionary<string, object>();
		parameters.Add( "Level", cMasterPrefs.Instance.Level.ToString() );
		// The first log gets the level as a string, while the design event gets "Level" as a
		// separate argument and the level as a raw value.
		cAnalytics.LogEventWithParameters ("User:Paid"	, parameters );
		cAnalytics.LogGADesignEvent ("User:Paid"	, "Level" , cMasterPrefs.Instance.Level);
	}
	
	public static void BankIAPSuccess(string producId , float price , int quantity , string receipt, string signature)
	{
		Dictionary<string, object> parameters = new Dictionary<string, object>();
		parameters.Add( "IAP_Item", producId );
		parameters.Add( "IAP_Item_Price", price.ToString() );
		// Sender here comes from cUI.redirectOnCloseUI, not from cUI.sender as in BankOpen.
		parameters.Add( "Sender", cUI.redirectOnCloseUI.ToString()  );
		
		cAnalytics.LogEventWithParameters(Bank_IAP_Success, parameters );
		
		// The amount is sent in hundredths, truncated by the int cast (price 2.5 gives 250), and
		// the currency is fixed to "USD" whatever the store used.
		cAnalytics.LogGABusinessEvent(Bank_IAP_Success,
		                        producId,// itemId,
		                        (int)(price*100.0f),// amount,
		                        "USD",// currency,
		                        receipt,//verification_purchase,
		                        signature//verification_signature
		                        );
		
		// This design event carries only the sender; the product and price go out through the two
		// calls above.
		cAnalytics.LogGADesignEvent("BankIAPSuccess:Sender"  , cUI.redirectOnCloseUI.ToString() );
	}	

	public static void BankIAPCancel(string producId)
	{
		Dictionary<string, object> parameters = new Dictionary<string, object>();
		parameters.Add( "IAP_Item", producId );
		
		cAnalytics.LogEventWithParameters("Bank:IAP:Cancel", parameters );
		
		cAnalytics.LogGADesignEvent("Bank:IAP:Cancel" , producId);
	}	

	public static void BankIAPFailed(string producId)
	{
		Dictionary<string, object> parameters = new Dictionary<string, object>();
		parameters.Add( "IAP_Item", producId );
		
		cAnalytics.LogEventWithParameters("Bank:IAP:Failed", parameters );
		
		cAnalytics.LogGADesignEvent("Bank:IAP:Failed" , producId);
	}	
	
	/// <summary>
	/// BankFree and BankFreeHud both report "Bank:Free" and differ only in the sender value; the
	/// HUD version uses a fixed label.
	/// </summary>
	public static void BankFree()
	{
		Dictionary<string, object> parameters = new Dictionary<string, object>();
		parameters.Add( "Sender", cUI.redirectOnCloseUI.ToString() );
		
		cAnalytics.LogEventWithParameters("Bank:Free", parameters );
		
		cAnalytics.LogGADesignEvent("Bank:Free" ,cUI.redirectOnCloseUI.ToString());
	}
	
	public static void BankFreeHud()
	{
		Dictionary<string, object> parameters = new Dictionary<string, object>();
		parameters.Add( "Sender", "HUD_Special_Free" );
		
		cAnalytics.LogEventWithParameters("Bank:Free", parameters );
		
		cAnalytics.LogGADesignEvent("Bank:Free" ,"HUD_Special_Free");
	}
	
	public static void BankFreeEarned(string option, string CurrencyType, int count) 
	{
		Dictionary<string, object> parameters = new Dictionary<string, object>();
		parameters.Add( "Free_Option", option );
		parameters.Add( "Currency_Type", CurrencyType );
		// The count is stringified for the first log, while the design event gets it as a number,
		// with the option as the second name part.
		parameters.Add( "Coins_Earned" , count.ToString());
		
		cAnalytics.LogEventWithParameters("Bank:Free:Earned", parameters );
		
		cAnalytics.LogGADesignEvent("Bank:Free:Earned",option,count);
	}

	
	public static void PlayAreaStart()
	{
		Dictionary<string, object> parameters = new Dictionary<string, object>();
		parameters.Add( "Level", cMasterPrefs.Instance.Level.ToString() );
		cAnalytics.LogEventWithParameters ("PlayArea:Start", parameters );
		cAnalytics.LogGADesignEvent ("PlayArea:Start" , "Level" , cMasterPrefs.Instance.Level);
	}
	
	public static void PlayAreaEnd()
	{
		// The rate stays 0 when nothing was banked, which also avoids dividing zero by zero. For
		// example, banked 30 and guttered 10 give 30 / 40 * 100 = 75.
		float bankingRateOfLevel= 0.0f;
		
		if(coinsBanked > 0)
		{
			bankingRateOfLevel= (coinsBanked / (coinsBanked + coinsGuttered))*100.0f;
		}
		
		// Resetting here is safe because the local already holds the rate; the totals start fresh
		// for the next level.
		coinsBanked = 0;
		coinsGuttered = 0;
		
		Dictionary<string, object> parameters = new Dictionary<string, object>();
		// The level number itself is the key and the rate is its value, e.g. {"7": "75"}, rather
		// than fixed key names.
		parameters.Add( cMasterPrefs.Instance.Level.ToString(), (bankingRateOfLevel).ToString() );
		cAnalytics.LogEventWithParameters ("PlayArea:End" , parameters);
		// The design event gets the rate truncated to an int, so 66.67 is reported as 66.
		cAnalytics.LogGADesignEvent ("PlayArea:End" , cMasterPrefs.Instance.Level.ToString() , "Bank_Rate" , (int)bankingRateOfLevel );
	}
	
	public static void PlayAreaPU(string karmaType, string karmaLevel)
	{
		Dictionary<string, object> parameters = new Dictionary<string, object>();
		parameters.Add( "PU_ID", karmaType );
		parameters.Add( "PU_Stage", karmaLevel );
		cAnalytics.LogEventWithParameters( "PlayArea:PU", parameters );
		cAnalytics.LogGADesignEvent("PlayArea:PU",karmaType, karmaLevel );
	}
	
	public static void PlayAreaCoinTry()
	{
		Dictionary<string, object> parameters = new Dictionary<string, object>();
		parameters.Add( "CoinStock", cMasterPrefs.Instance.Coins.ToString() );
		cAnalytics.LogEventWithParameters( "PlayArea:Coin:Try" , parameters );
		
		// The current coin stock is the value of the design event.
		cAnalytics.LogGADesignEvent( "PlayArea:Coin:Try" , cMasterPrefs.Instance.Coins  );
	}
	
	
	public static void PlayAreaKarmaTry()
	{
		Dictionary<string, object> parameters = new Dictionary<string, object>();
		parameters.Add( "CoinStock", cMasterPrefs.Instance.Coins.ToString() );
		cAnalytics.LogEventWithParameters( "PlayArea:Karma:Try" , parameters );
		
		cAnalytics.LogGADesignEvent( "PlayArea:Karma:Try" , cMasterPrefs.Instance.Coins );
	}
	
	public static void PlayAreaKarmaSelected(string karmaType)
	{
		Dictionary<string, object> parameters = new Dictionary<string, object>();
		parameters.Add( "Karma_ID", karmaType );
		cAnalytics.LogEventWithParameters( "PlayArea:Karma:Selected" , parameters );
		
		// The design event name drops the ":Selected" part that the first log uses.
		cAnalytics.LogGADesignEvent( "PlayArea:Karma" ,karmaType );
	}
	
	public static void PlayAreaMenu()
	{
		Dictionary<string, object> parameters = new Dictionary<string, object>();
		parameters.Add( "CoinStock", cMasterPrefs.Instance.Coins.ToString() );
		cAnalytics.LogEventWithParameters( "PlayArea:Menu", parameters );
		
		cAnalytics.LogGADesignEvent( "PlayArea:Menu", cMasterPrefs.Instance.Coins );
	}
		
	public static void PlayAreaLevelUp() 
	{
		Dictionary<string, object> parameters = new Dictionary<string, object>();
		parameters.Add("Level", cMasterPrefs.Instance.Level.ToString());
		parameters.Add( "Gold_Bars", cMasterPrefs.Instance.GoldBars.ToString());
		parameters.Add( "Bucks", cMasterPrefs.Instance.Dollars.ToString());
		cAnalytics.LogEventWithParameters("PlayArea:LevelUp",parameters );
		
		// The level is built into the event names, so level 3 sends "PlayArea:LevelUp:3_GB" with
		// the gold bars and "PlayArea:LevelUp:3_Bucks" with the dollars, as two separate design
		// events.
		cAnalytics.LogGADesignEvent("PlayArea:LevelUp:" + cMasterPrefs.Instance.Level.ToString() + "_GB",cMasterPrefs.Instance.GoldBars );
		
		cAnalytics.LogGADesignEvent("PlayArea:LevelUp:" + cMasterPrefs.Instance.Level.ToString() + "_Bucks",cMasterPrefs.Instance.Dollars);
	}
	
	public static void PlayAreaPrize(int prizeId , int prizeColor)
	{
		Dictionary<string, object> parameters = new Dictionary<string, object>();
		// Id and color are joined with an underscore: prize 12 in color 2 becomes "12_2".
		parameters.Add( "Prize_Id", prizeId + "_" + prizeColor );
		parameters.Add("Level" , cMasterPrefs.Instance.Level.ToString() );
		cAnalytics.LogEventWithParameters("PlayArea:Prize" , parameters );
		
		cAnalytics.LogGADesignEvent("PlayArea:Prize" , prizeId + "_" + prizeColor  );
	}

	public static void MenuSelected(string button)
	{
		Dictionary<string, object> parameters = new Dictionary<string, object>();
		parameters.Add( "Button", button );
		cAnalytics.LogEventWithParameters("Menu:Selected" , parameters );
		
		cAnalytics.LogGADesignEvent("Menu:Selected" , button );	
	}

	public static void QuestCardCompleted()
	{
		Dictionary<string, object> parameters = new Dictionary<string, object>();
		// The tier text is the key and the player level is its value.
		parameters.Add( gSimulation.currentTier.ToString() , cMasterPrefs.Instance.Level.ToString());
		cAnalytics.LogEventWithParameters("Quest:Card:Completed" , parameters);
		
		cAnalytics.LogGADesignEvent("Quest:Card:Completed" , gSimulation.currentTier.ToString() , cMasterPrefs.Instance.Level );
	}
	
	public static void AdImpression(AdPlacement placement ,RewardType  rewardType )
	{
		Dictionary<string, object> parameters = new Dictionary<string, object>();
		
		// Both values are sent as enum names.
		parameters.Add("Reward Type", rewardType.ToString());
		parameters.Add( "Location" , placement.ToString( ) );
		cAnalytics.SendUACustomEvent ( ADS_NETWORK , parameters);
	}

	public static void SendAdsBootupAnalytics( string status )
	{
		Dictionary<string , object> parameter = new Dictionary<string, object> ();
		// Indexer assignment overwrites rather than throwing on a repeated key, though this
		// dictionary is fresh each call.
		parameter["Bootup"] = status;
		cAnalytics.SendUACustomEvent (ADS_NETWORK_HEALTH , parameter);
	}
	
	public static void SendAdsImpressionsAnalytics( string status)
	{
		Dictionary<string , object> parameter = new Dictionary<string, object> ();
		parameter["Impression"] = status;
		cAnalytics.SendUACustomEvent (ADS_NETWORK , parameter);

	}

	public static void TrackPlatform( )
	{
		Dictionary<string,object>	parameters	= new Dictionary<string, object>();
		
		// Sent once from cAppManager.GameLaunched.
		parameters.Add ("platform" , gSimulation.platform.ToString( ));
		
		cAnalytics.SendUACustomEvent ( "Platform" , parameters);

	}


	public static void QuestCellunlocked(int cellId)
	{
		Dictionary<string, object> parameters = new Dictionary<string, object>();
		// Tier and cell id are concatenated without a separator: tier text "2" and cell 15 give
		// the key "215".
		parameters.Add( gSimulation.currentTier	+ cellId.ToString() , cMasterPrefs.Instance.Level.ToString());
		cAnalytics.LogEventWithParameters("Quest:Cell:unlocked" , parameters );
		
		cAnalytics.LogGADesignEvent("Quest:Cell:unlocked" , cellId.ToString () , cMasterPrefs.Instance.Level );
	}
	
	public static void QuestCellPurchaseTry(int cellId)
	{
		Dictionary<string, object> parameters = new Dictionary<string, object>();
		parameters.Add("Cell_Id" , cellId.ToString());
		parameters.Add("Level" , cMasterPrefs.Instance.Level.ToString());
		cAnalytics.LogEventWithParameters("Quest:Cell:Purchase:Try" , parameters );
		
		cAnalytics.LogGADesignEvent("Quest:Cell:Purchase:Try" , cellId.ToString() , cMasterPrefs.Instance.Level );
	}

	public static void PUUpgrade(string chipId, int chipLevel)
	{
		Dictionary<string, object> parameters = new Dictionary<string, object>();
		// The chip id is the key and the player level its value; the design event sends the same
		// pair.
		parameters.Add(chipId.ToString() , cMasterPrefs.Instance.Level.ToString());
		cAnalytics.LogEventWithParameters("PU:Upgrade" , parameters);
		
		cAnalytics.LogGADesignEvent("PU:Upgrade" , chipId.ToString() , cMasterPrefs.Instance.Level );
	}
	
	public static void BucksConsTry(string chipId, int price)
	{
		Dictionary<string, object> parameters = new Dictionary<string, object>();
		// The Try and Success variants send the same key set, so the two can be paired by item and
		// cost.
		parameters.Add("PU_Item",   chipId.ToString());
		parameters.Add("Cost" , price.ToString());
		cAnalytics.LogEventWithParameters("BucksCons:Try" , parameters );
		
		cAnalytics.LogGADesignEvent("BucksCons:Try" ,chipId.ToString() ,price );
	}
	
	public static void BucksConsSuccess(string chipId, int price)
	{
		Dictionary<string, object> parameters = new Dictionary<string, object>();
		parameters.Add("PU_Item",   chipId.ToString());
		parameters.Add("Cost" , price.ToString());
		cAnalytics.LogEventWithParameters("BucksCons:Success" , parameters);
		
		cAnalytics.LogGADesignEvent("BucksCons:Success" , chipId.ToString() , price );
	}
	
	public static void BucksConsSpeedTry(string chipId, int price)
	{
		Dictionary<string, object> parameters = new Dictionary<string, object>();
		// The speed variants send chipId directly here but call ToString on it for the design
		// event; both yield the same text.
		parameters.Add("PU_Item",  chipId );
		parameters.Add("Cost" , price.ToString());
		cAnalytics.LogEventWithParameters("BucksCons:Speed:Try" , parameters );
		
		cAnalytics.LogGADesignEvent("BucksCons:Speed:Try" , chipId.ToString() ,price );
	}
	
	public static void BucksConsSpeedSuccess(string chipId, int price)
	{
		Dictionary<string, object> parameters = new Dictionary<string, object>();
		parameters.Add("PU_Item", chipId );
		parameters.Add("Cost" , price.ToString());
		cAnalytics.LogEventWithParameters("BucksCons:Speed:Success" , parameters );
		
		cAnalytics.LogGADesignEvent("BucksCons:Speed:Success" , chipId.ToString(),price  );
	}
	
	public static void PrizeSold(int prizeId)
	{
		Dictionary<string, object> parameters = new Dictionary<string, object>();
		parameters.Add("Prize_Id", prizeId.ToString());
		parameters.Add("Level", cMasterPrefs.Instance.Level.ToString());
		cAnalytics.LogEventWithParameters("Prize:Sold" , parameters);
		
		cAnalytics.LogGADesignEvent("Prize:Sold" , prizeId.ToString() , cMasterPrefs.Instance.Level);
	}

	//soft - currency analytics
	public static void SoftCurrency(SoftCurrencyType currenctyType, int deltaAmount)
	{
		// Only a strictly positive delta counts as earned, so zero is reported as consumed. Abs
		// then keeps the size: -40 gives "Currency:Consumed" with 40.
		string evtName = (deltaAmount > 0 ) ? Soft_Currency_Earned : Soft_Currency_Consumed;
		deltaAmount = Mathf.Abs (deltaAmount);
		Dictionary<string, object> parameters = new Dictionary<string, object>();
		// Unlike most methods here, the amount goes in as an int, not a string, keyed by the
		// currency type name.
		parameters.Add( currenctyType.ToString(), deltaAmount );
		cAnalytics.LogEventWithParameters( evtName.ToString() , parameters );
		
		// The design event name appends the type, e.g. "Currency:Earned:" plus the enum name, with
		// the unsigned amount as the value.
		cAnalytics.LogGADesignEvent( evtName.ToString() + ":" + currenctyType.ToString(), deltaAmount );
	}
	
	public static void PlayAreaNextPrizeOpen()
	{
		// Has no parameters, so both backends get a bare event.
		cAnalytics.LogEvent("PlayArea:NextPrize:Open");
		cAnalytics.LogGADesignEvent("PlayArea:NextPrize:Open");
	}
	
	public static void PlayAreaNextPrizeBuy(int amount)
	{
		Dictionary<string, object> parameters = new Dictionary<string, object>();
		parameters.Add( "GoldBars_Consumed", amount.ToString());
		cAnalytics.LogEventWithParameters("PlayArea:NextPrize:Buy" , parameters);
		
		cAnalytics.LogGADesignEvent("PlayArea:NextPrize:Buy" , amount );
	}
	
	public static void RateUs (string buttonName)
	{
		Dictionary<string, object> parameters = new Dictionary<string, object>();
		parameters.Add( "Status", buttonName);
		// Goes to cUnityAnalytics.Instance rather than through cAnalytics, and sends no design
		// event.
		cUnityAnalytics.Instance.SendCustomEvent ("ReviewRequest" , parameters);
		
	}

	public static void FacebookConnected ()
	{
		// Passes null instead of an empty dictionary, as do the other parameterless
		// SendUACustomEvent calls below.
		cAnalytics.SendUACustomEvent("FacebookConnected" , null);
	}

	public static void UIOpen(string evtName, Dictionary<string,object> evtParams = null)
	{
		// The caller's name and dictionary are forwarded unchanged, including a null default.
		cAnalytics.SendUACustomEvent (evtName, evtParams);
	}

	public static void AppRated()
	{
		cAnalytics.SendUACustomEvent("App Rated" , null);
	}
	public static void AppNotRated()
	{
		cAnalytics.SendUACustomEvent("App Not Rated" , null);
	}


	public static void UpgradCompleted(UpgradeType ChipType , int id)
	{
		// Any UpgradeType other than Chip or Karma is reported under this default label.
		string evtKey = "Special Upgraded";
		if( UpgradeType.Chip == ChipType)
			evtKey= "Chip Upgraded";
		else if( UpgradeType.Karma == ChipType)
			evtKey = "Power Upgraded";

		Dictionary<string , object> parameter = new Dictionary<string, object>();
		parameter.Add ("Chip_ID" , id.ToString());
		cAnalytics.SendUACustomEvent( evtKey , parameter);
	}

	public static void GameOpen(int level , int questLevel , string deviceLanguage)
	{
		Dictionary<string , object> parameter = new Dictionary<string, object>();
		parameter.Add ("Game_Level" , level.ToString());
		parameter.Add ("quest_Level" , questLevel.ToString());
		// deviceLanguage is a string already, so ToString returns the same text.
		parameter.Add ("Device_Language" , deviceLanguage.ToString());
		cAnalytics.SendUACustomEvent ("Game Open" , parameter);

	}

	public static void PowerUpUsed(int id)
	{
		Dictionary<string , object> parameter = new Dictionary<string, object>();
		parameter.Add ("Powerup_ID" , id.ToString());
		cAnalytics.SendUACustomEvent ("Power Up Used" , parameter);
	}

	public static void KarmaUsed(int id)
	{
		Dictionary<string , object> parameter = new Dictionary<string, object>();
		// KarmaUsed reuses the "Powerup_ID" key and differs from PowerUpUsed only in the event
		// name.
		parameter.Add ("Powerup_ID" , id.ToString());
		cAnalytics.SendUACustomEvent ("Karma Used" , parameter);
	}

	public static void StarterBundlePurchased()
	{
		cAnalytics.SendUACustomEvent ("Starter Bundle Purchased" , null);
	}

	public static void EventBundlePurchased(string eventName)
	{
		Dictionary<string , object> parameter = new Dictionary<string, object>();
		parameter.Add ("Event_Name" , eventName);
		cAnalytics.SendUACustomEvent ("Event Bundle Purchased" , parameter);
	}
     
	public static void GoogleConnected()
	{
		cAnalytics.SendUACustomEvent("Google Connected",null );
	}
	
	public static void GameCircleConnected()
	{
		cAnalytics.SendUACustomEvent("Game Circle Connected",null);
	}	
	
	public static void GameCenterConnected()
	{
		cAnalytics.SendUACustomEvent("Game Center Connected",null);
	}
	
	public static void FeedbackClicked()
	{
		cAnalytics.SendUACustomEvent("Feedback Clicked",null);
	}
	
	public static void CoinsDroppedInSessionEnd(){
		int dropCount = gSimulation.coinsDroppedPerSession;
		// Each bucket label names the upper end of its range: 0 or less gives "0 Coins Dropped",
		// 1–4 gives "5", 5–9 gives "10", 10–24 gives "25", 25–49 gives "50", 50–99 gives "100",
		// and 100 or more keeps this default. For example, 7 drops report "10 Coins Dropped".
		string evtStr = "100 + Dropped";
		if(dropCount <= 0)
			evtStr ="0 Coins Dropped";
		else if(dropCount < 5)
			evtStr ="5 Coins Dropped";
		else if(dropCount < 10)
			evtStr ="10 Coins Dropped";
		else if(dropCount < 25)
			evtStr ="25 Coins Dropped";
		else if(dropCount < 50)
			evtStr ="50 Coins Dropped";
		else if(dropCount < 100)
			evtStr ="100 Coins Dropped";
		
		Dictionary<string,object> parameters = new Dictionary<string, object>();
		// The exact count goes along with the bucketed event name.
		parameters.Add( "Coins_Count", dropCount.ToString());
		cAnalytics.SendUACustomEvent (evtStr, parameters);
		// Zeroed after sending, so each GamePaused reports only the drops since the last one.
		gSimulation.coinsDroppedPerSession = 0;
	}
}
