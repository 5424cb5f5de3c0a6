// Stand-in for 2D Toolkit's tk2dCamera: a zoom over the Camera on the same object.
using UnityEngine;

public class tk2dCameraSettings
{
    public float orthographicPixelsPerMeter = 100;
}

public class tk2dCamera : MonoBehaviour
{
    [SerializeField] float mZoomFactor = 1;
    // Orthographic size at zoom 1, taken from the Camera the first time it is needed.
    [SerializeField] float mBaseSize;

    public tk2dCameraSettings CameraSettings { get; } = new tk2dCameraSettings();

    public float ZoomFactor {
        get { return mZoomFactor; }
        set {
            float baseSize = BaseSize;
            mZoomFactor = value;
            GetComponent<Camera>().orthographicSize = baseSize / value;
        }
    }

    float BaseSize {
        get {
            if (mBaseSize <= 0) mBaseSize = GetComponent<Camera>().orthographicSize * mZoomFactor;
            return mBaseSize;
        }
    }

    /// <summary>
    /// The visible area in world units, centred on the camera.
    /// </summary>
    public Rect ScreenExtents {
        get {
            float height = 2 * GetComponent<Camera>().orthographicSize;
            float width = height * Screen.width / Screen.height;
            return new Rect(-width / 2, -height / 2, width, height);
        }
    }
}
