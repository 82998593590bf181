/*
 * Holds the boss stopped as it gets ready to enter and ends normally at once. On stop, the boss's
 * next action comes from getPrepareChaseNextAction and UnitHurtAnimation is turned back on.
 */
namespace GamePlay
{
    //准备上场
    public class PrepareChase : BossGroupSkill
    {
        public static string BossTrackPrepareChase = "PrepareChase";
        
        public override void startWithUnit(Unit unit)
        {
            base.startWithUnit(unit);

            Boss boss = (Boss)this.unit;
            boss.status = BossStatus.Stop;

            _normalOver = true;
        }

        public override void stop()
        {
            Boss boss = ((Boss)unit);
            boss.nextAction = boss.getPrepareChaseNextAction();
            boss.otherData.UnitHurtAnimation = true;

            base.stop();
        }
    }
}
