/*
 * On stop, returns the boss to its walk track and halts its linear movement before the base stop
 * runs.
 */
using UnityEngine;
using Spine;

namespace GamePlay
{
    public class TheSinger1Transform : Transform
    {
        public TheSinger1Transform()
        {
        }

        public override void stop()
        {
            Boss boss = (Boss)unit;
            boss.setTrackByStatus(BossTrack.Walk);
            boss.removeLinearVelocity();
            base.stop();
        }
    }
}
