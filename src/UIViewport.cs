/*
 * Fits this camera's viewport to the screen rectangle spanned by two world-space markers, as seen
 * through a source camera, and re-checks it every frame after movement has run. The orthographic
 * size is scaled by the rectangle's height, so content keeps its on-screen scale as the viewport
 * shrinks.
 */
using UnityEngine;

/// <summary>
/// Automatically adjusts camera's rectangle based on the specified resolution.
/// This makes it possible to create a UI that scales well with the resolution.
/// </summary>

[AddComponentMenu("NGUI/UI/Viewport Camera")]
[ExecuteInEditMode]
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
			Vector3 v0 = sourceCamera.WorldToScreenPoint(topLeft.position);
			Vector3 v1 = sourceCamera.WorldToScreenPoint(bottomRight.position);

			// Screen Y grows upward, so the bottom-right marker gives the bottom edge and v0.y -
			// v1.y is the height; with markers at screen y 300 and 100 on a 400-pixel screen, the
			// rect starts at 0.25 with height 0.5.
			Rect rect = new Rect(v0.x / Screen.width, v1.y / Screen.height,
				(v1.x - v0.x) / Screen.width, (v0.y - v1.y) / Screen.height);

			float adjustedSize = fullSize * rect.height;

			if (rect != mCam.rect) mCam.rect = rect;
			if (mCam.orthographicSize != adjustedSize) mCam.orthographicSize = adjustedSize;
		}
	}
}
