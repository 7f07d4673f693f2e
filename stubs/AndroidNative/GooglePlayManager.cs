// Stand-in for the Android Native plug-in's Google Play games services: leaderboards keep the
// submitted scores (best per player), achievements keep their state and steps, and every call
// answers through its event.
using System;
using System.Collections.Generic;
using UnityEngine;

public enum GP_GamesStatusCodes { STATUS_OK = 0 }

public class GooglePlayResult
{
	public GP_GamesStatusCodes Response;
	public string Message;

	public GooglePlayResult(GP_GamesStatusCodes response)
	{
		Response = response;
		Message = response.ToString();
	}

	public bool IsSucceeded
	{
		get { return Response == GP_GamesStatusCodes.STATUS_OK; }
	}
}

public class GP_LeaderboardResult : GooglePlayResult
{
	public GPLeaderBoard Leaderboard;

	public GP_LeaderboardResult(GPLeaderBoard leaderboard) : base(GP_GamesStatusCodes.STATUS_OK)
	{
		Leaderboard = leaderboard;
	}
}

public class GP_AchievementResult : GooglePlayResult
{
	public string achievementId;

	public GP_AchievementResult(string id) : base(GP_GamesStatusCodes.STATUS_OK)
	{
		achievementId = id;
	}
}

public class GooglePlayerTemplate
{
	public string playerId;
	public string name;

	public GooglePlayerTemplate(string playerId, string name)
	{
		this.playerId = playerId;
		this.name = name;
	}
}

public class GPScore
{
	public string PlayerId;
	public GooglePlayerTemplate Player;
	public long LongScore;
	public int Rank;
}

public class GPLeaderBoard
{
	public string Id;
	public string Name;
	// Best score of each player, highest first, ranked from 1.
	public List<GPScore> Scores = new List<GPScore>();

	public GPLeaderBoard(string id)
	{
		Id = id;
		Name = id;
	}

	public GPScore GetCurrentPlayerScore(GPBoardTimeSpan span, GPCollectionType collection)
	{
		// span and collection are ignored, so every query sees the same all-time list of local
		// scores.
		string id = GooglePlayManager.Instance.player.playerId;
		return Scores.Find(s => s.PlayerId == id);
	}

	public List<GPScore> GetScoresList(GPBoardTimeSpan span, GPCollectionType collection)
	{
		return new List<GPScore>(Scores);
	}

	public void Submit(GooglePlayerTemplate player, long score)
	{
		GPScore s = Scores.Find(x => x.PlayerId == player.playerId);
		if (s == null) {
			s = new GPScore { PlayerId = player.playerId, Player = player, LongScore = score };
			Scores.Add(s);
		} else if (score > s.LongScore) {
			s.LongScore = score;
		}
		Scores.Sort((a, b) => b.LongScore.CompareTo(a.LongScore));
		for (int i = 0; i < Scores.Count; i++)
			Scores[i].Rank = i + 1;
	}
}

public class GPAchievement
{
	public string Id;
	public GPAchievementState State = GPAchievementState.STATE_REVEALED;
	public int CurrentSteps;
	public int TotalSteps;	// 0 for a standard (not incremental) achievement
}

public class GooglePlayManager : SA_Singleton<GooglePlayManager>
{
	public static event Action<GP_LeaderboardResult> ActionScoreSubmited;
	public static event Action<GP_LeaderboardResult> ActionScoresListLoaded;
	public static event Action<GP_AchievementResult> ActionAchievementUpdated;
	public static event Action<GooglePlayResult> ActionAchievementsLoaded;
	public static readonly List<string> Calls = new List<string>();

	// The device's player; sign-in is refused, but the services answer for this player.
	public GooglePlayerTemplate player = new GooglePlayerTemplate("local_player", "Player");
	public List<GPAchievement> Achievements = new List<GPAchievement>();
	public List<GPLeaderBoard> LeaderBoards = new List<GPLeaderBoard>();

	static GooglePlayManager()
	{
		Engine.OnReset += () => {
			ActionScoreSubmited = null;
			ActionScoresListLoaded = null;
			ActionAchievementUpdated = null;
			ActionAchievementsLoaded = null;
			Calls.Clear();
		};
	}

