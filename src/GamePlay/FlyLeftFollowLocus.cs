/*
 * Follow locus that can pin the horizontal coordinate: with keepX set, the follow point's x is
 * replaced by the unit's own current x, so the unit only tracks vertically.
 */
using System.Collections.Generic;
using UnityEngine;
namespace GamePlay
{
	public class FlyLeftFollowLocus : FlyFollowLocus
	{
		private bool _keepX;
		public FlyLeftFollowLocus()
		{
		}
		
		public override void initialize(Dictionary<string, object> parameters)
		{
			base.initialize(parameters);
			_keepX = DictionaryConvert.boolValue<string, object>(parameters, "keepX", false);
		}
		
		protected override UnityEngine.Vector3 getTargetVec()
		{
			UnityEngine.Vector3 targetVec = base.getTargetVec();
			if (_keepX)
			{
				targetVec = new UnityEngine.Vector3(unit.damageCenter.x, targetVec.y);
			}
			return targetVec;
		}
	}
}
