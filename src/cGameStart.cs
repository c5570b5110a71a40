using UnityEngine;

// The boot scene's first script: it makes the persistent objects, launches the game,
// opens the main screen once the table scene is loaded, ticks what needs a tick and hands pause and quit on.
public class cGameStart : MonoBehaviour
{
	public const string economyResource = "economy";
	// the moment the game last paused or quit (unix seconds), kept with the saves
	public const string awayStampKey = "kAwayTimeStamp";

	void Awake()
	{
		// Keeps this object through scene loads; without it, the load of the table scene would
		// destroy it and OnLevelWasLoaded, Update and the pause and quit calls would stop.
		DontDestroyOnLoad(gameObject);
		// Hooked before Start launches the game, so log messages from the launch already reach
		// cCrashController.
		Application.logMessageReceived += cCrashController.HandleLog;
		gameObject.AddComponent<cMasterPrefs>();
		gameObject.AddComponent<cFBStateManager>();
		gameObject.AddComponent<MSGoogleIABEventListener>();
	}

	void Start()
	{
		cAppManager.GameLaunched(Resources.Load(economyResource) as TextAsset);
	}

	void OnLevelWasLoaded(int level)
	{
		// Only the table scene gets the HUD, table and main menu set up; other scenes loaded get
		// none of this.
		if (Application.loadedLevelName != Scenes.SceneJungle.ToString())
			return;
		cHud.Initialize();
		cFireworks.Initialize();
		cSpawner.SpawnDefaultTable();
		cUI.SetUI(cUI.UI.mainMenu);
		// ComeBack writes the HUD's coin text, so it runs after cHud.Initialize.
		ComeBack();
		Singleton<cRateUs>.Instance.CheckStatus();
	}

	void Update()
	{
		if (Application.loadedLevelName != Scenes.SceneJungle.ToString())
			return;
		cHud.Tick();
		// DecRegenTimer counts the timer down and starts it again at the top. A value higher than
		// the one read before means a regen period just ended (for example 1 before, 60 after).
		int regenTimer = gSimulation.regenTimer;
		cHud.SetCounterText(cData.DecRegenTimer());
		if (gSimulation.regenTimer > regenTimer)
			RegenCoin();
		cCoinLab.Tick();
		if (cQuest.isQuestCompleted)
		{
			// Cleared first so the quest fireworks start once per completed quest, not on every
			// frame.
			cQuest.isQuestCompleted = false;
			// Any fireworks already running are stopped before the quest ones start.
			cFireworks.StopFireworks();
			cFireworks.isQuestFireWork = true;
			cFireworks.StartFireworks();
		}
		cFireworks.TickFireWorks();
	}

	void OnApplicationPause(bool paused)
	{
		if (!paused)
		{
			ComeBack();
			return;
		}
		// The stamp is written before GamePaused, so the pause's saving can include it.
		KeepAwayStamp();
		cAppManager.GamePaused();
	}

	void OnApplicationQuit()
	{
		KeepAwayStamp();
		cAppManager.GameQuit();
	}

	// the regen timer wrapped: a coin comes back while the coins are under the most
	static void RegenCoin()
	{
		// At or above the most, no coin is added and the coins are never cut. Coins won or bought
		// above the most stay.
		if (cMasterPrefs.Instance.Coins >= cData.GetRegenMax())
		{
			cHud.PlayRegenAnimationMax();
			return;
		}
		cHud.SetCoinText(cData.AddCoins(1).ToString());
		cHud.PlayRegenAnimation();
	}

	static void KeepAwayStamp()
	{
		// Both stamps come from the same local clock, so only their difference in seconds matters.
		PlayerPrefs.SetInt(awayStampKey, cUtils.ConvertFromTimeToUnix(System.DateTime.Now));
	}

	// back from a pause or a quit: a coin for each offline regen time away, up to the most, and the welcome back
	static void ComeBack()
	{
		int awayStamp = PlayerPrefs.GetInt(awayStampKey, 0);
		// 0 means no stamp, as on a first launch or once a stamp has been used.
		if (awayStamp == 0)
			return;
		// Both a resume and the table scene's load call ComeBack. Deleting the stamp first keeps
		// the same time away from paying twice.
		PlayerPrefs.DeleteKey(awayStampKey);
		gSimulation.difLastTimeStamp = cUtils.ConvertFromTimeToUnix(System.DateTime.Now) - awayStamp;
		// The division truncates. For example, 600 s away at an offline rate of 120 gives 5 coins;
		// with a most of 50 and 48 coins held, min(5, 2) gives 2. With coins above the most, or a
		// clock set back, the result is 0 or less and nothing is added.
		int coins = System.Math.Min((int)gSimulation.difLastTimeStamp / cData.GetOfflineRegenRate(), cData.GetRegenMax() - cMasterPrefs.Instance.Coins);
		if (coins > 0)
		{
			cHud.SetCoinText(cData.AddCoins(coins).ToString());
			gSimulation.regenCoins += coins;
		}
		// The welcome back info is set even when no coin was earned.
		cData.SetWelcomeBackDialogInfo();
	}
}
