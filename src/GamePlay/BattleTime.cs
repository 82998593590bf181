/*
 * Adds frame time only while record is set; intValue rounds up, so 2.1 reads as 3.
 */
using UnityEngine;

namespace GamePlay
{
	public class BattleTime
	{
		public bool record;
		public float val;

		public int intValue
		{
			get
			{
				return Mathf.CeilToInt(val);
			}
		}

		public void update(float dt)
		{
			if (record)
			{
				val += dt;
			}
		}
	}
}
