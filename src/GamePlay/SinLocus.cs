/*
 * Straight-line movement with y overwritten each frame to a·sin(elapsed·w + t) + k, so the heading
 * mainly supplies horizontal progress.
 */
using System.Collections.Generic;
using UnityEngine;

namespace GamePlay
{
	public class SinLocus:LineLocus
	{
		private float _a;
		private float _k;
		private float _t;
		private float _w;

		public SinLocus()
		{

		}

		override public void initialize(Dictionary<string, object> parameters)
		{
			base.initialize(parameters);

		}
		
		override public void update(float dt)
		{
			base.update (dt);
			Vector3 selfVec = unit.bodyCenter;
			unit.setBodyPosition(new Vector3(selfVec.x, _a  * Mathf.Sin(_elapsed * _w + _t) + _k));
		}

		override protected void updateParams(Dictionary<string,object> parameters)
		{
			base.updateParams(parameters);
			_a = parameters.floatValue("a");
			_k = parameters.floatValue("k");
			_t = parameters.floatValue("t");
			_w = parameters.floatValue("w");
			// A zero frequency is replaced by 1 so the wave still oscillates.
			if(FloatConvert.isZero(Mathf.Abs(_w)))
			{
				_w = 1;
			}
		}

	}
}
