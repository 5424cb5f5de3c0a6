// Stand-in for the Unity engine's 2D physics world (Box2D): a plain, deterministic step.
// Not part of Unity's API; the stand-in's core calls Step() once a frame after FixedUpdate and Reset() from Engine.Reset.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	internal static class Physics2DWorld
	{
		internal static readonly List<Rigidbody2D> sBodies = new List<Rigidbody2D>();
		internal static readonly List<Collider2D> sColliders = new List<Collider2D>();
		internal static readonly List<DistanceJoint2D> sJoints = new List<DistanceJoint2D>();
		static HashSet<(Collider2D, Collider2D)> sTouching = new HashSet<(Collider2D, Collider2D)>();

		internal static void Reset()
		{
			sBodies.Clear();
			sColliders.Clear();
			sJoints.Clear();
			sTouching.Clear();
		}

		static bool live(Component c)
		{
			return c != null && !c.gameObject.isPrefab && c.gameObject.activeInHierarchy;
		}

		internal static bool live(Collider2D c)
		{
			return live((Component)c) && c.enabled;
		}

		internal static void Step()
		{
			float dt = Time.fixedDeltaTime;
			sBodies.RemoveAll(b => b == null);
			sColliders.RemoveAll(c => c == null);
			sJoints.RemoveAll(j => j == null);

			List<Rigidbody2D> bodies = sBodies.FindAll(live);
			List<Vector2> starts = bodies.ConvertAll(b => b.position);
			for (int i = 0; i < bodies.Count; i++)
				bodies[i].integrate(starts[i], dt);

			foreach (DistanceJoint2D j in sJoints)
			{
				Rigidbody2D b = j.connectedBody;
				if (!live(j) || !j.enabled || !live(b)) continue;
				Vector2 anchor = j.transform.position;
				Vector2 d = b.position - anchor;
				float len = d.magnitude;
				if (len < 1e-6f) continue;
				Vector2 n = d * (1f / len);
				b.setPosition(anchor + n * j.distance);
				b.velocity = b.velocity - n * Vector2.Dot(b.velocity, n);
			}

			List<Collider2D> cols = sColliders.FindAll(live);
			List<Rigidbody2D> rbs = cols.ConvertAll(c => c.attachedRigidbody);
			var now = new HashSet<(Collider2D, Collider2D)>();
			var enters = new List<(Collider2D, Collider2D, Vector2, Vector2)>();
			for (int i = 0; i < cols.Count; i++)
			{
				for (int k = i + 1; k < cols.Count; k++)
				{
					Collider2D a = cols[i], c = cols[k];
					Rigidbody2D ra = rbs[i], rc = rbs[k];
					if ((ra == null && rc == null) || ra == rc) continue;
					bool trigger = a.isTrigger || c.isTrigger;
					// Solid contacts need a dynamic body; a kinematic or static pair gives no collision message, as in Unity.
					if (!trigger && (ra == null || ra.isKinematic) && (rc == null || rc.isKinematic)) continue;
					Vector2 point, normal;
					// Overlapping solids are only reported here: nothing pushes them apart or
					// changes their velocity, whereas Unity's physics resolves the contact.
					if (!overlap(a, c, out point, out normal)) continue;
					now.Add((a, c));
					if (!sTouching.Contains((a, c))) enters.Add((a, c, point, normal));
				}
			}
			sTouching = now;

			// Only enter messages are sent; unlike Unity, there is no OnCollisionStay2D,
			// OnCollisionExit2D, OnTriggerStay2D or OnTriggerExit2D for pairs that keep or stop
			// touching.
			foreach (var (a, c, point, normal) in enters)
			{
				if (a.isTrigger || c.isTrigger)
				{
					send(a, "OnTriggerEnter2D", c);
					send(c, "OnTriggerEnter2D", a);
				}
				else
				{
					sendCollision(a, c, point, normal);
					sendCollision(c, a, point, Vector2.zero - normal);
				}
			}
		}

		static void send(Collider2D receiver, string message, object value)
		{
			if (receiver == null) return;
			receiver.gameObject.SendMessage(message, value, SendMessageOptions.DontRequireReceiver);
			Rigidbody2D rb = receiver.attachedRigidbody;
			if (rb != null && rb.gameObject != receiver.gameObject)
				rb.gameObject.SendMessage(message, value, SendMessageOptions.DontRequireReceiver);
		}

		static void sendCollision(Collider2D receiver, Collider2D other, Vector2 point, Vector2 normal)
		{
			send(receiver, "OnCollisionEnter2D", new Collision2D(other.gameObject, new ContactPoint2D(point, normal)));
		}

		static bool overlap(Collider2D a, Collider2D c, out Vector2 point, out Vector2 normal)
		{
			return overlap(a.worldCenter(), a.worldExtents(), a is CircleCollider2D, c.worldCenter(), c.worldExtents(), c is CircleCollider2D, out point, out normal);
		}

		/// Overlap of two axis-aligned shapes (box: centre and half size; circle: centre and radius in x); normal points from a toward c.
		internal static bool overlap(Vector2 ca, Vector2 ea, bool circleA, Vector2 cc, Vector2 ec, bool circleC, out Vector2 point, out Vector2 normal)
		{
			point = normal = Vector2.zero;
			Vector2 d = cc - ca;
			float len = d.magnitude;
			if (circleA && circleC)
			{
				if (len > ea.x + ec.x) return false;
				normal = len > 1e-6f ? d * (1f / len) : new Vector2(0, 1);
				point = ca + normal * (ea.x - (ea.x + ec.x - len) * 0.5f);
				return true;
			}
			if (circleA)
			{
				if (!overlap(cc, ec, false, ca, ea, true, out point, out normal)) return false;
				normal = Vector2.zero - normal;
				return true;
			}
			if (circleC)
			{
				Vector2 q = new Vector2(MathF.Min(MathF.Max(cc.x, ca.x - ea.x), ca.x + ea.x), MathF.Min(MathF.Max(cc.y, ca.y - ea.y), ca.y + ea.y));
				Vector2 e = cc - q;
				if (e.magnitude > ec.x) return false;
				point = q;
				normal = e.magnitude > 1e-6f ? e * (1f / e.magnitude) : boxNormal(d, ea, ec);
				return true;
			}
			if (MathF.Abs(d.x) > ea.x + ec.x || MathF.Abs(d.y) > ea.y + ec.y) return false;
			point = new Vector2((MathF.Max(ca.x - ea.x, cc.x - ec.x) + MathF.Min(ca.x + ea.x, cc.x + ec.x)) * 0.5f,
				(MathF.Max(ca.y - ea.y, cc.y - ec.y) + MathF.Min(ca.y + ea.y, cc.y + ec.y)) * 0.5f);
			normal = boxNormal(d, ea, ec);
			return true;
		}

		// Axis of least penetration between boxes, signed toward the other centre.
		static Vector2 boxNormal(Vector2 d, Vector2 ea, Vector2 ec)
		{
			float ox = ea.x + ec.x - MathF.Abs(d.x), oy = ea.y + ec.y - MathF.Abs(d.y);
			if (ox < oy) return new Vector2(d.x < 0 ? -1 : 1, 0);
			return new Vector2(0, d.y < 0 ? -1 : 1);
		}
	}
}
