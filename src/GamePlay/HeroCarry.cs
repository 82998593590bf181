/*
 * Waits until the hero's status becomes positive, then switches to Stay, which triggers the skill
 * command for the hero's monster data if there is any. isDone always returns false, so the action
 * runs until it is stopped from outside.
 */
using UnityEngine;

namespace GamePlay
{
	public class HeroCarry : SkillInterval
	{
		private HeroCarryStatus _status;

		private HeroCarryStatus status
		{
			get
			{ 
				return _status;
			}

			// There is no equality check, so every assignment of Stay triggers the command again.
			// update assigns Stay only once, because the status then leaves Prepare.
			set
			{
				_status = value;

				if(_status == HeroCarryStatus.Stay)
				{
					Hero hero = (Hero)this.unit;
					MonsterUnitData monsterData = hero.data.monsterData;
					if(monsterData != null)
					{
						hero.triggerSkillCommand(monsterData);
					}
				}
			}
		}

		public HeroCarry()
		{
		}

		public override void startWithUnit (Unit unit)
		{
			base.startWithUnit (unit);
			status = HeroCarryStatus.Prepare;
		}

		public override void update (float dt)
		{
			base.update (dt);

			if(_status == HeroCarryStatus.Prepare)
			{
				Hero hero = (Hero)this.unit;
				if(hero.status > 0)
				{
					status = HeroCarryStatus.Stay;
				}
			}
		}

		public override void stop ()
		{
			base.stop ();
		}

		public override bool isDone ()
		{
			return false;
		}
	}
}
