// Stand-in for UnityEngine.MonoBehaviour and the coroutine yield types.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class MonoBehaviour : Behaviour
	{
		internal bool mAwoken, mEnableSent, mStarted;
		internal readonly List<Coroutine> mCoroutines = new List<Coroutine>();

		public MonoBehaviour() { }

		public void Invoke(string methodName, float time)
		{
			World.sInvokes.Add(new World.PendingInvoke { owner = this, method = methodName, due = World.sTime + time });
		}

		public Coroutine StartCoroutine(IEnumerator routine)
		{
			if (mGameObject == null || !mGameObject.activeInHierarchy || mDestroyed)
			{
				Debug.LogError("Coroutine couldn't be started because the the game object '" + mGameObject?.mName + "' is inactive!");
				return null;
			}
			var co = new Coroutine { mOwner = this, mRoutine = routine };
			mCoroutines.Add(co);
			World.sCoroutines.Add(co);
			World.step(co);
			return co;
		}

		public void StopAllCoroutines()
		{
			foreach (Coroutine co in mCoroutines) co.mDone = true;
			mCoroutines.Clear();
		}
	}

	public sealed class Coroutine
	{
		internal MonoBehaviour mOwner;
		internal IEnumerator mRoutine;
		internal bool mDone;
		internal object mWait;
		internal int mFrame, mFixedMark;
		internal double mDue;
		internal Coroutine mWaiter;
		internal Coroutine() { }
	}

	public sealed class WaitForSeconds
	{
		internal float mSeconds;
		public WaitForSeconds(float seconds) { mSeconds = seconds; }
	}

	public sealed class WaitForEndOfFrame { }

	public sealed class WaitForFixedUpdate { }

	public class AsyncOperation
	{
		internal string mScene;
		internal float mProgress;
		internal bool mDone;
		public bool allowSceneActivation { get; set; } = true;
		public bool isDone { get { return mDone; } }
		public float progress { get { return mProgress; } }
	}
}
