/// <summary>
/// Shared constants: an enum of error codes, the two table ids (ocean 0, jungle 1), the three coin
/// color numbers (yellow 0, blue 1, red 2), the server endpoints, and two parallel arrays of 40
/// achievement ids, one general and one for iOS. The arrays must stay aligned, because one index
/// names the same achievement in both: index 12 is "ach_coins_03" and the iOS coins 03 entry. The
/// ocean id also indexes the rows of mStoredPrizes' grids.
/// </summary>
public static class gConstants
{
	public enum ErrorCodes
	{
		BadPrefsDataNullLoad,
		BadPrefsInvalidExpLoad,
		DeviceTokenExceptionError,
		ErrorInServerResponseGetState,
		ErrorPrizeInvalidIdOrNull,
		ErrorPrizeInvalidTableId,
		ErrorPrizeNegativeComsume,
		ErrorPrizePrizeJsonNullOnSave,
		ErrorQuestCardInvalideState,
		ErrorServerLoadStateNull,
		ErrorServerLoadStateXpLessThanTwo,
		ErrorSetIAPData,
		ErrorSetStateCreate,
		ErrorSetStateResponseParsing,
		ErrorSetStateUpdate,
		ErrorUpgradesInvalidId,
		ErrorUpgradesJsonNullOnSave,
		IAPExceptionError,
		InAppNullExceptionError,
		InvalidServerResponseGetXp,
		KnownIssueException,
		NullReferenceCrash,
		ParseExceptionInServerResponseGetState,
		ParseExceptionInServerResponseGetXp
	}

	public const int oceanTableId = 0;
	public const int jungleTableId = 1;

	public const int coinColorYellow = 0;
	public const int coinColorBlue = 1;
	public const int coinColorRed = 2;

	public const string SERVER_URL_USER = "http://203.0.113.10/cp_v3/cp_gs/index.php/user/";
	public const string SERVER_URL_IAP = "http://203.0.113.10/cp_v3/cp_gs/index.php/iap/";
	public const string SEND_DEVICE_TOKEN_URL = "http://203.0.113.10/cp_v3/cp_gs/index.php/device/token";
	public const string SEND_BAD_PREFS_URL = "http://203.0.113.10/cp_v3/cp_gs/index.php/log/error";

	// Indexes as cLeaderboards gives them: 0-9 level, 10-19 coins banked, 20-29 chip levels, 30-38 quest cards, 39 a diamond.
	public static string[] achievementIds = new string[]
	{
		"ach_level_01", "ach_level_02", "ach_level_03", "ach_level_04", "ach_level_05", "ach_level_06", "ach_level_07", "ach_level_08", "ach_level_09", "ach_level_10",
		"ach_coins_01", "ach_coins_02", "ach_coins_03", "ach_coins_04", "ach_coins_05", "ach_coins_06", "ach_coins_07", "ach_coins_08", "ach_coins_09", "ach_coins_10",
		"ach_chips_01", "ach_chips_02", "ach_chips_03", "ach_chips_04", "ach_chips_05", "ach_chips_06", "ach_chips_07", "ach_chips_08", "ach_chips_09", "ach_chips_10",
		"ach_quest_01", "ach_quest_02", "ach_quest_03", "ach_quest_04", "ach_quest_05", "ach_quest_06", "ach_quest_07", "ach_quest_08", "ach_quest_09", "ach_diamond"
	};

	public static string[] achievementIdIOS = new string[]
	{
		"farmdozer.level01", "farmdozer.level02", "farmdozer.level03", "farmdozer.level04", "farmdozer.level05", "farmdozer.level06", "farmdozer.level07", "farmdozer.level08", "farmdozer.level09", "farmdozer.level10",
		"farmdozer.coins01", "farmdozer.coins02", "farmdozer.coins03", "farmdozer.coins04", "farmdozer.coins05", "farmdozer.coins06", "farmdozer.coins07", "farmdozer.coins08", "farmdozer.coins09", "farmdozer.coins10",
		"farmdozer.chips01", "farmdozer.chips02", "farmdozer.chips03", "farmdozer.chips04", "farmdozer.chips05", "farmdozer.chips06", "farmdozer.chips07", "farmdozer.chips08", "farmdozer.chips09", "farmdozer.chips10",
		"farmdozer.quest01", "farmdozer.quest02", "farmdozer.quest03", "farmdozer.quest04", "farmdozer.quest05", "farmdozer.quest06", "farmdozer.quest07", "farmdozer.quest08", "farmdozer.quest09", "farmdozer.diamond"
	};
}
