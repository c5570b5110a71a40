/*
 * Keeps the player's persistent game state in PlayerPrefs, one master key per value, with an
 * in-memory copy that is loaded lazily. Each property compares its backing field with a not-loaded
 * sentinel (-1, a marker string or null), then reads PlayerPrefs with a separate not-saved
 * default. For most values an absent key is seeded from legacy player data, cMasterPrefsConverter
 * or a constant and written back at once. Setters change the field and PlayerPrefs together, and
 * WriteToDisk flushes PlayerPrefs. Conversion and repopulation read every getter to seed the keys,
 * while GetStateJsonForServer and SetStateFromServerJson move the same values to and from one JSON
 * object named by those keys.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Newtonsoft.Json;

public class cMasterPrefs : MonoBehaviour
{
    /// <summary>
    /// In-memory sentinel for a float field that has not been read from PlayerPrefs yet. It is
    /// declared as an int, so comparing a float field against it compares with -1f.
    /// </summary>
    const int FLOAT_NOT_INITIALIZED = -1;
    /// <summary>
    /// Default handed to PlayerPrefs.GetFloat so that a missing key can be recognised. A value
    /// actually saved as -2 reads exactly like a missing key.
    /// </summary>
    const int FLOAT_NOT_SAVED = -2;
    /// <summary>
    /// Marks an int field as not yet loaded in this run. Getters reload from PlayerPrefs while the
    /// field holds -1, so a value genuinely stored as -1 is read again on every access.
    /// </summary>
    const int INT_NOT_INITIALIZED = -1;
    /// <summary>
    /// Default passed to PlayerPrefs.GetInt. When this value comes back the getter treats the key
    /// as absent and picks its fallback, so a stored -2 is replaced the same way.
    /// </summary>
    const int INT_NOT_SAVED = -2;
    /// <summary>
    /// Sentinel for values kept as strings, including booleans. A field equal to it has not been
    /// read from PlayerPrefs yet in this run.
    /// </summary>
    const string STRING_NOT_INITIALIZED = "STRING_NOT_INITIALIZED";
    /// <summary>
    /// Default passed to PlayerPrefs.GetString to detect an absent key. It differs from the
    /// not-initialized text, so "not loaded" and "not saved" never look the same.
    /// </summary>
    const string STRING_NOT_SAVED = "STRING_NOT_SAVED";
	/// <summary>
	/// Absent-key default used only by NotificationInfo in place of the usual not-saved text.
	/// </summary>
	const string kStringNotFound = "kStringNotFound";
    const int INT_NON_TOTURIAL_SHOWN = 0;

    /// <summary>
    /// Booleans are stored as these two strings. Every bool getter compares against the true text
    /// only, so any other stored string reads as false.
    /// </summary>
    const string kStringTrue = "true";
    const string kStringFalse = "false";

    /// <summary>
    /// Value written into AppReviewed by SetReviewDialogAccepted. IsReviewDialogAccepted tests for
    /// exactly this string.
    /// </summary>
    const string kAppReviewed = "kAppReviewed";
    /// <summary>
    /// Returned by OldUserDeviceToken when no token was ever saved. It is not written back.
    /// </summary>
    const string kDeviceTokenDefault = "0";

    /// <summary>
    /// Marker key whose stored value is its own name. HaveOldPrefsConvertedToMaster treats any
    /// other value, including absence, as not converted.
    /// </summary>
    const string kOldPrefsConverted = "kOldPrefsConverted";

    //--- MASTER PREF KEYS
    const string MPK_NON_AWARDED_IAPS = "MPK_NON_AWARDED_IAPS";

    /// <summary>
    /// Each MPK constant's string is the PlayerPrefs key, and many are also the property names in
    /// the server JSON. Changing a string leaves data already saved or sent under the old name
    /// unread.
    /// </summary>
    const string MPK_OCEAN_TABLE_ITEMS = "MPK_OCEAN_TABLE_ITEMS";
    const string MPK_JUNGLE_TABLE_ITEMS = "MPK_JUNGLE_TABLE_ITEMS";
    const string MPK_OCEAN_TABLE_PRIZES = "MPK_OCEAN_TABLE_PRIZES";
    const string MPK_JUNGLE_TABLE_PRIZES = "MPK_JUNGLE_TABLE_PRIZES";

    const string MPK_UPGRADES_CHIPS = "MPK_UPGRADES_CHIPS";
    const string MPK_UPGRADES_KARMA = "MPK_UPGRADES_KARMA";
    const string MPK_UPGRADES_SPECIAL = "MPK_UPGRADES_SPECIAL";

    /// <summary>
    /// Current quest card number and its 12-bit progress mask. SetStateFromServerJson treats both
    /// as optional.
    /// </summary>
    const string MPK_CURRENT_QUEST_CARD = "MPK_CURRENT_QUEST_CARD";
    const string MPK_CURRENT_QUEST_CARD_STATE = "MPK_CURRENT_QUEST_CARD_STATE";
    const string MPK_QUEST_CARD_STATE_CANNON = "MPK_QUEST_CARD_STATE_CANNON";
    const string MPK_QUEST_CARD_STATE_SHIELD = "MPK_QUEST_CARD_STATE_SHIELD";
    const string MPK_QUEST_CARD_STATE_DOZER = "MPK_QUEST_CARD_STATE_DOZER";
    const string MPK_QUEST_CARD_STATE_TORNADO = "MPK_QUEST_CARD_STATE_TORNADO";
    const string MPK_QUEST_CARD_STATE_PIGMY = "MPK_QUEST_CARD_STATE_PIGMY";
    const string MPK_QUEST_CARD_STATE_ANGRY_MONKEY = "MPK_QUEST_CARD_STATE_ANGRY_MONKEY";
    const string MPK_QUEST_CARD_STATE_FENCE = "MPK_QUEST_CARD_STATE_FENCE";
    const string MPK_QUEST_CARD_STATE_SPIRIT = "MPK_QUEST_CARD_STATE_SPIRIT";

    /// <summary>
    /// Holds a JSON object that maps achievement ids to their state numbers.
    /// </summary>
    const string MPK_ACHIEVEMENTS = "MPK_ACHIEVEMENTS";

    const string MPK_DOLLARS_COUNT = "MPK_DOLLARS_COUNT";
    const string MPK_COINS_COUNT = "MPK_COINS_COUNT";
    const string MPK_DIAMONDS_COUNT = "MPK_DIAMONDS_COUNT";
    const string MPK_SPIN_TOKEN_COUNT = "MPK_SPIN_TOKEN_COUNT";
    const string MPK_LEVEL_COUNT = "MPK_LEVEL_COUNT";
    const string MPK_XP_COUNT = "MPK_XP_COUNT";
    /// <summary>
    /// These flags are stored as the true or false strings, not as ints.
    /// </summary>
    const string MPK_AFX_SOUND_ON = "MPK_AFX_SOUND_ON";
    const string MPK_MUSIC_SOUND_ON = "MPK_MUSIC_SOUND_ON";
    const string MPK_NOTIFICATIONS_ON = "MPK_NOTIFICATIONS_ON";
    const string MPK_NOTIFICATION_DATA = "MPK_NOTIFICATION_DATA";

    /// <summary>
    /// The first is saved with PlayerPrefs float calls and the second with int calls.
    /// </summary>
    const string MPK_LOGIN_DIALOG_SHOWN_TIME = "MPK_LOGIN_DIALOG_SHOWN_TIME";
    const string MPK_LOGIN_DIALOG_CANCELED = "MPK_LOGIN_DIALOG_CANCELED";

    const string MPK_GOLD_BARS = "MPK_GOLD_BARS";
    const string MPK_COIN_SCORE = "MPK_COIN_SCORE";

    const string MPK_INSTANT_KARMA_COUNT = "MPK_INSTANT_KARMA_COUNT";
    const string MPK_WIN_SLOT_USED_COUNT = "MPK_WIN_SLOT_USED_COUNT";
    const string MPK_SPIN_WHEEL_USED_COUNT = "MPK_SPIN_WHEEL_USED_COUNT";
    const string MPK_INSTANT_KARMA_USED_COUNT = "MPK_INSTANT_KARMA_USED_COUNT";
    const string MPK_INSTANT_KARMA_FREE_TRIES = "MPK_INSTANT_KARMA_FREE_TRIES";

    const string MPK_TABLE_ID = "MPK_TABLE_ID";
    const string MPK_PRIZE_DROPPER_COINS = "MPK_PRIZE_DROPPER_COINS";
    const string MPK_TOTAL_PRIZES_OCEAN_TABLE = "MPK_TOTAL_PRIZES_OCEAN_TABLE";
    const string MPK_USER_FB_ID = "MPK_USER_FB_ID";
    const string MPK_APP_REVIEWED = "MPK_APP_REVIEWED";
    const string MPK_PAID_USER_EVENT_SENT = "MPK_PAID_USER_EVENT_SENT";
    const string MPK_TIME_TO_AWARD_SPIN = "MPK_TIME_TO_AWARD_SPIN";
    const string MPK_QUEST_DATA_BINARY = "MPK_QUEST_DATA_BINARY";

    /// <summary>
    /// Each holds a JSON array with one entry per table. It is read back through
    /// DeserialiseToIntArray or DeserialiseToFloatArray.
    /// </summary>
    const string MPK_TABLES_SELECTED_KARMA_TYPES = "MPK_TABLES_SELECTED_KARMA_TYPES";
    const string MPK_TABLES_SELECTED_KARMA_FILLS = "MPK_TABLES_SELECTED_KARMA_FILLS";
    const string MPK_USER_LIKED_US_FB = "MPK_USER_LIKED_US_FB";
    const string MPK_OLD_USER_DEVICE_TOKEN = "MPK_OLD_USER_DEVICE_TOKEN";
    /// <summary>
    /// JSON object keyed by table id. If a server snapshot lacks it, SetStateFromServerJson reports
    /// that snapshot as outdated.
    /// </summary>
    const string MPK_NEXT_PRIZES = "MPK_NEXT_PRIZES";
    const string MPK_TUTORIAL_INFO = "MPK_TUTORIAL_INFO";

    const string MPK_OCEAN_HUD_PRIZE_VISIBLE = "MPK_OCEAN_HUD_PRIZE_VISIBLE";
    const string MPK_JUNGLE_HUD_PRIZE_VISIBLE = "MPK_JUNGLE_HUD_PRIZE_VISIBLE";

    /// <summary>
    /// Holds the integer form of the time stamp that NextAwardTimeStamp reads and writes.
    /// </summary>
    const string MPK_LAST_TIME_PLAYED_TIME_STAMP = "MPK_LAST_TIME_PLAYED_TIME_STAMP";
    const string MPK_CONSECTIVE_PLAY_DAYS = "MPK_CONSECTIVE_PLAY_DAYS";
    const string MPK_VIBRATION_ON = "MPK_VIBRATION_ON";

    const string MPK_IAP_COINS_COUNT = "MPK_IAP_COINS_COUNT";
    const string MPK_IAP_COINS_PRICE = "MPK_IAP_COINS_PRICE";
    const string MPK_IAP_BUCKS_COUNT = "MPK_IAP_BUCKS_COUNT";
    const string MPK_IAP_BUCKS_PRICE = "MPK_IAP_BUCKS_PRICE";
    const string MPK_IAP_TOKENS_COUNT = "MPK_IAP_TOKENS_COUNT";
    /// <summary>
    /// The stored key is the string value, not the constant's name. Changing the string would leave
    /// token prices saved under the current text unread.
    /// </summary>
    const string MPK_IAP_TOKENS_PRICE = "MPK_IAP_TOKENS_PRISE";
    const string MPK_IAP_POTIONS_COUNT = "MPK_IAP_POTIONS_COUNT";
    const string MPK_IAP_POTIONS_PRICE = "MPK_IAP_POTIONS_PRICE";
    const string MPK_IAP_GOLDBARS_COUNT = "MPK_IAP_GOLDBARS_COUNT";
    const string MPK_IAP_GOLDBARS_PRICE = "MPK_IAP_GOLDBARS_PRICE";
    /// <summary>
    /// JSON list of ints. Unlike most keys, nothing is written when it is absent.
    /// </summary>
    const string MPK_ADNETWORK_PRIORITIES_SAVED = "MPK_ADNETWORK_PRIORITIES_SAVED";
    const string MPK_SHOULD_SHOW_EVENT_BTN = "MPK_SHOULD_SHOW_EVENT_BTN";

	/// <summary>
	/// Free-try flags stored as true or false strings. Their getters default to false but do not
	/// save that default.
	/// </summary>
	const string MPK_KARMA_FREE_TRY_GUM_BALLS = "MPK_KARMA_FREE_TRY_GUM_BALLS";
	const string MPK_KARMA_FREE_TRY_CANDY_WALLS = "MPK_KARMA_FREE_TRY_CANDY_WALLS";
	const string MPK_KARMA_FREE_TRY_MEGA_DOZER = "MPK_KARMA_FREE_TRY_MEGA_DOZER";
	const string MPK_KARMA_FREE_TRY_COCA_WIND = "MPK_KARMA_FREE_TRY_COCA_WIND";
	const string MPK_OPENING_QUEST_FIRST_TIME = "MPK_OPENING_QUEST_FIRST_TIME";
	const string MPK_OPENING_QUEST_CARD_FIRST_TIME = "MPK_OPENING_QUEST_CARD_FIRST_TIME";
	const string MPK_DROPPING_FIRST_COIN = "MPK_DROPPING_FIRST_COIN";

	/// <summary>
	/// Holds the text the server sent under the same key. The getter saves an empty value when
	/// nothing is stored.
	/// </summary>
	const string MPK_EVENTS_SERVER_KEYS = "MPK_EVENTS_SERVER_KEYS";

	const string MPK_SHOW_STARTER_PACK = "MPK_SHOW_STARTER_PACK";
	const string MPK_STARTERPACK_FIRST_TIMESTAMP = "MPK_STARTERPACK_FIRST_TIMESTAMP";

	/// <summary>
	/// Both keys are deleted by DeleteMasterPrefsFromDisk, sent to the server, and read lazily with
	/// a default that is written back.
	/// </summary>
	const string MPK_SALE_SERVER_CHECK = "MPK_SALE_SERVER_CHECK";
	const string MPK_VIDEO_FOR_POTION_TIMESTAMP = "MPK_VIDEO_FOR_POTION_TIMESTAMP";

    const string MPK_FALLBACK_URL = "MPK_FALLBACK_URL";

    const string MPK_TOTAL_IAP_COUNT = "MPK_TOTAL_IAP_COUNT";
    /// <summary>
    /// SessionNumber reads this key from PlayerPrefs on every access, with 0 as the default.
    /// </summary>
    const string MPK_SESSION_NUMBER = "MPK_SESSION_NUMBER";
    const string MPK_RATE_US_SESSION = "MPK_RATE_US_SESSION";
    const string MPK_IS_FIRST_SESSION = "MPK_IS_FIRST_SESSION";
    const string MPK_HAS_CLAIMED_RATEUS_REWARD = "MPK_HAS_CLAIMED_RATEUS_REWARD";
    const string MPK_HAS_CLAIMED_FEEDBACK_REWARD = "MPK_HAS_CLAIMED_FEEDBACK_REWARD";
    const string MPK_IS_FAIRY_CLICKED_FIRST_TIME = "MPK_IS_FAIRY_CLICKED_FIRST_TIME";
    const string MPK_ERROR_REPORTING_URL = "MPK_ERROR_REPORTING_URL";
	/// <summary>
	/// Ad network identifiers. Their getters return the literal default given to GetString when
	/// nothing is saved and do not write it back.
	/// </summary>
	const string MPK_APP_LOVIN_GAME_ID = "MPK_APP_LOVIN_GAME_ID";
	const string MPK_ADMOB_GAME_ID = "MPK_ADMOB_GAME_ID";
	const string MPK_UNITY_GAME_ID = "MPK_UNITY_GAME_ID";
	const string MPK_SUPER_SONIC_GAME_ID = "MPK_SUPER_SONIC_GAME_ID";
	const string MPK_ADCOLONY_GAME_ID = "MPK_ADCOLONY_GAME_ID";
	const string MPK_ADCOLONY_REWARDED_ZONE_ID = "MPK_ADCOLONY_REWARDED_ZONE_ID";
	const string MPK_ADCOLONY_NON_REWARDED_ZONE_ID = "MPK_ADCOLONY_NON_REWARDED_ZONE_ID";
	const string MPK_CHART_BOOST_GAME_ID = "MPK_CHART_BOOST_GAME_ID";
	const string MPK_CHART_BOOST_SCERET_ID = "MPK_CHART_BOOST_SCERET_ID";
	#region CLASS MEMBERS

    /// <summary>
    /// Cached lists and dictionaries. Null means not loaded yet, and the matching getter fills them
    /// from PlayerPrefs or from the converter on first use.
    /// </summary>
    private List<mTableItemState> _oceanTableItems;
    private List<mTableItemState> _jungleTableItems;

    /// <summary>
    /// Prize dictionaries keyed by prize id, one per table. AddTablePrizeCount sets a cache back to
    /// null to force a reload from the last saved JSON.
    /// </summary>
    private Dictionary<int, mPrizeSet> _oceanTablePrizes;
    private Dictionary<int, mPrizeSet> _jungleTablePrizes;

    /// <summary>
    /// Upgrade dictionaries keyed by upgrade id. GetUpgradesDict and SetUpgradesDict map an
    /// UpgradeType to one of these, and any type other than Chip and Karma lands on the special
    /// one.
    /// </summary>
    private Dictionary<int, mUpgradeState> _chipUpgrades;
    private Dictionary<int, mUpgradeState> _karmaUpgrades;
    private Dictionary<int, mUpgradeState> _specialUpgrades;

    /// <summary>
    /// Int fields start at -1, so their getters load from PlayerPrefs on first access.
    /// ClearMasterPrefsValues puts most of them back to -1.
    /// </summary>
    private int _currentQuestCard = INT_NOT_INITIALIZED;
    private int _currentQuestCardState = INT_NOT_INITIALIZED;
    private int _questCardCannon = INT_NOT_INITIALIZED;
    private int _questCardShield = INT_NOT_INITIALIZED;
    private int _questCardDozer = INT_NOT_INITIALIZED;
    private int _questCardTornado = INT_NOT_INITIALIZED;
    private int _questCardPigmy = INT_NOT_INITIALIZED;
    private int _questCardAngryMonkey = INT_NOT_INITIALIZED;
    private int _questCardFence = INT_NOT_INITIALIZED;
    private int _questCardSpirit = INT_NOT_INITIALIZED;

    /// <summary>
    /// Achievement id to state number, loaded by GetAchievements.
    /// </summary>
    private Dictionary<int, int> _achievements;

    /// <summary>
    /// Currency and progress counters, seeded from legacy player data through
    /// GetMPlayerPrimitiveSavedValue when their keys are absent.
    /// </summary>
    private int _dollars = INT_NOT_INITIALIZED;
    private int _coins = INT_NOT_INITIALIZED;
    private int _diamonds = INT_NOT_INITIALIZED;
    private int _spinTokens = INT_NOT_INITIALIZED;
    private int _level = INT_NOT_INITIALIZED;
    private int _xp = INT_NOT_INITIALIZED;


    /// <summary>
    /// Booleans are cached as their stored strings so that the not-initialized text can mark an
    /// unloaded value.
    /// </summary>
    private string _afxSoundOn = STRING_NOT_INITIALIZED;
    private string _musicSoundOn = STRING_NOT_INITIALIZED;
    private string _notificationsOn = STRING_NOT_INITIALIZED;

    /// <summary>
    /// Null until NotificationInfo loads it or a value is assigned.
    /// </summary>
    private mNotificationInfo _notificationInfo;

    /// <summary>
    /// Float field that uses the int -1 sentinel, compared as -1f.
    /// </summary>
    private float _loginDailogShownTime = FLOAT_NOT_INITIALIZED;
    private int _loginDailogCanceled = INT_NOT_INITIALIZED;

    private int _goldBars = INT_NOT_INITIALIZED;
    private int _coinScore = INT_NOT_INITIALIZED;

    private int _instantKarmaCount = INT_NOT_INITIALIZED;
    private int _instantKarmaUsedCount = INT_NOT_INITIALIZED;
    private int _slotWinUsedCount = INT_NOT_INITIALIZED;
    private int _spinWheelUsedCount = INT_NOT_INITIALIZED;
    private int _instantKarmaFreeTries = INT_NOT_INITIALIZED;
		/// <summary>
		/// Free-try flags cached as strings. Their getters fall back to false without saving it.
		/// </summary>
		private string _karmaFreeTryGumBalls = STRING_NOT_INITIALIZED;
		private string _karmaFreeTryMegaDozer = STRING_NOT_INITIALIZED;
		private string _karmaFreeTryCocaWind = STRING_NOT_INITIALIZED;
		private string _karmaFreeTryCandyWalls = STRING_NOT_INITIALIZED;

    /// <summary>
    /// TableId falls back to the jungle table id when nothing is saved.
    /// </summary>
    private int _tableId = INT_NOT_INITIALIZED;
    private int _prizeDropperCoins = INT_NOT_INITIALIZED;
    private int _totalPrizesOceanTable = INT_NOT_INITIALIZED;
    private string _userFbId = STRING_NOT_INITIALIZED;
    private string _appReviewed = STRING_NOT_INITIALIZED;
    private string _paidUserEventSent = STRING_NOT_INITIALIZED;

    private string _errorReportingUrl = STRING_NOT_INITIALIZED;

    private string _userLikedUsOnFb = STRING_NOT_INITIALIZED;
    private string _oldUserDeviceToken = STRING_NOT_INITIALIZED;

    /// <summary>
    /// Per-table karma arrays. They have two entries when seeded from legacy data; when parsed from
    /// JSON they take whatever length the stored array has.
    /// </summary>
    private int[] _tablesSelectedkarmaTypes;
    private int[] _questCardsData;
    private float[] _tablesSelectedkarmaFills;
    /// <summary>
    /// Next prize per table id, loaded by the private NextPrizes property.
    /// </summary>
    private Dictionary<int, mNextPrize> _nextPrizes;

    /// <summary>
    /// Tutorial progress number plus the two HUD prize flags, each with one getter and one setter.
    /// </summary>
    private int _tutorialInfo = INT_NOT_INITIALIZED;
    private string _oceanHudPrizeVisible = STRING_NOT_INITIALIZED;
    private string _jungleHudPrizeVisible = STRING_NOT_INITIALIZED;

    /// <summary>
    /// Integer form of the time stamp behind NextAwardTimeStamp.
    /// </summary>
    private int _lastTimePlayedTimeStamp = INT_NOT_INITIALIZED;
    private int _consectivePlayDays = INT_NOT_INITIALIZED;
    private string _vibrationOn = STRING_NOT_INITIALIZED;
    /// <summary>
    /// IAP count and price fields. Their getters do not read PlayerPrefs; they only turn -1 into 0.
    /// </summary>
    private int _iapCoinsCount = INT_NOT_INITIALIZED;
    private int _iapCoinsPrice = INT_NOT_INITIALIZED;
    private int _iapBucksCount = INT_NOT_INITIALIZED;
    private int _iapBucksPrice = INT_NOT_INITIALIZED;
    private int _iapSpinTokensCount = INT_NOT_INITIALIZED;
    private int _iapSpinTokensPrice = INT_NOT_INITIALIZED;
    private int _iapPotionsCount = INT_NOT_INITIALIZED;
    private int _iapPotionsPrice = INT_NOT_INITIALIZED;
    private int _iapGoldBarsCount = INT_NOT_INITIALIZED;
    private int _iapGoldBarsPrice = INT_NOT_INITIALIZED;
    /// <summary>
    /// Plain backing value with no sentinel. SessionNumber overwrites it from PlayerPrefs on every
    /// read.
    /// </summary>
    private int _sessionNumber;
    private int _rateUsSessionNumber = INT_NOT_INITIALIZED;
    private string _firstSession = STRING_NOT_INITIALIZED;
    private string _claimedRateUsReward = STRING_NOT_INITIALIZED;
    private string _claimedFeedbackReward = STRING_NOT_INITIALIZED;
    private string _fairyClickedFirstTime = STRING_NOT_INITIALIZED;
    /// <summary>
    /// Pending IAP records, null until NonAwardedIAPS loads them.
    /// </summary>
    private List<MSIAPDetail> _nonAwardedIAPS;
    private string _shuoldShowEventAwardBtn = STRING_NOT_INITIALIZED;
	private string _openingQuestFirstTime = STRING_NOT_INITIALIZED;
	private string _openingQuestCardFirstTime = STRING_NOT_INITIALIZED;
	private string _droppingFirstCoin = STRING_NOT_INITIALIZED;
	private string _eventsServerDates = STRING_NOT_INITIALIZED;

	/// <summary>
	/// Starter pack flag and first-seen stamp. The stamp is fixed to the current time on its first
	/// read.
	/// </summary>
	private string _showStarterPack = STRING_NOT_INITIALIZED;
	private int _starterPackFirstTimeStampValue = INT_NOT_INITIALIZED;

	/// <summary>
	/// Both start at -1 and are seeded on first read: 0 for the sale check, a past stamp for the
	/// potion video.
	/// </summary>
	private int _saleServerCheckValue = INT_NOT_INITIALIZED;
	private int _videoForPotionTimeStampValue = INT_NOT_INITIALIZED;

	private string _fallbackUrl = STRING_NOT_INITIALIZED;
    private int _totalIAPCount = INT_NOT_INITIALIZED;

	/// <summary>
	/// Loaded once from PlayerPrefs. Until a value is saved, each holds the default text passed to
	/// GetString.
	/// </summary>
	private string _appLovinGameID = STRING_NOT_INITIALIZED;
	private string _adMobGameID = STRING_NOT_INITIALIZED;
	private string _unityGameID = STRING_NOT_INITIALIZED;
	private string _superSonicGameID = STRING_NOT_INITIALIZED;
	private string _adColonyGameID = STRING_NOT_INITIALIZED;
	private string _adColonyRewardedZoneID = STRING_NOT_INITIALIZED;
	private string _adColonyNonRewardedZoneID = STRING_NOT_INITIALIZED;
	private string _chartBoostGameID = STRING_NOT_INITIALIZED;
	private string _chartBoostSecretID = STRING_NOT_INITIALIZED;

    /// <summary>
    /// Null both before loading and when nothing was ever saved, so the getter asks PlayerPrefs
    /// again on each access until a value exists.
    /// </summary>
    private IList<int> _adNetworkProritiesSaved;

    #endregion

    #region SINGLETON

    /// <summary>
    /// Set by Awake. If another object runs Awake later, it replaces this reference. Code in this
    /// class reaches properties both through Instance and through this.
    /// </summary>
    public static cMasterPrefs Instance;

    /// <summary>
    /// DontDestroyOnLoad keeps this object, and with it every cached value, alive across scene
    /// loads.
    /// </summary>
    private void Awake()
    {
        DontDestroyOnLoad(gameObject);
        Instance = this;
    }

    #endregion

    /// <summary>
    /// Setters only stage values in PlayerPrefs. This call commits everything staged so far to
    /// storage.
    /// </summary>
    public void WriteToDisk()
    {
        PlayerPrefs.Save();
    }

    /// <summary>
    /// True only when the marker key holds its own name. On a fresh install the not-saved default
    /// comes back, so the result is false.
    /// </summary>
    public bool HaveOldPrefsConvertedToMaster()
    {
        string oldPrefsConvertedVal = PlayerPrefs.GetString(kOldPrefsConverted, STRING_NOT_SAVED);
        return (oldPrefsConvertedVal == kOldPrefsConverted);
    }

    /// <summary>
    /// Seeds every master key through the getters, then sets the marker. Neither is committed until
    /// WriteToDisk runs.
    /// </summary>
    public void ConvertOldPrefsToToMaster()
    {
        // Each getter that finds its master key missing reads the legacy or converter value and
        // writes it under the master key.
        InitializeAllMasterPrefs();
        PlayerPrefs.SetString(kOldPrefsConverted, kOldPrefsConverted);
    }

    /// <summary>
    /// Rebuilds master keys from legacy sources. The marker and stored values are removed, caches
    /// are reset, the conversion runs again and the marker is set again.
    /// </summary>
    public void RepopulateAllMasterPrefs()
    {
        PlayerPrefs.DeleteKey(kOldPrefsConverted);
        DeleteMasterPrefsFromDisk();
        // Without this reset the getters would answer from memory and skip both the legacy
        // fallback and the write-back.
        ClearMasterPrefsValues();
        InitializeAllMasterPrefs();
        PlayerPrefs.SetString(kOldPrefsConverted, kOldPrefsConverted);
    }

    /// <summary>
    /// Only the keys listed here are removed. Values under other master keys keep their saved state
    /// through RepopulateAllMasterPrefs.
    /// </summary>
    private void DeleteMasterPrefsFromDisk()
    {
        PlayerPrefs.DeleteKey(MPK_OCEAN_TABLE_ITEMS);
        PlayerPrefs.DeleteKey(MPK_JUNGLE_TABLE_ITEMS);
        PlayerPrefs.DeleteKey(MPK_OCEAN_TABLE_PRIZES);
        PlayerPrefs.DeleteKey(MPK_JUNGLE_TABLE_PRIZES);
        PlayerPrefs.DeleteKey(MPK_UPGRADES_CHIPS);
        PlayerPrefs.DeleteKey(MPK_UPGRADES_KARMA);
        PlayerPrefs.DeleteKey(MPK_UPGRADES_SPECIAL);
        PlayerPrefs.DeleteKey(MPK_QUEST_CARD_STATE_CANNON);
        PlayerPrefs.DeleteKey(MPK_QUEST_CARD_STATE_SHIELD);
        PlayerPrefs.DeleteKey(MPK_QUEST_CARD_STATE_DOZER);
        PlayerPrefs.DeleteKey(MPK_QUEST_CARD_STATE_TORNADO);
        PlayerPrefs.DeleteKey(MPK_QUEST_CARD_STATE_PIGMY);
        PlayerPrefs.DeleteKey(MPK_QUEST_CARD_STATE_ANGRY_MONKEY);
        PlayerPrefs.DeleteKey(MPK_QUEST_CARD_STATE_FENCE);
        PlayerPrefs.DeleteKey(MPK_QUEST_CARD_STATE_SPIRIT);
        PlayerPrefs.DeleteKey(MPK_ACHIEVEMENTS);
        PlayerPrefs.DeleteKey(MPK_DOLLARS_COUNT);
        PlayerPrefs.DeleteKey(MPK_COINS_COUNT);
        PlayerPrefs.DeleteKey(MPK_SPIN_TOKEN_COUNT);
        PlayerPrefs.DeleteKey(MPK_LEVEL_COUNT);
        PlayerPrefs.DeleteKey(MPK_XP_COUNT);
        PlayerPrefs.DeleteKey(MPK_AFX_SOUND_ON);
        PlayerPrefs.DeleteKey(MPK_MUSIC_SOUND_ON);
        PlayerPrefs.DeleteKey(MPK_NOTIFICATIONS_ON);
        PlayerPrefs.DeleteKey(MPK_NOTIFICATION_DATA);
        PlayerPrefs.DeleteKey(MPK_LOGIN_DIALOG_SHOWN_TIME);
        PlayerPrefs.DeleteKey(MPK_LOGIN_DIALOG_CANCELED);
        PlayerPrefs.DeleteKey(MPK_GOLD_BARS);
        PlayerPrefs.DeleteKey(MPK_COIN_SCORE);
        PlayerPrefs.DeleteKey(MPK_INSTANT_KARMA_COUNT);
        PlayerPrefs.DeleteKey(MPK_TABLE_ID);
        PlayerPrefs.DeleteKey(MPK_PRIZE_DROPPER_COINS);
        PlayerPrefs.DeleteKey(MPK_TOTAL_PRIZES_OCEAN_TABLE);
        PlayerPrefs.DeleteKey(MPK_USER_FB_ID);
        PlayerPrefs.DeleteKey(MPK_APP_REVIEWED);
        PlayerPrefs.DeleteKey(MPK_PAID_USER_EVENT_SENT);
        PlayerPrefs.DeleteKey(MPK_TIME_TO_AWARD_SPIN);
        PlayerPrefs.DeleteKey(MPK_TABLES_SELECTED_KARMA_TYPES);
        PlayerPrefs.DeleteKey(MPK_TABLES_SELECTED_KARMA_FILLS);
        PlayerPrefs.DeleteKey(MPK_USER_LIKED_US_FB);
        PlayerPrefs.DeleteKey(MPK_NEXT_PRIZES);
        PlayerPrefs.DeleteKey(MPK_TUTORIAL_INFO);
        PlayerPrefs.DeleteKey(MPK_OCEAN_HUD_PRIZE_VISIBLE);
        PlayerPrefs.DeleteKey(MPK_JUNGLE_HUD_PRIZE_VISIBLE);
        PlayerPrefs.DeleteKey(MPK_VIBRATION_ON);
        PlayerPrefs.DeleteKey(MPK_IAP_COINS_COUNT);
        PlayerPrefs.DeleteKey(MPK_IAP_COINS_PRICE);
        PlayerPrefs.DeleteKey(MPK_IAP_BUCKS_COUNT);
        PlayerPrefs.DeleteKey(MPK_IAP_BUCKS_PRICE);
        PlayerPrefs.DeleteKey(MPK_IAP_GOLDBARS_COUNT);
        PlayerPrefs.DeleteKey(MPK_IAP_GOLDBARS_PRICE);
        PlayerPrefs.DeleteKey(MPK_IAP_TOKENS_COUNT);
        PlayerPrefs.DeleteKey(MPK_IAP_TOKENS_PRICE);
        PlayerPrefs.DeleteKey(MPK_IAP_POTIONS_COUNT);
        PlayerPrefs.DeleteKey(MPK_IAP_POTIONS_PRICE);
		PlayerPrefs.DeleteKey(MPK_SALE_SERVER_CHECK);
		PlayerPrefs.DeleteKey(MPK_VIDEO_FOR_POTION_TIMESTAMP);
    }

    /// <summary>
    /// Puts caches back to null or to their sentinel so the next getter call reloads from
    /// PlayerPrefs. Fields not reset here keep their in-memory value.
    /// </summary>
    private void ClearMasterPrefsValues()
    {
        _nonAwardedIAPS = null;

        _oceanTableItems = null;
        _jungleTableItems = null;
        _oceanTablePrizes = null;
        _jungleTablePrizes = null;

        _chipUpgrades = null;
        _karmaUpgrades = null;
        _specialUpgrades = null;

        _questCardCannon = INT_NOT_INITIALIZED;
        _questCardShield = INT_NOT_INITIALIZED;
        _questCardDozer = INT_NOT_INITIALIZED;
        _questCardTornado = INT_NOT_INITIALIZED;
        _questCardPigmy = INT_NOT_INITIALIZED;
        _questCardAngryMonkey = INT_NOT_INITIALIZED;
        _questCardFence = INT_NOT_INITIALIZED;
        _questCardSpirit = INT_NOT_INITIALIZED;

        _achievements = null;

        _dollars = INT_NOT_INITIALIZED;
        _coins = INT_NOT_INITIALIZED;
        _spinTokens = INT_NOT_INITIALIZED;
        _level = INT_NOT_INITIALIZED;
        _xp = INT_NOT_INITIALIZED;
        _afxSoundOn = STRING_NOT_INITIALIZED;
        _musicSoundOn = STRING_NOT_INITIALIZED;
        _notificationsOn = STRING_NOT_INITIALIZED;

        _notificationInfo = null;

        _loginDailogShownTime = FLOAT_NOT_INITIALIZED;
        _loginDailogCanceled = INT_NOT_INITIALIZED;

        _goldBars = INT_NOT_INITIALIZED;
        _coinScore = INT_NOT_INITIALIZED;

        _instantKarmaCount = INT_NOT_INITIALIZED;
        _instantKarmaUsedCount = INT_NOT_INITIALIZED;
        _slotWinUsedCount = INT_NOT_INITIALIZED;
        _spinWheelUsedCount = INT_NOT_INITIALIZED;
        _instantKarmaFreeTries = INT_NOT_INITIALIZED;
				_karmaFreeTryGumBalls = STRING_NOT_INITIALIZED;
		_karmaFreeTryMegaDozer = STRING_NOT_INITIALIZED;
		_karmaFreeTryCocaWind = STRING_NOT_INITIALIZED;
		_karmaFreeTryCandyWalls = STRING_NOT_INITIALIZED;

        _tableId = INT_NOT_INITIALIZED;
        _prizeDropperCoins = INT_NOT_INITIALIZED;
        _totalPrizesOceanTable = INT_NOT_INITIALIZED;
        _userFbId = STRING_NOT_INITIALIZED;
        _appReviewed = STRING_NOT_INITIALIZED;
        _paidUserEventSent = STRING_NOT_INITIALIZED;

        _tablesSelectedkarmaTypes = null;
        _questCardsData = null;
        _tablesSelectedkarmaFills = null;
        _userLikedUsOnFb = STRING_NOT_INITIALIZED;

        _errorReportingUrl = STRING_NOT_INITIALIZED;

        _nextPrizes = null;

        _tutorialInfo = INT_NOT_INITIALIZED;
        _oceanHudPrizeVisible = STRING_NOT_INITIALIZED;
        _jungleHudPrizeVisible = STRING_NOT_INITIALIZED;

        _vibrationOn = STRING_NOT_INITIALIZED;
        _iapCoinsCount = INT_NOT_INITIALIZED;
        _iapCoinsPrice = INT_NOT_INITIALIZED;
        _iapBucksCount = INT_NOT_INITIALIZED;
        _iapBucksPrice = INT_NOT_INITIALIZED;
        _iapSpinTokensCount = INT_NOT_INITIALIZED;
        _iapSpinTokensPrice = INT_NOT_INITIALIZED;
        _iapPotionsCount = INT_NOT_INITIALIZED;
        _iapPotionsPrice = INT_NOT_INITIALIZED;
        _iapGoldBarsCount = INT_NOT_INITIALIZED;
        _iapGoldBarsPrice = INT_NOT_INITIALIZED;
        _shuoldShowEventAwardBtn = STRING_NOT_INITIALIZED;

		_saleServerCheckValue = INT_NOT_INITIALIZED;
		_videoForPotionTimeStampValue = INT_NOT_INITIALIZED;

        _fallbackUrl = STRING_NOT_INITIALIZED;
        // SessionNumber re-reads PlayerPrefs on every access, so this 0 has no effect on what it
        // returns.
        _sessionNumber = 0;
        _firstSession = STRING_NOT_INITIALIZED;
        _claimedRateUsReward = STRING_NOT_INITIALIZED;
        _claimedFeedbackReward = STRING_NOT_INITIALIZED;
        _fairyClickedFirstTime = STRING_NOT_INITIALIZED;
        _rateUsSessionNumber = INT_NOT_INITIALIZED;
        _totalIAPCount = INT_NOT_INITIALIZED;
    }

    /// Touches every value once so that each one gets loaded and saved under its master key.
    private void InitializeAllMasterPrefs()
    {
        //All expensive ones
        List<mTableItemState> items = OceanTableItems;
        // Results are discarded; only the side effect of loading matters, together with the
        // write-back wherever a key was missing.
        items = JungleTableItems;
        // The prize and upgrade getters save the converter's defaults when their keys are absent,
        // so these calls create those keys on a fresh install.
        GetTablePrizes(gConstants.oceanTableId);
        GetTablePrizes(gConstants.jungleTableId);
        GetUpgrades(UpgradeType.Chip);
        GetUpgrades(UpgradeType.Karma);
        GetUpgrades(UpgradeType.Special);
        // Achievements fall back to the converter's initial map and save it.
        GetAchievements();

        // Reading an int property triggers its lazy load. If that property's getter seeds from
        // legacy data, the seeded value is written under the master key.
        int dollars = Dollars;
        dollars = Dollars;
        int coins = Coins;
        int spinTokens = SpinTokens;
        int level = Level;
        int loginDailogCanceled = LoginDailogCanceled;
        int goldBars = GoldBars;
        int coinScore = CoinScore;
        int instantKarmaCount = InstantKarmaCount;
        int instantKarmaFreeTries = InstantKarmaFreeTries;
        int tableId = TableId;
        int totalPrizesOceanTable = TotalPrizesOceanTable;
        int tutorialInfo = TutorialInfo;
        int currentQuestCard = CurrentQuestCard;
        int questCardState = currentQuestCardState;
        int prizeDropperCoins = PrizeDropperCoins;

        // Bool getters that write back store the string form of their fallback when the key is
        // missing.
        bool afxSoundOn = AfxSoundOn;
        bool shouldShowEventRewardBtn = ShouldShowEventRewardBtn;
        bool musicSoundOn = MusicSoundOn;
        bool notificationsOn = NotificationsOn;
        bool paidUserEventSent = PaidUserEventSent;
        bool userLikedUsOnFb = UserLikedUsOnFb;
        bool oceanHudPrizeVisible = OceanHudPrizeVisible;
        bool jungleHudPrizeVisible = JungleHudPrizeVisible;

        // On a fresh install, reading NotificationInfo saves the converter's notification data.
        mNotificationInfo notificationInfo = NotificationInfo;
        float loginDailogShownTime = LoginDailogShownTime;
        string fbId = UserFbId;
        string appReviewed = AppReviewed;
        // The karma arrays are seeded from the first two legacy entries when their keys are empty.
        int[] karmaTypes = TablesSelectedkarmaTypes;
        float[] karmaFills = TablesSelectedkarmaFills;
        Dictionary<int, mNextPrize> nextPrizes = NextPrizes;
        int xp = XP;
    }

    /// <summary>
    /// Applies a server JSON snapshot to local state and returns status text. The result is empty
    /// on success; otherwise it is a message for an outdated snapshot, an id mismatch, a null
    /// parse, or any exception raised on the way.
    /// </summary>
    public string SetStateFromServerJson(string jsonString)
    {
        // Any failure inside, such as a required key missing from the dictionary or a value that
        // cannot be converted, ends in the catch and is returned as text. Values set before the
        // failing line stay set and stay staged in PlayerPrefs.
        try
        {
            // Nested objects come back as JSON tokens, so they are turned back into text with
            // ToString and parsed again by the typed helpers.
            Dictionary<string, object> dict = JsonConvert.DeserializeObject<Dictionary<string, object>>(jsonString);
            // A null result, for example from the JSON text null, is reported to the server and
            // returned as the status.
            if (dict == null)
            {
                string log = "Dictionary is null after parsing server json";
                SendErrorLog(gConstants.ErrorCodes.ErrorServerLoadStateNull, log, false);
                return log;
            }

            // The snapshot is applied only when its id equals the local UserFbId. Indexing a
            // missing key throws, which lands in the catch.
            string serverFbId = dict[MPK_USER_FB_ID].ToString();
            if (Instance.UserFbId.Equals(serverFbId))
            {
                // Table items, prizes and upgrades are required. Each helper deserializes its part
                // and writes it through the normal save path.
                SRSetTableItems(gConstants.oceanTableId, dict[MPK_OCEAN_TABLE_ITEMS]);
                SRSetTableItems(gConstants.jungleTableId, dict[MPK_JUNGLE_TABLE_ITEMS]);

                SRSetTablePrizes(gConstants.oceanTableId, dict);
                SRSetTablePrizes(gConstants.jungleTableId, dict);

                SRSetUpgrades(UpgradeType.Chip, dict);
                SRSetUpgrades(UpgradeType.Karma, dict);
                SRSetUpgrades(UpgradeType.Special, dict);

                // The Dollars, Coins and SpinTokens setters reject negatives with an error log and
                // keep the old value, so a negative server count does not overwrite those local
                // values.
                Dollars = Convert.ToInt32(dict[MPK_DOLLARS_COUNT]);
                Coins = Convert.ToInt32(dict[MPK_COINS_COUNT]);
                SpinTokens = Convert.ToInt32(dict[MPK_SPIN_TOKEN_COUNT]);
                Level = Convert.ToInt32(dict[MPK_LEVEL_COUNT]);
                XP = Convert.ToInt32(dict[MPK_XP_COUNT]);

                // Convert.ToBoolean accepts booleans and the texts true or false in any letter
                // case. Other text throws and aborts the rest of the snapshot.
                AfxSoundOn = Convert.ToBoolean(dict[MPK_AFX_SOUND_ON]);
                MusicSoundOn = Convert.ToBoolean(dict[MPK_MUSIC_SOUND_ON]);
                NotificationsOn = Convert.ToBoolean(dict[MPK_NOTIFICATIONS_ON]);

                // The notification object is serialized back to text and deserialized into the
                // typed model. The setter saves it immediately.
                NotificationInfo = JsonConvert.DeserializeObject<mNotificationInfo>(dict[MPK_NOTIFICATION_DATA].ToString());

                // Parsed through ToString and float.Parse, so the number's text has to fit the
                // current culture's format.
                LoginDailogShownTime = float.Parse(dict[MPK_LOGIN_DIALOG_SHOWN_TIME].ToString());
                LoginDailogCanceled = Convert.ToInt32(dict[MPK_LOGIN_DIALOG_CANCELED]);

                GoldBars = Convert.ToInt32(dict[MPK_GOLD_BARS]);
                CoinScore = Convert.ToInt32(dict[MPK_COIN_SCORE]);

                InstantKarmaCount = Convert.ToInt32(dict[MPK_INSTANT_KARMA_COUNT]);

                // The three usage counters are handled as a group. Only the first key is checked,
                // and the other two are then indexed directly.
                if (dict.ContainsKey(MPK_INSTANT_KARMA_USED_COUNT))
                {
                    InstantKarmaUsedCount = Convert.ToInt32(dict[MPK_INSTANT_KARMA_USED_COUNT]);
                    SlotWinUsedCount = Convert.ToInt32(dict[MPK_WIN_SLOT_USED_COUNT]);
                    SpinWheelUsedCount = Convert.ToInt32(dict[MPK_SPIN_WHEEL_USED_COUNT]);
                }
                // The state is applied before the card number so that the fallback branch below
                // can override it.
                if (dict.ContainsKey(MPK_CURRENT_QUEST_CARD_STATE))
                {
                    currentQuestCardState = Convert.ToInt32(dict[MPK_CURRENT_QUEST_CARD_STATE]);
                }

                if (dict.ContainsKey(MPK_CURRENT_QUEST_CARD))
                {
                    CurrentQuestCard = Convert.ToInt32(dict[MPK_CURRENT_QUEST_CARD]);
                }
                else
                {
                    // Without a card number the quest restarts at card 1 with an empty state mask,
                    // replacing any state read just above.
                    CurrentQuestCard = 1;
                    currentQuestCardState = 0;
                }

                // Optional keys: when one is absent, the local value is kept.
                if (dict.ContainsKey(MPK_INSTANT_KARMA_FREE_TRIES))
                {
                    InstantKarmaFreeTries = Convert.ToInt32(dict[MPK_INSTANT_KARMA_FREE_TRIES]);
                }
			// The four free-try flags are optional one by one; each is converted only when its key
			// is present.
			if (dict.ContainsKey(MPK_KARMA_FREE_TRY_CANDY_WALLS))
			{
				InstantKarmaFreeTryCandyWalls = Convert.ToBoolean(dict[MPK_KARMA_FREE_TRY_CANDY_WALLS]);
			}
			if (dict.ContainsKey(MPK_KARMA_FREE_TRY_COCA_WIND))
			{
				InstantKarmaFreeTryCocaWind = Convert.ToBoolean(dict[MPK_KARMA_FREE_TRY_COCA_WIND]);
			}
			if (dict.ContainsKey(MPK_KARMA_FREE_TRY_GUM_BALLS))
			{
				InstantKarmaFreeTryGumBall = Convert.ToBoolean(dict[MPK_KARMA_FREE_TRY_GUM_BALLS]);
			}
			if (dict.ContainsKey(MPK_KARMA_FREE_TRY_MEGA_DOZER))
			{
				InstantKarmaFreeTryMegaDozer = Convert.ToBoolean(dict[MPK_KARMA_FREE_TRY_MEGA_DOZER]);
			}
                // These are required again. A missing key throws and skips everything below,
                // including the outdated checks.
                TableId = Convert.ToInt32(dict[MPK_TABLE_ID]);
                PrizeDropperCoins = Convert.ToInt32(dict[MPK_PRIZE_DROPPER_COINS]);
                TotalPrizesOceanTable = Convert.ToInt32(dict[MPK_TOTAL_PRIZES_OCEAN_TABLE]);
                // Stored as raw text, so whatever marker the server holds becomes the local
                // AppReviewed value.
                AppReviewed = dict[MPK_APP_REVIEWED].ToString();
                PaidUserEventSent = Convert.ToBoolean(dict[MPK_PAID_USER_EVENT_SENT]);
                // Arrays arrive as JSON tokens. ToString yields their JSON text, for example
                // [2,5], which the helper parses into {2, 5}.
                TablesSelectedkarmaTypes = DeserialiseToIntArray(dict[MPK_TABLES_SELECTED_KARMA_TYPES].ToString());
                TablesSelectedkarmaFills = DeserialiseToFloatArray(dict[MPK_TABLES_SELECTED_KARMA_FILLS].ToString());
                UserLikedUsOnFb = Convert.ToBoolean(dict[MPK_USER_LIKED_US_FB]);

                // Set when NextPrizes or TutorialInfo is missing. The rest of the snapshot is
                // still applied, but the caller is told the snapshot is outdated.
                bool isServerStateOutDated = false;
                if (dict.ContainsKey(MPK_NEXT_PRIZES))
                {
                    NextPrizes = JsonConvert.DeserializeObject<Dictionary<int, mNextPrize>>(dict[MPK_NEXT_PRIZES].ToString());
                }
                else
                {
                    // Deleting the key and nulling the cache makes the next NextPrizes read start
                    // from an empty dictionary and save it.
                    PlayerPrefs.DeleteKey(MPK_NEXT_PRIZES);
                    _nextPrizes = null;
                    isServerStateOutDated = true;
                }
                if (dict.ContainsKey(MPK_TUTORIAL_INFO))
                {
                    TutorialInfo = Convert.ToInt32(dict[MPK_TUTORIAL_INFO]);
                }
                else
                {
                    // With the key deleted and the field back at -1, the next TutorialInfo read
                    // saves and returns 0.
                    PlayerPrefs.DeleteKey(MPK_TUTORIAL_INFO);
                    _tutorialInfo = INT_NOT_INITIALIZED;
                    isServerStateOutDated = true;
                }
                if (dict.ContainsKey(MPK_OCEAN_HUD_PRIZE_VISIBLE))
                {
                    OceanHudPrizeVisible = Convert.ToBoolean(dict[MPK_OCEAN_HUD_PRIZE_VISIBLE]);
                }
                else
                {
                    // A missing visibility flag resets to hidden without marking the snapshot
                    // outdated. The setter then writes false back under the deleted key.
                    PlayerPrefs.DeleteKey(MPK_OCEAN_HUD_PRIZE_VISIBLE);
                    OceanHudPrizeVisible = false;
                }
                if (dict.ContainsKey(MPK_JUNGLE_HUD_PRIZE_VISIBLE))
                {
                    JungleHudPrizeVisible = Convert.ToBoolean(dict[MPK_JUNGLE_HUD_PRIZE_VISIBLE]);
                }
                else
                {
                    PlayerPrefs.DeleteKey(MPK_JUNGLE_HUD_PRIZE_VISIBLE);
                    JungleHudPrizeVisible = false;
                }

                if (dict.ContainsKey(MPK_DIAMONDS_COUNT))
                {
                    Diamonds = Convert.ToInt32(dict[MPK_DIAMONDS_COUNT]);
                }
                else
                {
                    // The next Diamonds read goes through GetMPlayerPrimitiveSavedValue, which
                    // saves 0 for this key.
                    PlayerPrefs.DeleteKey(MPK_DIAMONDS_COUNT);
                    _diamonds = INT_NOT_INITIALIZED;
                }

                if (dict.ContainsKey(MPK_IAP_COINS_COUNT))
                {
                    IapCoinsCount = Convert.ToInt32(dict[MPK_IAP_COINS_COUNT]);
                }
                else
                {
                    // IAP values absent from the server are dropped locally. Their getters then
                    // report 0 until a setter runs again.
                    PlayerPrefs.DeleteKey(MPK_IAP_COINS_COUNT);
                    _iapCoinsCount = INT_NOT_INITIALIZED;
                }

                if (dict.ContainsKey(MPK_IAP_COINS_PRICE))
                {
                    IapCoinsPrice = Convert.ToInt32(dict[MPK_IAP_COINS_PRICE]);
                }
                else
                {
                    PlayerPrefs.DeleteKey(MPK_IAP_COINS_PRICE);
                    _iapCoinsPrice = INT_NOT_INITIALIZED;
                }

                if (dict.ContainsKey(MPK_IAP_BUCKS_COUNT))
                {
                    IapBucksCount = Convert.ToInt32(dict[MPK_IAP_BUCKS_COUNT]);
                }
                else
                {
                    PlayerPrefs.DeleteKey(MPK_IAP_BUCKS_COUNT);
                    _iapBucksCount = INT_NOT_INITIALIZED;
                }

                if (dict.ContainsKey(MPK_IAP_BUCKS_PRICE))
                {
                    IapBucksPrice = Convert.ToInt32(dict[MPK_IAP_BUCKS_PRICE]);
                }
                else
                {
                    PlayerPrefs.DeleteKey(MPK_IAP_BUCKS_PRICE);
                    _iapBucksPrice = INT_NOT_INITIALIZED;
                }

                if (dict.ContainsKey(MPK_IAP_TOKENS_COUNT))
                {
                    IapTokenCount = Convert.ToInt32(dict[MPK_IAP_TOKENS_COUNT]);
                }
                else
                {
                    PlayerPrefs.DeleteKey(MPK_IAP_TOKENS_COUNT);
                    _iapSpinTokensCount = INT_NOT_INITIALIZED;
                }

                if (dict.ContainsKey(MPK_IAP_TOKENS_PRICE))
                {
                    IapTokenPrice = Convert.ToInt32(dict[MPK_IAP_TOKENS_PRICE]);
                }
                else
                {
                    PlayerPrefs.DeleteKey(MPK_IAP_TOKENS_PRICE);
                    _iapSpinTokensPrice = INT_NOT_INITIALIZED;
                }

                if (dict.ContainsKey(MPK_IAP_POTIONS_COUNT))
                {
                    IapPotionsCount = Convert.ToInt32(dict[MPK_IAP_POTIONS_COUNT]);
                }
                else
                {
                    PlayerPrefs.DeleteKey(MPK_IAP_POTIONS_COUNT);
                    _iapPotionsCount = INT_NOT_INITIALIZED;
                }

                if (dict.ContainsKey(MPK_IAP_POTIONS_PRICE))
                {
                    IapPotionsPrice = Convert.ToInt32(dict[MPK_IAP_POTIONS_PRICE]);
                }
                else
                {
                    PlayerPrefs.DeleteKey(MPK_IAP_POTIONS_PRICE);
                    _iapPotionsPrice = INT_NOT_INITIALIZED;
                }

                if (dict.ContainsKey(MPK_IAP_GOLDBARS_PRICE))
                {
                    IapGoldbarsPrice = Convert.ToInt32(dict[MPK_IAP_GOLDBARS_PRICE]);
                }
                else
                {
                    PlayerPrefs.DeleteKey(MPK_IAP_GOLDBARS_PRICE);
                    _iapGoldBarsPrice = INT_NOT_INITIALIZED;
                }

                if (dict.ContainsKey(MPK_IAP_GOLDBARS_COUNT))
                {
                    IapGoldbarsCount = Convert.ToInt32(dict[MPK_IAP_GOLDBARS_COUNT]);
                }
                else
                {
                    PlayerPrefs.DeleteKey(MPK_IAP_GOLDBARS_COUNT);
                    _iapGoldBarsCount = INT_NOT_INITIALIZED;
                }
                // The events text and the starter pack stamp are optional; when absent, the local
                // value is kept.
                if (dict.ContainsKey(MPK_EVENTS_SERVER_KEYS))
                {
                    EventsServerDates = dict[MPK_EVENTS_SERVER_KEYS].ToString();
                }

		if (dict.ContainsKey(MPK_STARTERPACK_FIRST_TIMESTAMP))
		{
					StarterPackFirstTimeStamp = Convert.ToInt32 (dict [MPK_STARTERPACK_FIRST_TIMESTAMP]);
		}

                // Every required key was present at this point, so the outdated message only
                // reflects the two keys checked above.
                if (isServerStateOutDated)
                {
                    return "Server State Outdated.";
                }
                return string.Empty;

            }
            // Reached when the ids differ. Nothing was changed locally.
            return "local and server facebook Ids mismatch.";
        }
        catch (Exception e)
        {
            return "Exception: " + e.Message;
        }
    }

    /// <summary>
    /// Deserializes one table's item list from the token's JSON text and saves it. An unknown
    /// tableId is only logged by SaveTableItems.
    /// </summary>
    private void SRSetTableItems(int tableId, object rawJson)
    {
        List<mTableItemState> items = JsonConvert.DeserializeObject<List<mTableItemState>>(rawJson.ToString());
        SaveTableItems(tableId, items);
    }

    /// <summary>
    /// Looks up the prize JSON under the table's own key, caches the result, then saves it. A
    /// missing key throws to the caller's catch.
    /// </summary>
    private void SRSetTablePrizes(int tableId, Dictionary<string, object> wholeDict)
    {
        string prizesSerialized = wholeDict[GetPrefsKeyForTablePrizes(tableId)].ToString();
        Dictionary<int, mPrizeSet> dict = JsonConvert.DeserializeObject<Dictionary<int, mPrizeSet>>(prizesSerialized);
        SetPrizesDictForTable(tableId, dict);
        SaveTablePrizes(tableId, dict);
    }

    /// <summary>
    /// The cache has to be set before SaveUpgrades, which serializes whatever GetUpgradesDict
    /// returns.
    /// </summary>
    private void SRSetUpgrades(UpgradeType upType, Dictionary<string, object> wholeDict)
    {
        string upgradesSerialized = wholeDict[GetUpgradesKey(upType)].ToString();
        Dictionary<int, mUpgradeState> dictUpgrades = JsonConvert.DeserializeObject<Dictionary<int, mUpgradeState>>(upgradesSerialized);
        SetUpgradesDict(upType, dictUpgrades);
        SaveUpgrades(upType);
    }

    /// <summary>
    /// Builds the snapshot from the getters, so any value not loaded yet is loaded, and possibly
    /// seeded with its fallback, while the snapshot is built. Dictionaries, lists and arrays are
    /// embedded as nested JSON values, not as text.
    /// </summary>
    public string GetStateJsonForServer()
    {
        // MPK_TIME_TO_AWARD_SPIN is filled from the current clock at call time, not from a stored
        // value.
        return JsonConvert.SerializeObject(new Dictionary<string, object> {
            { MPK_USER_FB_ID , UserFbId },
            { MPK_XP_COUNT , XP },
            { MPK_LEVEL_COUNT , Level },
            { MPK_COIN_SCORE , CoinScore },
            { MPK_COINS_COUNT , Coins },
            { MPK_DOLLARS_COUNT , Dollars },
            { MPK_GOLD_BARS , GoldBars },
            { MPK_SPIN_TOKEN_COUNT , SpinTokens },
            
            { MPK_INSTANT_KARMA_COUNT , InstantKarmaCount},
            { MPK_INSTANT_KARMA_USED_COUNT , InstantKarmaUsedCount },
            { MPK_WIN_SLOT_USED_COUNT , SlotWinUsedCount },
            { MPK_SPIN_WHEEL_USED_COUNT , SpinWheelUsedCount },
            { MPK_CURRENT_QUEST_CARD , CurrentQuestCard },
            { MPK_CURRENT_QUEST_CARD_STATE , currentQuestCardState },
            { MPK_INSTANT_KARMA_FREE_TRIES , InstantKarmaFreeTries },

            { GetPrefsKeyForTablePrizes(gConstants.oceanTableId) , GetTablePrizes(gConstants.oceanTableId) },
            { GetPrefsKeyForTablePrizes(gConstants.jungleTableId) , GetTablePrizes(gConstants.jungleTableId) },
            { GetUpgradesKey(UpgradeType.Chip) , GetUpgrades(UpgradeType.Chip) },
            { GetUpgradesKey(UpgradeType.Karma) , GetUpgrades(UpgradeType.Karma) },
            { GetUpgradesKey(UpgradeType.Special) , GetUpgrades(UpgradeType.Special) },

            { MPK_TABLE_ID , TableId },
            { MPK_OCEAN_TABLE_ITEMS , OceanTableItems },
            { MPK_JUNGLE_TABLE_ITEMS , JungleTableItems },
            { MPK_LOGIN_DIALOG_SHOWN_TIME , LoginDailogShownTime },
            { MPK_LOGIN_DIALOG_CANCELED , LoginDailogCanceled },
            { MPK_PRIZE_DROPPER_COINS , PrizeDropperCoins },
            { MPK_TOTAL_PRIZES_OCEAN_TABLE , TotalPrizesOceanTable },
            { MPK_TIME_TO_AWARD_SPIN , cUtils.ConvertFromTimeToUnix(System.DateTime.Now) },
            { MPK_TABLES_SELECTED_KARMA_TYPES , TablesSelectedkarmaTypes },
            { MPK_TABLES_SELECTED_KARMA_FILLS , TablesSelectedkarmaFills },
            { MPK_AFX_SOUND_ON , AfxSoundOn },
            { MPK_MUSIC_SOUND_ON , MusicSoundOn },
            { MPK_NOTIFICATIONS_ON , NotificationsOn },
            { MPK_NOTIFICATION_DATA , NotificationInfo },
            { MPK_KARMA_FREE_TRY_CANDY_WALLS , InstantKarmaFreeTryCandyWalls },
					{ MPK_KARMA_FREE_TRY_COCA_WIND , InstantKarmaFreeTryCocaWind },
					{ MPK_KARMA_FREE_TRY_GUM_BALLS , InstantKarmaFreeTryGumBall },
					{ MPK_KARMA_FREE_TRY_MEGA_DOZER , InstantKarmaFreeTryMegaDozer },
            { MPK_USER_LIKED_US_FB , UserLikedUsOnFb },
            { MPK_PAID_USER_EVENT_SENT , PaidUserEventSent },
            { MPK_APP_REVIEWED , AppReviewed },
            { MPK_NEXT_PRIZES , NextPrizes},
            { MPK_TUTORIAL_INFO , TutorialInfo},
            { MPK_OCEAN_HUD_PRIZE_VISIBLE , OceanHudPrizeVisible },
            { MPK_JUNGLE_HUD_PRIZE_VISIBLE , JungleHudPrizeVisible },
            { MPK_DIAMONDS_COUNT , Diamonds },
            { MPK_IAP_COINS_COUNT, IapCoinsCount },
            { MPK_IAP_COINS_PRICE, IapCoinsPrice},
            { MPK_IAP_BUCKS_COUNT, IapBucksCount},
            { MPK_IAP_BUCKS_PRICE, IapBucksPrice},
            { MPK_IAP_TOKENS_COUNT, IapTokenCount},
            { MPK_IAP_TOKENS_PRICE, IapTokenPrice},
            { MPK_IAP_POTIONS_COUNT, IapPotionsCount},
            { MPK_IAP_POTIONS_PRICE, IapPotionsPrice},
            { MPK_IAP_GOLDBARS_COUNT, IapGoldbarsCount},
            { MPK_IAP_GOLDBARS_PRICE, IapGoldbarsPrice},
			{MPK_STARTERPACK_FIRST_TIMESTAMP, StarterPackFirstTimeStamp},
            { MPK_EVENTS_SERVER_KEYS,EventsServerDates},
			{MPK_SALE_SERVER_CHECK,SaleServerCheck},
			{MPK_VIDEO_FOR_POTION_TIMESTAMP,VideoForPotionTimeStamp},
        });
    }

    #region TABLE ITEMS METHODS

    /// <summary>
    /// Loads the ocean list once. Saved JSON is deserialized; otherwise the converter's list for
    /// the ocean table is taken and saved right away. There is no setter, so changes go through
    /// SaveTableItems.
    /// </summary>
    public List<mTableItemState> OceanTableItems
    {
        get
        {
            if (_oceanTableItems == null)
            {
                string serialized = PlayerPrefs.GetString(MPK_OCEAN_TABLE_ITEMS, STRING_NOT_SAVED);
                // Only the not-saved default counts as absent. An empty stored string would go to
                // the deserializer.
                if (serialized == STRING_NOT_SAVED)
                {
                    _oceanTableItems = cMasterPrefsConverter.GetConvertedTableItems(gConstants.oceanTableId);
                    SaveOceanTableItems(_oceanTableItems);
                }
                else
                {
                    _oceanTableItems = JsonConvert.DeserializeObject<List<mTableItemState>>(serialized);
                }

            }
            return _oceanTableItems;
        }
    }

    /// <summary>
    /// Same loading rule as OceanTableItems, for the jungle table and its key.
    /// </summary>
    public List<mTableItemState> JungleTableItems
    {
        get
        {
            if (_jungleTableItems == null)
            {
                string serialized = PlayerPrefs.GetString(MPK_JUNGLE_TABLE_ITEMS, STRING_NOT_SAVED);
                if (serialized == STRING_NOT_SAVED)
                {
                    _jungleTableItems = cMasterPrefsConverter.GetConvertedTableItems(gConstants.jungleTableId);
                    SaveJungleTableItems(_jungleTableItems);
                }
                else
                {
                    _jungleTableItems = JsonConvert.DeserializeObject<List<mTableItemState>>(serialized);
                }

            }
            return _jungleTableItems;
        }
    }

    /// <summary>
    /// Routes to the per-table save; the case labels require the table ids to be constants. An id
    /// that matches neither table is logged and nothing is saved.
    /// </summary>
    public void SaveTableItems(int tableId, List<mTableItemState> items)
    {
        switch (tableId)
        {
            case gConstants.oceanTableId:
                SaveOceanTableItems(items);
                break;
            case gConstants.jungleTableId:
                SaveJungleTableItems(items);
                break;
            default:
                Debug.LogError("Invalid tableId : " + tableId);
                break;
        }
    }

    /// <summary>
    /// The cache is replaced by the passed list before serializing, so the caller's list becomes
    /// the cached one.
    /// </summary>
    private void SaveOceanTableItems(List<mTableItemState> items)
    {
        _oceanTableItems = items;
        string serialized = JsonConvert.SerializeObject(_oceanTableItems);
        PlayerPrefs.SetString(MPK_OCEAN_TABLE_ITEMS, serialized);
    }

    private void SaveJungleTableItems(List<mTableItemState> items)
    {
        _jungleTableItems = items;
        string serialized = JsonConvert.SerializeObject(_jungleTableItems);
        PlayerPrefs.SetString(MPK_JUNGLE_TABLE_ITEMS, serialized);
    }

    /// <summary>
    /// Snapshots live table objects into item states and saves them for the current TableId. It
    /// does this only while the main menu UI is active and the loaded scene is one of the two table
    /// scenes.
    /// </summary>
    public void CopyTableItemsToPrefsData()
    {
        // With any other UI active the call returns quietly.
        if (cUI.activeId != cUI.UI.mainMenu)
        {
            return;
        }
        // Compares the loaded scene name with the enum names. Any other scene is logged as an
        // error and nothing is saved.
        bool isTableScene = Application.loadedLevelName == Scenes.SceneMain.ToString() || Application.loadedLevelName == Scenes.SceneJungle.ToString();
        if (!isTableScene)
        {
            Debug.LogError("ERROR :: CUI.ACTIVEUI :: " + cUI.activeId);
            return;
        }
        List<mTableItemState> items = new List<mTableItemState>();
        List<mTableInstance> instances = null;
		// Any TableId other than the ocean id reads the jungle list.
		if (Instance.TableId == gConstants.oceanTableId)
        {
            instances = gSimulation.tableItems_Ocean;
        }
        else
        {
            instances = gSimulation.tableItems_Jungle;
        }
        foreach (mTableInstance instance in instances)
        {
            // Entries whose wrapper or inner instance is null are skipped, so the saved list can
            // be shorter than the simulation list.
            if (instance != null && instance.instance != null)
            {
                mTableItemState itemState = new mTableItemState();
                itemState.Populate(instance);
                items.Add(itemState);
            }
        }
        SaveTableItems(TableId, items);
    }

    #endregion

    #region PRIZES METHODS

    /// <summary>
    /// Returns a table's cached prize dictionary, loading it on the first call. Saved JSON is
    /// deserialized; otherwise the converter's defaults are taken and saved. An unknown tableId is
    /// reported by each helper it passes through.
    /// </summary>
    public Dictionary<int, mPrizeSet> GetTablePrizes(int tableId)
    {
        Dictionary<int, mPrizeSet> dict = GetPrizesDictForTable(tableId);
        if (dict == null)
        {
            string prefsKey = GetPrefsKeyForTablePrizes(tableId);
            string serializedPrizes = PlayerPrefs.GetString(prefsKey, STRING_NOT_SAVED);
            if (serializedPrizes == STRING_NOT_SAVED)
            {
                //Something went wrong, either it is a fresh installation or reinstallation so take default ones.
                dict = cMasterPrefsConverter.GetConvertedPrizes(tableId);
                SaveTablePrizes(tableId, dict);
            }
            else
            {
                dict = JsonConvert.DeserializeObject<Dictionary<int, mPrizeSet>>(serializedPrizes);
            }
            // The dictionary is also cached after a fresh default, so later calls skip
            // PlayerPrefs.
            SetPrizesDictForTable(tableId, dict);
        }
        return dict;
    }

    /// <summary>
    /// Adds count, negative to consume, to one colour of one prize and saves the table. For
    /// example, yellowCount 3 with count -2 gives 1 and is saved, while count -4 gives -1 and is
    /// rejected.
    /// </summary>
    public void AddTablePrizeCount(int tableId, int prizeId, int color, int count)
    {
        Dictionary<int, mPrizeSet> prizeDict = GetTablePrizes(tableId);
        if (prizeDict != null && prizeDict.ContainsKey(prizeId))
        {
            mPrizeSet prize = prizeDict[prizeId];
            switch (color)
            {
                case gConstants.coinColorYellow:
                    prize.yellowCount += count;
                    break;
                case gConstants.coinColorBlue:
                    prize.blueCount += count;
                    break;
                case gConstants.coinColorRed:
                    prize.redCount += count;
                    break;
                // An unknown colour returns before any check, save or report.
                default:
                    return;
            }

            if (IsValidPrizeUpdate(prize))
            {
                SaveTablePrizes(tableId, prizeDict);
            }
            else
            {
                // the cached count went below zero: read the last saved counts again
                SetPrizesDictForTable(tableId, null);
                string log = "tableId=" + tableId + ",prizeId=" + prizeId + ",color=" + color + ",count=" + count;
                SendErrorLog(gConstants.ErrorCodes.ErrorPrizeNegativeComsume, log, true);
            }
        }
        else
        {
            // Reached when the table has no dictionary or the prize id is not in it.
            string log = "tableId=" + tableId + ",prizeId=" + prizeId + ",color=" + color + ",count=" + count;
            SendErrorLog(gConstants.ErrorCodes.ErrorPrizeInvalidIdOrNull, log, true);
        }
    }

    /// <summary>
    /// Writes the whole dictionary under the table's prize key. An empty serialization is reported
    /// and nothing is written.
    /// </summary>
    private void SaveTablePrizes(int tableId, Dictionary<int, mPrizeSet> tablePrizes)
    {
        string serializedPrizes = JsonConvert.SerializeObject(tablePrizes);
        if (string.IsNullOrEmpty(serializedPrizes))
        {
            string log = "user's fbId=" + Instance.UserFbId;
            SendErrorLog(gConstants.ErrorCodes.ErrorPrizePrizeJsonNullOnSave, log, true);
            return;
        }

        string prefsKey = GetPrefsKeyForTablePrizes(tableId);
        PlayerPrefs.SetString(prefsKey, serializedPrizes);
    }

    /// <summary>
    /// Zero is accepted; any count below zero fails.
    /// </summary>
    private bool IsValidPrizeUpdate(mPrizeSet updatedPrize)
    {
        return updatedPrize.yellowCount > -1 &&
            updatedPrize.blueCount > -1 &&
            updatedPrize.redCount > -1;
    }

    /// <summary>
    /// Maps a table id to its cached prize field. Null means either not loaded or an unknown id; an
    /// unknown id is also reported.
    /// </summary>
    private Dictionary<int, mPrizeSet> GetPrizesDictForTable(int tableId)
    {
        if (tableId == gConstants.oceanTableId)
        {
            return _oceanTablePrizes;
        }
        else if (tableId == gConstants.jungleTableId)
        {
            return _jungleTablePrizes;
        }
        else
        {
            string log = "Invalid tableId passed on GetPrizesDict tableId=" + tableId;
            SendErrorLog(gConstants.ErrorCodes.ErrorPrizeInvalidTableId, log, true);
            return null;
        }
    }

    /// <summary>
    /// Passing null clears the cache so that GetTablePrizes reloads from PlayerPrefs.
    /// </summary>
    private void SetPrizesDictForTable(int tableId, Dictionary<int, mPrizeSet> deserializedDict)
    {
        if (tableId == gConstants.oceanTableId)
        {
            _oceanTablePrizes = deserializedDict;
        }
        else if (tableId == gConstants.jungleTableId)
        {
            _jungleTablePrizes = deserializedDict;
        }
        else
        {
            string log = "Invalid tableId passed on SetPrizesDict tableId=" + tableId;
            SendErrorLog(gConstants.ErrorCodes.ErrorPrizeInvalidTableId, log, true);
        }
    }

    /// <summary>
    /// Returns an empty key for an unknown id after reporting it.
    /// </summary>
    private string GetPrefsKeyForTablePrizes(int tableId)
    {
        string prefsKey = string.Empty;
        if (tableId == gConstants.oceanTableId)
        {
            prefsKey = MPK_OCEAN_TABLE_PRIZES;
        }
        else if (tableId == gConstants.jungleTableId)
        {
            prefsKey = MPK_JUNGLE_TABLE_PRIZES;
        }
        else
        {
            string log = "Invalid tableId passed on GetPrefsKeyForTablePrizes tableId=" + tableId;
            SendErrorLog(gConstants.ErrorCodes.ErrorPrizeInvalidTableId, log, true);
        }

        return prefsKey;
    }

    #endregion

    #region UPGRADES

    /// <summary>
    /// Returns the cached upgrade dictionary for a type. On first use it loads saved JSON, or, when
    /// the key is empty or absent, the converter's defaults, which are cached and then saved.
    /// </summary>
    private Dictionary<int, mUpgradeState> GetUpgrades(UpgradeType upgradeType_)
    {
        Dictionary<int, mUpgradeState> dict = GetUpgradesDict(upgradeType_);
        if (dict == null)
        {
            string prefsKey = GetUpgradesKey(upgradeType_);
            // Unlike most loaders, an empty string is the absent marker here, so a stored empty
            // value also triggers the defaults.
            string serializedUpgrades = PlayerPrefs.GetString(prefsKey, string.Empty);
            if (string.IsNullOrEmpty(serializedUpgrades))
            {
                //Something went wrong, either it is a fresh installation or reinstallation so take default ones.
                dict = cMasterPrefsConverter.GetConvertedUpgrades(upgradeType_);
                SetUpgradesDict(upgradeType_, dict);
                // SaveUpgrades reads from the cache, which is why the cache is set just before it.
                SaveUpgrades(upgradeType_);
            }
            else
            {
                dict = JsonConvert.DeserializeObject<Dictionary<int, mUpgradeState>>(serializedUpgrades);
                SetUpgradesDict(upgradeType_, dict);
            }
        }
        return dict;
    }

    /// <summary>
    /// Loads the type's dictionary if needed and returns the entry. For an unknown id it reports
    /// the id and returns null.
    /// </summary>
    public mUpgradeState GetUpgrade(UpgradeType upgradeType_, int upgradeId)
    {
        Dictionary<int, mUpgradeState> dict = GetUpgrades(upgradeType_);
        if (dict.ContainsKey(upgradeId))
        {
            return dict[upgradeId];
        }
        else
        {
            string log = "Invalid upgradeId passed =" + upgradeId;
            SendErrorLog(gConstants.ErrorCodes.ErrorUpgradesInvalidId, log, true);
            return null;
        }
    }

    /// <summary>
    /// Chip and Karma have their own keys; every other type uses the special key.
    /// </summary>
    private string GetUpgradesKey(UpgradeType upgradeType_)
    {
        if (upgradeType_ == UpgradeType.Chip)
        {
            return MPK_UPGRADES_CHIPS;
        }
        else if (upgradeType_ == UpgradeType.Karma)
        {
            return MPK_UPGRADES_KARMA;
        }
        else
        {
            return MPK_UPGRADES_SPECIAL;
        }
    }

    private Dictionary<int, mUpgradeState> GetUpgradesDict(UpgradeType upgradeType_)
    {
        if (upgradeType_ == UpgradeType.Chip)
        {
            return _chipUpgrades;
        }
        else if (upgradeType_ == UpgradeType.Karma)
        {
            return _karmaUpgrades;
        }
        else
        {
            return _specialUpgrades;
        }
    }

    private void SetUpgradesDict(UpgradeType upgradeType_, Dictionary<int, mUpgradeState> deserializedDict)
    {
        if (upgradeType_ == UpgradeType.Chip)
        {
            _chipUpgrades = deserializedDict;
        }
        else if (upgradeType_ == UpgradeType.Karma)
        {
            _karmaUpgrades = deserializedDict;
        }
        else
        {
            _specialUpgrades = deserializedDict;
        }
    }

    /// <summary>
    /// Serializes the cached dictionary of the type under its key. It is public so callers can
    /// persist the cache after changing it.
    /// </summary>
    public void SaveUpgrades(UpgradeType upgradeType_)
    {
        Dictionary<int, mUpgradeState> dict = GetUpgradesDict(upgradeType_);
        string serializedUpgrades = JsonConvert.SerializeObject(dict);
        if (string.IsNullOrEmpty(serializedUpgrades))
        {
            string log = "user's fbId=" + Instance.UserFbId;
            SendErrorLog(gConstants.ErrorCodes.ErrorUpgradesJsonNullOnSave, log, true);
            return;
        }

        string prefsKey = GetUpgradesKey(upgradeType_);
        PlayerPrefs.SetString(prefsKey, serializedUpgrades);
    }

    #endregion

    #region CARDS

    /// <summary>
    /// To record the current QuestCard that user is on.
    /// </summary>
    public int CurrentQuestCard
    {
        // On a fresh install the first read saves card 1.
        get
        {
            if (_currentQuestCard == INT_NOT_INITIALIZED)
            {
                _currentQuestCard = PlayerPrefs.GetInt(MPK_CURRENT_QUEST_CARD, INT_NOT_SAVED);
                if (_currentQuestCard == INT_NOT_SAVED)
                {
                    _currentQuestCard = 1;
                    PlayerPrefs.SetInt(MPK_CURRENT_QUEST_CARD, _currentQuestCard);
                }
            }
            return _currentQuestCard;
        }
        // Values outside 1 to 71 are ignored without a log, and the old card is kept.
        set
        {
            if (value > 0 && value <= 71)
            {
                _currentQuestCard = value;
                PlayerPrefs.SetInt(MPK_CURRENT_QUEST_CARD, _currentQuestCard);
            }
        }
    }

    /// <summary>
    /// Bitmask representing the state of the current Quest card.
    /// </summary>
    public int currentQuestCardState
    {
        // On a fresh install this builds the initial mask for the current card and saves it.
        // Reading CurrentQuestCard here may itself seed card 1.
        get
        {
            if (_currentQuestCardState == INT_NOT_INITIALIZED)
            {
                _currentQuestCardState = PlayerPrefs.GetInt(MPK_CURRENT_QUEST_CARD_STATE, INT_NOT_SAVED);
                if (_currentQuestCardState == INT_NOT_SAVED)
                {
                    _currentQuestCardState = InitCardState(CurrentQuestCard);
                    PlayerPrefs.SetInt(MPK_CURRENT_QUEST_CARD_STATE, _currentQuestCardState);
                }

            }
            return _currentQuestCardState;
        }
        // Only masks from 0 to 4095 are stored. Others are reported and dropped.
        set
        {
            if (IsValidCardUpdation(value))
            {
                _currentQuestCardState = value;
                PlayerPrefs.SetInt(MPK_CURRENT_QUEST_CARD_STATE, _currentQuestCardState);
            }
        }
    }

    #region LOCAL CARD STUFFA

    private const int INT_NON_TIER_CARD = 0;

    /// <summary>
    /// Thin wrapper over InitializeCardStates.
    /// </summary>
    private int InitCardState(int tierId)
    {
        return InitializeCardStates(tierId);

    }
    /// <summary>
    /// Initializes the bitmask for cards from a set of 12 flags, all cleared.
    /// </summary>
    /// <returns>The card states.</returns>
    private int InitializeCardStates(int tierId)
    {
        // Ids outside 0 to 70 are logged and give an empty mask.
        if (tierId < 0 || tierId > 70)
        {
            Debug.LogError("Error! value is invalid." + tierId);
            return 0;
        }

        // Twelve flags, one for each bit of the mask, all starting cleared.
        bool[] flags = new bool[12];
        for (int i = 0; i < 12; i++)
        {
            flags[i] = false;
        }

        int currentState = 0;

        // Convert a bool array into a single int.
        for (int i = 0; i < 12; i++)
        {
            // Flag i sets bit i; for example, flags 0 and 2 give 1 | 4 = 5. With every flag false,
            // no bit is set and the result is 0.
            if (flags[i])
            {
                currentState = currentState | (1 << i);
            }
        }
        return currentState;
    }

    private bool IsValidCardUpdation(int newState)
    {
        // 4095 is 2^12 - 1, the mask with all twelve bits set.
        int finalReachedValue = 4095;
        if (newState < 0 || newState > finalReachedValue)
        {
            string log = "Error! New quest card state value is invalid";
            log += ("user's fbId=" + Instance.UserFbId);
            SendErrorLog(gConstants.ErrorCodes.ErrorQuestCardInvalideState, log, true);
            return false;
        }
        return true;
    }

    #endregion LOCAL CARD STUFFA

    #endregion

    #region ACHIEVEMENTS

    /// <summary>
    /// Loads the id-to-state map once: saved JSON, or the converter's initial set when the key is
    /// absent or empty. That initial set is saved at once.
    /// </summary>
    private Dictionary<int, int> GetAchievements()
    {
        if (_achievements == null)
        {
            string serializedAchievements = PlayerPrefs.GetString(MPK_ACHIEVEMENTS, string.Empty);
            if (string.IsNullOrEmpty(serializedAchievements))
            {
                _achievements = cMasterPrefsConverter.InitializeAchievements();
                SaveAchievements();
            }
            else
            {
                _achievements = JsonConvert.DeserializeObject<Dictionary<int, int>>(serializedAchievements);
            }
        }
        return _achievements;
    }

    /// <summary>
    /// Replaces the whole map and saves it.
    /// </summary>
    private void SetAchievements(Dictionary<int, int> achDict)
    {
        _achievements = achDict;
        SaveAchievements();
    }

    /// <summary>
    /// Returns the stored state, or -1 when the id is not in the map.
    /// </summary>
    public int GetAchievement(int achievementId)
    {
        Dictionary<int, int> dict = GetAchievements();
        if (IsAchievementIdValid(achievementId))
        {
            return dict[achievementId];
        }
        return INT_NOT_INITIALIZED;
    }

    /// <summary>
    /// Saves only when the state actually changes. Setting the same state logs a warning, and an
    /// unknown id is logged with nothing saved.
    /// </summary>
    public void SetAchievement(int achievementId, int newState)
    {
        Dictionary<int, int> dict = GetAchievements();
        if (IsAchievementIdValid(achievementId))
        {
            if (dict[achievementId] != newState)
            {
                dict[achievementId] = newState;
                SaveAchievements();
            }
            else
            {
                Debug.LogWarning("Tried to SetAcheivement to same state.");
            }
        }
    }

    /// <summary>
    /// Serializes the whole map under one key. An empty result is logged and nothing is written.
    /// </summary>
    private void SaveAchievements()
    {
        string serializedAchievements = JsonConvert.SerializeObject(_achievements);
        if (string.IsNullOrEmpty(serializedAchievements))
        {
            Debug.LogError("Fetal error while trying to save achievements.");
            return;
        }
        PlayerPrefs.SetString(MPK_ACHIEVEMENTS, serializedAchievements);
    }

    /// <summary>
    /// Reads the field directly, so GetAchievements must have loaded it first, as both public
    /// callers do.
    /// </summary>
    private bool IsAchievementIdValid(int achvId)
    {
        if (_achievements.ContainsKey(achvId))
        {
            return true;
        }
        Debug.LogError("AchievementId is invalide :" + achvId + ".");
        return false;
    }

    #endregion

    #region USER

    /// <summary>
    /// Gets the dollars count.
    /// </summary>
    /// <value>The dollars.</value>
    public int Dollars
    {
        // The first read goes through GetMPlayerPrimitiveSavedValue, which seeds from legacy
        // player data and saves it if the key is absent.
        get
        {
            if (_dollars == INT_NOT_INITIALIZED)
            {
                _dollars = GetMPlayerPrimitiveSavedValue(MPK_DOLLARS_COUNT);
            }
            return _dollars;
        }
        set
        {
            // Negative amounts are rejected with an error log; zero is allowed.
            if (value >= 0)
            {
                // Reports the change to analytics as a difference before storing it; for example,
                // setting 120 after 100 reports 20.
                cAnalyticsInterface.SoftCurrency(SoftCurrencyType.Bucks, value - this._dollars);
                _dollars = value;
                PlayerPrefs.SetInt(MPK_DOLLARS_COUNT, _dollars);
            }
            else
            {
                Debug.LogError("Invalid updation.");
            }
        }
    }

    public int Coins
    {
        // Same load path as Dollars. Coin changes are not reported to analytics.
        get
        {
            if (_coins == INT_NOT_INITIALIZED)
            {
                _coins = GetMPlayerPrimitiveSavedValue(MPK_COINS_COUNT);
            }
            return _coins;
        }
        set
        {
            if (value >= 0)
            {
                _coins = value;
                PlayerPrefs.SetInt(MPK_COINS_COUNT, _coins);
            }
            else
            {
                Debug.LogError("Invalid updation.");
            }
        }
    }

    public int Diamonds
    {
        // When the key is absent the helper seeds 0. Negative values are ignored without a log.
        get
        {
            if (_diamonds == INT_NOT_INITIALIZED)
            {
                _diamonds = GetMPlayerPrimitiveSavedValue(MPK_DIAMONDS_COUNT);
            }
            return _diamonds;
        }
        set
        {
            if (value >= 0)
            {
                _diamonds = value;
                PlayerPrefs.SetInt(MPK_DIAMONDS_COUNT, _diamonds);
            }
        }
    }

    public int SpinTokens
    {
        // Same load path. The setter reports the difference as spin tokens to analytics.
        get
        {
            if (_spinTokens == INT_NOT_INITIALIZED)
            {
                _spinTokens = GetMPlayerPrimitiveSavedValue(MPK_SPIN_TOKEN_COUNT);
            }
            return _spinTokens;
        }
        set
        {
            if (value >= 0)
            {
                cAnalyticsInterface.SoftCurrency(SoftCurrencyType.SpinTokens, value - this._spinTokens);
                _spinTokens = value;
                PlayerPrefs.SetInt(MPK_SPIN_TOKEN_COUNT, _spinTokens);
            }
            else
            {
                Debug.LogError("Invalid updation.");
            }
        }
    }

    public int GoldBars
    {
        // Seeds 0 directly, not from legacy data.
        get
        {
            if (_goldBars == INT_NOT_INITIALIZED)
            {
                _goldBars = PlayerPrefs.GetInt(MPK_GOLD_BARS, INT_NOT_SAVED);
                if (_goldBars == INT_NOT_SAVED)
                {
                    _goldBars = 0;
                    PlayerPrefs.SetInt(MPK_GOLD_BARS, _goldBars);
                }
            }
            return _goldBars;
        }
        set
        {
            if (value >= 0)
            {
                // Reported to analytics as a gold bar difference.
                cAnalyticsInterface.SoftCurrency(SoftCurrencyType.GoldBars, value - this._goldBars);
                _goldBars = value;
                PlayerPrefs.SetInt(MPK_GOLD_BARS, _goldBars);
            }
            else
            {
                Debug.LogError("Invalid updation.");
            }
        }
    }

    public int InstantKarmaCount
    {
        // Seeds from the legacy count in gPlayer.dataExt and saves it.
        get
        {
            if (_instantKarmaCount == INT_NOT_INITIALIZED)
            {
                _instantKarmaCount = PlayerPrefs.GetInt(MPK_INSTANT_KARMA_COUNT, INT_NOT_SAVED);
                if (_instantKarmaCount == INT_NOT_SAVED)
                {
                    _instantKarmaCount = gPlayer.dataExt.instantKarmaCount;
                    PlayerPrefs.SetInt(MPK_INSTANT_KARMA_COUNT, _instantKarmaCount);
                }
            }
            return _instantKarmaCount;
        }
        set
        {
            if (value >= 0)
            {
                cAnalyticsInterface.SoftCurrency(SoftCurrencyType.InstantKarma, value - this._instantKarmaCount);
                _instantKarmaCount = value;
                PlayerPrefs.SetInt(MPK_INSTANT_KARMA_COUNT, _instantKarmaCount);
            }
            else
            {
                Debug.LogError("Invalid updation.");
            }
        }
    }

    public int InstantKarmaUsedCount
    {
        // Usage counters start at 0 and reject negatives with an error log.
        get
        {
            if (_instantKarmaUsedCount == INT_NOT_INITIALIZED)
            {
                _instantKarmaUsedCount = PlayerPrefs.GetInt(MPK_INSTANT_KARMA_USED_COUNT, INT_NOT_SAVED);
                if (_instantKarmaUsedCount == INT_NOT_SAVED)
                {
                    _instantKarmaUsedCount = 0;
                    PlayerPrefs.SetInt(MPK_INSTANT_KARMA_USED_COUNT, _instantKarmaUsedCount);
                }
            }
            return _instantKarmaUsedCount;
        }
        set
        {
            if (value >= 0)
            {
                _instantKarmaUsedCount = value;
                PlayerPrefs.SetInt(MPK_INSTANT_KARMA_USED_COUNT, _instantKarmaUsedCount);
            }
            else
            {
                Debug.LogError("Invalid updation.");
            }
        }
    }

    public int SlotWinUsedCount
    {
        // Same rule as InstantKarmaUsedCount.
        get
        {
            if (_slotWinUsedCount == INT_NOT_INITIALIZED)
            {
                _slotWinUsedCount = PlayerPrefs.GetInt(MPK_WIN_SLOT_USED_COUNT, INT_NOT_SAVED);
                if (_slotWinUsedCount == INT_NOT_SAVED)
                {
                    _slotWinUsedCount = 0;
                    PlayerPrefs.SetInt(MPK_WIN_SLOT_USED_COUNT, _slotWinUsedCount);
                }
            }
            return _slotWinUsedCount;
        }
        set
        {
            if (value >= 0)
            {
                _slotWinUsedCount = value;
                PlayerPrefs.SetInt(MPK_WIN_SLOT_USED_COUNT, _slotWinUsedCount);
            }
            else
            {
                Debug.LogError("Invalid updation.");
            }
        }
    }

    public int SpinWheelUsedCount
    {
        // Same rule as InstantKarmaUsedCount.
        get
        {
            if (_spinWheelUsedCount == INT_NOT_INITIALIZED)
            {
                _spinWheelUsedCount = PlayerPrefs.GetInt(MPK_SPIN_WHEEL_USED_COUNT, INT_NOT_SAVED);
                if (_spinWheelUsedCount == INT_NOT_SAVED)
                {
                    _spinWheelUsedCount = 0;
                    PlayerPrefs.SetInt(MPK_SPIN_WHEEL_USED_COUNT, _spinWheelUsedCount);
                }
            }
            return _spinWheelUsedCount;
        }
        set
        {
            if (value >= 0)
            {
                _spinWheelUsedCount = value;
                PlayerPrefs.SetInt(MPK_SPIN_WHEEL_USED_COUNT, _spinWheelUsedCount);
            }
            else
            {
                Debug.LogError("Invalid updation.");
            }
        }
    }

    public int InstantKarmaFreeTries
    {
        // A fresh install starts with 4 free tries, and that value is saved.
        get
        {
            if (_instantKarmaFreeTries == INT_NOT_INITIALIZED)
            {
                _instantKarmaFreeTries = PlayerPrefs.GetInt(MPK_INSTANT_KARMA_FREE_TRIES, INT_NOT_SAVED);
                if (_instantKarmaFreeTries == INT_NOT_SAVED)
                {
                    _instantKarmaFreeTries = 4;
                    PlayerPrefs.SetInt(MPK_INSTANT_KARMA_FREE_TRIES, _instantKarmaFreeTries);
                }
            }
            return _instantKarmaFreeTries;
        }
        set
        {
            if (value >= 0)
            {
                _instantKarmaFreeTries = value;
                PlayerPrefs.SetInt(MPK_INSTANT_KARMA_FREE_TRIES, _instantKarmaFreeTries);
            }
            else
            {
                Debug.LogError("Invalid updation.");
            }
        }
    }

	/// <summary>
	/// Defaults to false when nothing is saved but, unlike most flags here, the default is not
	/// written back; only the setter saves.
	/// </summary>
	public bool InstantKarmaFreeTryGumBall
	{
		get
		{
			if (_karmaFreeTryGumBalls == STRING_NOT_INITIALIZED)
			{
				_karmaFreeTryGumBalls = PlayerPrefs.GetString(MPK_KARMA_FREE_TRY_GUM_BALLS, STRING_NOT_SAVED);
				if (_karmaFreeTryGumBalls == STRING_NOT_SAVED)
				{
					_karmaFreeTryGumBalls = GetBoolString(false);
				}
			}
			return _karmaFreeTryGumBalls == kStringTrue;
		}
		set
		{
			_karmaFreeTryGumBalls = GetBoolString(value);
			PlayerPrefs.SetString(MPK_KARMA_FREE_TRY_GUM_BALLS, _karmaFreeTryGumBalls);
		}
	}

	/// <summary>
	/// Same rule as InstantKarmaFreeTryGumBall.
	/// </summary>
	public bool InstantKarmaFreeTryCandyWalls
	{
		get
		{
			if (_karmaFreeTryCandyWalls == STRING_NOT_INITIALIZED)
			{
				_karmaFreeTryCandyWalls = PlayerPrefs.GetString(MPK_KARMA_FREE_TRY_CANDY_WALLS, STRING_NOT_SAVED);
				if (_karmaFreeTryCandyWalls == STRING_NOT_SAVED)
				{
					_karmaFreeTryCandyWalls = GetBoolString(false);
				}
			}
			return _karmaFreeTryCandyWalls == kStringTrue;
		}
		set
		{
			_karmaFreeTryCandyWalls = GetBoolString(value);
			PlayerPrefs.SetString(MPK_KARMA_FREE_TRY_CANDY_WALLS, _karmaFreeTryCandyWalls);
		}
	}
	/// <summary>
	/// Same rule as InstantKarmaFreeTryGumBall.
	/// </summary>
	public bool InstantKarmaFreeTryCocaWind
	{
		get
		{
			if (_karmaFreeTryCocaWind == STRING_NOT_INITIALIZED)
			{
				_karmaFreeTryCocaWind = PlayerPrefs.GetString(MPK_KARMA_FREE_TRY_COCA_WIND, STRING_NOT_SAVED);
				if (_karmaFreeTryCocaWind == STRING_NOT_SAVED)
				{
					_karmaFreeTryCocaWind = GetBoolString(false);
				}
			}
			return _karmaFreeTryCocaWind == kStringTrue;
		}
		set
		{
			_karmaFreeTryCocaWind = GetBoolString(value);
			PlayerPrefs.SetString(MPK_KARMA_FREE_TRY_COCA_WIND, _karmaFreeTryCocaWind);
		}
	}
	/// <summary>
	/// Same rule as InstantKarmaFreeTryGumBall.
	/// </summary>
	public bool InstantKarmaFreeTryMegaDozer
	{
		get
		{
			if (_karmaFreeTryMegaDozer == STRING_NOT_INITIALIZED)
			{
				_karmaFreeTryMegaDozer = PlayerPrefs.GetString(MPK_KARMA_FREE_TRY_MEGA_DOZER, STRING_NOT_SAVED);
				if (_karmaFreeTryMegaDozer == STRING_NOT_SAVED)
				{
					_karmaFreeTryMegaDozer = GetBoolString(false);
				}
			}
			return _karmaFreeTryMegaDozer == kStringTrue;
		}
		set
		{
			_karmaFreeTryMegaDozer = GetBoolString(value);
			PlayerPrefs.SetString(MPK_KARMA_FREE_TRY_MEGA_DOZER, _karmaFreeTryMegaDozer);
		}
	}


    /// <summary>
    /// Seeds from legacy data. The setter accepts any value, including negatives.
    /// </summary>
    public int Level
    {
        get
        {
            if (_level == INT_NOT_INITIALIZED)
            {
                _level = GetMPlayerPrimitiveSavedValue(MPK_LEVEL_COUNT);
            }
            return _level;
        }
        set
        {
            _level = value;
            PlayerPrefs.SetInt(MPK_LEVEL_COUNT, _level);
        }
    }

    /// <summary>
    /// Same rules as Level.
    /// </summary>
    public int XP
    {
        get
        {
            if (_xp == INT_NOT_INITIALIZED)
            {
                _xp = GetMPlayerPrimitiveSavedValue(MPK_XP_COUNT);
            }
            return _xp;
        }
        set
        {
            _xp = value;
            PlayerPrefs.SetInt(MPK_XP_COUNT, _xp);
        }
    }

    /// <summary>
    /// Seeds from the legacy sound flag, stored as the true or false string.
    /// </summary>
    public bool AfxSoundOn
    {
        get
        {
            if (_afxSoundOn == STRING_NOT_INITIALIZED)
            {
                this._afxSoundOn = PlayerPrefs.GetString(MPK_AFX_SOUND_ON, STRING_NOT_SAVED);
                if (_afxSoundOn == STRING_NOT_SAVED)
                {
                    _afxSoundOn = GetBoolString(gPlayer.data.soundOn);
                    PlayerPrefs.SetString(MPK_AFX_SOUND_ON, _afxSoundOn);
                }
            }
            return _afxSoundOn == kStringTrue;
        }
        set
        {
            _afxSoundOn = GetBoolString(value);
            PlayerPrefs.SetString(MPK_AFX_SOUND_ON, _afxSoundOn);
        }
    }

    /// <summary>
    /// Defaults to false and saves that default.
    /// </summary>
    public bool ShouldShowEventRewardBtn
    {
        get
        {
            if (_shuoldShowEventAwardBtn == STRING_NOT_INITIALIZED)
            {
                this._shuoldShowEventAwardBtn = PlayerPrefs.GetString(MPK_SHOULD_SHOW_EVENT_BTN, STRING_NOT_SAVED);
                if (_shuoldShowEventAwardBtn == STRING_NOT_SAVED)
                {
                    _shuoldShowEventAwardBtn = GetBoolString(false);
                    PlayerPrefs.SetString(MPK_SHOULD_SHOW_EVENT_BTN, _shuoldShowEventAwardBtn);
                }
            }
            return _shuoldShowEventAwardBtn == kStringTrue;
        }
        set
        {
            _shuoldShowEventAwardBtn = GetBoolString(value);
            PlayerPrefs.SetString(MPK_SHOULD_SHOW_EVENT_BTN, _shuoldShowEventAwardBtn);
        }
    }

    /// <summary>
    /// The legacy music value is stored as it is, without GetBoolString, so it reads as on only if
    /// it equals the true text.
    /// </summary>
    public bool MusicSoundOn
    {
        get
        {
            if (_musicSoundOn == STRING_NOT_INITIALIZED)
            {
                _musicSoundOn = PlayerPrefs.GetString(MPK_MUSIC_SOUND_ON, STRING_NOT_SAVED);
                if (_musicSoundOn == STRING_NOT_SAVED)
                {
                    _musicSoundOn = gPlayer.dataExt.musicState;
                    PlayerPrefs.SetString(MPK_MUSIC_SOUND_ON, _musicSoundOn);
                }
            }
            return _musicSoundOn == kStringTrue;
        }
        set
        {
            _musicSoundOn = GetBoolString(value);
            PlayerPrefs.SetString(MPK_MUSIC_SOUND_ON, _musicSoundOn);
        }
    }

    /// <summary>
    /// To record whether the user has clicked the Accept button for Push Notifications.
    /// </summary>
    public bool NotificationsOn
    {
        // Seeds from the legacy notification flag and saves it.
        get
        {
            if (_notificationsOn == STRING_NOT_INITIALIZED)
            {
                _notificationsOn = PlayerPrefs.GetString(MPK_NOTIFICATIONS_ON, STRING_NOT_SAVED);
                if (_notificationsOn == STRING_NOT_SAVED)
                {
                    _notificationsOn = GetBoolString(gPlayer.data.notificationsOn);
                    PlayerPrefs.SetString(MPK_NOTIFICATIONS_ON, _notificationsOn);
                }
            }
            return _notificationsOn == kStringTrue;
        }
        set
        {
            _notificationsOn = GetBoolString(value);
            PlayerPrefs.SetString(MPK_NOTIFICATIONS_ON, _notificationsOn);
        }
    }

    /// <summary>
    /// Vibration defaults to on, and that default is saved.
    /// </summary>
    public bool VibrationOn
    {
        get
        {
            if (_vibrationOn == STRING_NOT_INITIALIZED)
            {
                _vibrationOn = PlayerPrefs.GetString(MPK_VIBRATION_ON, STRING_NOT_SAVED);
                if (_vibrationOn == STRING_NOT_SAVED)
                {
                    _vibrationOn = GetBoolString(true);
                    PlayerPrefs.SetString(MPK_VIBRATION_ON, _vibrationOn);
                }
            }
            return _vibrationOn == kStringTrue;
        }
        set
        {
            _vibrationOn = GetBoolString(value);
            PlayerPrefs.SetString(MPK_VIBRATION_ON, _vibrationOn);
        }
    }

    /// <summary>
    /// The getter turns the -1 sentinel into 0 without consulting PlayerPrefs. Values enter memory
    /// through the setter, which also saves them; negatives are ignored.
    /// </summary>
    public int IapCoinsCount
    {
        get
        {
            if (_iapCoinsCount == INT_NOT_INITIALIZED)
            {
                _iapCoinsCount = 0;
            }
            return _iapCoinsCount;
        }
        set
        {
            if (value >= 0)
            {
                _iapCoinsCount = value;
                PlayerPrefs.SetInt(MPK_IAP_COINS_COUNT, _iapCoinsCount);
            }
        }
    }

    /// <summary>
    /// Same in-memory rule as IapCoinsCount.
    /// </summary>
    public int IapCoinsPrice
    {
        get
        {
            if (_iapCoinsPrice == INT_NOT_INITIALIZED)
            {
                _iapCoinsPrice = 0;
            }
            return _iapCoinsPrice;
        }
        set
        {
            if (value >= 0)
            {
                _iapCoinsPrice = value;
                PlayerPrefs.SetInt(MPK_IAP_COINS_PRICE, _iapCoinsPrice);
            }
        }
    }

    /// <summary>
    /// Same in-memory rule as IapCoinsCount.
    /// </summary>
    public int IapBucksPrice
    {
        get
        {
            if (_iapBucksPrice == INT_NOT_INITIALIZED)
            {
                _iapBucksPrice = 0;
            }
            return _iapBucksPrice;
        }
        set
        {
            if (value >= 0)
            {
                _iapBucksPrice = value;
                PlayerPrefs.SetInt(MPK_IAP_BUCKS_PRICE, _iapBucksPrice);
            }
        }
    }

    /// <summary>
    /// Same in-memory rule as IapCoinsCount.
    /// </summary>
    public int IapBucksCount
    {
        get
        {
            if (_iapBucksCount == INT_NOT_INITIALIZED)
            {
                _iapBucksCount = 0;
            }
            return _iapBucksCount;
        }
        set
        {
            if (value >= 0)
            {
                _iapBucksCount = value;
                PlayerPrefs.SetInt(MPK_IAP_BUCKS_COUNT, _iapBucksCount);
            }
        }
    }

    /// <summary>
    /// Same in-memory rule as IapCoinsCount, backed by the spin token count field.
    /// </summary>
    public int IapTokenCount
    {
        get
        {
            if (_iapSpinTokensCount == INT_NOT_INITIALIZED)
            {
                _iapSpinTokensCount = 0;
            }
            return _iapSpinTokensCount;
        }
        set
        {
            if (value >= 0)
            {
                _iapSpinTokensCount = value;
                PlayerPrefs.SetInt(MPK_IAP_TOKENS_COUNT, _iapSpinTokensCount);
            }
        }
    }

    /// <summary>
    /// Same in-memory rule as IapCoinsCount, saved under the key whose text differs from its
    /// constant's name.
    /// </summary>
    public int IapTokenPrice
    {
        get
        {
            if (_iapSpinTokensPrice == INT_NOT_INITIALIZED)
            {
                _iapSpinTokensPrice = 0;
            }
            return _iapSpinTokensPrice;
        }
        set
        {
            if (value >= 0)
            {
                _iapSpinTokensPrice = value;
                PlayerPrefs.SetInt(MPK_IAP_TOKENS_PRICE, _iapSpinTokensPrice);
            }
        }
    }

    /// <summary>
    /// Same in-memory rule as IapCoinsCount.
    /// </summary>
    public int IapPotionsCount
	{
		get
		{
			if (_iapPotionsCount == INT_NOT_INITIALIZED)
			{
				_iapPotionsCount = 0;
			}
			return _iapPotionsCount;
		}
		set
		{
			if (value >= 0)
			{
				_iapPotionsCount = value;
				PlayerPrefs.SetInt(MPK_IAP_POTIONS_COUNT, _iapPotionsCount);
			}
		}
	}

	/// <summary>
	/// Same in-memory rule as IapCoinsCount.
	/// </summary>
	public int IapPotionsPrice
	{
		get
		{
			if (_iapPotionsPrice == INT_NOT_INITIALIZED)
			{
				_iapPotionsPrice = 0;
			}
			return _iapPotionsPrice;
		}
		set
		{
			if (value >= 0)
			{
				_iapPotionsPrice = value;
				PlayerPrefs.SetInt(MPK_IAP_POTIONS_PRICE, _iapPotionsPrice);
			}
		}
	}

    /// <summary>
    /// Same in-memory rule as IapCoinsCount.
    /// </summary>
    public int IapGoldbarsCount
    {
        get
        {
            if (_iapGoldBarsCount == INT_NOT_INITIALIZED)
            {
                _iapGoldBarsCount = 0;
            }
            return _iapGoldBarsCount;
        }
        set
        {
            if (value >= 0)
            {
                _iapGoldBarsCount = value;
                PlayerPrefs.SetInt(MPK_IAP_GOLDBARS_COUNT, _iapGoldBarsCount);
            }
        }
    }

    /// <summary>
    /// Same in-memory rule as IapCoinsCount.
    /// </summary>
    public int IapGoldbarsPrice
    {
        get
        {
            if (_iapGoldBarsPrice == INT_NOT_INITIALIZED)
            {
                _iapGoldBarsPrice = 0;
            }
            return _iapGoldBarsPrice;
        }
        set
        {
            if (value >= 0)
            {
                _iapGoldBarsPrice = value;
                PlayerPrefs.SetInt(MPK_IAP_GOLDBARS_PRICE, _iapGoldBarsPrice);
            }
        }
    }

    /// <summary>
    /// Reads an int key. When the key is absent, it seeds the value from the matching legacy player
    /// field and saves it; for example, a missing coins key takes gPlayer.data.coins. The switch
    /// uses case labels, so the keys must stay constants, and a key not listed is logged.
    /// </summary>
    private int GetMPlayerPrimitiveSavedValue(string prefKey)
    {
        int val = PlayerPrefs.GetInt(prefKey, INT_NOT_SAVED);
        if (val == INT_NOT_SAVED)
        {
            switch (prefKey)
            {
                case MPK_DOLLARS_COUNT:
                    val = gPlayer.data.dollars;
                    break;
                case MPK_COINS_COUNT:
                    val = gPlayer.data.coins;
                    break;
                case MPK_SPIN_TOKEN_COUNT:
                    val = gPlayer.data.spinTokens;
                    break;
                case MPK_LEVEL_COUNT:
                    val = gPlayer.data.level;
                    break;
                case MPK_XP_COUNT:
                    val = gPlayer.data.xp;
                    break;
                case MPK_DIAMONDS_COUNT:
                    val = 0;
                    break;
                default:
                    Debug.LogError("Error! Given key is not handled in GetMPlayerPrimitiveSavedValue() yet.");
                    break;
            }
            // Writing the value back means the legacy source is consulted only once for each key.
            PlayerPrefs.SetInt(prefKey, val);
        }
        return val;
    }

    public mNotificationInfo NotificationInfo
    {
        get
        {
            // Loads once. Absent data comes from the converter and is saved.
            if (_notificationInfo == null)
            {
                string serialized = PlayerPrefs.GetString(MPK_NOTIFICATION_DATA, kStringNotFound);
                if (serialized == kStringNotFound)
                {
                    _notificationInfo = cMasterPrefsConverter.GetConvertedNotification();
                    SaveNotificationData();
                }
                else
                {
                    _notificationInfo = JsonConvert.DeserializeObject<mNotificationInfo>(serialized);
                }
            }
            return _notificationInfo;
        }
        set
        {
            // The setter saves immediately, including when the value is null.
            _notificationInfo = value;
            SaveNotificationData();
        }
    }

    private void SaveNotificationData()
    {
        string serialized = JsonConvert.SerializeObject(_notificationInfo);
        PlayerPrefs.SetString(MPK_NOTIFICATION_DATA, serialized);
    }

    /// <summary>
    /// Seeds from the legacy time and saves it. The stored float goes through the -1 and -2
    /// sentinels like the int fields.
    /// </summary>
    public float LoginDailogShownTime
    {
        get
        {
            if (_loginDailogShownTime == FLOAT_NOT_INITIALIZED)
            {
                _loginDailogShownTime = PlayerPrefs.GetFloat(MPK_LOGIN_DIALOG_SHOWN_TIME, FLOAT_NOT_SAVED);
                if (_loginDailogShownTime == FLOAT_NOT_SAVED)
                {
                    _loginDailogShownTime = gPlayer.dataExt.loginDailogShownTime;
                    PlayerPrefs.SetFloat(MPK_LOGIN_DIALOG_SHOWN_TIME, _loginDailogShownTime);
                }
            }
            return _loginDailogShownTime;
        }
        set
        {
            _loginDailogShownTime = value;
            PlayerPrefs.SetFloat(MPK_LOGIN_DIALOG_SHOWN_TIME, _loginDailogShownTime);
        }
    }

    public int LoginDailogCanceled
    {
        // Seeds from the legacy canceled count and saves it. The setter accepts any value.
        get
        {
            if (_loginDailogCanceled == INT_NOT_INITIALIZED)
            {
                _loginDailogCanceled = PlayerPrefs.GetInt(MPK_LOGIN_DIALOG_CANCELED, INT_NOT_SAVED);
                if (_loginDailogCanceled == INT_NOT_SAVED)
                {
                    _loginDailogCanceled = gPlayer.dataExt.loginDailogCanceled;
                    PlayerPrefs.SetInt(MPK_LOGIN_DIALOG_CANCELED, _loginDailogCanceled);
                }
            }
            return _loginDailogCanceled;
        }
        set
        {
            _loginDailogCanceled = value;
            PlayerPrefs.SetInt(MPK_LOGIN_DIALOG_CANCELED, _loginDailogCanceled);
        }
    }

    public int CoinScore
    {
        // Seeds from the legacy coin score and saves it. The setter accepts any value.
        get
        {
            if (_coinScore == INT_NOT_INITIALIZED)
            {
                _coinScore = PlayerPrefs.GetInt(MPK_COIN_SCORE, INT_NOT_SAVED);
                if (_coinScore == INT_NOT_SAVED)
                {
                    _coinScore = gPlayer.dataExt.coinScore;
                    PlayerPrefs.SetInt(MPK_COIN_SCORE, _coinScore);
                }
            }
            return _coinScore;
        }
        set
        {
            _coinScore = value;
            PlayerPrefs.SetInt(MPK_COIN_SCORE, _coinScore);
        }
    }

    public int TableId
    {
        // A fresh install starts on the jungle table. The setter accepts any id, but other code
        // here only recognises the ocean and jungle ids.
        get
        {
            if (_tableId == INT_NOT_INITIALIZED)
            {
                _tableId = PlayerPrefs.GetInt(MPK_TABLE_ID, INT_NOT_SAVED);
                if (_tableId == INT_NOT_SAVED)
                {
                    _tableId = gConstants.jungleTableId;
                    PlayerPrefs.SetInt(MPK_TABLE_ID, _tableId);
                }
            }
            return _tableId;
        }
        set
        {
            _tableId = value;
            PlayerPrefs.SetInt(MPK_TABLE_ID, _tableId);
        }
    }

    public int PrizeDropperCoins
    {
        // Seeds from legacy data and saves it. The setter accepts any value.
        get
        {
            if (_prizeDropperCoins == INT_NOT_INITIALIZED)
            {
                _prizeDropperCoins = PlayerPrefs.GetInt(MPK_PRIZE_DROPPER_COINS, INT_NOT_SAVED);
                if (_prizeDropperCoins == INT_NOT_SAVED)
                {
                    _prizeDropperCoins = gPlayer.dataExt.prizeDropperCoins;
                    PlayerPrefs.SetInt(MPK_PRIZE_DROPPER_COINS, _prizeDropperCoins);
                }
            }
            return _prizeDropperCoins;
        }
        set
        {
            _prizeDropperCoins = value;
            PlayerPrefs.SetInt(MPK_PRIZE_DROPPER_COINS, _prizeDropperCoins);
        }
    }

    public int TotalPrizesOceanTable
    {
        // Seeds from the legacy ocean prize total and saves it.
        get
        {
            if (_totalPrizesOceanTable == INT_NOT_INITIALIZED)
            {
                _totalPrizesOceanTable = PlayerPrefs.GetInt(MPK_TOTAL_PRIZES_OCEAN_TABLE, INT_NOT_SAVED);
                if (_totalPrizesOceanTable == INT_NOT_SAVED)
                {
                    _totalPrizesOceanTable = gPlayer.dataExt.totalPrizesForOceanTable;
                    PlayerPrefs.SetInt(MPK_TOTAL_PRIZES_OCEAN_TABLE, _totalPrizesOceanTable);
                }
            }
            return _totalPrizesOceanTable;
        }
        set
        {
            _totalPrizesOceanTable = value;
            PlayerPrefs.SetInt(MPK_TOTAL_PRIZES_OCEAN_TABLE, _totalPrizesOceanTable);
        }
    }

    /// <summary>
    /// To record the fbId of the user.
    /// </summary>
    public string UserFbId
    {
        // Empty and saved until an id is assigned. SetStateFromServerJson compares incoming
        // snapshots against this value.
        get
        {
            if (_userFbId == STRING_NOT_INITIALIZED)
            {
                _userFbId = PlayerPrefs.GetString(MPK_USER_FB_ID, STRING_NOT_SAVED);
                if (_userFbId == STRING_NOT_SAVED)
                {
                    _userFbId = string.Empty;
                    PlayerPrefs.SetString(MPK_USER_FB_ID, _userFbId);
                }
            }
            return _userFbId;
        }
        set
        {
            _userFbId = value;
            PlayerPrefs.SetString(MPK_USER_FB_ID, _userFbId);
        }
    }

    public string ErrorReportingUrl
    {
        // Defaults to the constant reporting address from gConstants and saves it.
        get
        {
            if (_errorReportingUrl == STRING_NOT_INITIALIZED)
            {
                _errorReportingUrl = PlayerPrefs.GetString(MPK_ERROR_REPORTING_URL, STRING_NOT_SAVED);
                if (_errorReportingUrl == STRING_NOT_SAVED)
                {
                    _errorReportingUrl = gConstants.SEND_BAD_PREFS_URL;
                    PlayerPrefs.SetString(MPK_ERROR_REPORTING_URL, _errorReportingUrl);
                }
            }
            return _errorReportingUrl;
        }
        set
        {
            _errorReportingUrl = value;
            PlayerPrefs.SetString(MPK_ERROR_REPORTING_URL, _errorReportingUrl);
        }
    }

    public string AppReviewed
    {
        // Seeds from legacy review text and saves it. The setter writes only when the text
        // changes.
        get
        {
            if (_appReviewed == STRING_NOT_INITIALIZED)
            {
                _appReviewed = PlayerPrefs.GetString(MPK_APP_REVIEWED, STRING_NOT_SAVED);
                if (_appReviewed == STRING_NOT_SAVED)
                {
                    _appReviewed = gPlayer.dataExt.appReviewed;
                    PlayerPrefs.SetString(MPK_APP_REVIEWED, _appReviewed);
                }
            }
            return _appReviewed;
        }
        set
        {
            if (value != _appReviewed)
            {
                _appReviewed = value;
                PlayerPrefs.SetString(MPK_APP_REVIEWED, _appReviewed);
            }
        }
    }

    /// <summary>
    /// True only when the stored text equals the marker that SetReviewDialogAccepted writes.
    /// </summary>
    public bool IsReviewDialogAccepted()
    {
        return (AppReviewed == kAppReviewed);
    }

    public void SetReviewDialogAccepted()
    {
        AppReviewed = kAppReviewed;
    }

    /// <summary>
    /// Any status text is stored as it is. Only the marker text makes IsReviewDialogAccepted return
    /// true.
    /// </summary>
    public void SetReviewStatus(string status)
    {
        AppReviewed = status;
    }

    public int SessionNumber
    {
        // Not cached: every read returns the current PlayerPrefs value, or 0 if it was never
        // saved.
        get
        {
            _sessionNumber = PlayerPrefs.GetInt(MPK_SESSION_NUMBER, 0);
            return _sessionNumber;
        }
        set
        {
            _sessionNumber = value;
            PlayerPrefs.SetInt(MPK_SESSION_NUMBER, _sessionNumber);
        }
    }

    public int RateUsSessionNumber
    {
        // Returns -2 when nothing was saved and does not write it. The cache keeps that value
        // until the setter runs.
        get
        {
            if (_rateUsSessionNumber == INT_NOT_INITIALIZED)
            {
                _rateUsSessionNumber = PlayerPrefs.GetInt(MPK_RATE_US_SESSION, INT_NOT_SAVED);
            }
            return _rateUsSessionNumber;
        }
        set
        {
            _rateUsSessionNumber = value;
            PlayerPrefs.SetInt(MPK_RATE_US_SESSION, _rateUsSessionNumber);
        }
    }

    public bool IsFirstSession
    {
        // Defaults to true and saves it. It stays true until the setter stores false.
        get
        {
            if (_firstSession == STRING_NOT_INITIALIZED)
            {
                _firstSession = PlayerPrefs.GetString(MPK_IS_FIRST_SESSION, STRING_NOT_SAVED);
                if (_firstSession == STRING_NOT_SAVED)
                {
                    _firstSession = GetBoolString(true);
                    PlayerPrefs.SetString(MPK_IS_FIRST_SESSION, _firstSession);
                }
            }
            return _firstSession == kStringTrue;
        }
        set
        {
            _firstSession = GetBoolString(value);
            PlayerPrefs.SetString(MPK_IS_FIRST_SESSION, _firstSession);
        }
    }

    public bool HasClaimedRateUsReward
    {
        // Defaults to false and saves that default.
        get
        {
            if (_claimedRateUsReward == STRING_NOT_INITIALIZED)
            {
                _claimedRateUsReward = PlayerPrefs.GetString(MPK_HAS_CLAIMED_RATEUS_REWARD, STRING_NOT_SAVED);
                if (_claimedRateUsReward == STRING_NOT_SAVED)
                {
                    _claimedRateUsReward = GetBoolString(false);
                    PlayerPrefs.SetString(MPK_HAS_CLAIMED_RATEUS_REWARD, _claimedRateUsReward);
                }
            }
            return _claimedRateUsReward == kStringTrue;
        }
        set
        {
            _claimedRateUsReward = GetBoolString(value);
            PlayerPrefs.SetString(MPK_HAS_CLAIMED_RATEUS_REWARD, _claimedRateUsReward);
        }
    }

    public bool HasClaimedFeedbackReward
    {
        // Defaults to false and saves that default.
        get
        {
            if (_claimedFeedbackReward == STRING_NOT_INITIALIZED)
            {
                _claimedFeedbackReward = PlayerPrefs.GetString(MPK_HAS_CLAIMED_FEEDBACK_REWARD, STRING_NOT_SAVED);
                if (_claimedFeedbackReward == STRING_NOT_SAVED)
                {
                    _claimedFeedbackReward = GetBoolString(false);
                    PlayerPrefs.SetString(MPK_HAS_CLAIMED_FEEDBACK_REWARD, _claimedFeedbackReward);
                }
            }
            return _claimedFeedbackReward == kStringTrue;
        }
        set
        {
            _claimedFeedbackReward = GetBoolString(value);
            PlayerPrefs.SetString(MPK_HAS_CLAIMED_FEEDBACK_REWARD, _claimedFeedbackReward);
        }
    }

    public bool IsFairyClickedFirstTime
    {
        // Defaults to true and saves that default.
        get
        {
            if (_fairyClickedFirstTime == STRING_NOT_INITIALIZED)
            {
                _fairyClickedFirstTime = PlayerPrefs.GetString(MPK_IS_FAIRY_CLICKED_FIRST_TIME, STRING_NOT_SAVED);
                if (_fairyClickedFirstTime == STRING_NOT_SAVED)
                {
                    _fairyClickedFirstTime = GetBoolString(true);
                    PlayerPrefs.SetString(MPK_IS_FAIRY_CLICKED_FIRST_TIME, _fairyClickedFirstTime);
                }
            }
            return _fairyClickedFirstTime == kStringTrue;
        }
        set
        {
            _fairyClickedFirstTime = GetBoolString(value);
            PlayerPrefs.SetString(MPK_IS_FAIRY_CLICKED_FIRST_TIME, _fairyClickedFirstTime);
        }
    }

    public bool PaidUserEventSent
    {
        // Seeds from the legacy flag in gPlayer.dataExt and saves it.
        get
        {
            if (_paidUserEventSent == STRING_NOT_INITIALIZED)
            {
                _paidUserEventSent = PlayerPrefs.GetString(MPK_PAID_USER_EVENT_SENT, STRING_NOT_SAVED);
                if (_paidUserEventSent == STRING_NOT_SAVED)
                {
                    _paidUserEventSent = GetBoolString(gPlayer.dataExt.paidUserEventSent);
                    PlayerPrefs.SetString(MPK_PAID_USER_EVENT_SENT, _paidUserEventSent);
                }
            }
            return _paidUserEventSent == kStringTrue;
        }
        set
        {
            _paidUserEventSent = GetBoolString(value);
            PlayerPrefs.SetString(MPK_PAID_USER_EVENT_SENT, _paidUserEventSent);
        }
    }

    public int[] TablesSelectedkarmaTypes
    {
        // A fresh install copies the first two legacy karma types and saves them as JSON. Stored
        // JSON is parsed element by element.
        get
        {
            if (_tablesSelectedkarmaTypes == null)
            {
                string serializedString = PlayerPrefs.GetString(MPK_TABLES_SELECTED_KARMA_TYPES, string.Empty);
                if (string.IsNullOrEmpty(serializedString))
                {
                    _tablesSelectedkarmaTypes = new int[2];
                    _tablesSelectedkarmaTypes[0] = gPlayer.dataExt2.karmaTypes[0];
                    _tablesSelectedkarmaTypes[1] = gPlayer.dataExt2.karmaTypes[1];
                    SaveTablesSelectedKarmaTypes();
                }
                else
                {
                    _tablesSelectedkarmaTypes = DeserialiseToIntArray(serializedString);
                }
            }
            return _tablesSelectedkarmaTypes;
        }
        set
        {
            _tablesSelectedkarmaTypes = value;
            SaveTablesSelectedKarmaTypes();
        }
    }

    /// <summary>
    /// Serializes the cached array as it is, so assigning null through the setter stores the JSON
    /// null text.
    /// </summary>
    private void SaveTablesSelectedKarmaTypes()
    {
        string serializedTypes = JsonConvert.SerializeObject(_tablesSelectedkarmaTypes);
        PlayerPrefs.SetString(MPK_TABLES_SELECTED_KARMA_TYPES, serializedTypes);
    }

    /// <summary>
    /// Sets the karma fills for the tables.
    /// </summary>
    /// <value>The karma fills.</value>
    public float[] TablesSelectedkarmaFills
    {
        // Same loading rule as TablesSelectedkarmaTypes, with float values from the legacy fills.
        get
        {
            if (_tablesSelectedkarmaFills == null)
            {
                string serializedString = PlayerPrefs.GetString(MPK_TABLES_SELECTED_KARMA_FILLS, string.Empty);
                if (string.IsNullOrEmpty(serializedString))
                {
                    _tablesSelectedkarmaFills = new float[2];
                    _tablesSelectedkarmaFills[0] = gPlayer.dataExt2.karmaFills[0];
                    _tablesSelectedkarmaFills[1] = gPlayer.dataExt2.karmaFills[1];
                    SaveTablesSelectedKarmaFills();
                }
                else
                {
                    _tablesSelectedkarmaFills = DeserialiseToFloatArray(serializedString);
                }
            }
            return _tablesSelectedkarmaFills;
        }
        set
        {
            _tablesSelectedkarmaFills = value;
            SaveTablesSelectedKarmaFills();
        }
    }

    private void SaveTablesSelectedKarmaFills()
    {
        string serializedFills = JsonConvert.SerializeObject(_tablesSelectedkarmaFills);
        PlayerPrefs.SetString(MPK_TABLES_SELECTED_KARMA_FILLS, serializedFills);
    }

    /// <summary>
    /// To record whether the user has liked our profile-few levels into the game.
    /// </summary>
    public bool UserLikedUsOnFb
    {
        get
        {
            // Defaults to false and saves that default.
            if (_userLikedUsOnFb == STRING_NOT_INITIALIZED)
            {
                _userLikedUsOnFb = PlayerPrefs.GetString(MPK_USER_LIKED_US_FB, STRING_NOT_SAVED);
                if (_userLikedUsOnFb == STRING_NOT_SAVED)
                {
                    _userLikedUsOnFb = GetBoolString(false);
                    PlayerPrefs.SetString(MPK_USER_LIKED_US_FB, _userLikedUsOnFb);
                }
            }
            return _userLikedUsOnFb == kStringTrue;
        }
        set
        {
            _userLikedUsOnFb = GetBoolString(value);
            PlayerPrefs.SetString(MPK_USER_LIKED_US_FB, _userLikedUsOnFb);
        }
    }

    public string OldUserDeviceToken
    {
        // Falls back to the default token text without saving it.
        get
        {
            if (_oldUserDeviceToken == STRING_NOT_INITIALIZED)
            {
                _oldUserDeviceToken = PlayerPrefs.GetString(MPK_OLD_USER_DEVICE_TOKEN, kDeviceTokenDefault);
            }
            return _oldUserDeviceToken;
        }
        set
        {
            _oldUserDeviceToken = value;
            PlayerPrefs.SetString(MPK_OLD_USER_DEVICE_TOKEN, _oldUserDeviceToken);
        }
    }

    #endregion

    #region NEXT PRIZE

    /// <summary>
    /// Private store of next prizes per table. Absent data starts as an empty dictionary, which is
    /// saved.
    /// </summary>
    private Dictionary<int, mNextPrize> NextPrizes
    {
        get
        {
            if (_nextPrizes == null)
            {
                string serialized = PlayerPrefs.GetString(MPK_NEXT_PRIZES, STRING_NOT_SAVED);
                if (serialized == STRING_NOT_SAVED)
                {
                    _nextPrizes = new Dictionary<int, mNextPrize>();
                    SaveNextPrizes();
                }
                else
                {
                    _nextPrizes = JsonConvert.DeserializeObject<Dictionary<int, mNextPrize>>(serialized);
                }
            }
            return _nextPrizes;
        }
        set
        {
            _nextPrizes = value;
            SaveNextPrizes();
        }
    }

    public mNextPrize GetNextPrize(int tableId)
    {
        // Returns null for a table without an entry.
        if (NextPrizes.ContainsKey(tableId))
        {
            return NextPrizes[tableId];
        }
        return null;
    }

    /// <summary>
    /// Adds or replaces the table's entry and saves the whole dictionary.
    /// </summary>
    public void SetNextPrize(int tableId, mNextPrize prize)
    {
        NextPrizes[tableId] = prize;
        SaveNextPrizes();
    }

    private void SaveNextPrizes()
    {
        string serialized = JsonConvert.SerializeObject(_nextPrizes);
        PlayerPrefs.SetString(MPK_NEXT_PRIZES, serialized);
    }

    #endregion

    #region HUD

    public int TutorialInfo
    {
        // Starts at 0, and that default is saved.
        get
        {
            if (_tutorialInfo == INT_NOT_INITIALIZED)
            {
                _tutorialInfo = PlayerPrefs.GetInt(MPK_TUTORIAL_INFO, INT_NOT_SAVED);
                if (_tutorialInfo == INT_NOT_SAVED)
                {
                    _tutorialInfo = 0;
                    PlayerPrefs.SetInt(MPK_TUTORIAL_INFO, _tutorialInfo);
                }
            }
            return _tutorialInfo;
        }
        set
        {
            // Compares with the field rather than the getter, so an unread field (-1) always
            // differs and the value is written. Assigning the current value again is logged as an
            // error and writes nothing.
            if (_tutorialInfo != value)
            {
                _tutorialInfo = value;
                PlayerPrefs.SetInt(MPK_TUTORIAL_INFO, _tutorialInfo);
            }
            else
            {
                Debug.LogError("Invalid assignment.");
            }
        }
    }

    /// <summary>
    /// Any id other than the ocean id maps to jungle.
    /// </summary>
    public bool GetHudPrizeVisible(int tableId)
    {
        if (tableId == gConstants.oceanTableId)
        {
            return Instance.OceanHudPrizeVisible;
        }

        return Instance.JungleHudPrizeVisible;

    }

    public void SetHudPrizeVisible(int tableId, bool val)
    {
        if (tableId == gConstants.oceanTableId)
        {
            Instance.OceanHudPrizeVisible = val;
        }
        else
        {
            Instance.JungleHudPrizeVisible = val;
        }
    }

    private bool OceanHudPrizeVisible
    {
        get
        {
            // PlayerPrefs returns the false text when nothing is saved, and that case is written
            // back. A saved false is simply rewritten.
            if (_oceanHudPrizeVisible == STRING_NOT_INITIALIZED)
            {
                string defaultVal = GetBoolString(false);
                _oceanHudPrizeVisible = PlayerPrefs.GetString(MPK_OCEAN_HUD_PRIZE_VISIBLE, defaultVal);
                if (_oceanHudPrizeVisible == defaultVal)
                {
                    PlayerPrefs.SetString(MPK_OCEAN_HUD_PRIZE_VISIBLE, _oceanHudPrizeVisible);
                }
            }
            return _oceanHudPrizeVisible == kStringTrue;
        }
        set
        {
            _oceanHudPrizeVisible = GetBoolString(value);
            PlayerPrefs.SetString(MPK_OCEAN_HUD_PRIZE_VISIBLE, _oceanHudPrizeVisible);
        }
    }

    private bool JungleHudPrizeVisible
    {
        get
        {
            // Same rule as OceanHudPrizeVisible for the jungle key.
            if (_jungleHudPrizeVisible == STRING_NOT_INITIALIZED)
            {
                string defaultVal = GetBoolString(false);
                _jungleHudPrizeVisible = PlayerPrefs.GetString(MPK_JUNGLE_HUD_PRIZE_VISIBLE, defaultVal);
                if (_jungleHudPrizeVisible == defaultVal)
                {
                    PlayerPrefs.SetString(MPK_JUNGLE_HUD_PRIZE_VISIBLE, _jungleHudPrizeVisible);
                }
            }
            return _jungleHudPrizeVisible == kStringTrue;
        }
        set
        {
            _jungleHudPrizeVisible = GetBoolString(value);
            PlayerPrefs.SetString(MPK_JUNGLE_HUD_PRIZE_VISIBLE, _jungleHudPrizeVisible);
        }
    }

    #endregion

    #region DAILY AWARD

    /// <summary>
    /// Time stamp stored under the last-time-played key.
    /// </summary>
    /// <value>The time stamp for dailyRun value.</value>
    public DateTime NextAwardTimeStamp
    {
        get
        {
            // On a first read with nothing saved the current time is stored, so the getter returns
            // the moment of that first read.
            if (_lastTimePlayedTimeStamp == INT_NOT_INITIALIZED)
            {
                _lastTimePlayedTimeStamp = PlayerPrefs.GetInt(MPK_LAST_TIME_PLAYED_TIME_STAMP, INT_NOT_SAVED);
                if (_lastTimePlayedTimeStamp == INT_NOT_SAVED)
                {
                    _lastTimePlayedTimeStamp = cUtils.ConvertFromTimeToUnix(System.DateTime.Now);
                    PlayerPrefs.SetInt(MPK_LAST_TIME_PLAYED_TIME_STAMP, _lastTimePlayedTimeStamp);
                }
            }
            return cUtils.ConvertFromUnixToTime(_lastTimePlayedTimeStamp);
        }
        set
        {
            // Stored as the integer from cUtils.ConvertFromTimeToUnix and turned back with
            // cUtils.ConvertFromUnixToTime on read.
            _lastTimePlayedTimeStamp = cUtils.ConvertFromTimeToUnix(value);
            PlayerPrefs.SetInt(MPK_LAST_TIME_PLAYED_TIME_STAMP, _lastTimePlayedTimeStamp);
        }
    }

    public int ConsectivePlayDays
    {
        get
        {
            // Starts at 0, and that default is saved.
            if (_consectivePlayDays == INT_NOT_INITIALIZED)
            {
                _consectivePlayDays = PlayerPrefs.GetInt(MPK_CONSECTIVE_PLAY_DAYS, INT_NOT_SAVED);
                if (_consectivePlayDays == INT_NOT_SAVED)
                {
                    _consectivePlayDays = 0;
                    PlayerPrefs.SetInt(MPK_CONSECTIVE_PLAY_DAYS, _consectivePlayDays);
                }
            }
            return _consectivePlayDays;
        }
        set
        {
            // Values above 5 wrap to 1; for example, assigning 6 stores 1. Other values, including
            // 0 and negatives, are stored unchanged.
            if(value > 5)
            {
                value = 1;
            }
            _consectivePlayDays = value;
            PlayerPrefs.SetInt(MPK_CONSECTIVE_PLAY_DAYS, _consectivePlayDays);
        }
    }

    #endregion

    #region ERROR REPORTING

    /// <summary>
    /// Logs locally, optionally appends the current stack trace, then sends the code and text
    /// through cServerController.
    /// </summary>
    private void SendErrorLog(gConstants.ErrorCodes errorCode, string log, bool appendStackTrace)
    {
        Debug.LogError("errorCode:" + errorCode + ", Discription:" + log);
        if (appendStackTrace)
        {
            log = log + "\n STACK::: " + StackTraceUtility.ExtractStackTrace();
        }
        Singleton<cServerController>.Instance.SendBadData(errorCode, log);
    }

    #endregion

    #region UTILS

    /// <summary>
    /// Produces the only two strings that the bool getters and setters store.
    /// </summary>
    private string GetBoolString(bool val)
    {
        return (val == true ? kStringTrue : kStringFalse);
    }

    #endregion

    #region IAP

    public List<MSIAPDetail> NonAwardedIAPS
    {
        get
        {
            // Loads pending IAP records once. Absent data becomes an empty list, which is saved.
            if (_nonAwardedIAPS == null)
            {
                string serialized = PlayerPrefs.GetString(MPK_NON_AWARDED_IAPS, STRING_NOT_SAVED);
                if (serialized == STRING_NOT_SAVED)
                {
                    _nonAwardedIAPS = new List<MSIAPDetail>();
                    SaveNonAwardedIAPS();
                }
                else
                {
                    _nonAwardedIAPS = JsonConvert.DeserializeObject<List<MSIAPDetail>>(serialized);
                }
            }
            return _nonAwardedIAPS;
        }
    }

    /// <summary>
    /// Adds or removes input IAPs
    /// </summary>
    /// <returns><c>true</c>, if awarded iaps was updated, <c>false</c> otherwise.</returns>
    /// <param name="model">input IAP model.</param>
    /// <param name="type">Addition or Removal of input model.</param>
    public bool UpdateAwardedIAPS(MSIAPDetail model, UpdationType type)
    {
        bool res = true;
        // Removal fails when the record is absent, and addition fails on a duplicate. Both checks
        // use List.Contains, so they depend on how MSIAPDetail defines equality.
        if (type == UpdationType.tRemove)
        {
            if (NonAwardedIAPS.Contains(model))
            {
                NonAwardedIAPS.Remove(model);
            }
            else
            {
                res = false;
                Debug.LogError("Tried to remove IAP whice was not present.");
            }
        }
        else
        {
            // Any type other than removal is handled as an addition.
            if (NonAwardedIAPS.Contains(model))
            {
                res = false;
                Debug.LogError("Duplicate entry of IAP.");
            }
            else
            {
                NonAwardedIAPS.Add(model);
            }
        }

        // Only a successful change is saved, so a failed call leaves PlayerPrefs unchanged.
        if (res)
        {
            SaveNonAwardedIAPS();
        }

        return res;
    }

    /// <summary>
    /// Public so callers can persist the list after changing the one NonAwardedIAPS returns.
    /// </summary>
    public void SaveNonAwardedIAPS()
    {
        string serialized = JsonConvert.SerializeObject(_nonAwardedIAPS);
        PlayerPrefs.SetString(MPK_NON_AWARDED_IAPS, serialized);
    }

    public IList<int> AdNetworkProritiesSaved
    {
        get
        {
            // Returns null until a value has been saved. Nothing is written on read.
            if(_adNetworkProritiesSaved == null)
            {
                string serialized = PlayerPrefs.GetString(MPK_ADNETWORK_PRIORITIES_SAVED, STRING_NOT_SAVED);
                if(serialized != STRING_NOT_SAVED)
                {
                    _adNetworkProritiesSaved = JsonConvert.DeserializeObject<IList<int>>(serialized);
                }
            }
            return _adNetworkProritiesSaved;
        }

        set
        {
            // Serialized as a JSON list of ints under its key.
            _adNetworkProritiesSaved = value;
            string serialized = JsonConvert.SerializeObject(_adNetworkProritiesSaved);
            PlayerPrefs.SetString(MPK_ADNETWORK_PRIORITIES_SAVED, serialized);
        }
    }

    /// <summary>
    /// Parses through object[] so that each numeric token converts through its text; for example,
    /// [1,3] gives {1, 3}. A non-numeric entry makes int.Parse throw.
    /// </summary>
    private int[] DeserialiseToIntArray(string jsonTypes)
    {
        object[] data = JsonConvert.DeserializeObject<object[]>(jsonTypes);
        int[] intArray = new int[data.Length];
        for (int i = 0; i < data.Length; ++i)
        {
            intArray[i] = int.Parse(data[i].ToString());
        }
        return intArray;
    }

    /// <summary>
    /// Same approach for floats; for example, [0.25,1] gives {0.25f, 1f}. float.Parse follows the
    /// current culture's number format.
    /// </summary>
    private float[] DeserialiseToFloatArray(string jsonTypes)
    {
        object[] data = JsonConvert.DeserializeObject<object[]>(jsonTypes);
        float[] floatArray = new float[data.Length];
        for (int i = 0; i < data.Length; ++i)
        {
			floatArray[i] = float.Parse(data[i].ToString());
        }
        return floatArray;
    }

    #endregion
	public string AppLovinGameID
	{
		get
		{
			// Loaded once. Until a value is set, the default passed to GetString is returned and
			// not saved.
			if (_appLovinGameID == STRING_NOT_INITIALIZED)
			{
				_appLovinGameID = PlayerPrefs.GetString (MPK_APP_LOVIN_GAME_ID, "YOUR_APPLOVIN_SDK_KEY");
			}
			return _appLovinGameID;
		}
		set
		{
			_appLovinGameID = value;
			PlayerPrefs.SetString (MPK_APP_LOVIN_GAME_ID, _appLovinGameID);
		}
	}

	public string AdMobGameID
	{
		get
		{
				// Same rule as AppLovinGameID.
				if (_adMobGameID == STRING_NOT_INITIALIZED)
			{
					_adMobGameID = PlayerPrefs.GetString (MPK_ADMOB_GAME_ID, "YOUR_ADMOB_AD_UNIT_ID");
			}
				return _adMobGameID;
		}
		set
		{
				_adMobGameID = value;
				PlayerPrefs.SetString (MPK_ADMOB_GAME_ID, _adMobGameID);
		}
	}

	public string UnityGameID
	{
		get
		{
			// Same rule as AppLovinGameID.
			if (_unityGameID == STRING_NOT_INITIALIZED)
			{
				_unityGameID =  PlayerPrefs.GetString (MPK_UNITY_GAME_ID, "YOUR_UNITY_ADS_GAME_ID");
			}
			return _unityGameID;
		}
		set
		{
			_unityGameID = value;
			PlayerPrefs.SetString (MPK_UNITY_GAME_ID, _unityGameID);
		}
	}
	public string SuperSonicGameID
	{
		get
		{
				// Same rule as AppLovinGameID.
				if (_superSonicGameID == STRING_NOT_INITIALIZED)
			{
					_superSonicGameID = PlayerPrefs.GetString (MPK_SUPER_SONIC_GAME_ID, "");
			}
				return _superSonicGameID;
		}
		set
		{
				_superSonicGameID = value;
				PlayerPrefs.SetString (MPK_SUPER_SONIC_GAME_ID, _superSonicGameID);
		}
	}
	public string AdColonyGameID
	{
		get
		{
				// Same rule as AppLovinGameID.
				if (_adColonyGameID == STRING_NOT_INITIALIZED)
			{
					_adColonyGameID = PlayerPrefs.GetString (MPK_ADCOLONY_GAME_ID, "YOUR_ADCOLONY_APP_ID");
			}
				return _adColonyGameID;
		}
		set
		{
				_adColonyGameID = value;
				PlayerPrefs.SetString (MPK_ADCOLONY_GAME_ID, _adColonyGameID);
		}
	}
	public string AdColonyRewardedZoneID
	{
		get
		{
				// Same rule as AppLovinGameID.
				if (_adColonyRewardedZoneID == STRING_NOT_INITIALIZED)
			{
					_adColonyRewardedZoneID = PlayerPrefs.GetString (MPK_ADCOLONY_REWARDED_ZONE_ID, "YOUR_ADCOLONY_REWARDED_ZONE_ID");
			}
				return _adColonyRewardedZoneID;
		}
		set
		{
				_adColonyRewardedZoneID = value;
				PlayerPrefs.SetString (MPK_ADCOLONY_REWARDED_ZONE_ID, _adColonyRewardedZoneID);
		}
	}
	public string AdColonyNonRewardedZoneID
	{
		get
		{
				// Same rule as AppLovinGameID.
				if (_adColonyNonRewardedZoneID == STRING_NOT_INITIALIZED)
			{
					_adColonyNonRewardedZoneID = PlayerPrefs.GetString (MPK_ADCOLONY_NON_REWARDED_ZONE_ID, "YOUR_ADCOLONY_NON_REWARDED_ZONE_ID");
			}
				return _adColonyNonRewardedZoneID;
		}
		set
		{
				_adColonyNonRewardedZoneID = value;
				PlayerPrefs.SetString (MPK_ADCOLONY_NON_REWARDED_ZONE_ID, _adColonyNonRewardedZoneID);
		}
	}
	public string ChartBoostGameID
	{
		get
		{
				// Same rule as AppLovinGameID.
				if (_chartBoostGameID == STRING_NOT_INITIALIZED)
			{
					_chartBoostGameID = PlayerPrefs.GetString (MPK_CHART_BOOST_GAME_ID, "YOUR_CHARTBOOST_APP_ID");
			}
				return _chartBoostGameID;
		}
		set
		{
				_chartBoostGameID = value;
				PlayerPrefs.SetString (MPK_CHART_BOOST_GAME_ID, _chartBoostGameID);
		}
	}
	public string ChartBoostSceretID
	{
		get
		{
				// Same rule as AppLovinGameID.
				if (_chartBoostSecretID == STRING_NOT_INITIALIZED)
			{
					_chartBoostSecretID = PlayerPrefs.GetString (MPK_CHART_BOOST_SCERET_ID, "YOUR_CHARTBOOST_APP_SIGNATURE");
			}
				return _chartBoostSecretID;
		}
		set
		{
				_chartBoostSecretID = value;
				PlayerPrefs.SetString (MPK_CHART_BOOST_SCERET_ID, _chartBoostSecretID);
		}
	}


	public string EventsServerDates
	{
	get
	{
		// Defaults to empty, and that default is saved. SetStateFromServerJson overwrites it when
		// the server sends the key.
		if (_eventsServerDates == STRING_NOT_INITIALIZED)
			{
				_eventsServerDates = PlayerPrefs.GetString (MPK_EVENTS_SERVER_KEYS, STRING_NOT_SAVED);
			if (_eventsServerDates == STRING_NOT_SAVED)
			{
				_eventsServerDates = string.Empty;
				PlayerPrefs.SetString (MPK_EVENTS_SERVER_KEYS, _eventsServerDates);
			}
			}
				return _eventsServerDates;
	}
	set
	{
			_eventsServerDates = value;
			PlayerPrefs.SetString (MPK_EVENTS_SERVER_KEYS, _eventsServerDates);
	}
	}

	public int StarterPackFirstTimeStamp
	{
		get
		{
			// On a fresh install the first read stores the current time stamp, fixing the starting
			// point for every later read.
			if (_starterPackFirstTimeStampValue == INT_NOT_INITIALIZED)
			{
				_starterPackFirstTimeStampValue = PlayerPrefs.GetInt (MPK_STARTERPACK_FIRST_TIMESTAMP, INT_NOT_SAVED);
				if (_starterPackFirstTimeStampValue == INT_NOT_SAVED)
				{
					_starterPackFirstTimeStampValue = cUtils.ConvertFromTimeToUnix(System.DateTime.Now);
					PlayerPrefs.SetInt (MPK_STARTERPACK_FIRST_TIMESTAMP, _starterPackFirstTimeStampValue);
				}
			}
			return _starterPackFirstTimeStampValue;
		}
		set
		{
			_starterPackFirstTimeStampValue = value;
			PlayerPrefs.SetInt (MPK_STARTERPACK_FIRST_TIMESTAMP, _starterPackFirstTimeStampValue);
		}
	}

	public bool ShowStarterPack
	{
		get
		{
			// Defaults to false, and that default is saved.
			if (_showStarterPack == STRING_NOT_INITIALIZED)
			{
				_showStarterPack = PlayerPrefs.GetString (MPK_SHOW_STARTER_PACK, STRING_NOT_SAVED);
				if (_showStarterPack == STRING_NOT_SAVED)
				{
					_showStarterPack = GetBoolString (false);
					PlayerPrefs.SetString (MPK_SHOW_STARTER_PACK, _showStarterPack);
				}
			}
			return _showStarterPack == kStringTrue;
		}
		set
		{
			_showStarterPack = GetBoolString(value);
			PlayerPrefs.SetString (MPK_SHOW_STARTER_PACK, _showStarterPack);
		}
	}
	public int SaleServerCheck
	{
		get
		{
			// Starts at 0, and that default is saved.
			if (_saleServerCheckValue == INT_NOT_INITIALIZED)
			{
				_saleServerCheckValue = PlayerPrefs.GetInt (MPK_SALE_SERVER_CHECK, INT_NOT_SAVED);
				if (_saleServerCheckValue == INT_NOT_SAVED)
				{
					_saleServerCheckValue = 0;
					PlayerPrefs.SetInt (MPK_SALE_SERVER_CHECK, _saleServerCheckValue);
				}
			}
			return _saleServerCheckValue;
		}
		set
		{
			_saleServerCheckValue = value;
			PlayerPrefs.SetInt (MPK_SALE_SERVER_CHECK, _saleServerCheckValue);
		}
	}
	public int VideoForPotionTimeStamp
	{
		get
		{
			if (_videoForPotionTimeStampValue == INT_NOT_INITIALIZED)
			{
				_videoForPotionTimeStampValue = PlayerPrefs.GetInt (MPK_VIDEO_FOR_POTION_TIMESTAMP, INT_NOT_SAVED);
				if (_videoForPotionTimeStampValue == INT_NOT_SAVED)
				{
					// The first read stores a stamp 172800 units before the current converted
					// time, so from the start it already lies that far in the past.
					_videoForPotionTimeStampValue = cUtils.ConvertFromTimeToUnix(System.DateTime.Now) - 172800;
					PlayerPrefs.SetInt (MPK_VIDEO_FOR_POTION_TIMESTAMP, _videoForPotionTimeStampValue);
				}
			}
			return _videoForPotionTimeStampValue;
		}
		set
		{
			_videoForPotionTimeStampValue = value;
			PlayerPrefs.SetInt (MPK_VIDEO_FOR_POTION_TIMESTAMP, _videoForPotionTimeStampValue);
		}
	}
    public string FallBackUrl
    {
        get
        {
            // Falls back to empty without saving it.
            if (_fallbackUrl == STRING_NOT_INITIALIZED)
            {
                _fallbackUrl = PlayerPrefs.GetString(MPK_FALLBACK_URL, string.Empty);
            }
            return _fallbackUrl;
        }
        set
        {
            _fallbackUrl = value;
            PlayerPrefs.SetString(MPK_FALLBACK_URL, _fallbackUrl);
        }
    }

    public int TotalIAPCount
    {
        get
        {
            // Defaults to 0 without writing it. Negative values passed to the setter are ignored.
            if (_totalIAPCount == INT_NOT_INITIALIZED)
            {
                _totalIAPCount = PlayerPrefs.GetInt(MPK_TOTAL_IAP_COUNT, 0);
            }
            return _totalIAPCount;
        }
        set
        {
            if (value >= 0)
            {
                _totalIAPCount = value;
                PlayerPrefs.SetInt(MPK_TOTAL_IAP_COUNT, _totalIAPCount);
            }
        }
    }
}
