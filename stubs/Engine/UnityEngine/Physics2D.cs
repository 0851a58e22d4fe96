// Stand-in for Unity's 2D physics (Unity engine is not available here): a non-kinematic Rigidbody2D falls under
// gravity; when its collider starts to overlap another, OnTriggerEnter2D (trigger) or OnCollisionEnter2D (solid,
// and the body bounces off) is sent once. Boxes are axis-aligned; nothing more is simulated.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Rigidbody2D : Component
	{
		public bool isKinematic;
		public float gravityScale = 1f;
		public Vector2 velocity;
	}

	public abstract class Collider2D : Behaviour
	{
		public bool isTrigger;
		public Vector2 offset;
		public Rigidbody2D attachedRigidbody { get { return GetComponentInParent<Rigidbody2D>(); } }
	}

	public class BoxCollider2D : Collider2D
	{
		public Vector2 size = new Vector2(1f, 1f);
	}

	public class CircleCollider2D : Collider2D
	{
		public float radius = 0.5f;
	}

	/// <summary>
	/// This carries no contact, collider or rigidbody data; Unity's Collision2D reports them for
	/// the collision.
	/// </summary>
	public class Collision2D { }

	public static class Physics2D
	{
		public static Vector2 gravity = new Vector2(0f, -9.81f);
		const float Bounce = 0.5f;
		static readonly HashSet<(Collider2D, Collider2D)> s_Touching = new HashSet<(Collider2D, Collider2D)>();

		internal static void Reset() { gravity = new Vector2(0f, -9.81f); s_Touching.Clear(); }

		static bool Dynamic(Rigidbody2D b) { return b != null && !b.isKinematic; }

		internal static void Step(float dt)
		{
			List<Collider2D> cols = new List<Collider2D>();
			foreach (Rigidbody2D b in Object.FindObjectsOfType<Rigidbody2D>())
				if (!b.isKinematic)
				{
					b.velocity += gravity * (b.gravityScale * dt);
					b.transform.position += (Vector3)(b.velocity * dt);
				}
			foreach (Collider2D c in Object.FindObjectsOfType<Collider2D>()) if (c.enabled) cols.Add(c);
			s_Touching.RemoveWhere(p => !cols.Contains(p.Item1) || !cols.Contains(p.Item2));
			for (int i = 0; i < cols.Count; i++)
				for (int j = i + 1; j < cols.Count; j++)
				{
					Collider2D a = cols[i], b = cols[j];
					Rigidbody2D ra = a.attachedRigidbody, rb = b.attachedRigidbody;
					if (ra == rb || !Dynamic(ra) && !Dynamic(rb)) continue;
					Vector2 n = Vector2.zero;
					float depth = 0;
					bool hit = a.enabled && b.enabled && a.gameObject.activeInHierarchy && b.gameObject.activeInHierarchy && Overlap(a, b, out n, out depth);
					// Leaving an overlap sends nothing; Unity sends OnTriggerExit2D or
					// OnCollisionExit2D at this point.
					if (!hit) { s_Touching.Remove((a, b)); continue; }
					bool entered = s_Touching.Add((a, b));
					if (a.isTrigger || b.isTrigger)
					{
						if (!entered) continue;
						Engine.SendToObject(a.gameObject, "OnTriggerEnter2D", b);
						Engine.SendToObject(b.gameObject, "OnTriggerEnter2D", a);
						continue;
					}
					if (Dynamic(ra)) Push(ra, n, Dynamic(rb) ? depth / 2 : depth);
					if (Dynamic(rb)) Push(rb, -n, Dynamic(ra) ? depth / 2 : depth);
					if (!entered) continue;
					Engine.SendToObject(a.gameObject, "OnCollisionEnter2D", new Collision2D());
					Engine.SendToObject(b.gameObject, "OnCollisionEnter2D", new Collision2D());
				}
		}

		// Moves the body out along n (pointing away from the other collider) and reflects its velocity, damped.
		static void Push(Rigidbody2D body, Vector2 n, float depth)
		{
			body.transform.position += (Vector3)(n * depth);
			float vn = body.velocity.x * n.x + body.velocity.y * n.y;
			// A slow impact (about what gravity adds in a few frames) comes to rest instead of bouncing.
			float rest = gravity.magnitude * Math.Abs(body.gravityScale) * Time.deltaTime * 3;
			if (vn < 0) body.velocity -= n * ((-vn < rest ? 1 : 1 + Bounce) * vn);
		}

		struct Shape { public Vector2 c, h; public float r; public bool circle; }

		static Shape Of(Collider2D col)
		{
			Vector3 s = col.transform.lossyScale;
			Shape sh = new Shape { c = col.transform.TransformPoint(col.offset) };
			CircleCollider2D cc = col as CircleCollider2D;
			if (cc != null) { sh.circle = true; sh.r = cc.radius * Math.Max(Math.Abs(s.x), Math.Abs(s.y)); sh.h = new Vector2(sh.r, sh.r); }
			else { Vector2 size = ((BoxCollider2D)col).size; sh.h = new Vector2(size.x * Math.Abs(s.x) / 2, size.y * Math.Abs(s.y) / 2); }
			return sh;
		}

		// Overlap of two colliders; n points from b towards a.
		static bool Overlap(Collider2D ca, Collider2D cb, out Vector2 n, out float depth)
		{
			Shape a = Of(ca), b = Of(cb);
			n = Vector2.zero;
			depth = 0;
			if (a.circle && b.circle)
			{
				Vector2 d = a.c - b.c;
				float dist = d.magnitude;
				depth = a.r + b.r - dist;
				n = dist > 1e-6f ? d / dist : new Vector2(0, 1);
				return depth > 0;
			}
			if (a.circle != b.circle)
			{
				Shape c = a.circle ? a : b, box = a.circle ? b : a;
				Vector2 q = new Vector2(Math.Clamp(c.c.x, box.c.x - box.h.x, box.c.x + box.h.x), Math.Clamp(c.c.y, box.c.y - box.h.y, box.c.y + box.h.y));
				Vector2 d = c.c - q;
				float dist = d.magnitude;
				if (dist > 1e-6f)
				{
					depth = c.r - dist;
					n = a.circle ? d / dist : -d / dist;
					return depth > 0;
				}
			}
			float dx = a.c.x - b.c.x, dy = a.c.y - b.c.y;
			float px = a.h.x + b.h.x - Math.Abs(dx), py = a.h.y + b.h.y - Math.Abs(dy);
			if (px <= 0 || py <= 0) return false;
			if (px < py) { n = new Vector2(dx < 0 ? -1 : 1, 0); depth = px; }
			else { n = new Vector2(0, dy < 0 ? -1 : 1); depth = py; }
			return true;
		}
	}
}
