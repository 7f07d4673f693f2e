/// <summary>
/// Match data delivery modes: reliable or unreliable.
/// </summary>
public enum GK_MatchSendDataMode {
	RELIABLE,
	UNRELIABLE
}
