/// <summary>
/// Social event stages with explicit codes 1 to 4, started through failed.
/// </summary>
public enum AN_SoomlaEventType{
		SOOMLA_EVENT_STARTED 	= 1,
		SOOMLA_EVENT_FINISHED 	= 2,
		SOOMLA_EVENT_CNACELED 	= 3,
		SOOMLA_EVENT_FAILED 	= 4
}
