/// <summary>
/// Profile image size names, spelled as lowercase members.
/// </summary>
public enum FB_ProfileImageSize {
		large,
		normal,
		small,
		square
}
