/// <summary>
/// In-app product kinds: consumable, non-consumable or subscription.
/// </summary>
public enum AN_InAppType {
	Consumable,
	NonConsumable,
	Subscription
}
