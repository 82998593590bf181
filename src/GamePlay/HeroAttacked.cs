/*
 * Makes the hero invincible for its changeTime by raising invincibleCount on start and lowering it
 * on stop, so the two calls must stay paired.
 */
using UnityEngine;

namespace GamePlay
{
	public class HeroAttacked : SkillInterval
	{
		public HeroAttacked ()
		{
		}

		public override void startWithUnit (Unit unit)
		{
			base.startWithUnit (unit);

			Hero hero = (Hero)this.unit;
			hero.invincibleCount += 1;
			_duration = hero.changeTime;
		}

		public override void stop ()
		{
			Hero hero = (Hero)this.unit;
			hero.invincibleCount -= 1;

			base.stop ();
		}
	}
}
