// Stands in for the Unity engine: 2D physics as far as the battle rests on it. Bodies keep
// what is set on them and move by their velocity; each physics step finds overlapping circle
// and polygon colliders by world position and sends OnTriggerEnter2D/Stay2D/Exit2D or
// OnCollisionEnter2D/Stay2D/Exit2D to both objects. No forces, no gravity, no solver.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum RigidbodyType2D
	{
		Dynamic = 0,
		Kinematic = 1,
		Static = 2
	}

	public enum RigidbodySleepMode2D
	{
		NeverSleep = 0,
		StartAwake = 1,
		StartAsleep = 2
	}

	public sealed class Rigidbody2D : Component
	{
		public RigidbodyType2D bodyType { get; set; }

		public bool freezeRotation { get; set; }

		public Vector2 centerOfMass { get; set; }

		public RigidbodySleepMode2D sleepMode { get; set; } = RigidbodySleepMode2D.StartAwake;

		public Vector2 velocity { get; set; }

		/// <summary>
		/// Degrees per second.
		/// </summary>
		public float angularVelocity { get; set; }

		public float drag { get; set; }

		public float angularDrag { get; set; } = 0.05f;

		/// <summary>
		/// gravityScale, drag, angularDrag and mass are stored but Step never reads them. A dynamic
		/// body here neither falls nor slows down. In Unity, a dynamic body falls under gravity
		/// times gravityScale and loses speed to drag.
		/// </summary>
		public float gravityScale { get; set; } = 1f;

		public float mass { get; set; } = 1f;

		/// <summary>
		/// This flag is ignored here, and mass keeps whatever is set. In Unity, useAutoMass makes
		/// the body take its mass from its colliders' area and density.
		/// </summary>
		public bool useAutoMass { get; set; }

		public Vector2 position
		{
			get { return transform.position; }
			set { transform.position = new Vector3(value.x, value.y, transform.position.z); }
		}
	}

	public struct ContactPoint2D
	{
		internal Vector2 m_Point;

		public Vector2 point
		{
			get { return m_Point; }
		}
	}

	public class Collision2D
	{
		internal Collider2D m_Collider;

		internal ContactPoint2D[] m_Contacts;

		/// <summary>
		/// The other object's collider.
		/// </summary>
		public Collider2D collider
		{
			get { return m_Collider; }
		}

		public GameObject gameObject
		{
			get { return m_Collider.gameObject; }
		}

		public ContactPoint2D[] contacts
		{
			get { return m_Contacts; }
		}
	}

	public class Collider2D : Behaviour
	{
		public bool isTrigger { get; set; }

		public Vector2 offset { get; set; }

		/// <summary>
		/// The body on this object or the nearest parent.
		/// </summary>
		public Rigidbody2D attachedRigidbody
		{
			get { return gameObject.GetComponentInParent<Rigidbody2D>(); }
		}

		/// <summary>
		/// The contact points with every collider this one touches (none for triggers); returns
		/// how many were written.
		/// </summary>
		public int GetContacts(ContactPoint2D[] contacts)
		{
			int count = 0;
			foreach (KeyValuePair<(Collider2D, Collider2D), Physics2D.Touch> pair in Physics2D.s_Touching)
			{
				if ((pair.Key.Item1 == this || pair.Key.Item2 == this) && !pair.Value.trigger)
				{
					foreach (Vector2 point in pair.Value.points)
					{
						if (count < contacts.Length)
						{
							contacts[count++] = new ContactPoint2D { m_Point = point };
						}
					}
				}
			}
			return count;
		}
	}

	public class CircleCollider2D : Collider2D
	{
		public float radius { get; set; } = 0.5f;

		internal Vector2 WorldCenter
		{
			get { return transform.TransformPoint(offset); }
		}

		internal float WorldRadius
		{
			get
			{
				Vector3 scale = transform.lossyScale;
				return radius * Math.Max(Math.Abs(scale.x), Math.Abs(scale.y));
			}
		}
	}

	public class PolygonCollider2D : Collider2D
	{
		private readonly List<Vector2[]> m_Paths = new List<Vector2[]> { new Vector2[0] };

		/// <summary>
		/// No points (null) leave the path empty, as in the engine.
		/// </summary>
		public void SetPath(int index, Vector2[] points)
		{
			m_Paths[index] = points == null ? new Vector2[0] : (Vector2[])points.Clone();
		}

		public Vector2[] GetPath(int index)
		{
			return (Vector2[])m_Paths[index].Clone();
		}

		internal List<Vector2[]> WorldPaths()
		{
			List<Vector2[]> paths = new List<Vector2[]>();
			Matrix4x4 matrix = transform.localToWorldMatrix;
			foreach (Vector2[] path in m_Paths)
			{
				Vector2[] world = new Vector2[path.Length];
				for (int i = 0; i < path.Length; i++)
				{
					world[i] = matrix.MultiplyPoint3x4(path[i] + offset);
				}
				paths.Add(world);
			}
			return paths;
		}
	}

	public class Physics2D
	{
		internal sealed class Touch
		{
			public bool trigger;

			public List<Vector2> points;
		}

		/// <summary>
		/// A collider's world outline for one step.
		/// </summary>
		private sealed class Shape
		{
			public Collider2D collider;

			public Rigidbody2D body;

			public RigidbodyType2D bodyType;

			public bool circle;

			public Vector2 center;

			public float radius;

			public List<Vector2[]> paths;

			public float minX, minY, maxX, maxY;
		}

		internal static readonly List<Collider2D> s_Colliders = new List<Collider2D>();

		internal static readonly List<Rigidbody2D> s_Bodies = new List<Rigidbody2D>();

		/// <summary>
		/// The pairs in contact after the last step.
		/// </summary>
		internal static Dictionary<(Collider2D, Collider2D), Touch> s_Touching = new Dictionary<(Collider2D, Collider2D), Touch>();

		private static readonly HashSet<int> s_IgnoredLayers = new HashSet<int>();

		public static void IgnoreLayerCollision(int layer1, int layer2, bool ignore = true)
		{
			int key = Math.Min(layer1, layer2) * 32 + Math.Max(layer1, layer2);
			if (ignore)
			{
				s_IgnoredLayers.Add(key);
			}
			else
			{
				s_IgnoredLayers.Remove(key);
			}
		}

		/// <summary>
		/// One physics step: moving bodies go on by their velocity, then the contacts are
		/// found and their messages sent (Enter when a pair starts touching, Stay while it does,
		/// Exit when it stops or a collider is gone or off).
		/// </summary>
		internal static void Step(float dt)
		{
			s_Bodies.RemoveAll(b => b.m_Destroyed);
			s_Colliders.RemoveAll(c => c.m_Destroyed);
			foreach (Rigidbody2D body in s_Bodies.ToArray())
			{
				if (body.bodyType == RigidbodyType2D.Static || !body.gameObject.activeInHierarchy)
				{
					continue;
				}
				Transform t = body.transform;
				if (body.velocity != Vector2.zero)
				{
					// Kinematic and dynamic bodies both just add velocity * dt here, with no
					// collision response. For example, velocity (2, 0) with dt 0.02 moves the body
					// 0.04 along x. Two dynamic bodies that meet keep passing through each other
					// and get Stay messages while they overlap. In Unity, the solver would push
					// them apart.
					t.position += (Vector3)(body.velocity * dt);
				}
				if (body.angularVelocity != 0f && !body.freezeRotation)
				{
					t.rotation = Quaternion.Euler(0f, 0f, body.angularVelocity * dt) * t.rotation;
				}
			}

			List<Shape> shapes = new List<Shape>();
			foreach (Collider2D collider in s_Colliders)
			{
				if (collider.enabled && collider.gameObject.activeInHierarchy)
				{
					shapes.Add(MakeShape(collider));
				}
			}
			Dictionary<(Collider2D, Collider2D), Touch> touching = new Dictionary<(Collider2D, Collider2D), Touch>();
			List<KeyValuePair<(Collider2D, Collider2D), Touch>> entered = new List<KeyValuePair<(Collider2D, Collider2D), Touch>>();
			List<KeyValuePair<(Collider2D, Collider2D), Touch>> stayed = new List<KeyValuePair<(Collider2D, Collider2D), Touch>>();
			for (int i = 0; i < shapes.Count; i++)
			{
				for (int j = i + 1; j < shapes.Count; j++)
				{
					Shape a = shapes[i];
					Shape b = shapes[j];
					bool trigger = a.collider.isTrigger || b.collider.isTrigger;
					if (!CanTouch(a, b, trigger))
					{
						continue;
					}
					List<Vector2> points = Overlap(a, b);
					if (points == null)
					{
						continue;
					}
					Touch touch = new Touch { trigger = trigger, points = points };
					(Collider2D, Collider2D) key = (a.collider, b.collider);
					touching[key] = touch;
					Touch before;
					if (s_Touching.TryGetValue(key, out before) && before.trigger == trigger)
					{
						stayed.Add(new KeyValuePair<(Collider2D, Collider2D), Touch>(key, touch));
					}
					else
					{
						entered.Add(new KeyValuePair<(Collider2D, Collider2D), Touch>(key, touch));
					}
				}
			}
			List<KeyValuePair<(Collider2D, Collider2D), Touch>> exited = new List<KeyValuePair<(Collider2D, Collider2D), Touch>>();
			foreach (KeyValuePair<(Collider2D, Collider2D), Touch> pair in s_Touching)
			{
				Touch now;
				if (!touching.TryGetValue(pair.Key, out now) || now.trigger != pair.Value.trigger)
				{
					exited.Add(pair);
				}
			}
			s_Touching = touching;
			foreach (KeyValuePair<(Collider2D, Collider2D), Touch> pair in exited)
			{
				Send(pair.Key.Item1, pair.Key.Item2, pair.Value, "Exit2D");
			}
			foreach (KeyValuePair<(Collider2D, Collider2D), Touch> pair in entered)
			{
				Send(pair.Key.Item1, pair.Key.Item2, pair.Value, "Enter2D");
			}
			foreach (KeyValuePair<(Collider2D, Collider2D), Touch> pair in stayed)
			{
				Send(pair.Key.Item1, pair.Key.Item2, pair.Value, "Stay2D");
			}
		}

		private static Shape MakeShape(Collider2D collider)
		{
			Shape shape = new Shape { collider = collider, body = collider.attachedRigidbody };
			shape.bodyType = shape.body != null ? shape.body.bodyType : RigidbodyType2D.Static;
			if (collider is CircleCollider2D circle)
			{
				shape.circle = true;
				shape.center = circle.WorldCenter;
				shape.radius = circle.WorldRadius;
				shape.minX = shape.center.x - shape.radius;
				shape.maxX = shape.center.x + shape.radius;
				shape.minY = shape.center.y - shape.radius;
				shape.maxY = shape.center.y + shape.radius;
				return shape;
			}
			// Any collider that is neither a circle nor a polygon gets no outline and so never
			// overlaps anything. In Unity, every collider type takes part in contacts.
			shape.paths = collider is PolygonCollider2D polygon ? polygon.WorldPaths() : new List<Vector2[]>();
			shape.minX = shape.minY = float.MaxValue;
			shape.maxX = shape.maxY = float.MinValue;
			foreach (Vector2[] path in shape.paths)
			{
				foreach (Vector2 p in path)
				{
					shape.minX = Math.Min(shape.minX, p.x);
					shape.maxX = Math.Max(shape.maxX, p.x);
					shape.minY = Math.Min(shape.minY, p.y);
					shape.maxY = Math.Max(shape.maxY, p.y);
				}
			}
			return shape;
		}

		/// <summary>
		/// Two colliders can touch if they are not on one body and not on ignored layers, and a
		/// body moves: for triggers a dynamic or kinematic body, else a dynamic one.
		/// </summary>
		private static bool CanTouch(Shape a, Shape b, bool trigger)
		{
			if (a.body != null && a.body == b.body)
			{
				return false;
			}
			bool moves = trigger
				? a.bodyType != RigidbodyType2D.Static || b.bodyType != RigidbodyType2D.Static
				: a.bodyType == RigidbodyType2D.Dynamic || b.bodyType == RigidbodyType2D.Dynamic;
			int layerA = a.collider.gameObject.layer;
			int layerB = b.collider.gameObject.layer;
			return moves && !s_IgnoredLayers.Contains(Math.Min(layerA, layerB) * 32 + Math.Max(layerA, layerB));
		}

		/// <summary>
		/// A collider destroyed by itself ends its contacts at once, as the engine does: the other
		/// collider of each pair gets its Exit while the destroyed one's object is still whole.
		/// </summary>
		internal static void EndContacts(Collider2D collider)
		{
			List<KeyValuePair<(Collider2D, Collider2D), Touch>> ended = new List<KeyValuePair<(Collider2D, Collider2D), Touch>>();
			foreach (KeyValuePair<(Collider2D, Collider2D), Touch> pair in s_Touching)
			{
				if (pair.Key.Item1 == collider || pair.Key.Item2 == collider)
				{
					ended.Add(pair);
				}
			}
			foreach (KeyValuePair<(Collider2D, Collider2D), Touch> pair in ended)
			{
				s_Touching.Remove(pair.Key);
				Collider2D other = pair.Key.Item1 == collider ? pair.Key.Item2 : pair.Key.Item1;
				if (pair.Value.trigger)
				{
					Deliver(other, "OnTriggerExit2D", collider);
				}
				else
				{
					Deliver(other, "OnCollisionExit2D", new Collision2D { m_Collider = collider, m_Contacts = new ContactPoint2D[0] });
				}
			}
		}

		private static void Send(Collider2D a, Collider2D b, Touch touch, string phase)
		{
			if (touch.trigger)
			{
				Deliver(a, "OnTrigger" + phase, b);
				Deliver(b, "OnTrigger" + phase, a);
			}
			else
			{
				ContactPoint2D[] contacts = new ContactPoint2D[touch.points.Count];
				for (int i = 0; i < contacts.Length; i++)
				{
					contacts[i].m_Point = touch.points[i];
				}
				Deliver(a, "OnCollision" + phase, new Collision2D { m_Collider = b, m_Contacts = contacts });
				Deliver(b, "OnCollision" + phase, new Collision2D { m_Collider = a, m_Contacts = contacts });
			}
		}

		/// <summary>
		/// To every script of the collider's object (and of its body's object), enabled or not.
		/// </summary>
		private static void Deliver(Collider2D collider, string message, object argument)
		{
			if (collider.m_Destroyed || collider.gameObject.m_Destroyed)
			{
				return;
			}
			List<GameObject> targets = new List<GameObject> { collider.gameObject };
			Rigidbody2D body = collider.attachedRigidbody;
			if (body != null && body.gameObject != collider.gameObject)
			{
				targets.Add(body.gameObject);
			}
			foreach (GameObject go in targets)
			{
				foreach (MonoBehaviour behaviour in go.GetComponents<MonoBehaviour>())
				{
					if (behaviour.m_Awoken && !behaviour.m_Destroyed && go.activeInHierarchy)
					{
						EngineHost.SendMessage(behaviour, message, argument);
					}
				}
			}
		}

		/// <summary>
		/// The contact points of two overlapping colliders, or null if they do not overlap.
		/// </summary>
		private static List<Vector2> Overlap(Shape a, Shape b)
		{
			if (a.maxX < b.minX || b.maxX < a.minX || a.maxY < b.minY || b.maxY < a.minY)
			{
				return null;
			}
			if (a.circle && b.circle)
			{
				float distance = Vector2.Distance(a.center, b.center);
				if (distance >= a.radius + b.radius)
				{
					return null;
				}
				Vector2 direction = distance > 0f ? (b.center - a.center) / distance : new Vector2(1f, 0f);
				return new List<Vector2> { a.center + direction * (a.radius - (a.radius + b.radius - distance) * 0.5f) };
			}
			if (a.circle || b.circle)
			{
				Shape circle = a.circle ? a : b;
				return CirclePolygon(circle.center, circle.radius, (a.circle ? b : a).paths);
			}
			List<Vector2> points = new List<Vector2>();
			bool overlap = false;
			foreach (Vector2[] pa in a.paths)
			{
				foreach (Vector2[] pb in b.paths)
				{
					if (pa.Length < 3 || pb.Length < 3)
					{
						continue;
					}
					for (int i = 0; i < pa.Length; i++)
					{
						for (int j = 0; j < pb.Length; j++)
						{
							Vector2 hit;
							if (SegmentsCross(pa[i], pa[(i + 1) % pa.Length], pb[j], pb[(j + 1) % pb.Length], out hit))
							{
								points.Add(hit);
								overlap = true;
							}
						}
					}
					if (!overlap && (Inside(pa[0], pb) || Inside(pb[0], pa)))
					{
						points.Add(Inside(pa[0], pb) ? pa[0] : pb[0]);
						overlap = true;
					}
				}
			}
			return overlap ? points : null;
		}

		private static List<Vector2> CirclePolygon(Vector2 center, float radius, List<Vector2[]> paths)
		{
			foreach (Vector2[] path in paths)
			{
				if (path.Length < 3)
				{
					continue;
				}
				if (Inside(center, path))
				{
					return new List<Vector2> { center };
				}
				for (int i = 0; i < path.Length; i++)
				{
					Vector2 closest = ClosestOnSegment(center, path[i], path[(i + 1) % path.Length]);
					if (Vector2.Distance(center, closest) < radius)
					{
						return new List<Vector2> { closest };
					}
				}
			}
			return null;
		}

		private static bool Inside(Vector2 point, Vector2[] path)
		{
			bool inside = false;
			for (int i = 0, j = path.Length - 1; i < path.Length; j = i++)
			{
				if ((path[i].y > point.y) != (path[j].y > point.y) && point.x < (path[j].x - path[i].x) * (point.y - path[i].y) / (path[j].y - path[i].y) + path[i].x)
				{
					inside = !inside;
				}
			}
			return inside;
		}

		private static Vector2 ClosestOnSegment(Vector2 p, Vector2 a, Vector2 b)
		{
			Vector2 ab = b - a;
			float length = Vector2.Dot(ab, ab);
			float t = length > 0f ? Mathf.Clamp01(Vector2.Dot(p - a, ab) / length) : 0f;
			return a + ab * t;
		}

		private static bool SegmentsCross(Vector2 p1, Vector2 p2, Vector2 q1, Vector2 q2, out Vector2 hit)
		{
			hit = Vector2.zero;
			Vector2 r = p2 - p1;
			Vector2 s = q2 - q1;
			float denominator = r.x * s.y - r.y * s.x;
			if (denominator == 0f)
			{
				return false;
			}
			Vector2 qp = q1 - p1;
			float t = (qp.x * s.y - qp.y * s.x) / denominator;
			float u = (qp.x * r.y - qp.y * r.x) / denominator;
			if (t < 0f || t > 1f || u < 0f || u > 1f)
			{
				return false;
			}
			hit = p1 + r * t;
			return true;
		}
	}
}
