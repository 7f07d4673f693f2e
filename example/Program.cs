// The start: boots the game as a player starts it, runs until the battle scene is up, keeps it
// running for the seconds given (default 60) and quits the application, which saves.
using System;
using System.Globalization;
using UnityEngine;

public static class Program
{
	public static int Main(string[] args)
	{
		float seconds = args.Length > 0 ? float.Parse(args[0], CultureInfo.InvariantCulture) : 60f;
		Host.Boot();
		LoadState shown = LoadState.INIT;
		bool started = Host.RunUntil(() => {
			if (GameManager.Instance.loadState != shown)
			{
				shown = GameManager.Instance.loadState;
				Debug.Log("Load state: " + shown);
			}
			Host.AnswerFirstLaunch();
			return Host.BattleRunning();
		}, 300f);
		if (!started)
		{
			Debug.LogError("The battle scene did not start.");
			return 1;
		}
		Debug.Log("Battle running: stage " + BattleManager.Instance.currentStageIndex + ", monster " + BattleManager.Instance.currentMonsterInfo.name);
		Host.Run(seconds);
		Engine.Quit();
		return 0;
	}
}
