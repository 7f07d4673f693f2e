/// <summary>
/// Yes/No choice held as an enum instead of a bool.
/// </summary>
public enum AN_Bool {
	Yes,
	No
}
