using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using UnityEngine;

// A new app run as a device starts the game: a fresh engine, the server stand-in on loopback, the saves folder
// (a new one: a new install), the game's static state as a new process has it, then the boot object and three frames.
static class TestGame
{
	public static GameServer.StudioServer server;
	// every message logged since the boot
	public static readonly List<string> log = new List<string>();
	public static readonly List<string> exceptions = new List<string>();

	// paid: receipts or signatures the server stand-in knows as paid from the start
	public static string Boot(gSimulation.Platform platform = gSimulation.Platform.Google, string folder = null, params string[] paid)
	{
		// Null on the first boot.
		server?.Stop();
		server = new GameServer.StudioServer();
		// The address Start returns is set before the boot, so the run below already sees it.
		Environment.SetEnvironmentVariable("UNITY_WWW_BASE", server.Start());
		foreach (string receipt in paid)
			server.MarkPaid(receipt);
		return BootOnSameServer(folder, platform);
	}

	// another run (or another install, in a new folder) of a player whose server state stays
	public static string BootOnSameServer(string folder = null, gSimulation.Platform platform = gSimulation.Platform.Google)
	{
		FrameLoop.Reset();
		// nobody signed in to Facebook yet on a new install
		if (folder == null)
			Prime31.Facebook.namedUser = null;
		// The folder is returned so a later BootOnSameServer can pass it back in as the same
		// install.
		folder = folder ?? Directory.CreateTempSubdirectory("fd_test_").FullName;
		Environment.SetEnvironmentVariable("UNITY_DATA_PATH", folder);
		// Cleared here so both lists start at this boot.
		log.Clear();
		exceptions.Clear();
		Application.logMessageReceived += (text, stack, type) =>
		{
			log.Add(text);
			if (type == LogType.Exception)
				exceptions.Add(text);
		};
		// the last run's subscribers and timers are gone with its process
		Prime31.GoogleIAB.PayNextPurchase(null);
		Prime31.WinPhoneStore.Store.PayNextPurchase(null);
		foreach (Type t in new[] { typeof(Prime31.GoogleIABManager), typeof(Prime31.FacebookManager), typeof(MSShopManager), typeof(AGSClient),
			typeof(AGSLeaderboardsClient), typeof(AGSAchievementsClient), typeof(Prime31.FacebookAndroid) })
			foreach (FieldInfo f in t.GetFields(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Static))
				// the Facebook plug-in keeps nothing in memory across runs
				if (typeof(Delegate).IsAssignableFrom(f.FieldType) || t == typeof(Prime31.FacebookAndroid))
					f.SetValue(null, null);
		foreach (string f in new[] { "timePassed", "tickStamp", "isFlyingBoxVisible", "isRateUsFairyVisible" })
		{
			FieldInfo field = typeof(cHud).GetField(f, BindingFlags.NonPublic | BindingFlags.Static);
			// Each listed field is either bool or float: SetValue does not convert the boxed 0f,
			// so a field of any other type would throw.
			field.SetValue(null, field.FieldType == typeof(bool) ? (object)false : 0f);
		}
		cHud.karmaShine1 = cHud.karmaShine2 = cHud.karmaShine3 = false;
		cUI.redirectOnCloseUI = cUI.UI.mainMenu;
		AppstateHelper.gameCrshed = false;
		gPlayer.data = null;
		gPlayer.dataExt = null;
		gPlayer.dataExt2 = null;
		gPlayer.storedPrizes = new mStoredPrizes();
		gSimulation.platform = platform;
		gSimulation.tableItems_Ocean.Clear();
		gSimulation.tableItems_Jungle.Clear();
		gSimulation.isMenuOpened = false;
		cFBStateManager.fbId = "";
		cFBStateManager.UserXpOnServer = 1;
		cFBStateManager.UserLoggedInThisSession = false;
		cMainMenu.shouldShowRetrieveBtn = false;
		// The boot object comes only after all the static state above is reset, so it starts from
		// that state.
		new GameObject("Boot").AddComponent<cGameStart>();
		FrameLoop.Run(3);
		return folder;
	}

	public static void Click(MonoBehaviour handler)
	{
		// SendMessage reaches every OnClick on the object's components; with none, Unity logs an
		// error, which lands in log.
		handler.gameObject.SendMessage("OnClick");
	}

	// a button's handler as the scene holds it
	public static T Handler<T>() where T : MonoBehaviour
	{
		return new GameObject(typeof(T).Name).AddComponent<T>();
	}
}
