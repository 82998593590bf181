/*
 * A circle collider description: a radius, plus an offset that defaults to Vector3.zero.
 */
using UnityEngine;

namespace GamePlay
{
    public class CircleCollider2DShape
    {
        public Vector3 offset = Vector3.zero;
        public float radius;

        public CircleCollider2DShape()
        {
            this.radius = 0;
        }

        public CircleCollider2DShape(float radius) : this()
        {
            this.radius = radius;
        }

        public CircleCollider2DShape(float radius, Vector3 offset) : this()
        {
            this.radius = radius;
            this.offset = offset;
        }
    }
}
