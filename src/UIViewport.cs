using UnityEngine;

/// <summary>
/// Attaching this script to a secondary camera allows you to map its viewport to the specified rectangle of the source camera.
/// For example, you could make a minimap by creating a small rectangle in the bottom-left corner of the screen, then attaching
/// this script to the UI camera and using its own screen coordinates as the viewport, and the game's main camera as the source.
/// </summary>

[RequireComponent(typeof(Camera))]
[ExecuteInEditMode]
[AddComponentMenu("NGUI/UI/Viewport Camera")]
public class UIViewport : MonoBehaviour
{
    /// <summary>
    /// Source area that will be mapped onto the UI coordinates.
    /// </summary>

    public Camera sourceCamera;

    /// <summary>
    /// The top-left corner of the source camera's views will be that of this transform's.
    /// </summary>

    public Transform topLeft;

    /// <summary>
    /// The bottom-right corner of the source camera's view will be that of this transform's.
    /// </summary>

    public Transform bottomRight;

    /// <summary>
    /// Size of the source viewport.
    /// </summary>

    public float fullSize = 1f;

    Camera mCam;

    /// <summary>
    /// Cache the camera.
    /// </summary>

    void Start ()
    {
        mCam = camera;
        if (sourceCamera == null) sourceCamera = Camera.main;
    }

    /// <summary>
    /// Update the camera's viewport rectangle.
    /// </summary>

    void LateUpdate ()
    {
        if (topLeft != null && bottomRight != null)
        {
            // Both corner transforms must be set, or the camera keeps its last rect and size.
            Vector3 a = sourceCamera.WorldToScreenPoint(topLeft.position);
            // Screen y grows upward, so the bottom-right corner supplies the rect's lower edge.
            // Screen 1000x500, a=(100,400), b=(300,300) gives rect (0.1, 0.6, 0.2, 0.2) and size
            // fullSize*0.2.
            Vector3 b = sourceCamera.WorldToScreenPoint(bottomRight.position);

            // Screen rectangle attached to the camera in screen coordinates
            Rect scr = new Rect(a.x / Screen.width, b.y / Screen.height,
                (b.x - a.x) / Screen.width, (a.y - b.y) / Screen.height);

            // The orthographic size is scaled by the fraction of the screen height that is covered.
            float size = fullSize * scr.height;

            // Rect and size are assigned only when they differ from the current values.
            if (scr != mCam.rect) mCam.rect = scr;
            if (mCam.orthographicSize != size) mCam.orthographicSize = size;
        }
    }
}
