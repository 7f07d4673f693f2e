/*
 * Each LateUpdate, fits this camera's viewport to the screen area between two world markers as
 * seen by the source camera, and scales its orthographic size by the viewport height; the camera
 * is disabled while the top-left marker is inactive.
 */
using UnityEngine;

/// <summary>
/// Sets the viewport rect of the attached camera's rectangle.
/// </summary>

[ExecuteInEditMode]
[RequireComponent(typeof(Camera))]
[AddComponentMenu("NGUI/UI/Viewport Camera")]
public class UIViewport : MonoBehaviour
{
	public Camera sourceCamera;
	public Transform topLeft;
	public Transform bottomRight;
	public float fullSize = 1f;

	Camera mCam;

	void Start ()
	{
		mCam = GetComponent<Camera>();
		if (sourceCamera == null) sourceCamera = Camera.main;
	}

	void LateUpdate ()
	{
		if (topLeft != null && bottomRight != null) {

			if (topLeft.gameObject.activeInHierarchy) {
				Vector3 p0 = sourceCamera.WorldToScreenPoint(topLeft.position);
				Vector3 p1 = sourceCamera.WorldToScreenPoint(bottomRight.position);

				// Screen y grows upward, so the bottom edge comes from bottomRight; on a 1000x1000
				// screen, p0 (100, 500) and p1 (300, 200) give x 0.1, y 0.2, width 0.2, height
				// 0.3.
				float x = p0.x / Screen.width;
				float y = p1.y / Screen.height;
				float width = (p1.x - p0.x) / Screen.width;
				float height = (p0.y - p1.y) / Screen.height;

				Rect rect = new Rect(x, y, width, height);
				float orthographicSize = fullSize * rect.height;

				if (rect != mCam.rect) mCam.rect = rect;
				if (mCam.orthographicSize != orthographicSize) mCam.orthographicSize = orthographicSize;
				mCam.enabled = true;
			}
			else {
				mCam.enabled = false;
			}
		}
	}
}
