/*
 * Hides the boss while it walks a path. Stealth is added when a move starts successfully and
 * removed when it stops. On skill stop, stealth is removed by force so none is left behind. Speed
 * recomputation is turned off.
 */
using System.Collections.Generic;
using UnityEngine;

namespace GamePlay
{
    public class FrogChase : PathChase
    {
        public override void initialize(Dictionary<string, object> parameters)
        {
            base.initialize(parameters);

            _needRecomputeSpeed = false;
        }

        protected override void startMoveSucc()
        {
            base.startMoveSucc();

            Boss boss = (Boss)unit;
            boss.addStealth(0.5f);
        }

        protected override void stopMoveSucc()
        {
            base.stopMoveSucc();

            Boss boss = (Boss)unit;
            boss.removeStealth();
        }

        public override void stop()
        {
            Boss boss = (Boss)unit;
            boss.removeStealthByForce();

            base.stop();
        }
    }
}
