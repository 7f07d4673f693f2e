/// <summary>
/// Player photo sizes: small or normal.
/// </summary>
public enum GK_PhotoSize {
	GKPhotoSizeSmall,
	GKPhotoSizeNormal
}
