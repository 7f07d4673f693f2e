/// <summary>
/// Push notification backends a build can choose between.
/// </summary>
public enum AN_PushNotificationService{
	Google,
	OneSignal,
	Parse
}
