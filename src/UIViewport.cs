using UnityEngine;

/// <summary>
/// Attaching this script to a camera lets you define its viewport based on an arbitrary rectangle (the two transforms), and also keep its orthographic size dependent on the height of the area.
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
        if (sourceCamera == null)
            sourceCamera = Camera.main;
    }

    void LateUpdate ()
    {
        if (topLeft != null && bottomRight != null)
        {
            if (topLeft.gameObject.activeInHierarchy)
            {
                Vector3 worldTL = sourceCamera.WorldToScreenPoint(topLeft.position);
                Vector3 worldBR = sourceCamera.WorldToScreenPoint(bottomRight.position);

                // Screen points are in pixels with y growing upward, so bottomRight gives the
                // bottom edge. Example: on a 1000x500 screen, TL (100,400) and BR (600,100) give
                // rect (0.1, 0.2, 0.5, 0.6).
                Rect rect = new Rect(worldTL.x / Screen.width,
                    worldBR.y / Screen.height,
                    (worldBR.x - worldTL.x) / Screen.width,
                    (worldTL.y - worldBR.y) / Screen.height);

                // Orthographic size follows the area's share of screen height, so the example
                // above gives 0.6 × fullSize.
                float adjustedSize = fullSize * rect.height;

                if (rect != mCam.rect) mCam.rect = rect;
                if (mCam.orthographicSize != adjustedSize) mCam.orthographicSize = adjustedSize;
                mCam.enabled = true;
            }
            else
            {
                mCam.enabled = false;
            }
        }
    }
}
