// The engine's part: starts the studio server stand-in on loopback, points the WWW setting and the
// PlayerPrefs folder at this machine, boots the game through its start script, runs frames, pauses and quits.
using System;
using System.IO;
using UnityEngine;

class Program
{
	static void Main(string[] args)
	{
		var server = new GameServer.StudioServer();
		Environment.SetEnvironmentVariable("UNITY_WWW_BASE", server.Start());
		if (Environment.GetEnvironmentVariable("UNITY_DATA_PATH") == null)
			Environment.SetEnvironmentVariable("UNITY_DATA_PATH", Path.Combine(Path.GetTempPath(), "FarmDozerHost"));
		Console.WriteLine("Saves in " + Application.persistentDataPath);

		new GameObject("Boot").AddComponent<cGameStart>();
		FrameLoop.Run(10 * 30);
		FrameLoop.Pause(true);
		FrameLoop.Quit();

		Console.WriteLine("Scene: " + Application.loadedLevelName);
		Console.WriteLine("Session: " + cMasterPrefs.Instance.SessionNumber);
		Console.WriteLine("Coins: " + cHud.coinText.text);
		Console.WriteLine("Level: " + cHud.levelText.text);
		Console.WriteLine("Regen: " + cHud.regenText.text);
		server.Stop();
	}
}
