/*
 * Global settings and live state for the game: platform and version identity, store and service
 * links, mail templates, movement and spawn ranges, timers, anti-spam and session counters, and
 * assorted flags and references. Only APPID, AppName and the four tier numbers are const.
 * Everything else is a public static field that any code can read or overwrite while the app runs.
 * These values are shared by all callers and persist across Unity scene loads, so a change made in
 * one place is seen everywhere.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Xml.Serialization;

public static class gSimulation {

    /// <summary>
    /// The default platform is Google, so builds for any other target must assign platform
    /// explicitly.
    /// </summary>
    public enum Platform { iOS, Google, Amazon, WP8, WindowsUniversal }
    public static Platform platform = Platform.Google;

    //Constants.
    public const string APPID = "CP_Farm";
    public const string AppName = "Farm Dozer: Coin Carnival";
    public static string helpURL = "http://help.example/";
    public static string checkVersionURL = "http://www.google.com.pk/";
    public static string googleStoreURL = "https://play.google.com/store/apps/details?id=YOUR_PACKAGE_ID&hl=en";
    public static string amazonURL = "http://www.amazon.com/gp/product/YOUR_AMAZON_PRODUCT_ID";
    public static string appStoreURL = "https://itunes.apple.com/app/idYOUR_APP_STORE_ID";
    public static string Wp8StoreURL = "http://windowsphone.com/s?appid=YOUR_WP8_APP_ID";
    public static string windows10StoreURL = "https://www.microsoft.com/store/apps/YOUR_WINDOWS_STORE_ID";
    public static string assetBundleURL_Live = "http://assets.example/game_data/production/";
    public static string assetBundleURL_Dev = "http://assets.example/game_data/dev/";
    public static string tutorialVideoUrl = "https://www.youtube.com/watch?v=YOUR_VIDEO_ID";
    public static string fbLikePageUrl = "https://www.facebook.com/YOUR_PAGE";
    
    /// <summary>
    /// Both build flags default to off, and as plain statics they can be switched at runtime.
    /// </summary>
    public static bool isDevelopmentBuild = false;
    public static bool isSandBoxIAP = false;

    /// <summary>
    /// Versions are stored as strings, and text comparison puts "9" after "27", so parse them
    /// before comparing numerically.
    /// </summary>
    public static string releaseVersion = "13.3.0";
    public static string buildVersion = "27";

    public static bool shuoldShowEventPrizeAwardBtn = false;

    //RVS.
    public static bool useRVSSandbox = false;
    public static bool useRVSLocalServer = false;

    //Misc.
    public const int cannonTier = 1;
    public const int shieldTier = 2;
    public const int dozerTier = 3;
    public const int tornadoTier = 4;
    /// <summary>
    /// The body is URL-encoded, with %0D%0A and %0A as line breaks, and underscore-wrapped tokens
    /// such as _Subject_, _Version_ and _Quest_ appear literally in this string.
    /// </summary>
    public static string supportMailTo = "mailto:support%40studio.example?subject=_Subject_&body=%0D%0A%0D%0A%0D%0A%0D%0A**********%0D%0A_Version_%0A_Facebook_%0A_OS_%0A_Platform_%0A_DID_%0A_Device_%0A_Memory_%0A_GPU_%0A_Language_%0A_Rated_%0A_Level_%0A_Quest_";
    /// <summary>
    /// This uses the same template as supportMailTo, with a _CALLSTACK_ token added at the start of
    /// the body.
    /// </summary>
    public static string crashMailTo = "mailto:support%40studio.example?subject=_Subject_&body=%0D_CALLSTACK_%0A%0D%0A%0D%0A%0D%0A**********%0D%0A_Version_%0A_Facebook_%0A_OS_%0A_Platform_%0A_DID_%0A_Device_%0A_Memory_%0A_GPU_%0A_Language_%0A_Rated_%0A_Level_%0A_Quest_";
    
    //[google unity receipt validation] : keys
    public static string googleKey = "YOUR_GOOGLE_PLAY_PUBLIC_KEY";

    //Globals.
    public static float dozerSpeed = 0.02f;
    public static float dozerSpeedFast = 0.025f;
    public static float dozerBackSpeed = 0.02f;
    public static float dozerMinPos = -6.5f;
    public static float dozerMaxPos = -4.5f;
    public static float megaKarmaLevelUnit = 0.5f;
    public static float megaUpgradeUnit = 0.25f;
    public static float megaDozerSpeed = 0.03f;

    //Timers.
    public static float limiterFillInterval = 0.15f;
    public static float limiterWaitTime = 2f;

    //Dynamics.
    public static int regenTimer = 0;
    public static float regenTimerLastUpdateStamp = 0f;
    public static int limiterCount = 0;
    public static float limiterWaitingStartStamp = 0f;
    public static float limiterLastFillStamp = 0f;

    public static int limiterMode = 0;
    public static float spawnSecondStamp = 0f;
    public static float spawnIdleWindow = 30f;
    public static int tableSpecialCoinCount = 0;
    public static int spinTokenCount = 0;

    /// <summary>
    /// These caps are named to match the counters above: maxSpecialCoinSpawn (3) goes with
    /// tableSpecialCoinCount and maxSpinToken (2) with spinTokenCount.
    /// </summary>
    public static int maxSpecialCoinSpawn = 3;
    public static int maxSpinToken = 2;

    public static int fixedOnlineRegenRate = 30;

    public static float quakePulseInterval = 0.5f;
    public static float dropY = 0.8f;
    public static float dropSpawnY = 4f;

    /// <summary>
    /// Drop bounds cover X from -5.6 to -0.04, a width of 5.56, and Z from -2 to -0.8, a depth of
    /// 1.2; dropVelcotityY is negative, so it points down the Y axis.
    /// </summary>
    public static float dropMinX = -5.6f;
    public static float dropMaxX = -0.04f;
    public static float dropMinZ = -2f;
    public static float dropMaxZ = -0.8f;
    public static float dropThumbOffset = 0.3f;
    public static float dropThumbOffsetY = 1f;
    public static float dropZAllowedOffset = 2f;
    public static float dropVelcotityY = -3f;

    public static bool initComplete = false;

    //Spawn Edge.
    public static float edgeSpawnZ = 4.199101f;
    public static float edgeSpawnMaxX = -1.649452f;
    public static float edgeSpawnMinX = -4.049835f;
    public static float edgeSpawnMinZ = -0.6015661f;

    public static float coinFloatSpeedY = 0.09f;
    public static float coinFloatSpeedX = 0.04f;
    public static float prizeFloatSpeed = 0.09f;


    public static float prizeRotSpeed = 4f;

    //Anti-Spam
    public static float xpMuteStamp = 0f;
    public static float xpMuteTime = 2f;

    //Zombie Session.
    public static int zombieTrigger = 150;
    public static int zombieCheckInterval = 5;
    public static int zombieLeaveCoins = 40;
    public static double difLastTimeStamp = 0;

    //Incentive Session.
    public static int incentiveCoins = 0;
    public static int regenCoins = 0;
    public static int dailySpinTokenAwardCount = 0;

    public static bool isZombiedlgShownOnTap = false;

    //XP Adjustments.
    public static float xpAdjust1 = 2f;
    public static int incentiveCointLimit = 350;

    public static bool taphereShown = false;

    //Facebook
    public static Texture2D fbImage = null;
    public static string fbUserName = string.Empty;
    public static string fbTestUserName = "Test User";
    public static string fbTestUserId = "1000000000000001";

    //Stats.
    public static int coinsDroppedPerSession = 0;

    public static bool isScoreSubmittedOnce = false;
    public static float leaderboardTick = 60f;

    //Quest zones.
    public static int currentQuestIsland = 0;

    //Prize Tier:
    public static int currentTier = 1;
	public static int previousTier = 1;
    public static bool isRedirectedToQuest = false;

    //Scene Control.
    public static bool mainSceneUnloaded = false;

    //Billing in-progress listener. To enable/disable any key listeners.
    public static bool isMenuOpened = false;
    public static bool isMenuRedirected = false;

    //Level-Up rewards
    public static mlevelupReward[] levelupRewards = new mlevelupReward[2];

    //bundleItemsInBuyQueue
    public static mBundleItems[] bundleItemsInBuyQueue = null;
    public static bool collectPortalCoins = false;

    //Single table items
    public static List<mTableInstance> tableItems_Ocean = new List<mTableInstance>();
    public static List<mTableInstance> tableItems_Jungle = new List<mTableInstance>();

    public static bool shuoldShowEventAwardBtn = false;

    //Coin conversion.
    public static Material regularCoinMaterial = null;
    public static Material redCoinMaterial = null;


   
}
