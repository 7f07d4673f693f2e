/// <summary>
/// Permission results with Android's values: granted is 0, denied is -1.
/// </summary>
public enum AN_PermissionState{
		PERMISSION_GRANTED = 0,
		PERMISSION_DENIED = -1
}
