/*
 * During prepare, fades in a black color layer behind the battle and waits one second before
 * switching to Animate. Entering animate attaches two eft_boss_12 effects to the boss skeleton
 * node. update keeps the showdown_eft1 effect on the boss's shoot bone each frame until that
 * effect loses its parent. The color layer is faded out once the over status begins.
 */
using UnityEngine;
using Spine;
using Spine.Unity;
using DG.Tweening;

namespace GamePlay {
    public class OldDaddyActivate : AnimationActivate {
        private SkeletonAnimation _sa;
        private Bone _bone;
        private CCNodeColor _nodeColor;
        private float _currentDelay;
        private float _delay;

        public OldDaddyActivate() {}

        override public void update(float dt) {
            base.update(dt);
            // Bone coordinates are used as-is because t1 is a child of boss.sa, the skeleton that
            // owns the bone.
            if ((_sa != null) && (_bone != null)) {
                if (_sa.parentExist) {
                    _sa.position = new Vector3(_bone.WorldX, _bone.WorldY);
                } else {
                    // Dropping the reference once the effect is detached stops further position
                    // updates.
                    _sa = null;
                }
            }
        }

        override protected void updatePrepare(float dt) {
            _currentDelay += dt;
            if (_currentDelay >= _delay) {
                this.status = ActivateStatus.Animate;
            }
        }

        override protected void setPrepareStatus() {
            base.setPrepareStatus();
            addNodeColor();
            // updatePrepare compares the accumulated dt against this, so Animate starts after
            // about one second.
            _delay = 1;
            _currentDelay = 0;
        }

        override protected void setAnimateStatus() {
            base.setAnimateStatus();
            var boss = (Boss)unit;
            var t1 = cacheMgr.getSkeletonAnimationForKey("eft_boss_12");
            boss.sa.addChild(t1, Floor.FirstFloor);
            t1.runRemoveActionByAnimation("showdown_eft1");
            _bone = boss.sa.Skeleton.FindBone("shoot");
            t1.position = new Vector3(_bone.WorldX, _bone.WorldY);
            _sa = t1;
            var t5 = cacheMgr.getSkeletonAnimationForKey("eft_boss_12");
            boss.sa.addChild(t5);
            t5.runRemoveActionByAnimation("showdown_eft2");
        }

        override protected void setOverStatus() {
            base.setOverStatus();
            removeNodeColor();
        }

        void addNodeColor() {
            // The layer is sized with toMP(100) on both axes and starts fully transparent before
            // fading.
            var t1 = CCNodeColor.nodeColor(Color.black, FloatConvert.toMP(100), FloatConvert.toMP(100));
            unit.baseNode.getChild(ShowTag.BattleBackAnimateNode).addChild(t1, -2);
            t1.position = new Vector3(-FloatConvert.toMP(10), -FloatConvert.toMP(10));
            t1.opacity = 0;
            INodeAction.fadeTo(t1, 0.8f, 1f);
            _nodeColor = t1;
        }

        void removeNodeColor() {
            INodeAction.runRemoveActionByFadeOut(_nodeColor, 1f);
            // Cleared so the layer is not touched again once its fade-out has begun.
            _nodeColor = null;
        }
    }
}
