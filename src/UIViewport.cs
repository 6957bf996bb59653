/*
 * Each LateUpdate projects the two corner transforms through sourceCamera into screen space, turns
 * them into a normalized viewport rect for this camera, and scales orthographicSize by that rect's
 * height.
 */
using UnityEngine;

/// <summary>
/// Attaching this script to a camera will make it always match the specified target's screen rectangle.
/// </summary>

[RequireComponent(typeof(Camera))]
[AddComponentMenu("NGUI/UI/Viewport Camera")]
[ExecuteInEditMode]
public class UIViewport : MonoBehaviour
{
	public Camera sourceCamera;
	public Transform topLeft;
	public Transform bottomRight;
	public float fullSize = 1.0f;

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
			Vector3 tl = sourceCamera.WorldToScreenPoint(topLeft.position);
			Vector3 br = sourceCamera.WorldToScreenPoint(bottomRight.position);

			// The rect's y comes from the bottom-right corner because screen y grows upward; for
			// example, tl.y 600 and br.y 200 on an 800-pixel-high screen give y 0.25 and height
			// 0.5, so fullSize 1 yields orthographicSize 0.5.
			Rect rect = new Rect(tl.x / Screen.width,
				br.y / Screen.height,
				(br.x - tl.x) / Screen.width,
				(tl.y - br.y) / Screen.height);

			float adjustedSize = (fullSize * rect.height);

			if (rect != mCam.rect)
				mCam.rect = rect;

			if (mCam.orthographicSize != adjustedSize)
				mCam.orthographicSize = adjustedSize;
		}
	}
}
