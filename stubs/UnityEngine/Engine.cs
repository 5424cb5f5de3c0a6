// Not part of Unity: the host-facing controls of the engine stand-in.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public static class Engine
	{
		/// Raised at the start of Reset(); stand-ins clear their statics.
		public static event Action OnReset;

		/// A clean world: every object gone without messages; scenes, prefabs, layers, input, time, PlayerPrefs cache and quit flag cleared.
		public static void Reset()
		{
			OnReset?.Invoke();
			World.reset();
			LayerMask.sNames = new string[0];
			Input.reset();
			PlayerPrefs.sPrefs = null;
			Resources.sCache.Clear();
			Random.InitState(0);
			Screen.sWidth = 1280; Screen.sHeight = 720; Screen.sFullScreen = true;
			Physics2DWorld.Reset();
		}

		public static void RegisterScene(string name, Action build) { World.sScenes[name] = build; }

		/// A template root outside every scene; Resources.Load<GameObject>(resourcesPath) returns it.
		public static GameObject CreatePrefab(string resourcesPath)
		{
			int slash = resourcesPath.LastIndexOf('/');
			var go = new GameObject(resourcesPath.Substring(slash + 1));
			World.makeTemplate(go);
			World.sPrefabs[resourcesPath] = go;
			return go;
		}

		public static void SetLayerNames(params string[] names) { LayerMask.sNames = (string[])names.Clone(); }

		public static void Step() { World.frame(); }

		public static void Run(float seconds)
		{
			int frames = (int)Math.Ceiling(seconds / 0.02 - 1e-4);
			for (int i = 0; i < frames; i++) World.frame();
		}

		public static void PressKey(KeyCode key) { Input.sKeysDown.Add(key); }

		public static void SetTouches(params Touch[] touches) { Input.sTouches = (Touch[])touches.Clone(); }
		public static void SetAcceleration(Vector3 acceleration) { Input.sAcceleration = acceleration; }
		public static void SetPersistentDataPath(string path) { Application.sPersistentDataPath = path; PlayerPrefs.sPrefs = null; }

		/// OnApplicationPause(paused) on every live behaviour.
		public static void SendApplicationPause(bool paused)
		{
			foreach (MonoBehaviour mb in World.sBehaviours.ToArray())
			{
				if (mb.mDestroyed || !mb.mAwoken || !mb.mGameObject.activeInHierarchy) continue;
				var m = World.findMethod(mb.GetType(), "OnApplicationPause", 1);
				if (m != null) World.invoke(mb, m, new object[] { paused });
			}
		}

		public static bool QuitRequested { get { return World.sQuit; } }

		/// Every live non-template object (inactive and DontDestroyOnLoad ones too), in creation order.
		public static IEnumerable<GameObject> SceneObjects { get { return World.sObjects.FindAll(o => !o.mDestroyed); } }
	}
}
