/*
 * Extension helpers that give a PolygonCollider2D a rectangular path. getPoints builds the four
 * corners (±width, ±height), so width and height are half-extents, and rotates each corner about
 * the origin by radian. setPath writes those corners as path 0 and then shifts the box with
 * offset.
 */
using UnityEngine;
using DG.Tweening;


namespace GamePlay
{	
	public static class RigidHelper
	{
		public static void setPath(this PolygonCollider2D collider, float width, float height) {
			setPath (collider, width, height, Vector2.zero);
		}

		public static void setPath(this PolygonCollider2D collider, float width, float height, Vector2 offset, float radian = 0.0f) {
			collider.SetPath (0, getPoints (width, height, radian));

			// The offset is applied after rotation, so the box turns about its own centre and not
			// about the offset.
			collider.offset = offset;
		}

		public static Vector2[] getPoints(float width, float height, float radian = 0.0f) {
			float cos = Mathf.Cos (radian);
			float sin = Mathf.Sin (radian);
		
			int count = 4;

			Vector2[] points = new Vector2[count];

			points [0] = new Vector2 (-width, -height);
			points [1] = new Vector2 (width, -height);
			points [2] = new Vector2 (width, height);
			points [3] = new Vector2 (-width, height);

			for (int i = 0; i < points.Length; i++) {
				Vector2 point = points [i];

				// This is the standard 2D rotation: with radian π/2, the corner (w, -h) becomes
				// (h, w).
				float x = cos * point.x - sin * point.y;
				float y = sin * point.x + cos * point.y;

				points [i] = new Vector2 (x, y);
			}

			return points;
		}		
	}
}
