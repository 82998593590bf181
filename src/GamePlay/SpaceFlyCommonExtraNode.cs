/*
 * Fly-stage variant that sets _pNodes to null, so create skips the piece strips, and pre-registers
 * only key "1" for move groups.
 */
using System.Collections.Generic;
using UnityEngine;

namespace GamePlay
{
	public class SpaceFlyCommonExtraNode:SpaceFlyExtraNode
	{
		public SpaceFlyCommonExtraNode(){

		}

		protected override void createParams(){
			_pNodes = null;
			_otherMoveNodes["1"] = new List<SpaceFlyMoveGroup>();
		}
	}
}
