/*
 * Fits this camera's viewport to the screen area between two world-space markers seen through a
 * source camera. This runs each frame, in edit mode too.
 */
using UnityEngine;

[ExecuteInEditMode]
[AddComponentMenu("NGUI/UI/Viewport Camera")]
[RequireComponent(typeof(Camera))]
public class UIViewport : MonoBehaviour
{
	public Camera sourceCamera;
	public Transform topLeft;
	public Transform bottomRight;
	public float fullSize = 1f;

	Camera mCam;

	void Start ()
	{
		mCam = camera;
		if (sourceCamera == null) sourceCamera = Camera.main;
	}

	void LateUpdate ()
	{
		if (topLeft != null && bottomRight != null)
		{
			Vector3 temp = sourceCamera.WorldToScreenPoint(topLeft.position);
			Vector2 min = new Vector2(temp.x / Screen.width, temp.y / Screen.height);
			temp = sourceCamera.WorldToScreenPoint(bottomRight.position);
			Vector2 max = new Vector2(temp.x / Screen.width, temp.y / Screen.height);

			// Screen y grows upward, so max.y is the bottom. For example, markers at (100,600) and
			// (500,200) on a 1000x800 screen give x 0.1, y 0.25, width 0.4 and height 0.5.
			Rect rect = new Rect(min.x, max.y, max.x - min.x, min.y - max.y);
			float size = fullSize * rect.height;

			if (rect != mCam.rect) mCam.rect = rect;
			if (mCam.orthographicSize != size) mCam.orthographicSize = size;
		}
	}
}
