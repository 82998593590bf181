/*
 * Turns off UnitHurtAnimation and ends normally at once. On stop, the boss's next action comes
 * from getRetransformChaseNextAction.
 */
namespace GamePlay
{
    //UnitHurtAnimation:false
    public class RetransformChase : BossGroupSkill
    {
        public override void startWithUnit(Unit unit)
        {
            base.startWithUnit(unit);

            Boss boss = (Boss)this.unit;
            boss.otherData.UnitHurtAnimation = false;

            _normalOver = true;
        }

        public override void stop()
        {
            Boss boss = ((Boss)unit);
            boss.nextAction = boss.getRetransformChaseNextAction();

            base.stop();
        }
    }
}
