/// <summary>
/// Camera capture choice: a thumbnail or a full-size photo.
/// </summary>
public enum AN_CameraCaptureType{
		Thumbnail,
		FullSizePhoto
}
