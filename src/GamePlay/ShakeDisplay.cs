/*
 * Reacts to Spine animation events on the unit: only the event named "shake.shake.add" runs a
 * shake on the base node's shake node.
 */
using System;

namespace GamePlay
{
	public class ShakeDisplay : SkillInterval
	{
		public ShakeDisplay() : base()
		{
		}

		public override void runAnimationEvent(Spine.Event eventObject)
		{
			var name = eventObject.Data.Name;
			var ss = name.Split('.');
			var type = ss[0];
			// The first dot-separated segment filters out non-shake events before the full-name
			// check.
			if (type != SpineEventType.Shake)
			{
				return;
			}
			if (name == "shake.shake.add")
			{
				unit.baseNode.shakeNode.runMuleShakeAction();
			}
		}

		public override bool isDone()
		{
			return false;
		}
	}
}
