/// <summary>
/// Gender values with explicit codes, Male 1 and Female 2; no member is 0.
/// </summary>
public enum FB_Gender {
	Male = 1,
	Female = 2
}
