// Stand-in for UnityEngine.Input: the host sets keys, mouse, touches and tilt through Engine.
using System.Collections.Generic;

namespace UnityEngine
{
	public enum KeyCode { Escape = 27 }

	public enum TouchPhase { Began = 0, Stationary = 2, Ended = 3 }

	public struct Touch
	{
		public int fingerId { get; set; }
		public Vector2 position { get; set; }
		public Vector2 deltaPosition { get; }
		public float deltaTime { get; }
		public TouchPhase phase { get; set; }
	}

	public static class Input
	{
		internal static readonly HashSet<KeyCode> sKeysDown = new HashSet<KeyCode>();
		internal static readonly bool[] sButtons = new bool[3], sButtonsDown = new bool[3];
		internal static Vector3 sAcceleration;
		internal static Touch[] sTouches = new Touch[0];

		internal static void reset()
		{
			endFrame();
			System.Array.Clear(sButtons);
			sAcceleration = Vector3.zero;
			sTouches = new Touch[0];
		}

		internal static void endFrame()
		{
			sKeysDown.Clear();
			System.Array.Clear(sButtonsDown);
		}

		public static bool GetKeyDown(KeyCode key) { return sKeysDown.Contains(key); }
		public static bool GetMouseButtonDown(int button) { return sButtonsDown[button]; }
		public static Touch[] touches { get { return (Touch[])sTouches.Clone(); } }
		public static int touchCount { get { return sTouches.Length; } }
		public static Vector3 acceleration { get { return sAcceleration; } }
	}
}
