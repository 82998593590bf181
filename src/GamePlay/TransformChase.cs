/*
 * Holds the boss stopped for its transform, turns off UnitHurtAnimation and ends normally at once.
 * On stop, the boss's next action comes from getTransformChaseNextAction.
 */
using UnityEngine;

namespace GamePlay
{
    //变身追击
    //status:2 stop
    //UnitHurtAnimation:false
    public class TransformChase : BossGroupSkill
    {
        public static string BossTrackTransformChase = "TransformChase";

        public override void startWithUnit(Unit unit)
        {
            base.startWithUnit(unit);

            Boss boss = (Boss)this.unit;
            boss.status = BossStatus.Stop;
            boss.otherData.UnitHurtAnimation = false;

            _normalOver = true;
        }

        public override void stop()
        {
            Boss boss = ((Boss)unit);
            boss.nextAction = boss.getTransformChaseNextAction();

            base.stop();
        }
    }
}
