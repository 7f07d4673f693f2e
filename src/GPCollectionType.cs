/// <summary>
/// Leaderboard scope with GLOBAL at 0 and FRIENDS at 1.
/// </summary>
public enum GPCollectionType {
	GLOBAL = 0,
	FRIENDS = 1
}
