/// <summary>
/// Match kinds: turn-based or real-time.
/// </summary>
public enum GK_MatchType {
	TurnBased,
	RealTime
}
