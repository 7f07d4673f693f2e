// Stand-in for the iOS Native plug-in's Game Center data and result types.
using System;
using System.Collections.Generic;

public class ISN_Error
{
	public int Code;
	public string Description;
}

public class ISN_Result
{
	public bool IsSucceeded;
	public ISN_Error Error;

	public ISN_Result(bool succeeded)
	{
		IsSucceeded = succeeded;
	}
}

public class GK_Leaderboard
{
	public string Id;
	public long LocalPlayerScore;	// best score reported for this leaderboard

	public GK_Leaderboard(string id)
	{
		Id = id;
	}
}

public class GK_LeaderboardResult : ISN_Result
{
	public GK_Leaderboard Leaderboard;

	public GK_LeaderboardResult(GK_Leaderboard leaderboard) : base(true)
	{
		Leaderboard = leaderboard;
	}
}

public class GK_AchievementTemplate
{
	public string Id;
	public float Progress;
}

public class GK_AchievementProgressResult : ISN_Result
{
	public GK_AchievementTemplate Achievement;

	public GK_AchievementProgressResult(GK_AchievementTemplate achievement) : base(true)
	{
		Achievement = achievement;
	}
}

public class GK_PlayerSignatureResult : ISN_Result
{
	public string PublicKeyUrl;
	public string Signature;
	public string Salt;
	public long Timestamp;

	public GK_PlayerSignatureResult(bool succeeded) : base(succeeded)
	{
	}
}

public class GK_LeaderBoardInfo
{
	public string Title;
	public string Description;
	public string Identifier;
}

public class ISN_LoadSetLeaderboardsInfoResult : ISN_Result
{
	public GK_LeaderboardSet LeaderBoardsSet;

	public ISN_LoadSetLeaderboardsInfoResult(GK_LeaderboardSet set) : base(true)
	{
		LeaderBoardsSet = set;
	}
}

public class GK_LeaderboardSet
{
	public string Title;
	public string Identifier;
	public string GroupIdentifier;
	public List<GK_LeaderBoardInfo> BoardsInfo = new List<GK_LeaderBoardInfo>();
	public event Action<ISN_LoadSetLeaderboardsInfoResult> OnLoaderboardsInfoLoaded;

	/// <summary>
	/// This answers at once with BoardsInfo as it was filled in, while the plug-in first loads the
	/// set's leaderboards from Game Center.
	/// </summary>
	public void LoadLeaderBoardsInfo()
	{
		if (OnLoaderboardsInfoLoaded != null)
			OnLoaderboardsInfoLoaded(new ISN_LoadSetLeaderboardsInfoResult(this));
	}
}
