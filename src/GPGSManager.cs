/*
 * Connects the game to Google Play Games and relays connection, achievement and leaderboard events
 * to GameManager and UIManager. It is a lazily found or created singleton that survives scene
 * loads; it subscribes to service events in Start and unsubscribes in OnDestroy. ConnectService
 * leads to OnPlayerConnected, which sets the player id and starts loading player data. Achievement
 * loads sync quests and mark loading complete. Submitting a score triggers a top-score load, and
 * that load's callback caches the leaderboard and opens the ranking popup. isWaitQuestWindow tells
 * a finished achievement load whether to open the quest popup.
 */
using UnityEngine;
using UnityEngine.UI;

public class GPGSManager : MonoBehaviour {
	static GPGSManager _instance; //The Singleton instance of GPGSManager.
	const string LB_ID_STAGE = "LEADERBOARD_ID_PLACEHOLDER";

	public GPLeaderBoard stageLeaderboard;

	bool isLoadedQuestList = false;

	bool isWaitQuestWindow = false;

	//Singleton instance
	public static GPGSManager Instance
	{
		get
		{
			// Looks for an existing component in the scene first and creates a new GameObject only
			// when none exists.
			if (_instance == null) {                
				_instance = FindObjectOfType(typeof(GPGSManager)) as GPGSManager;

				if (_instance == null) {
					GameObject go = new GameObject ();
					_instance = go.AddComponent<GPGSManager>();
					go.name = _instance.GetType().Name;
				}
			}
			return _instance;
		}
	}

	public void Init() {

	}

	void Awake() {
		// Keeps the manager and its event subscriptions alive across scene loads.
		DontDestroyOnLoad (gameObject);
	}

	void Start() {
		GooglePlayConnection.ActionPlayerConnected += OnPlayerConnected;
		GooglePlayConnection.ActionPlayerDisconnected += OnPlayerDisconnected;

		GooglePlayConnection.ActionConnectionResultReceived += OnConnectionResult;

		GooglePlayManager.ActionAchievementUpdated += OnAchievementUpdated;
		GooglePlayManager.ActionAchievementsLoaded += OnAchievementsLoaded;
		GooglePlayManager.ActionScoreSubmited += OnScoreSubmitted;
	}

	public void ConnectService() {

		GameManager.Log ("ConeectService   GooglePlayConnection.state = " + GooglePlayConnection.State);
		// With no network, a message appears and confirming it retries the whole call, repeating
		// until the device is reachable.
		if (Application.internetReachability == NetworkReachability.NotReachable) {
			UIManager.Instance.OpenMessage(GameManager.Instance.GetText("network_error"), MessagePopupType.MESSAGE, delegate(bool isConfirm) {
				ConnectService();
			});
			return;
		}

		// An already connected session skips Connect and runs the connected handler directly.
		if (GooglePlayConnection.State == GPConnectionState.STATE_CONNECTED) {
			OnPlayerConnected();
		} else {
			GooglePlayConnection.Instance.Connect();
		}
	}

	void OnDestroy() {
		GooglePlayConnection.ActionPlayerConnected -= OnPlayerConnected;
		GooglePlayConnection.ActionPlayerDisconnected -= OnPlayerDisconnected;
		GooglePlayConnection.ActionConnectionResultReceived -= OnConnectionResult;

		// Detaches from GooglePlayManager events only while that singleton has not been destroyed.
		if(!SA_Singleton<GooglePlayManager>.IsDestroyed) {
			GooglePlayManager.ActionScoreSubmited -= OnScoreSubmitted;
			GooglePlayManager.ActionAchievementUpdated -= OnAchievementUpdated;
			GooglePlayManager.ActionAchievementsLoaded -= OnAchievementsLoaded;
		}
	}

	public void SetNotification(int time, string title, string message) {
		if(AndroidNotificationManager.Instance != null) {
			AndroidNotificationManager.Instance.ScheduleLocalNotification(title, message, time);
		}
	}

	public void CancelAllLocalNotification() {
		AndroidNotificationManager.Instance.CancelAllLocalNotifications();
	}

	public void LoadScore() {
		// Subscribes for a single response, because ActionScoreRequestReceived detaches itself. It
		// requests the weekly global top 30 scores.
		GooglePlayManager.ActionScoresListLoaded += ActionScoreRequestReceived;
		GooglePlayManager.Instance.LoadTopScores(LB_ID_STAGE, GPBoardTimeSpan.WEEK, GPCollectionType.GLOBAL, 30);
	}

	public void ShowLeaderboard() {
		GooglePlayManager.Instance.ShowLeaderBoardById(LB_ID_STAGE);
	}
	
	public void SubmitScoreCoin(ulong coin) {
	}

	public void SubmitScoreRecall(int recall) {
	}

	void ActionScoreRequestReceived (GooglePlayResult result)
	{
		GameManager.Log("ActionScoreRequestReceivedCoin  " + result.IsSucceeded);

		GooglePlayManager.ActionScoresListLoaded -= ActionScoreRequestReceived;
		// The leaderboard is cached and loading is closed even on failure, but the ranking popup
		// opens only on success.
		stageLeaderboard = GooglePlayManager.Instance.GetLeaderBoard(LB_ID_STAGE);
		UIManager.Instance.CloseLoading();
		
		if(result.IsSucceeded) {
			UIManager.Instance.OpenPopup("ranking");
		}
	}
	
