/// <summary>
/// Request action kinds, with Undefined as the last fallback member.
/// </summary>
public enum FB_RequestActionType{
		Send,
		AskFor,
		Turn,
		Undefined
}
