/*
 * Path chase that stops moving only where the current path entry names a "skill", and that starts
 * moving again whenever a stop fails.
 */
using UnityEngine;

namespace GamePlay
{
	public class TangoChase : PathChase 
    {
		public TangoChase()
        {

        }

		protected override bool checkStopMove()
        {
		    bool ret = base.checkStopMove();
            if(ret == false)
            {
                return false;
            }

            // Entries without "skill" do not stop the boss, even when the base check would.
            string skillId = _pathObj.stringValue("skill");
            if(skillId == null)
            {
                return false;
            }

            return true;
        }

		protected override void stopMoveFail()
        {
            base.stopMoveFail();
            startMove();
        }
	}
}
