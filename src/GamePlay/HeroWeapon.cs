/*
 * Runs as the hero's standing weapon: it never reports done, and on start it hands its parameters
 * to the hero's attack manager. resetElapsed swaps in new parameters and restarts the weapon
 * instead of building a new one.
 */
using UnityEngine;
using System.Collections.Generic;

namespace GamePlay
{
	public class HeroWeapon: SkillInterval
	{
		private string _bulletType;
		private Dictionary<string, object> _config;

		public HeroWeapon ()
		{
		}

		override public void initialize (Dictionary<string, object> parameters)
		{
			base.initialize(parameters);
			updateParams(parameters);
		}

		override public void startWithUnit (Unit unit)
		{
			base.startWithUnit(unit);
			startWeapon();
		}

		override public void stop ()
		{
			stopWeapon();
			base.stop();
		}

		override public bool isDone ()
		{
			return false;
		}

		override public void resetElapsed (Dictionary<string, object> parameters)
		{
			stopWeapon();
			updateParams(parameters);
			startWeapon();
		}

		private void updateParams (Dictionary<string, object> parameters)
		{
			_config = parameters;
			_bulletType = parameters.stringValue("type");
		}

		private void startWeapon ()
		{
			var hero = unit as Hero;
			// The whole parameter dictionary, not only the type, goes to the attack manager.
			hero.attackManager.reloadWeaponConfig(_config);
		}

		private void stopWeapon ()
		{
		}
	}
}
