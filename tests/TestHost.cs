// Test helper: each test starts from an empty world, with a fresh PlayerPrefs file and the
// stand-in server on a free loopback port, and boots the game through the host in example/.
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using UnityEngine;
using Xunit;

public static class TestHost
{
	static int port;

	// A clean world and server. firstLaunch false: the language is set and the intro seen.
	public static void Fresh(bool firstLaunch = false)
	{
		if (port == 0)
		{
			TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
			probe.Start();
			port = ((IPEndPoint)probe.LocalEndpoint).Port;
			probe.Stop();
			string url = "http://127.0.0.1:" + port + "/";
			Environment.SetEnvironmentVariable("GAME_SERVER_URL", url);
			Environment.SetEnvironmentVariable("CROSS_SHOCK_URL", url);
		}
		Servers.StandInServer.Stop();
		Servers.StandInServer.Start(port);
		// The server's clock runs from 10:00 today: past the 06:00 reset, in no time-buff hour.
		DateTime start = DateTime.Now, ten = DateTime.Today.AddHours(10);
		Servers.StandInServer.Clock = () => ten + (DateTime.Now - start);
		Environment.SetEnvironmentVariable("PLAYERPREFS_PATH", Path.Combine(Path.GetTempPath(), "prefs-" + Guid.NewGuid().ToString("N") + ".json"));
		Engine.Reset();
		NewProcess();
		if (!firstLaunch)
		{
			PlayerPrefs.SetInt("SettingLocale", (int)Locale.ENG);
			PlayerPrefs.SetInt("ViewIntro", 1);
		}
	}

	// Boots to the running battle scene (a new player is in the battle tutorial).
	public static BattleManager Boot()
	{
		Host.Boot();
		Assert.True(Host.RunUntil(Host.BattleRunning, 120f), "the battle scene did not start");
		return BattleManager.Instance;
	}

	// Starts the world again on the same PlayerPrefs file and server, as a second launch does.
	public static BattleManager Restart()
	{
		Engine.Quit();
		Engine.Reset();
		NewProcess();
		return Boot();
	}

	// A new launch is a new process: BillingManager's static set-up flags start cleared again.
	static void NewProcess()
	{
		foreach (string name in new[] { "_isInited", "ListnersAdded" })
			typeof(BillingManager).GetField(name, BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, false);
	}

	// A player past the battle tutorial, with the save changed as given, in battle again once
	// the start's offers (the day's special package) are put away.
	public static BattleManager Veteran(Action<UserData> save = null)
	{
		Fresh();
		Boot();
		GameManager.Instance.PlayerData.tutorial = true;
		if (save != null)
			save(GameManager.Instance.PlayerData);
		Run(2f);
		BattleManager battle = Restart();
		Run(3f);
		CloseAll();
		return battle;
	}

	public static Popup Top()
	{
		return UIManager.Instance.GetCurrentPopup();
	}

	// Closes every open popup as its close button does, and lets the slides finish.
	public static void CloseAll()
	{
		while (Top() != null)
		{
			Top().Close();
			Run(1f);
		}
	}

	// One tap on the battle field, as the touch handler makes it.
	public static void Tap(BattleManager battle)
	{
		Input.SetTouches(new Vector2(Screen.width / 2f, Screen.height / 2f));
		battle.PlayerAttack();
	}

	public static void Run(float seconds)
	{
		Host.Run(seconds);
	}
}
