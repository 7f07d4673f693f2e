/// <summary>
/// GK_TurnBasedMatchOutcome.
/// </summary>
public enum GK_TurnBasedMatchOutcome {
	/// <summary>
	/// Later members count up from 0, so Quit is 1 and Fourth is 9.
	/// </summary>
	None=0,
	Quit,
	Won,
	Lost,
	Tied,
	TimeExpired,
	First,
	Second,
	Third,
	Fourth
}
