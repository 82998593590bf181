/*
 * Plays the boss's showdown1 animation from a separate skeleton at the adapted device point,
 * passing its Spine events to runAnimationEvent, and moves to Animate one second after that
 * animation's duration.
 */
using UnityEngine;
using Spine.Unity;
using Spine;

namespace GamePlay
{
    public class VikingActivate : AnimationActivate
    {
        private float _currentDelay;
        private float _delay;
        protected override void updatePrepare(float dt)
        {
            _currentDelay += dt;
            if (_currentDelay >= _delay)
            {
                status = ActivateStatus.Animate;
            }
        }
        protected override void setPrepareStatus()
        {
            base.setPrepareStatus();
            Boss boss = (Boss)unit;
            var sa = cacheMgr.getSkeletonAnimationForKey(boss.spineKey);
            boss.parent.addChild(sa, boss.zOrder + 1);
            BattleData data = (BattleData)boss.baseNode.baseData;
            sa.position = data.adaptDevicePoint;
            sa.state.Event += (trackEntry, e) =>
            {
                runAnimationEvent(e);
            };
            var duration = sa.runRemoveActionByAnimation("showdown1");
            // _delay is the animation length plus one second, e.g. 2.5 s gives 3.5 s before
            // Animate.
            _delay = duration + 1;
            _currentDelay = 0;
        }
    }
}
