/*
 * Starts a HomingFollow locus aimed at the boss's current enemy, falling back to the hero when
 * there is none, adds suicide control, and checks counters every frame.
 */
using UnityEngine;
using System.Collections.Generic;

namespace GamePlay
{
    public class HomingFollowChase : StageChase
    {
        public override void update(float dt)
        {
            base.update(dt);
            checkCounter(dt);
        }
        protected override void updateChaseParamsFirstTime()
        {
            base.updateChaseParamsFirstTime();
            Boss boss = (Boss)unit;
            Unit targetUnit = boss.getCurrentEnemy();
            if (targetUnit == null)
            {
                targetUnit = boss.baseNode.unitMgr.hero;
            }
            Dictionary<string, object> copy = _config.copy();
            copy["speed"] = _speed;
            copy["targetUnit"] = targetUnit;
            // The start angle is 0 when the target's center is to the right of the boss's and
            // FC.PI otherwise, including when both share an x.
            copy["startRadian"] = (targetUnit.bodyCenter.x > boss.bodyCenter.x) ? 0.0f : FC.PI;
            copy["continuousUpdate"] = true;
            unit.triggerFixNextFuncLocus(copy, LocusType.HomingFollow, false);
            unit.triggerSuicideControl(null);
        }
    }
}
