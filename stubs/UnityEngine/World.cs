// Stand-in for the Unity player loop: objects, messages, coroutines, scenes and frames.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	internal static class World
	{
		internal struct PendingInvoke { internal MonoBehaviour owner; internal string method; internal double due; }

		internal static readonly List<GameObject> sObjects = new List<GameObject>();
		internal static readonly List<MonoBehaviour> sBehaviours = new List<MonoBehaviour>();
		internal static readonly List<Coroutine> sCoroutines = new List<Coroutine>();
		internal static readonly List<PendingInvoke> sInvokes = new List<PendingInvoke>();
		internal static readonly List<Object> sToDestroy = new List<Object>();
		internal static readonly Dictionary<string, Action> sScenes = new Dictionary<string, Action>();
		internal static readonly Dictionary<string, GameObject> sPrefabs = new Dictionary<string, GameObject>();
		internal static readonly List<AsyncOperation> sLoads = new List<AsyncOperation>();
		internal static string sActiveScene = "", sPendingScene;
		/// While above zero (a scene builder or a clone is being made) new objects get no Awake/OnEnable yet.
		internal static int sDefer;
		internal static int sFrame, sFixedSteps;
		internal static double sTime, sFixedTime;
		internal static float sTimeScale = 1f, sDeltaTime = 0.02f;
		internal static bool sInFixed, sQuit;

		internal static void reset()
		{
			foreach (GameObject go in sObjects) kill(go);
			foreach (GameObject go in sPrefabs.Values) kill(go);
			sObjects.Clear(); sBehaviours.Clear(); sCoroutines.Clear(); sInvokes.Clear(); sToDestroy.Clear();
			sScenes.Clear(); sPrefabs.Clear(); sLoads.Clear();
			sActiveScene = ""; sPendingScene = null; sDefer = 0;
			sFrame = sFixedSteps = 0; sTime = sFixedTime = 0;
			sTimeScale = 1f; sDeltaTime = 0.02f; sInFixed = sQuit = false;
		}

		static void kill(GameObject go)
		{
			go.mDestroyed = true;
			foreach (Component c in go.mComponents) c.mDestroyed = true;
			foreach (Transform t in go.transform.mChildren) kill(t.gameObject);
		}

		// ---- messages ----
		static readonly Dictionary<(Type, string, int), MethodInfo> sMethods = new Dictionary<(Type, string, int), MethodInfo>();

		/// The message method (private or public, declared here or on a base class) with that many parameters (-1: 0 or 1).
		internal static MethodInfo findMethod(Type type, string name, int args)
		{
			if (sMethods.TryGetValue((type, name, args), out MethodInfo found)) return found;
			for (Type t = type; found == null && t != null && t != typeof(MonoBehaviour) && t != typeof(object); t = t.BaseType)
				foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					int n = m.GetParameters().Length;
					if (m.Name == name && !m.IsGenericMethodDefinition && (n == args || (args == -1 && n <= 1))) { found = m; break; }
				}
			return sMethods[(type, name, args)] = found;
		}

		internal static void invoke(MonoBehaviour mb, MethodInfo m, object[] args)
		{
			try
			{
				object result = m.Invoke(mb, args);
				if (result is IEnumerator routine) mb.StartCoroutine(routine);
			}
			catch (Exception e) { Debug.LogException(e is TargetInvocationException t && t.InnerException != null ? t.InnerException : e); }
		}

		internal static void send(MonoBehaviour mb, string message)
		{
			MethodInfo m = findMethod(mb.GetType(), message, 0);
			if (m != null) invoke(mb, m, null);
		}

		/// Brings one behaviour's Awake/OnEnable/OnDisable up to date with its object's state.
		internal static void updateState(MonoBehaviour mb)
		{
			GameObject go = mb.mGameObject;
			if (go.isPrefab || mb.mDestroyed) return;
			bool on = go.activeInHierarchy && mb.mEnabled;
			if (go.activeInHierarchy && sDefer == 0) awake(mb);
			if (!on) disable(mb);
			else if (sDefer == 0 && !mb.mEnableSent && mb.mEnabled && go.activeInHierarchy && !mb.mDestroyed) { mb.mEnableSent = true; send(mb, "OnEnable"); }
		}

		static void awake(MonoBehaviour mb)
		{
			if (!mb.mAwoken) { mb.mAwoken = true; send(mb, "Awake"); }
		}

		static void disable(MonoBehaviour mb)
		{
			if (mb.mEnableSent) { mb.mEnableSent = false; send(mb, "OnDisable"); }
		}

		/// Depth first over the object and its children, after an activation change.
		internal static void refresh(GameObject go)
		{
			if (go.isPrefab || go.mDestroyed) return;
			bool active = go.activeInHierarchy;
			foreach (Component c in go.mComponents.ToArray())
				if (c is MonoBehaviour mb)
				{
					if (!active) mb.StopAllCoroutines();
					updateState(mb);
				}
			foreach (Transform t in go.transform.mChildren.ToArray()) refresh(t.gameObject);
		}

		internal static void makeTemplate(GameObject go)
		{
			go.isPrefab = true;
			sObjects.Remove(go);
			foreach (Component c in go.mComponents) if (c is MonoBehaviour mb) sBehaviours.Remove(mb);
			foreach (Transform t in go.transform.mChildren) makeTemplate(t.gameObject);
		}

		// ---- destruction ----
		internal static void destroyLater(Object obj)
		{
			if (!Object.isNull(obj) && !sToDestroy.Contains(obj)) sToDestroy.Add(obj);
		}

		internal static void destroyNow(Object obj)
		{
			if (Object.isNull(obj)) return;
			if (obj is GameObject go)
			{
				go.transform.mParent?.mChildren.Remove(go.transform);
				go.transform.mParent = null;
				destroyTree(go);
			}
			else if (obj is Transform) Debug.LogError("Destroying the transform component is not permitted.");
			else if (obj is Component c)
			{
				if (c is MonoBehaviour mb) finish(mb);
				c.mDestroyed = true;
				c.mGameObject.mComponents.Remove(c);
			}
			else obj.mDestroyed = true;
		}

		static void destroyTree(GameObject go)
		{
			foreach (Component c in go.mComponents.ToArray()) if (c is MonoBehaviour mb) finish(mb);
			foreach (Transform t in go.transform.mChildren.ToArray()) destroyTree(t.gameObject);
			go.mDestroyed = true;
			foreach (Component c in go.mComponents) c.mDestroyed = true;
		}

		static void finish(MonoBehaviour mb)
		{
			mb.StopAllCoroutines();
			disable(mb);
			if (mb.mAwoken && !mb.mDestroyed && !mb.mGameObject.isPrefab) send(mb, "OnDestroy");
			mb.mDestroyed = true;
		}

		// ---- coroutines ----
		internal static void step(Coroutine co)
		{
			if (co.mDone) return;
			bool more;
			try { more = co.mRoutine.MoveNext(); }
			catch (Exception e) { Debug.LogException(e); more = false; }
			if (co.mDone) return;
			if (!more)
			{
				co.mDone = true;
				co.mOwner.mCoroutines.Remove(co);
				Coroutine waiter = co.mWaiter;
				if (waiter != null && !waiter.mDone && waiter.mWait == co) step(waiter);
				return;
			}
			object y = co.mRoutine.Current;
			if (y is IEnumerator nested) y = co.mOwner.StartCoroutine(nested);
			co.mWait = y;
			co.mFrame = sFrame;
			co.mFixedMark = sFixedSteps;
			if (y is WaitForSeconds w) co.mDue = sTime + w.mSeconds - 1e-5;
			if (y is Coroutine child) child.mWaiter = co;
		}

		static bool ready(Coroutine co)
		{
			if (sFrame <= co.mFrame) return false;
			switch (co.mWait)
			{
				case WaitForSeconds _: return sTime >= co.mDue;
				case Coroutine child: return child.mDone;
				case AsyncOperation op: return op.mDone;
				case WaitForEndOfFrame _: return false;
				case WaitForFixedUpdate _: return false;
				default: return true;
			}
		}

		static void runCoroutines(Func<Coroutine, bool> due)
		{
			foreach (Coroutine co in sCoroutines.ToArray())
				if (!co.mDone && !co.mOwner.mDestroyed && due(co)) step(co);
			sCoroutines.RemoveAll(c => c.mDone);
		}

		// ---- frames ----
		static bool live(MonoBehaviour mb) { return !mb.mDestroyed && mb.mEnabled && mb.mGameObject.activeInHierarchy; }

		static void update(string message)
		{
			foreach (MonoBehaviour mb in sBehaviours.ToArray())
				if (mb.mStarted && live(mb)) send(mb, message);
		}

		/// <summary>
		/// Each call advances time by exactly 0.02 s times timeScale and runs one fixed step, or
		/// none while timeScale is 0. Unity's frames take real time and can run several fixed steps
		/// or none.
		/// </summary>
		internal static void frame()
		{
			sFrame++;
			sDeltaTime = 0.02f * sTimeScale;
			sTime += sDeltaTime;

			foreach (MonoBehaviour mb in sBehaviours.ToArray())
				if (!mb.mStarted && mb.mAwoken && live(mb)) { mb.mStarted = true; send(mb, "Start"); }

			if (sTimeScale > 0)
			{
				sInFixed = true;
				sFixedTime += 0.02;
				update("FixedUpdate");
				sInFixed = false;
				Physics2DWorld.Step();
				sFixedSteps++;
				runCoroutines(co => co.mWait is WaitForFixedUpdate && co.mFixedMark < sFixedSteps);
			}

			update("Update");

			foreach (PendingInvoke inv in sInvokes.ToArray())
			{
				if (inv.due > sTime + 1e-5) continue;
				sInvokes.Remove(inv);
				if (inv.owner.mDestroyed) continue;
				MethodInfo m = findMethod(inv.owner.GetType(), inv.method, 0);
				if (m != null) invoke(inv.owner, m, null);
				else Debug.LogError("Trying to Invoke method: " + inv.owner.GetType().Name + "." + inv.method + " couldn't be called.");
			}

			runCoroutines(ready);
			update("LateUpdate");
			runCoroutines(co => co.mWait is WaitForEndOfFrame);

			while (sToDestroy.Count > 0)
			{
				Object o = sToDestroy[0];
				sToDestroy.RemoveAt(0);
				destroyNow(o);
			}

			if (sPendingScene != null) { string s = sPendingScene; sPendingScene = null; loadScene(s); }
			foreach (AsyncOperation op in sLoads.ToArray())
			{
				if (!op.allowSceneActivation) { op.mProgress = 0.9f; continue; }
				sLoads.Remove(op);
				// A load that may activate finishes within this one frame() call, loading at once,
				// rather than in the background over frames as in Unity.
				loadScene(op.mScene);
				op.mProgress = 1f;
				op.mDone = true;
			}
			purge();
			Input.endFrame();
		}

		static void purge()
		{
			sObjects.RemoveAll(o => o.mDestroyed);
			sBehaviours.RemoveAll(b => b.mDestroyed);
			sCoroutines.RemoveAll(c => c.mDone);
			sInvokes.RemoveAll(i => i.owner.mDestroyed);
		}

		// ---- scenes ----
		internal static bool hasScene(string name)
		{
			if (sScenes.ContainsKey(name)) return true;
			Debug.LogError("Scene '" + name + "' couldn't be loaded because it has not been added to the build settings.");
			return false;
		}

		static void loadScene(string name)
		{
			foreach (GameObject go in sObjects.ToArray())
				if (!go.mDestroyed && go.transform.mParent == null && !go.mDontDestroy) destroyNow(go);
			sToDestroy.RemoveAll(o => Object.isNull(o));
			purge();
			sActiveScene = name;
			sDefer++;
			try { sScenes[name](); }
			finally { sDefer--; }
			// Awake then OnEnable for each behaviour of the new scene's active objects, depth first in creation order.
			foreach (GameObject go in sObjects.FindAll(o => o.transform.mParent == null)) refresh(go);
		}
	}
}
