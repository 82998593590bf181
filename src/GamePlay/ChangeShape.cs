/*
 * Base for skill intervals that reshape a unit's collider; isDone returns _normalOver, which
 * subclasses set once they finish.
 */
using UnityEngine;

namespace GamePlay {
	public class ChangeShape : SkillInterval {
		protected bool _normalOver;

		public ChangeShape() {
		}
		
		public override bool isDone() {
			return this._normalOver;
		}

		protected void createFixture(Vector3 vec, float w, float h) {
			PolygonCollider2DShape shape = new PolygonCollider2DShape(w, h, vec);
			unit.createFixture(shape, null);
		}
	}
}
