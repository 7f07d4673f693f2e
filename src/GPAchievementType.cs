/// <summary>
/// Achievement kinds with explicit values: standard 0, incremental 1.
/// </summary>
public enum GPAchievementType {
	TYPE_STANDARD = 0,
	TYPE_INCREMENTAL = 1
}
