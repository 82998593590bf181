/*
 * On entering the over status, also switches the boss to its Walk track.
 */
using UnityEngine;
using Spine.Unity;
using Spine;

namespace GamePlay
{
    public class SnakeActivate : AnimationActivate
    {
        protected override void setOverStatus()
        {
            base.setOverStatus();
            Boss boss = (Boss)unit;
            boss.setTrackByStatus(BossTrack.Walk);
        }
    }
}
