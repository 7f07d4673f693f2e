/// <summary>
/// Leaderboard time windows, TODAY at 0 up to ALL_TIME at 2.
/// </summary>
public enum GPBoardTimeSpan {
	ALL_TIME = 2,
	WEEK = 1,
	TODAY = 0
}
