using UnityEngine;

// The boot scene's first script: it makes the persistent objects, launches the game,
// opens the main screen once the table scene is loaded, ticks what needs a tick and hands pause and quit on.
public class cGameStart : MonoBehaviour
{
	public const string economyResource = "economy";

	void Awake()
	{
		DontDestroyOnLoad(gameObject);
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
		if (Application.loadedLevelName != Scenes.SceneJungle.ToString())
			return;
		cHud.Initialize();
		cFireworks.Initialize();
		cSpawner.SpawnDefaultTable();
		cUI.SetUI(cUI.UI.mainMenu);
		Singleton<cRateUs>.Instance.CheckStatus();
	}

	void Update()
	{
		if (Application.loadedLevelName != Scenes.SceneJungle.ToString())
			return;
		cHud.Tick();
		cHud.SetCounterText(cData.DecRegenTimer());
		cCoinLab.Tick();
		cFireworks.TickFireWorks();
	}

	void OnApplicationPause(bool paused)
	{
		if (paused)
			cAppManager.GamePaused();
	}

	void OnApplicationQuit()
	{
		cAppManager.GameQuit();
	}
}
