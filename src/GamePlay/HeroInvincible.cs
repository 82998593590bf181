/*
 * Keeps the hero invincible for the number of seconds in the "time" parameter. It raises
 * invincibleCount on start and lowers it on stop, so overlapping sources of invincibility add up.
 */
using System.Collections.Generic;
using UnityEngine;

namespace GamePlay
{
	public class HeroInvincible : SkillInterval
	{
		public HeroInvincible()
		{
		}

		public override void initialize (Dictionary<string, object> parameters)
		{
			base.initialize (parameters);

			_duration = DictionaryConvert.floatValue(parameters, "time");
		}

		public override void startWithUnit (Unit unit)
		{
			base.startWithUnit (unit);

			Hero hero = (Hero)this.unit;
			hero.invincibleCount += 1;
		}

		public override void stop ()
		{
			Hero hero = (Hero)this.unit;
			hero.invincibleCount -= 1;

			base.stop ();
		}
	}
}
