/*
 * Starts the game and saves progress. GameLaunched loads economy data, counts the session and
 * converts older prefs into cMasterPrefs when needed. It then initializes the subsystems, loads
 * the jungle scene and reports the game open. GamePaused copies table items into prefs, writes
 * them to disk and reports the session's coin drops; GameQuit only copies, without writing.
 */
using UnityEngine;


public static class cAppManager {
	public const string kTutorialComplete = "kTutorialComplete";
    public static bool dataLoaded=false;
    public static bool awakeCalled = true;
    public static void GameLaunched(TextAsset economyData)
    {

		cSettingsLoader.LoadEconomy(economyData);
		cAnalyticsInterface.TrackPlatform();
        // The session count rises before any prefs conversion runs.
        cMasterPrefs.Instance.SessionNumber++;
		// Check if we have converted our old prefs system into the new cMasterPrefs one
		if (!cMasterPrefs.Instance.HaveOldPrefsConvertedToMaster())
		{
			cPlayerPrefs.LoadOldPrefsFromDisk();
			cMasterPrefs.Instance.ConvertOldPrefsToToMaster();
			cMasterPrefs.Instance.WriteToDisk();
		}
		       		
        // Set only after prefs are loaded or converted.
        dataLoaded = true;
		gSimulation.regenTimerLastUpdateStamp = Time.time;			
		gSimulation.limiterCount = 5;
		gSimulation.limiterMode = 1;
        cLoadingView.Init();
        cAudio.Initialize();
        cShop.Initialize();
        cOptions.Initialize();
        cNotifications.ProcessNotifications();
		cEventsManager.InitializeEvents () ;
		cLabNotification.Initialize();
		cPool.Initialize();
		cLeaderboards.Initialize();
		cFBStateManager.Initialize();

		cAudio.UpdateMusic();
        LoadGameScene();
		 // Game open event.
		cAnalyticsInterface.GameOpen (cMasterPrefs.Instance.Level, cQuestData.GetCurrentQuestCardInProgressId (cMasterPrefs.Instance.TableId), Application.systemLanguage.ToString () );

    }
    public static void GamePaused()
    {
		//sharing the updated data from pool...
		cMasterPrefs.Instance.CopyTableItemsToPrefsData ();
        // Copying must happen first, or the written file would miss the latest table items.
        cMasterPrefs.Instance.WriteToDisk();
		cAnalyticsInterface.CoinsDroppedInSessionEnd ();
    }
    public static void GameQuit()
    {
		// Copies without WriteToDisk, so persistence still depends on a later write.
		cMasterPrefs.Instance.CopyTableItemsToPrefsData();
    }
    static void LoadGameScene()
    {
        Application.LoadLevel(Scenes.SceneJungle.ToString());
    }
  
}
