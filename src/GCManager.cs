/*
 * Game Center helper for one stage leaderboard identified by LeaderboardId. Init subscribes to
 * score, leaderboard-info and auth events, then starts Game Center. SubmitScoreStage reports a
 * score. On success, if neither leaderboard field is set yet, it loads leaderboard info and then
 * the weekly global top 25 scores, storing both before opening the ranking popup; otherwise it
 * opens the popup right away. The loading indicator is closed on each failure along this chain.
 */
using UnityEngine;

public class GCManager {

	/// <summary>
	/// Created on first access. The class is not a MonoBehaviour, so there is no scene object
	/// behind it.
	/// </summary>
	private static GCManager _instance = null;
	
	public static GCManager Instance
	{
		get
		{
			if (_instance==null)
			{
				_instance = new GCManager();
			}
			return _instance;
		}
	}

	private static bool IsInitialized = false;

	/// <summary>
	/// leaderboard holds the info result and leaderboardOther the loaded score list. Once either is
	/// set, later successful submissions open the ranking popup without reloading.
	/// </summary>
	public GK_Leaderboard leaderboard = null;
	public GK_Leaderboard leaderboardOther = null;

	public bool isSuccessLogin = false;

	string LeaderboardId = "bemyfriend.stage";

	/// <summary>
	/// Handlers are attached before GameCenterManager.Init so the results it triggers reach them.
	/// Calling Init twice would attach each handler twice.
	/// </summary>
	public  void Init(){
		GameCenterManager.OnScoreSubmitted += OnScoreSubmitted;
		GameCenterManager.OnLeadrboardInfoLoaded += OnLeadrboardInfoLoaded;

		GameCenterManager.OnAuthFinished += OnAuthFinished;
		GameCenterManager.Init();
	}

	void Awake() {
	}
	
	
	public void SubmitScoreStage (int stage){
		GameCenterManager.ReportScore(stage, LeaderboardId);
	}

	private void OnAchievementsLoaded(ISN_Result result) {
		Debug.Log ("OnAchievementsLoaded");
		Debug.Log (result.IsSucceeded);
		
		if(result.IsSucceeded) {
			Debug.Log ("Achievements were loaded from iOS Game Center");
		foreach(GK_AchievementTemplate  achievement in GameCenterManager.Achievements) {
				GameManager.Instance.UpdatedQuest( achievement );
			}
		}
	}

	/// <summary>
	/// Removes itself, then loads board info from the first leaderboard set only; with no sets it
	/// stops after logging.
	/// </summary>
	private void OnLeaderboardSetsInfoLoaded(ISN_Result res) {
		Debug.Log ("OnLeaderboardSetsInfoLoaded");
		GameCenterManager.OnLeaderboardSetsInfoLoaded -= OnLeaderboardSetsInfoLoaded;
		
		if(res.IsSucceeded) {
			foreach(GK_LeaderboardSet  set in GameCenterManager.LeaderboardSets) {
				Debug.Log(set.Title);
				Debug.Log(set.Identifier);
				Debug.Log(set.GroupIdentifier);
			}
		}
		
		if(GameCenterManager.LeaderboardSets.Count == 0) {
			return;
		}
		GK_LeaderboardSet firstSet = GameCenterManager.LeaderboardSets[0];
		firstSet.OnLoaderboardsInfoLoaded += OnLoaderboardsInfoLoaded;
		firstSet.LoadLeaderBoardsInfo ();
		
	}

	private void OnLoaderboardsInfoLoaded(ISN_LoadSetLeaderboardsInfoResult res) {
		res.LeaderBoardsSet.OnLoaderboardsInfoLoaded -= OnLoaderboardsInfoLoaded;
		if(res.IsSucceeded) {
			foreach(GK_LeaderBoardInfo info in res.LeaderBoardsSet.BoardsInfo) {
				Debug.Log(info.Title);
				Debug.Log(info.Description);
				Debug.Log(info.Identifier);
			}
		}
	}

	void HandleOnAchievementsReset (ISN_Result obj)
	{
		Debug.Log("All Achievements were reset");
	}
	
	void HandleOnAchievementsProgress (GK_AchievementProgressResult result) {
		if(result.IsSucceeded) {
			GK_AchievementTemplate achievement = result.Achievement;
			Debug.Log(achievement.Id + ":  " + achievement.Progress);
		}
	}
	
	/// <summary>
	/// First successful submission runs LoadLeaderboardInfo, then OnLeadrboardInfoLoaded, then
	/// LoadScore, then OnScoresListLoaded, which opens the ranking popup.
	/// </summary>
	private void OnScoreSubmitted(GK_LeaderboardResult result) {
		if(result.IsSucceeded) {
			if (leaderboard == null && leaderboardOther == null)
				GameCenterManager.LoadLeaderboardInfo(LeaderboardId);
			else
			{
				UIManager.Instance.CloseLoading();
				UIManager.Instance.OpenPopup("ranking");
			}
		}else{
			UIManager.Instance.CloseLoading();
		}
	}
	
	private void OnLeadrboardInfoLoaded(GK_LeaderboardResult result) {
		
		if(result.IsSucceeded) {
			leaderboard = result.Leaderboard;
			GameCenterManager.OnScoresListLoaded += OnScoresListLoaded;
			// Requests ranks 1 to 25 of the weekly global scores. OnScoresListLoaded is subscribed
			// just before and removes itself after one result.
			GameCenterManager.LoadScore(LeaderboardId, 1, 25, GK_TimeSpan.WEEK, GK_CollectionType.GLOBAL);

		}else{
			UIManager.Instance.CloseLoading();
		}
	}
	
	void OnScoresListLoaded (GK_LeaderboardResult res) {
		
		GameCenterManager.OnScoresListLoaded -= OnScoresListLoaded;
		// Loading is closed whether or not the scores loaded; the popup opens only on success.
		UIManager.Instance.CloseLoading();
		if(res.IsSucceeded) {
			leaderboardOther = res.Leaderboard;

			UIManager.Instance.OpenPopup("ranking");
		}
		
	}
	
	private void OnScoreSubmitted(ISN_Result result) {
		GameCenterManager.OnScoreSubmitted -= OnScoreSubmitted;
		if(result.IsSucceeded) {
			Debug.Log("Score Submitted");
		} else {
			Debug.Log("Score Submit Failed");
		}
	}
	
	private void OnAuthFinished(ISN_Result res) {
	}
	
	private void OnPlayerSignatureRetrieveResult(GK_PlayerSignatureResult result) {
		Debug.Log("OnPlayerSignatureRetrieveResult");
		
		if(result.IsSucceeded) {
			Debug.Log("PublicKeyUrl: " + result.PublicKeyUrl);
			Debug.Log("Signature: " + result.Signature);
			Debug.Log("Salt: " + result.Salt);
			Debug.Log("Timestamp: " + result.Timestamp);
		} else {
			Debug.Log("Error code: "         + result.Error.Code);
			Debug.Log("Error description: "  + result.Error.Description);			
		}
		
		GameCenterManager.OnPlayerSignatureRetrieveResult -= OnPlayerSignatureRetrieveResult;
	}
	
}
