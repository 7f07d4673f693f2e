/// <summary>
/// Plus button sizes: small, medium, tall or standard.
/// </summary>
public enum AN_PlusBtnSize{
	SIZE_SMALL,
	SIZE_MEDIUM,
	SIZE_TALL,
	SIZE_STANDARD
}
