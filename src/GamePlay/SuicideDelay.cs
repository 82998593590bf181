/*
 * Waits "delay" seconds after start, then kills the Boss once and reports done. A delay of 0
 * triggers on the first update, and the unit must be a Boss.
 */
using UnityEngine;
using System.Collections.Generic;

namespace GamePlay
{
	public class SuicideDelay:SkillInterval
	{

		float _currentDelay;
		float _delay;
		bool _normalOver;

		public SuicideDelay ()
		{

		}

		public override void initialize (Dictionary<string, object> parameters)
		{
			base.initialize (parameters);
			_delay = parameters.floatValue ("delay", 0);
			_normalOver = false;
		}

		public override void update (float dt)
		{
			base.update (dt);
			if (_normalOver) {
				return;
			}
			_currentDelay += dt;
			if (_currentDelay >= _delay) {
				((Boss)unit).suicide ();
				_normalOver = true;
			}
		}

		public override bool isDone ()
		{
			return _normalOver;
		}

	}
}
