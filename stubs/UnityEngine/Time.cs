// Stand-in for UnityEngine.Time: simulated frames of 0.02 s (scaled by timeScale), one fixed step a frame.
namespace UnityEngine
{
	public static class Time
	{
		public static float time { get { return (float)(World.sInFixed ? World.sFixedTime : World.sTime); } }
		public static float deltaTime { get { return World.sInFixed ? fixedDeltaTime : World.sDeltaTime; } }
		public static float timeScale { get { return World.sTimeScale; } set { World.sTimeScale = value < 0 ? 0 : value; } }
		public static float fixedDeltaTime { get { return 0.02f; } }
		public static float fixedTime { get { return (float)World.sFixedTime; } }
		public static float unscaledDeltaTime { get { return 0.02f; } }
		/// <summary>
		/// Counts simulated 0.02 s frames, not wall-clock time as in Unity.
		/// </summary>
		public static float realtimeSinceStartup { get { return (float)(World.sFrame * 0.02); } }
		public static float maximumDeltaTime { get { return 0.3333333f; } }
		public static int frameCount { get { return World.sFrame; } }
	}
}
