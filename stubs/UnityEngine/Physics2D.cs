// Stand-in for Unity 4's 2D physics: plain. Bodies fall until they would overlap a collider below,
// then rest on its top; touching colliders on colliding layers get OnCollisionEnter2D and
// OnCollisionExit2D. No rotation, no friction, no sideways pushes.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Collider2D : Behaviour
	{
		internal virtual Vector2 Size { get { return Vector2.zero; } }

		internal Vector2 Min { get { Vector2 half = Half; return (Vector2)transform.position - half; } }
		internal Vector2 Max { get { Vector2 half = Half; return (Vector2)transform.position + half; } }

		Vector2 Half
		{
			get
			{
				Vector3 s = transform.localScale;
				return new Vector2(Size.x * Math.Abs(s.x) / 2, Size.y * Math.Abs(s.y) / 2);
			}
		}

		internal bool Live { get { return enabled && !destroyed && gameObject.activeInHierarchy; } }
	}

	public sealed class BoxCollider2D : Collider2D
	{
		public Vector2 size = new Vector2(1, 1);
		internal override Vector2 Size { get { return size; } }
	}

	public sealed class CircleCollider2D : Collider2D
	{
		public float radius = 0.5f;
		internal override Vector2 Size { get { return new Vector2(radius * 2, radius * 2); } }
	}

	public sealed class Rigidbody2D : Component
	{
		public Vector2 velocity;

		/// <summary>Taken as an impulse over one 0.02 s physics step on a unit mass.</summary>
		public void AddForce(Vector2 force) { velocity = velocity + force * 0.02f; }
	}

	public sealed class Collision2D
	{
		public GameObject gameObject { get; private set; }
		public Transform transform { get { return gameObject.transform; } }
		internal Collision2D(GameObject other) { gameObject = other; }
	}

	public static class LayerMask
	{
		/// <summary>The project's layer names, declared by the host.</summary>
		public static readonly string[] names = new string[32];

		public static int NameToLayer(string layerName) { return Array.IndexOf(names, layerName); }
	}

	public static class Physics2D
	{
		public static float gravity = -9.81f;
		static readonly bool[,] _ignored = new bool[32, 32];
		static HashSet<(Collider2D, Collider2D)> _contacts = new HashSet<(Collider2D, Collider2D)>();

		public static void IgnoreLayerCollision(int layer1, int layer2, bool ignore = true)
		{
			_ignored[layer1, layer2] = _ignored[layer2, layer1] = ignore;
		}

		public static Collider2D OverlapPoint(Vector2 point)
		{
			foreach (Collider2D c in Colliders())
				if (point.x >= c.Min.x && point.x <= c.Max.x && point.y >= c.Min.y && point.y <= c.Max.y) return c;
			return null;
		}

		internal static void Reset()
		{
			Array.Clear(_ignored, 0, _ignored.Length);
			_contacts.Clear();
		}

		static List<Collider2D> Colliders()
		{
			List<Collider2D> live = new List<Collider2D>();
			foreach (GameObject go in Player.objects)
				if (go.activeInHierarchy)
					foreach (Collider2D c in go.GetComponents<Collider2D>())
						if (c.enabled) live.Add(c);
			return live;
		}

		static bool Collide(Collider2D a, Collider2D b) { return !_ignored[a.gameObject.layer, b.gameObject.layer]; }

		static float Overlap(float minA, float maxA, float minB, float maxB) { return Math.Min(maxA, maxB) - Math.Max(minA, minB); }

		internal static void Step()
		{
			List<Collider2D> all = Colliders();
			List<Collider2D> bodies = all.FindAll(c => c.rigidbody2D != null);
			bodies.Sort((a, b) => a.Min.y.CompareTo(b.Min.y));
			foreach (Collider2D body in bodies)
			{
				if (!body.Live) continue;
				Rigidbody2D rb = body.rigidbody2D;
				rb.velocity = rb.velocity + new Vector2(0, gravity * Time.deltaTime);
				float bottom = body.Min.y, floor = float.MinValue;
				foreach (Collider2D other in all)
					if (other != body && other.Live && Collide(body, other) && other.Max.y <= bottom + 0.01f
						&& Overlap(body.Min.x, body.Max.x, other.Min.x, other.Max.x) > 0.01f)
						floor = Math.Max(floor, other.Max.y);
				float fall = rb.velocity.y * Time.deltaTime;
				if (bottom + fall <= floor)
				{
					fall = floor - bottom;
					rb.velocity = Vector2.zero;
				}
				body.transform.position = body.transform.position + new Vector3(rb.velocity.x * Time.deltaTime, fall);
			}

			// Touching means within 0.01 on both axes and overlapping on one; at least one side has a body.
			HashSet<(Collider2D, Collider2D)> now = new HashSet<(Collider2D, Collider2D)>();
			for (int i = 0; i < all.Count; i++)
				for (int j = i + 1; j < all.Count; j++)
				{
					Collider2D a = all[i], b = all[j];
					if ((a.rigidbody2D == null && b.rigidbody2D == null) || !Collide(a, b)) continue;
					float x = Overlap(a.Min.x, a.Max.x, b.Min.x, b.Max.x), y = Overlap(a.Min.y, a.Max.y, b.Min.y, b.Max.y);
					if (x >= -0.01f && y >= -0.01f && (x > 0.01f || y > 0.01f)) now.Add((a, b));
				}
			foreach ((Collider2D a, Collider2D b) in _contacts)
				if (!now.Contains((a, b)) && a.Live && b.Live) Touch(a, b, "OnCollisionExit2D");
			HashSet<(Collider2D, Collider2D)> before = _contacts;
			_contacts = now;
			foreach ((Collider2D a, Collider2D b) in now)
				if (!before.Contains((a, b)) && a.Live && b.Live) Touch(a, b, "OnCollisionEnter2D");
		}

		static void Touch(Collider2D a, Collider2D b, string message)
		{
			Player.SendToAll(a.gameObject, message, new Collision2D(b.gameObject));
			Player.SendToAll(b.gameObject, message, new Collision2D(a.gameObject));
		}
	}
}
