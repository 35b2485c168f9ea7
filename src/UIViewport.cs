/*
 * Each LateUpdate, even in the editor, fits this camera's viewport to the screen rectangle between
 * two world points as seen by sourceCamera. It also sets the orthographic size to fullSize times
 * that rectangle's height fraction.
 */
using UnityEngine;

[AddComponentMenu("NGUI/UI/Viewport Camera")]
[RequireComponent(typeof(Camera))]
[ExecuteInEditMode] public class UIViewport : MonoBehaviour
{
	public Camera sourceCamera;
	public Transform topLeft;
	public Transform bottomRight;
	public float fullSize = 1f;

	private Camera mCam;

	void Start ()
    {
        mCam = camera;
 
		if (sourceCamera == null)
			sourceCamera = Camera.main;
	}

	void LateUpdate ()
    {
		if (topLeft != null && bottomRight != null)
        {
			Vector3 topLeftPos = sourceCamera.WorldToScreenPoint(topLeft.position);
			Vector3 botRightPos = sourceCamera.WorldToScreenPoint(bottomRight.position);

			// Viewport rects start at the bottom-left, so y comes from the bottom-right point:
			// screen y 800 and 200 on a 1000-high screen give y 0.2 and height 0.6.
			Rect rect = new Rect(
			        topLeftPos.x / Screen.width,
			        botRightPos.y / Screen.height,
			        (botRightPos.x - topLeftPos.x) / Screen.width,
			        (topLeftPos.y - botRightPos.y) / Screen.height);

			float size = fullSize * rect.height;

            if (rect != mCam.rect) mCam.rect = rect;
            if (mCam.orthographicSize != size) mCam.orthographicSize = size;
		}
	}
}
