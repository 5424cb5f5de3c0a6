// Stand-in for UnityEngine.Input: the host sets keys, touches and tilt through Engine; no mouse button is ever down.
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
		internal static Vector3 sAcceleration;
		internal static Touch[] sTouches = new Touch[0];

		internal static void reset()
		{
			endFrame();
			sAcceleration = Vector3.zero;
			sTouches = new Touch[0];
		}

		internal static void endFrame()
		{
			sKeysDown.Clear();
		}

		public static bool GetKeyDown(KeyCode key) { return sKeysDown.Contains(key); }
		/// <summary>
		/// Always false in this stub, unlike Unity, which reports a mouse button pressed during the
		/// frame.
		/// </summary>
		public static bool GetMouseButtonDown(int button) { return false; }
		public static Touch[] touches { get { return (Touch[])sTouches.Clone(); } }
		public static int touchCount { get { return sTouches.Length; } }
		public static Vector3 acceleration { get { return sAcceleration; } }
	}
}
