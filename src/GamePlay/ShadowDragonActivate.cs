using System.Collections.Generic;
using Spine;
using Spine.Unity;
using UnityEngine;

namespace GamePlay {
    /// <summary>
    /// Entrance for the shadow dragon boss. Eight Boss2106 animations start from the boss at
    /// staggered times during Animate, each carrying a figure that follows bones g1 to g8.
    /// </summary>
    public class ShadowDragonActivate : AnimationActivate {

        private List<ShadowDragonActivateObject> _sas;

        public ShadowDragonActivate() {}

        override public void initialize(Dictionary<string, object> parameters) {
            base.initialize(parameters);
            _sas = new List<ShadowDragonActivateObject>();
        }

        /// <summary>
        /// Each figure follows its bone from the local space of sa1 through world space into
        /// baseNode. When the source has been removed, its figure is removed as well.
        /// </summary>
        override public void update(float dt) {
            base.update(dt);
            bool removeObjects = false;
            foreach (var object1 in _sas) {
                var sa1 = object1.sa;
                var sa2 = object1.wordSa;
                if (!sa1.parentExist) {
                    sa2.removeFromParent();
                    removeObjects = true;
                    continue;
                }
                var bone = object1.bone;
                sa2.position = unit.baseNode.convertToNodeSpace(sa1.convertToWorldSpace(new Vector3(bone.WorldX, bone.WorldY)));
            }
            if (removeObjects) {
                // Removal uses the same parentExist test after the loop, so the list is never
                // changed while it is being enumerated.
                _sas.RemoveAll((x) => {
                    return !x.sa.parentExist;
                });
            }
        }

        /// <summary>
        /// Both nodes of every pair are removed at once, so stopping partway leaves nothing on
        /// screen.
        /// </summary>
        override public void stop() {
            foreach (var object1 in _sas) {
                object1.sa.removeFromParent();
                object1.wordSa.removeFromParent();
            }
            _sas.Clear();
            base.stop();
        }

        override protected void setAnimateStatus() {
            base.setAnimateStatus();
            // d is the start delay in seconds, from 0 to 1.1. No entry sets scale, so every figure
            // uses 1.
            var list = new List<Dictionary<string, object>>();
            list.Add(new Dictionary<string, object>()
            {
                {"d", 0f},
                {"community", "1"},
                {"bone", "g1"}
            });
            list.Add(new Dictionary<string, object>()
            {
                {"d", 0.16666667f},
                {"community", "2"},
                {"bone", "g2"}
            });
            list.Add(new Dictionary<string, object>()
            {
                {"d", 0.33333334f},
                {"community", "3"},
                {"bone", "g3"}
            });
            list.Add(new Dictionary<string, object>()
            {
                {"d", 0.6333333f},
                {"community", "4"},
                {"bone", "g4"}
            });
            list.Add(new Dictionary<string, object>()
            {
                {"d", 0.8f},
                {"community", "5"},
                {"bone", "g5"}
            });
            list.Add(new Dictionary<string, object>()
            {
                {"d", 0.9f},
                {"community", "6"},
                {"bone", "g6"}
            });
            list.Add(new Dictionary<string, object>()
            {
                {"d", 1f},
                {"community", "7"},
                {"bone", "g7"}
            });
            list.Add(new Dictionary<string, object>()
            {
                {"d", 1.1f},
                {"community", "8"},
                {"bone", "g8"}
            });
            foreach (var obj in list) {
                createSkeletonAnimation(obj);
            }
            var t5 = cacheMgr.getSkeletonAnimationForKey("eft_boss_22");
            // The boss3 effect is attached to the unit itself at TenthFloor, so it moves with the
            // boss.
            unit.addChild(t5, Floor.TenthFloor);
            t5.runRemoveActionByAnimation("boss3");
        }

        void createSkeletonAnimation(Dictionary<string, object> obj) {
            var d = ObjectConvert.toFloat(obj["d"]);
            var community = ObjectConvert.toString(obj["community"]);
            var boneName = ObjectConvert.toString(obj["bone"]);
            var boss = (Boss)unit;
            var t2 = cacheMgr.getSkeletonAnimationForKey("Boss2106");
            boss.parent.addChild(t2, boss.zOrder + 1);
            t2.position = boss.position;
            t2.visible = false;
            t2.scaleX = -1;
            // The animation stays hidden until delay d, and it removes itself when it finishes,
            // which ends the figure tracking in update.
            t2.runRemoveActionByAnimation(community, d, true);
            var bone = t2.Skeleton.FindBone(boneName);
            var t3 = cacheMgr.getSkeletonAnimationForKey("Boss2106");
            boss.parent.addChild(t3, boss.zOrder + 1);
            t3.position = unit.baseNode.convertToNodeSpace(t2.convertToWorldSpace(new Vector3(bone.WorldX, bone.WorldY)));
            t3.setAnimationForTrack(0, "fly2", true, 0);
            t3.visible = false;
            // The figure loops fly2 and becomes visible after the same delay d as its source
            // animation.
            INodeAction.runShowActionByDuration(t3, d, true);
            var scale = DictionaryConvert.floatValue(obj, "scale", 1f);
            t3.scaleX = -1 * scale;
            t3.scaleY = scale;
            var object1 = new ShadowDragonActivateObject();
            object1.sa = t2;
            object1.bone = bone;
            object1.wordSa = t3;
            _sas.Add(object1);
        }
    }
}
