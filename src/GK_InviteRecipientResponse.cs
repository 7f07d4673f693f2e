/// <summary>
///  GK_InviteRecipientResponse.  
/// </summary>
public enum GK_InviteRecipientResponse {
	/// <summary>
	/// Values are explicit and consecutive from 0, so each code is fixed.
	/// </summary>
	Accepted = 0,
	Declined = 1,
	Failed = 2,
	Incompatible = 3,
	UnableToConnect = 4,
	NoAnswer = 5
}
