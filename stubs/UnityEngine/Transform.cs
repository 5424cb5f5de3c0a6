// Stand-in for UnityEngine.Transform: the hierarchy and local/world placement.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Transform : Component, IEnumerable
	{
		internal Transform mParent;
		internal readonly List<Transform> mChildren = new List<Transform>();
		internal Vector3 mLocalPosition;
		internal Quaternion mLocalRotation = Quaternion.identity;
		internal Vector3 mLocalScale = Vector3.one;

		internal Transform() { }

		/// True from the start and nothing here resets it (as in Unity, only scripts clear it; ours never do).
		public bool hasChanged { get { return true; } }

		public Vector3 localPosition { get { return mLocalPosition; } set { mLocalPosition = value; } }
		public Quaternion localRotation { get { return mLocalRotation; } set { mLocalRotation = value; } }
		public Vector3 localScale { get { return mLocalScale; } set { mLocalScale = value; } }

		public Vector3 position
		{
			get { return mParent == null ? mLocalPosition : mParent.TransformPoint(mLocalPosition); }
			set { localPosition = mParent == null ? value : mParent.InverseTransformPoint(value); }
		}

		public Quaternion rotation
		{
			get { return mParent == null ? mLocalRotation : mParent.rotation * mLocalRotation; }
			set { localRotation = mParent == null ? value : Quaternion.Inverse(mParent.rotation) * value; }
		}

		public Vector3 lossyScale
		{
			get { return mParent == null ? mLocalScale : Vector3.Scale(mParent.lossyScale, mLocalScale); }
		}

		public Vector3 up { get { return rotation * Vector3.up; } }
		public Transform root { get { Transform t = this; while (t.mParent != null) t = t.mParent; return t; } }

		public Vector3 TransformPoint(Vector3 position)
		{
			Vector3 p = mLocalPosition + mLocalRotation * Vector3.Scale(mLocalScale, position);
			return mParent == null ? p : mParent.TransformPoint(p);
		}

		public Vector3 InverseTransformPoint(Vector3 position)
		{
			Vector3 p = mParent == null ? position : mParent.InverseTransformPoint(position);
			p = Quaternion.Inverse(mLocalRotation) * (p - mLocalPosition);
			return new Vector3(div(p.x, mLocalScale.x), div(p.y, mLocalScale.y), div(p.z, mLocalScale.z));
		}

		static float div(float a, float b) { return b == 0 ? 0 : a / b; }

		public void Translate(float x, float y, float z) { position = position + rotation * new Vector3(x, y, z); }

		public Transform parent { get { return mParent; } set { SetParent(value, true); } }

		public void SetParent(Transform parent, bool worldPositionStays)
		{
			if (parent == mParent) return;
			for (Transform t = parent; t != null; t = t.mParent) if (t == this) return;
			Vector3 pos = position, scale = lossyScale;
			Quaternion rot = rotation;
			mParent?.mChildren.Remove(this);
			mParent = parent;
			parent?.mChildren.Add(this);
			if (worldPositionStays)
			{
				position = pos;
				rotation = rot;
				Vector3 ps = parent == null ? Vector3.one : parent.lossyScale;
				localScale = new Vector3(div(scale.x, ps.x), div(scale.y, ps.y), div(scale.z, ps.z));
			}
			if (parent != null && parent.gameObject.isPrefab && !gameObject.isPrefab) World.makeTemplate(gameObject);
			World.refresh(gameObject);
		}

		public int childCount { get { return mChildren.Count; } }
		/// <summary>
		/// An index out of range throws ArgumentOutOfRangeException here, where Unity throws
		/// UnityException.
		/// </summary>
		public Transform GetChild(int index) { return mChildren[index]; }

		public Transform Find(string name)
		{
			Transform t = this;
			foreach (string part in name.Split('/'))
			{
				Transform next = null;
				foreach (Transform c in t.mChildren) if (c.gameObject.mName == part) { next = c; break; }
				if (next == null) return null;
				t = next;
			}
			return t;
		}

		public Transform FindChild(string name) { return Find(name); }

		/// <summary>
		/// Enumerates a copy of the children; Unity's enumerator reads them by index as it goes, so
		/// changes made during the loop show there.
		/// </summary>
		public IEnumerator GetEnumerator() { return new List<Transform>(mChildren).GetEnumerator(); }
	}
}
