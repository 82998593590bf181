using System.Collections.Generic;
using UnityEngine;
namespace GamePlay
{
	/// <summary>
	/// Flies the pet back to the hero's follow bone, ending on arrival or on stop.
	/// </summary>
	public class FlyBackLocus : FlyLocus
	{
		public FlyBackLocus()
		{
		}
		
		public override void initialize(Dictionary<string, object> parameters)
		{
			base.initialize(parameters);
			_updateTargetVec = true;
		}
		
		public override void startWithUnit(Unit unit)
		{
			base.startWithUnit(unit);
			Monster monster = (Monster)(object)this.unit;
			// If monster.hero is null, the target is absent and getTargetVec returns the
			// fixed start position.
			targetUnit = monster.hero;
			_beginVec = this.unit.damageCenter;
		}
		
		public override void stop()
		{
			// Snaps the unit to the target on stop, so it always ends in place even if it never
			// arrived.
			updateSourceUnitToTargetVec();
			base.stop();
		}
		
		public override void update(float dt)
		{
			base.update(dt);
			updateMoveToTargetVec(10f);
		}
		
		protected override UnityEngine.Vector3 getTargetVec()
		{
			// While the target is absent, the fixed start position is returned and target tracking is
			// turned off.
			if (!targetExist)
			{
				_updateTargetVec = false;
				return _beginVec;
			}
			Monster monster = (Monster)(object)unit;
			UnityEngine.Vector3 zero = UnityEngine.Vector3.zero;
			if (monster.followBone != null)
			{
				zero = new UnityEngine.Vector3(monster.followBone.WorldX, monster.followBone.WorldY);
				zero = monster.hero.sa.convertToWorldSpace(zero);
				zero = monster.hero.baseNode.convertToNodeSpace(zero);
			}
			return unit.getRoomAvailableVec(zero);
		}
	}
}
