/// <summary>
/// GK_TurnBasedParticipantStatus.
/// </summary>
public enum GK_TurnBasedParticipantStatus {
	/// <summary>
	/// Later members count up from 0, so Invited is 1 and Done is 5.
	/// </summary>
	Unknown = 0,
	Invited,
	Declined,
	Matching,
	Active,
	Done
}
