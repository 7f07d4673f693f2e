/// <summary>
///  GK_TurnBasedMatchStatus.
/// </summary>
public enum GK_TurnBasedMatchStatus {
    /// <summary>
    /// Unknown is 0, Open is 1, Ended is 2, and Matching is 3.
    /// </summary>
    Unknown = 0,
	Open,
	Ended,
	Matching
}
