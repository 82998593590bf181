/*
 * Adds a copy of the boss skeleton at the battle's adapted device point and plays showdown1 on it,
 * forwarding that copy's Spine events to runAnimationEvent. The prepare phase then lasts for the
 * time value that runRemoveActionByAnimation returns before switching to Animate.
 */
using Spine;
using Spine.Unity;

namespace GamePlay {
    public class NinjaActivate : AnimationActivate {
        private float _currentDelay;
        private float _delay;

        public NinjaActivate() {}

        override protected void updatePrepare(float dt) {
            _currentDelay += dt;
            if (_currentDelay >= _delay) {
                this.status = ActivateStatus.Animate;
            }
        }

        override protected void setPrepareStatus() {
            base.setPrepareStatus();
            var boss = (Boss)unit;
            var t1 = cacheMgr.getSkeletonAnimationForKey(boss.spineKey);
            boss.parent.addChild(t1, boss.zOrder + 1);
            var battleData = (BattleData)boss.baseNode.baseData;
            t1.position = battleData.adaptDevicePoint;
            t1.state.Event += (TrackEntry trackEntry, Spine.Event e) => {
                runAnimationEvent(e);
            };
            _delay = t1.runRemoveActionByAnimation("showdown1");
            _currentDelay = 0;
        }
    }
}
