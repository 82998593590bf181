/*
 * Blink chase for this boss that turns on _needIgnoreBullet after base initialization, so the
 * value set here is the one that stays.
 */
using UnityEngine;
using System.Collections.Generic;

namespace GamePlay
{
	public class ShadowDragonChase : BlinkChase 
    {
		public ShadowDragonChase()
        {

        }

		public override void initialize(Dictionary<string, object> parameters)
        {
            base.initialize(parameters);
            _needIgnoreBullet = true;
        }
	}
}
