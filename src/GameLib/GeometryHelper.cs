using System.Collections.Generic;
using UnityEngine;

namespace GameLib
{
	/// <summary>
	/// Ray and polygon tests of the battle, in the x-y plane.
	/// </summary>
	public static class GeometryHelper
	{
		/// <summary>
		/// Follows the ray from origin (inside rect) along direction to where it leaves rect;
		/// gives that point and its distance.
		/// </summary>
		public static float rayCast(Vector3 origin, Vector3 direction, Rect rect, out Vector3 point)
		{
			float tx = direction.x > 0 ? (rect.xMax - origin.x) / direction.x : (direction.x < 0 ? (rect.xMin - origin.x) / direction.x : float.MaxValue);
			float ty = direction.y > 0 ? (rect.yMax - origin.y) / direction.y : (direction.y < 0 ? (rect.yMin - origin.y) / direction.y : float.MaxValue);
			float t = Mathf.Max(0f, Mathf.Min(tx, ty));
			if (t == float.MaxValue)
			{
				t = 0f;
			}
			point = new Vector3(origin.x + direction.x * t, origin.y + direction.y * t, origin.z);
			return t * new Vector2(direction.x, direction.y).magnitude;
		}

		/// <summary>
		/// Distance from origin along the line to the target's position until it meets one of the
		/// target's circle or polygon colliders; the distance to its position if none is met.
		/// </summary>
		public static float rayCast(Vector3 origin, GameObject target)
		{
			Vector2 o = origin;
			Vector2 d = (Vector2)target.transform.position - o;
			float distance = d.magnitude;
			if (distance <= 0f)
			{
				return 0f;
			}
			d /= distance;
			foreach (Collider2D collider in target.GetComponentsInChildren<Collider2D>())
			{
				Transform tf = collider.transform;
				CircleCollider2D circle = collider as CircleCollider2D;
				if (circle != null)
				{
					Vector2 c = tf.TransformPoint(circle.offset);
					Vector3 scale = tf.lossyScale;
					float r = circle.radius * Mathf.Max(Mathf.Abs(scale.x), Mathf.Abs(scale.y));
					distance = Mathf.Min(distance, rayToCircle(o, d, c, r, distance));
					continue;
				}
				PolygonCollider2D polygon = collider as PolygonCollider2D;
				if (polygon != null)
				{
					Vector2[] path = polygon.GetPath(0);
					for (int i = 0; path != null && i < path.Length; i++)
					{
						Vector2 a = tf.TransformPoint(path[i] + polygon.offset);
						Vector2 b = tf.TransformPoint(path[(i + 1) % path.Length] + polygon.offset);
						distance = Mathf.Min(distance, rayToSegment(o, d, a, b, distance));
					}
				}
			}
			return distance;
		}

		/// <summary>
		/// True when point lies inside the polygon (even-odd rule).
		/// </summary>
		public static bool testPoint(Vector3 point, List<Vector3> polygon)
		{
			bool inside = false;
			for (int i = 0, j = polygon.Count - 1; i < polygon.Count; j = i++)
			{
				Vector3 a = polygon[i];
				Vector3 b = polygon[j];
				if ((a.y > point.y) != (b.y > point.y) && point.x < (b.x - a.x) * (point.y - a.y) / (b.y - a.y) + a.x)
				{
					inside = !inside;
				}
			}
			return inside;
		}

		private static float rayToCircle(Vector2 o, Vector2 d, Vector2 c, float r, float none)
		{
			Vector2 m = o - c;
			float b = Vector2.Dot(m, d);
			float q = Vector2.Dot(m, m) - r * r;
			if (q <= 0f)
			{
				return 0f;
			}
			float discriminant = b * b - q;
			if (b > 0f || discriminant < 0f)
			{
				return none;
			}
			return -b - Mathf.Sqrt(discriminant);
		}

		private static float rayToSegment(Vector2 o, Vector2 d, Vector2 a, Vector2 b, float none)
		{
			Vector2 e = b - a;
			float denominator = d.x * e.y - d.y * e.x;
			if (Mathf.Abs(denominator) < 0.000001f)
			{
				return none;
			}
			Vector2 ao = a - o;
			float t = (ao.x * e.y - ao.y * e.x) / denominator;
			float s = (ao.x * d.y - ao.y * d.x) / denominator;
			return t >= 0f && s >= 0f && s <= 1f ? t : none;
		}
	}
}
