/// <summary>
/// Social networks identified by explicit integer codes one through four.
/// </summary>
public enum AN_SoomlaSocialProvider{
		FACEBOOK = 1,
		TWITTER = 2,
		GOOGLE = 3,
		INSTAGRAM = 4
}
