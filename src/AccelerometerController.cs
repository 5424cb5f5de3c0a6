using UnityEngine;

/// <summary>
/// Device tilt relative to the tilt stored at the last recalibration.
/// </summary>
public class AccelerometerController : MonoBehaviour
{
    public void recalibrate()
    {
        ProgressTracker.Instance.AccelerometerCalibration = Input.acceleration;
    }

    public Vector3 getAnalogValue()
    {
        return Input.acceleration - ProgressTracker.Instance.AccelerometerCalibration;
    }
}
