/// <summary>
///  GPLogLevel.
/// </summary>
public enum GPLogLevel {
	/// <summary>
	/// Ordered by rising severity from 0, so the numbers can be compared against a threshold.
	/// </summary>
	VERBOSE,
	INFO,
	WARNING,
	ERROR
}
