/// <summary>
/// Request states: pending or deleted.
/// </summary>
public enum FB_AppRequestState{
		Pending,
		Deleted
}