	public void SubmitScoreStage(int stage) {
		GooglePlayManager.Instance.SubmitScoreById(LB_ID_STAGE, stage);
	}
	
	void OnScoreSubmitted (GP_LeaderboardResult result)
	{
		GameManager.Log("OnScoreSbumitted  " + result.IsSucceeded + " // " + result.Message + "//" + result.Response.ToString());
		// Every submit result, successful or not, reloads the scores, so a submit ends with the
		// ranking popup when that load succeeds.
		LoadScore();
	}

	public void LoadQuests() {
		
		// When not connected, the quest popup opens right away without loading achievements.
		if (GooglePlayConnection.State != GPConnectionState.STATE_CONNECTED) {
			UIManager.Instance.CloseLoading();
			UIManager.Instance.OpenPopup("quest");
			return;
		}
		// Marks the load as pending so that OnAchievementsLoaded opens the quest popup when it
		// completes.
		isWaitQuestWindow = true;
		GooglePlayManager.Instance.LoadAchievements ();
	}

	public void LoadAchievements() {
		// Clears the flag so this load only syncs quests and does not open the quest popup.
		isWaitQuestWindow = false;
		GameManager.Log("LoadAchievements   GameManager.Instance.loadState = " + GameManager.Instance.loadState);
		GooglePlayManager.Instance.LoadAchievements ();
	}


	public void ReportAchievement(string achieveId) {
		GameManager.Log ("GPGSManager.ReportAchievement   " + achieveId);
		GooglePlayManager.Instance.UnlockAchievementById(achieveId);
	}

	public void IncrementAchievement(string achieveId) {
		IncrementAchievement (achieveId, 1);
	}

	public void IncrementAchievement(string achieveId, int num) {
		GameManager.Log ("GPGSManager.IncrementAchievement   " + achieveId);
		GooglePlayManager.Instance.IncrementAchievementById(achieveId, num);
	}
	
	public void RevealAchievement(string achieveId) {
		GooglePlayManager.Instance.RevealAchievementById(achieveId);
	}

	public void ResetAchievement(string achieveId) {
		GooglePlayManager.Instance.ResetAchievement(achieveId);
	}

	public void ResetAllAchievements() {
		GooglePlayManager.Instance.ResetAllAchievements();
	}

	void OnAchievementsLoadedInfoListener(GooglePlayResult res) {
		GameManager.Log ("OnAchievementsLoadedInfoListener  " + res.Message);
	}
	
	void OnAchievementsLoaded (GooglePlayResult result)
	{
		GameManager.Log ("GPGSManager.OnAchievementsLoaded   " + result.IsSucceeded);
		UIManager.Instance.CloseLoading ();

		if (result.IsSucceeded) {
			// The first successful load syncs every achievement into quests once. Later loads sync
			// again only when the quest popup is waiting.
			if(!isLoadedQuestList) {
				for( int i = 0; i < GooglePlayManager.Instance.Achievements.Count; i++) {
					GPAchievement ac = GooglePlayManager.Instance.Achievements[i];
					GameManager.Instance.UpdatedQuest(ac.Id);
				}
				isLoadedQuestList = true;
			}
			
			if(isWaitQuestWindow) {
				for( int i = 0; i < GooglePlayManager.Instance.Achievements.Count; i++) {
					GPAchievement ac = GooglePlayManager.Instance.Achievements[i];
					GameManager.Instance.UpdatedQuest(ac.Id);
				}
				UIManager.Instance.OpenPopup("quest");
				isWaitQuestWindow = false;
			}
		} else {
			GameManager.Log ("Achievments Loaded error: " + result.Message);
		}

		// Also runs after a failed load, so a failed first load still sets up the quest list and
		// marks loading complete.
		if (GameManager.Instance.loadState != LoadState.COMPLETE) {
			GameManager.Instance.SetQuestList();
			GameManager.Instance.loadState = LoadState.COMPLETE;
		}
	}

	void OnAchievementUpdated (GP_AchievementResult result)
	{
		GameManager.Log("OnAchievementUpdated   " + result.IsSucceeded + "  ||  " + result.achievementId + " // " + result.Message);
		if(result.IsSucceeded) {
			GameManager.Instance.UpdatedQuest(result.achievementId);
		} else {
			GameManager.Log (result.Message);
		}
	}

	void OnPlayerDisconnected ()
	{
	}
	
	void OnPlayerConnected ()
	{
		// Acts only before loading completes, so a later reconnect does not reload player data.
		if (GameManager.Instance.loadState != LoadState.COMPLETE) {
			GameManager.Instance.PlayerId = GooglePlayManager.Instance.player.playerId;
			GameManager.Instance.LoadPlayerData ();
		}
	}

	void OnConnectionResult(GooglePlayConnectionResult result){
		GameManager.Log ("OnConnectionResult " + result.code.ToString());
		// A license check failure, or the other result code compared here by its text, shows the
		// login failure message and quits the app once confirmed.
		if(result.code == GP_ConnectionResultCode.LICENSE_CHECK_FAILED || result.code.ToString() == "10003") {
			UIManager.Instance.OpenMessage(GameManager.Instance.GetText("google_login_fail"), MessagePopupType.MESSAGE, delegate(bool isConfirm) {
				Application.Quit();
			});
		}
	}

}
