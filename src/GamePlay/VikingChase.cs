/*
 * Path chase that turns speed recomputing off after base initialization and uses a fixed check
 * distance of 0.5.
 */
using UnityEngine;
using System.Collections.Generic;

namespace GamePlay
{
	public class VikingChase : PathChase 
	{
        public VikingChase()
        {

        }

		public override void initialize(Dictionary<string, object> parameters)
        {
            base.initialize(parameters);
            _needRecomputeSpeed = false;
        }
        
        protected override float getCheckDistance()
        {
            return 0.5f;
        }
    }
}
