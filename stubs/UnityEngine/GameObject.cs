// Stand-in for UnityEngine.GameObject: active flag, layer, components and SendMessage.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public enum SendMessageOptions { RequireReceiver = 0, DontRequireReceiver = 1 }

	public sealed class GameObject : Object
	{
		internal readonly List<Component> mComponents = new List<Component>();
		internal bool mActive = true;
		internal int mLayer;
		internal bool mDontDestroy;
		/// True for prefab templates and every object under one: no messages, not in the scene.
		internal bool isPrefab;
		readonly Transform mTransform;

		public GameObject() : this("New Game Object") { }

		public GameObject(string name)
		{
			mName = name;
			mTransform = new Transform();
			attach(mTransform);
			World.sObjects.Add(this);
		}

		internal void attach(Component c)
		{
			c.mGameObject = this;
			mComponents.Add(c);
			if (c is MonoBehaviour mb && !isPrefab) World.sBehaviours.Add(mb);
		}

		public Transform transform { get { return mTransform; } }
		/// <summary>
		/// No range check here; Unity rejects layers outside 0 to 31.
		/// </summary>
		public int layer { get { return mLayer; } set { mLayer = value; } }
		public bool activeSelf { get { return mActive; } }
		public bool activeInHierarchy
		{
			get { return mActive && !mDestroyed && (mTransform.mParent == null || mTransform.mParent.gameObject.activeInHierarchy); }
		}

		public void SetActive(bool value)
		{
			if (mActive == value) return;
			mActive = value;
			World.refresh(this);
		}

		public T AddComponent<T>() where T : Component { return (T)addComponent(typeof(T)); }

		internal Component addComponent(Type type)
		{
			foreach (RequireComponent rc in type.GetCustomAttributes(typeof(RequireComponent), true))
				if (rc.m_Type0 != null && getComponent(rc.m_Type0) == null) addComponent(rc.m_Type0);
			var c = (Component)Activator.CreateInstance(type, true);
			attach(c);
			if (c is MonoBehaviour mb) World.updateState(mb);
			return c;
		}

		internal Component getComponent(Type type)
		{
			foreach (Component c in mComponents) if (type.IsInstanceOfType(c) && !c.mDestroyed) return c;
			return null;
		}

		public T GetComponent<T>() { return (T)(object)getComponent(typeof(T)); }

		public T GetComponentInChildren<T>()
		{
			if (!activeInHierarchy) return default(T);
			T found = GetComponent<T>();
			if (found != null) return found;
			foreach (Transform child in mTransform.mChildren)
			{
				found = child.gameObject.GetComponentInChildren<T>();
				if (found != null) return found;
			}
			return default(T);
		}

		public T[] GetComponentsInChildren<T>() { return GetComponentsInChildren<T>(false); }

		public T[] GetComponentsInChildren<T>(bool includeInactive)
		{
			var list = new List<T>();
			collect(list, includeInactive);
			return list.ToArray();
		}

		void collect<T>(List<T> list, bool includeInactive)
		{
			if (!includeInactive && !activeInHierarchy) return;
			foreach (Component c in mComponents) if (c is T t && !c.mDestroyed) list.Add(t);
			foreach (Transform child in mTransform.mChildren) child.gameObject.collect(list, includeInactive);
		}

		/// <summary>
		/// Inactive ancestors are searched too, unlike Unity's default GetComponentInParent, which
		/// skips inactive objects.
		/// </summary>
		internal T GetComponentInParent<T>()
		{
			for (Transform t = mTransform; t != null; t = t.mParent)
			{
				T found = t.gameObject.GetComponent<T>();
				if (found != null) return found;
			}
			return default(T);
		}

		public void SendMessage(string methodName) { SendMessage(methodName, null, SendMessageOptions.RequireReceiver); }

		public void SendMessage(string methodName, object value, SendMessageOptions options)
		{
			bool received = false;
			foreach (Component c in mComponents.ToArray())
			{
				if (!(c is MonoBehaviour mb) || c.mDestroyed) continue;
				MethodInfo m = World.findMethod(mb.GetType(), methodName, -1);
				if (m == null) continue;
				received = true;
				World.invoke(mb, m, m.GetParameters().Length == 1 ? new object[] { value } : null);
			}
			if (!received && options == SendMessageOptions.RequireReceiver)
				Debug.LogError("SendMessage " + methodName + " has no receiver!");
		}
	}

	public class Component : Object
	{
		internal GameObject mGameObject;

		public GameObject gameObject { get { return mGameObject; } }
		public Transform transform { get { return mGameObject.transform; } }
		internal override string getName() { return mGameObject.mName; }
		internal override void setName(string value) { mGameObject.mName = value; }

		public T GetComponent<T>() { return mGameObject.GetComponent<T>(); }
		public T GetComponentInChildren<T>() { return mGameObject.GetComponentInChildren<T>(); }
		public T GetComponentInParent<T>() { return mGameObject.GetComponentInParent<T>(); }
		public T[] GetComponentsInChildren<T>() { return mGameObject.GetComponentsInChildren<T>(false); }
		public T[] GetComponentsInChildren<T>(bool includeInactive) { return mGameObject.GetComponentsInChildren<T>(includeInactive); }
	}

	public class Behaviour : Component
	{
		internal bool mEnabled = true;

		public bool enabled
		{
			get { return mEnabled; }
			set
			{
				if (mEnabled == value) return;
				mEnabled = value;
				if (this is MonoBehaviour mb) World.updateState(mb);
			}
		}

		public bool isActiveAndEnabled { get { return mEnabled && mGameObject != null && mGameObject.activeInHierarchy; } }
	}
}
