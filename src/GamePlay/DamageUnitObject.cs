
/*
 * Per-target damage bookkeeping: the hit unit, its contact, contact count, damage index and delay
 * timers.
 */
namespace GamePlay
{
	public class DamageUnitObject
	{
		public Unit unit;
		public float delay;
		public Contact cts;
		public int contacts;
		public int damageIndex;
		public float triggerDamageDelay;
		public float triggerDamageCurrentDelay;
		
		public DamageUnitObject ()
		{
		}
		
		public DamageUnitObject (Unit unit)
		{
			this.unit = unit;
		}
	}
}
