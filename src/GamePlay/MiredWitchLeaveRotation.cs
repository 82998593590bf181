/*
 * Runs the rotation skill while following a path from the start, and ends by having the boss call
 * suicide when the path stops.
 */
using UnityEngine;
using Spine.Unity;

namespace GamePlay
{
    public class MiredWitchLeaveRotation : MiredWitchRotation
    {
        public override void startWithUnit(Unit unit)
        {
            base.startWithUnit(unit);
            _pathObject.start();
        }
        public override void update(float dt)
        {
            base.update(dt);
            _pathObject.update(dt);
        }
        /// <summary>
        /// Left empty so that the round ending does not switch to Over; the end of the path decides
        /// when the skill finishes.
        /// </summary>
        public override void roundStop(RoundObject roundObject)
        {

        }

        public override void pathStop()
        {
            Boss boss = unit as Boss;
            boss.suicide();
        }
    }
}
