// Stand-in for the iOS Native plug-in's Game Center: the local player is signed in at Init;
// reported scores are kept per leaderboard and every call answers through its event.
using System;
using System.Collections.Generic;
using UnityEngine;

public static class GameCenterManager
{
	public static event Action<ISN_Result> OnAuthFinished;
	public static event Action<GK_LeaderboardResult> OnScoreSubmitted;
	public static event Action<GK_LeaderboardResult> OnLeadrboardInfoLoaded;
	public static event Action<GK_LeaderboardResult> OnScoresListLoaded;
	public static event Action<ISN_Result> OnLeaderboardSetsInfoLoaded;
	public static event Action<GK_PlayerSignatureResult> OnPlayerSignatureRetrieveResult;

	public static readonly List<GK_AchievementTemplate> Achievements = new List<GK_AchievementTemplate>();
	public static readonly List<GK_LeaderboardSet> LeaderboardSets = new List<GK_LeaderboardSet>();
	public static readonly List<GK_Leaderboard> Leaderboards = new List<GK_Leaderboard>();
	public static readonly List<string> Calls = new List<string>();

	static GameCenterManager()
	{
		Engine.OnReset += () => {
			OnAuthFinished = null;
			OnScoreSubmitted = null;
			OnLeadrboardInfoLoaded = null;
			OnScoresListLoaded = null;
			OnLeaderboardSetsInfoLoaded = null;
			OnPlayerSignatureRetrieveResult = null;
			Achievements.Clear();
			LeaderboardSets.Clear();
			Leaderboards.Clear();
			Calls.Clear();
		};
	}

	public static void Init()
	{
		Calls.Add("Init");
		if (OnAuthFinished != null)
			OnAuthFinished(new ISN_Result(true));
	}

	public static void ReportScore(long score, string leaderboardId)
	{
		Calls.Add("ReportScore " + leaderboardId + " " + score);
		GK_Leaderboard board = Board(leaderboardId);
		board.LocalPlayerScore = Math.Max(board.LocalPlayerScore, score);
		if (OnScoreSubmitted != null)
			OnScoreSubmitted(new GK_LeaderboardResult(board));
	}

	public static void LoadLeaderboardInfo(string leaderboardId)
	{
		Calls.Add("LoadLeaderboardInfo " + leaderboardId);
		if (OnLeadrboardInfoLoaded != null)
			OnLeadrboardInfoLoaded(new GK_LeaderboardResult(Board(leaderboardId)));
	}

	/// <summary>
	/// LoadScore here ignores from, to, timeSpan and collection and answers with the stored board
	/// alone, while the plug-in asks Game Center for that range of scores.
	/// </summary>
	public static void LoadScore(string leaderboardId, int from, int to, GK_TimeSpan timeSpan, GK_CollectionType collection)
	{
		Calls.Add("LoadScore " + leaderboardId);
		if (OnScoresListLoaded != null)
			OnScoresListLoaded(new GK_LeaderboardResult(Board(leaderboardId)));
	}

	static GK_Leaderboard Board(string id)
	{
		GK_Leaderboard board = Leaderboards.Find(b => b.Id == id);
		if (board == null) {
			board = new GK_Leaderboard(id);
			Leaderboards.Add(board);
		}
		return board;
	}
}
