/*
 * Time source and sprite animator for UI that keep running when Time.timeScale is near zero, plus
 * a touch record. tk2dUITime.deltaTime changes only when Init or Update is called, and it is 1/60
 * until then. tk2dUISpriteAnimator advances its animation by that value instead of scaled game
 * time.
 */
using UnityEngine;

[AddComponentMenu("2D Toolkit/UI/Core/tk2dUISpriteAnimator")]

public class tk2dUISpriteAnimator : tk2dSpriteAnimator {
    public override void LateUpdate() {
        UpdateAnimation(tk2dUITime.deltaTime);
    }
}

public static class tk2dUITime {
    private static double lastRealTime = 0.0;
    private static float _deltaTime = 1.0f / 60.0f;
    public static float deltaTime { get { return _deltaTime; } }

    public static void Init() {
        lastRealTime = Time.realtimeSinceStartup;
        // Seeds the delta with Time.maximumDeltaTime until the first Update.
        _deltaTime = Time.maximumDeltaTime;
    }

    public static void Update() {
        float curRealTime = Time.realtimeSinceStartup;
        // When paused, real elapsed time is used but capped at 1/15 s. Otherwise scaled delta
        // divided by timeScale recovers unscaled time: 0.008 at scale 0.5 gives 0.016.
        if (Time.timeScale < 0.001f) {
            _deltaTime = Mathf.Min(1.0f / 15.0f, (float)(curRealTime - lastRealTime));
        } else {
            _deltaTime = Time.deltaTime / Time.timeScale;
        }
        lastRealTime = curRealTime;
    }
}

// Describes the touch
public struct tk2dUITouch {
	/// <summary>
	/// Finger id used for touches that come from the mouse.
	/// </summary>
	public const int MOUSE_POINTER_FINGER_ID = 9999;

	/// <summary>
	/// The this() call gives every field a default first; without it the struct's auto-property
	/// setters could not be used in the constructor.
	/// </summary>
	public tk2dUITouch(TouchPhase _phase, int _fingerId, Vector2 _position, Vector2 _deltaPosition, float _deltaTime) : this() {
		phase = _phase;
		fingerId = _fingerId;
		position = _position;
		deltaPosition = _deltaPosition;
		deltaTime = _deltaTime;
	}

	public tk2dUITouch(Touch touch) : this() {
		phase = touch.phase;
		fingerId = touch.fingerId;
		position = touch.position;
		deltaPosition = touch.deltaPosition;
		deltaTime = touch.deltaTime;
	}

	public TouchPhase phase { get; private set; }
	public int fingerId { get; private set; }
	public Vector2 position { get; private set; }
	public Vector2 deltaPosition { get; private set; }
	public float deltaTime { get; private set; }

	public override string ToString () {
		return phase.ToString() + "," + fingerId + "," + position + "," + deltaPosition + "," + deltaTime;
	}
}
