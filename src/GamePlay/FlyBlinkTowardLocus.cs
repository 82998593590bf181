/*
 * Toward locus that waits a configured delay, then arrives instantly; stop snaps the unit to the
 * target point.
 */
using System.Collections.Generic;
using UnityEngine;
namespace GamePlay
{
	public class FlyBlinkTowardLocus : FlyTowardLocus
	{
		private float _currentDelay;
		private float _delay;
		public FlyBlinkTowardLocus()
		{
		}
		
		public override void initialize(Dictionary<string, object> parameters)
		{
			base.initialize(parameters);
			// A missing delay defaults to 0, so arrival happens on the first updateLocus call.
			_delay = DictionaryConvert.floatValue<string, object>(parameters, "delay", 0f);
		}
		
		public override void stop()
		{
			updateSourceUnitToTargetVec();
			base.stop();
		}
		
		protected override void updateLocus(float dt)
		{
			_currentDelay += dt;
			if (_currentDelay >= _delay)
			{
				arriveTarget();
			}
		}
	}
}