	// Host: defines an achievement as the game's console would (totalSteps 0: standard). Ids not
	// defined are made standard on first use.
	public GPAchievement AddAchievement(string id, int totalSteps)
	{
		GPAchievement a = GetAchievement(id);
		if (a == null) {
			a = new GPAchievement { Id = id };
			Achievements.Add(a);
		}
		a.TotalSteps = totalSteps;
		return a;
	}

	public GPAchievement GetAchievement(string id)
	{
		return Achievements.Find(a => a.Id == id);
	}

	public GPLeaderBoard GetLeaderBoard(string id)
	{
		GPLeaderBoard board = LeaderBoards.Find(b => b.Id == id);
		if (board == null) {
			board = new GPLeaderBoard(id);
			LeaderBoards.Add(board);
		}
		return board;
	}

	public void SubmitScoreById(string id, long score)
	{
		Calls.Add("SubmitScoreById " + id + " " + score);
		GPLeaderBoard board = GetLeaderBoard(id);
		board.Submit(player, score);
		// The event is raised synchronously inside the call, not later from the service as on a
		// device.
		if (ActionScoreSubmited != null)
			ActionScoreSubmited(new GP_LeaderboardResult(board));
	}

	public void LoadTopScores(string id, GPBoardTimeSpan span, GPCollectionType collection, int maxResults)
	{
		Calls.Add("LoadTopScores " + id);
		// maxResults, span and collection are ignored. The event carries the whole local board
		// synchronously.
		if (ActionScoresListLoaded != null)
			ActionScoresListLoaded(new GP_LeaderboardResult(GetLeaderBoard(id)));
	}

	public void ShowLeaderBoardById(string id)
	{
		// No leaderboard screen opens; the call is only logged.
		Calls.Add("ShowLeaderBoardById " + id);
	}

	public void LoadAchievements()
	{
		Calls.Add("LoadAchievements");
		// Nothing is fetched. Achievements keeps only entries made by AddAchievement or created on
		// first use, and the answer is always STATUS_OK.
		if (ActionAchievementsLoaded != null)
			ActionAchievementsLoaded(new GooglePlayResult(GP_GamesStatusCodes.STATUS_OK));
	}

	public void UnlockAchievementById(string id)
	{
		Calls.Add("UnlockAchievementById " + id);
		GPAchievement a = Achievement(id);
		a.State = GPAchievementState.STATE_UNLOCKED;
		a.CurrentSteps = a.TotalSteps;
		Updated(id);
	}

	public void IncrementAchievementById(string id, int steps)
	{
		Calls.Add("IncrementAchievementById " + id + " " + steps);
		GPAchievement a = Achievement(id);
		if (a.State != GPAchievementState.STATE_UNLOCKED) {
			a.State = GPAchievementState.STATE_REVEALED;
			a.CurrentSteps += steps;
			if (a.TotalSteps > 0 && a.CurrentSteps >= a.TotalSteps) {
				a.CurrentSteps = a.TotalSteps;
				a.State = GPAchievementState.STATE_UNLOCKED;
			}
		}
		Updated(id);
	}

	public void RevealAchievementById(string id)
	{
		Calls.Add("RevealAchievementById " + id);
		GPAchievement a = Achievement(id);
		if (a.State == GPAchievementState.STATE_HIDDEN)
			a.State = GPAchievementState.STATE_REVEALED;
		Updated(id);
	}

	public void ResetAchievement(string id)
	{
		Calls.Add("ResetAchievement " + id);
		GPAchievement a = Achievement(id);
		a.State = GPAchievementState.STATE_REVEALED;
		a.CurrentSteps = 0;
		Updated(id);
	}

	public void ResetAllAchievements()
	{
		Calls.Add("ResetAllAchievements");
		foreach (GPAchievement a in Achievements) {
			a.State = GPAchievementState.STATE_REVEALED;
			a.CurrentSteps = 0;
			Updated(a.Id);
		}
	}

	GPAchievement Achievement(string id)
	{
		return GetAchievement(id) ?? AddAchievement(id, 0);
	}

	void Updated(string id)
	{
		if (ActionAchievementUpdated != null)
			ActionAchievementUpdated(new GP_AchievementResult(id));
	}
}
