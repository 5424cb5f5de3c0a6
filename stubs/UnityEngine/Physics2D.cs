// Stand-in for the Unity engine's 2D physics API: Rigidbody2D, colliders, joints, collision data and Physics2D queries.
// The simulation itself is in Physics2DWorld.cs.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum ForceMode2D { Force, Impulse }

	public sealed class Rigidbody2D : Component
	{
		public float gravityScale { get; set; } = 1f;
		public float mass { get; set; } = 1f;
		public bool isKinematic { get; set; }
		public Vector2 velocity { get; set; }
		public float angularVelocity { get; set; }
		Vector2 mForce;
		float mRotation;
		float? mMoveRotation;

		public Rigidbody2D() { Physics2DWorld.sBodies.Add(this); }

		public Vector2 position { get { return transform.position; } }

		public float rotation
		{
			get { return mRotation; }
			set { mRotation = value; transform.rotation = Quaternion.Euler(0, 0, value); }
		}

		public void AddForce(Vector2 force) { AddForce(force, ForceMode2D.Force); }

		public void AddForce(Vector2 force, ForceMode2D mode)
		{
			if (mode == ForceMode2D.Impulse) velocity = velocity + force * (1f / mass);
			else mForce = mForce + force;
		}

		/// Turns the body to the angle (degrees) at the next physics step.
		public void MoveRotation(float angle)
		{
			mMoveRotation = angle;
		}

		internal void setPosition(Vector2 p)
		{
			Vector3 t = transform.position;
			transform.position = new Vector3(p.x, p.y, t.z);
		}

		// One step of semi-implicit Euler from the body's position at the start of the step; forces divide by the mass, gravity doesn't.
		internal void integrate(Vector2 start, float dt)
		{
			if (!isKinematic)
				velocity = velocity + (new Vector2(0, -9.81f * gravityScale) + mForce * (1f / mass)) * dt;
			mForce = Vector2.zero;
			if (velocity.x != 0 || velocity.y != 0) setPosition(start + velocity * dt);
			if (mMoveRotation != null) rotation = mMoveRotation.Value;
			else if (angularVelocity != 0) rotation = mRotation + angularVelocity * dt;
			mMoveRotation = null;
		}
	}

	public class Collider2D : Behaviour
	{
		public Vector2 offset { get; }
		public bool isTrigger { get; set; }

		public Collider2D() { Physics2DWorld.sColliders.Add(this); }

		internal Rigidbody2D attachedRigidbody { get { return GetComponentInParent<Rigidbody2D>(); } }

		internal Vector2 worldScale()
		{
			Vector3 s = transform.lossyScale;
			return new Vector2(MathF.Abs(s.x), MathF.Abs(s.y));
		}

		internal Vector2 worldCenter()
		{
			Vector2 s = worldScale();
			return (Vector2)transform.position + new Vector2(offset.x * s.x, offset.y * s.y);
		}

		// Half size of a box, or the radius (in x and y) of a circle.
		internal virtual Vector2 worldExtents() { return Vector2.zero; }
	}

	public sealed class BoxCollider2D : Collider2D
	{
		public Vector2 size { get; set; } = new Vector2(1, 1);

		internal override Vector2 worldExtents()
		{
			Vector2 s = worldScale();
			return new Vector2(size.x * s.x * 0.5f, size.y * s.y * 0.5f);
		}
	}

	public sealed class CircleCollider2D : Collider2D
	{
		public float radius { get; set; } = 0.5f;

		internal override Vector2 worldExtents()
		{
			Vector2 s = worldScale();
			float r = radius * MathF.Max(s.x, s.y);
			return new Vector2(r, r);
		}
	}

	public struct ContactPoint2D
	{
		internal ContactPoint2D(Vector2 point, Vector2 normal) { this.point = point; this.normal = normal; }
		public Vector2 point { get; }
		/// Points from the receiving collider toward the other one.
		public Vector2 normal { get; }
	}

	public class Collision2D
	{
		internal Collision2D(GameObject other, ContactPoint2D contact) { gameObject = other; contacts = new[] { contact }; }
		/// The other object of the collision.
		public GameObject gameObject { get; }
		public ContactPoint2D[] contacts { get; }
	}

	public class Joint2D : Behaviour
	{
		public Rigidbody2D connectedBody { get; set; }
	}

	/// Keeps connectedBody at distance from this object's position.
	public sealed class DistanceJoint2D : Joint2D
	{
		public float distance { get; set; } = 1f;

		public DistanceJoint2D() { Physics2DWorld.sJoints.Add(this); }
	}

	public class Physics2D
	{
		public static Collider2D[] OverlapCircleAll(Vector2 point, float radius, int layerMask)
		{
			var hits = new List<Collider2D>();
			foreach (Collider2D c in Physics2DWorld.sColliders)
			{
				Vector2 p, n;
				if (Physics2DWorld.live(c) && (layerMask & (1 << c.gameObject.layer)) != 0
					&& Physics2DWorld.overlap(point, new Vector2(radius, radius), true, c.worldCenter(), c.worldExtents(), c is CircleCollider2D, out p, out n))
					hits.Add(c);
			}
			return hits.ToArray();
		}
	}
}
