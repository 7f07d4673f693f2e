/// <summary>
/// Image formats a camera capture can be saved in: JPG or PNG.
/// </summary>
public enum AndroidCameraImageFormat{
		JPG,
		PNG
}
