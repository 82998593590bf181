/*
 * A Unity component that forwards every 2D trigger and collision callback on its GameObject to the
 * assigned unit. unit must be set before any physics callback arrives.
 */
using UnityEngine;

namespace GamePlay
{
	public class UnitNode : CCNode
	{
		public static string className = "UnitNode";

		public Unit unit;

		private void OnTriggerEnter2D(Collider2D other)
		{
			unit.OnTriggerEnter2D(other);
		}

		private void OnTriggerStay2D(Collider2D other)
		{
			unit.OnTriggerStay2D(other);
		}

		private void OnTriggerExit2D(Collider2D other)
		{
			unit.OnTriggerExit2D(other);
		}

		private void OnCollisionEnter2D(Collision2D coll)
		{
			unit.OnCollisionEnter2D(coll);
		}

		private void OnCollisionStay2D(Collision2D coll)
		{
			unit.OnCollisionStay2D(coll);
		}

		private void OnCollisionExit2D(Collision2D coll)
		{
			unit.OnCollisionExit2D(coll);
		}
	}
}
