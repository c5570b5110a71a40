using System;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;

// A new app run as a device starts the game: a fresh engine, the server stand-in on loopback, the saves folder
// (a new one: a new install), the game's static state as a new process has it, then the boot object and three frames.
static class TestGame
{
	public static GameServer.StudioServer server;

	public static string Boot(string folder = null, gSimulation.Platform platform = gSimulation.Platform.Google)
	{
		FrameLoop.Reset();
		folder = folder ?? Directory.CreateTempSubdirectory("fd_test_").FullName;
		Environment.SetEnvironmentVariable("UNITY_DATA_PATH", folder);
		server?.Stop();
		server = new GameServer.StudioServer();
		Environment.SetEnvironmentVariable("UNITY_WWW_BASE", server.Start());
		// the last run's subscribers are gone with its process
		foreach (Type t in new[] { typeof(Prime31.GoogleIABManager), typeof(Prime31.FacebookManager), typeof(MSShopManager) })
			foreach (FieldInfo f in t.GetFields(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Static))
				if (typeof(Delegate).IsAssignableFrom(f.FieldType))
					f.SetValue(null, null);
		gPlayer.data = null;
		gPlayer.dataExt = null;
		gPlayer.dataExt2 = null;
		gPlayer.storedPrizes = new mStoredPrizes();
		gSimulation.platform = platform;
		gSimulation.tableItems_Ocean.Clear();
		gSimulation.tableItems_Jungle.Clear();
		cQuest.refs = null;
		new GameObject("Boot").AddComponent<cGameStart>();
		FrameLoop.Run(3);
		return folder;
	}
}
