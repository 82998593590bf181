/*
 * A rectangular polygon collider shape: corner points from RigidHelper.getPoints for a width,
 * height and optional rotation, plus an offset. With the parameterless constructor, points stays
 * null until setShape runs.
 */
using UnityEngine;

namespace GamePlay
{
    public class PolygonCollider2DShape
    {
        public Vector2 offset;
        public Vector2[] points;
        public PolygonCollider2DShape()
        {
            this.offset = Vector2.zero;
            this.points = null;
        }

        public PolygonCollider2DShape(float width, float height):this()
        {
            setShape(width, height, Vector2.zero);
        }

        public PolygonCollider2DShape(float width, float height, Vector2 offset) : this()
        {
            setShape(width, height, offset);
        }

        public PolygonCollider2DShape(float width, float height, Vector2 offset, float radian) : this()
        {
            setShape(width, height, offset, radian);
        }

        /// <summary>
        /// Replaces both the points and the offset; radian defaults to 0.
        /// </summary>
        public void setShape(float width, float height, Vector2 offset, float radian = 0)
        {
            points = RigidHelper.getPoints(width, height, radian);
            this.offset = offset;
        }
    }
}
