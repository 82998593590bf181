using System.Collections.Generic;
using Spine;
using Spine.Unity;
using DG.Tweening;
using UnityEngine;

namespace GamePlay {
    /// <summary>
    /// Entrance for the chef boss: ten food pieces fly out from the boss skeleton, then a copy of
    /// the boss plays a light effect over it.
    /// </summary>
    public class ChefActivate : AnimationActivate {
        private List <ChefActivateObject>_sas;

        public ChefActivate() {}

        override public void initialize(Dictionary<string, object> parameters) {
            base.initialize(parameters);
            _sas = new List<ChefActivateObject>();
        }

        /// <summary>
        /// Each food effect follows its source bone on the boss until its first delay has run out;
        /// after that it is left where it is and plays on its own.
        /// </summary>
        override protected void updateAnimate(float dt) {
            base.updateAnimate(dt);
            bool removeObjects = false;
            foreach (var object1 in _sas) {
                object1.sa.position = unit.baseNode.convertToNodeSpace(unit.sa.convertToWorldSpace(object1.bone.WorldX, object1.bone.WorldY));
                // The delay counts down from d1, so a piece is tracked for about 1.1 seconds.
                object1.delay = object1.delay - dt;
                // Removal happens when the delay reads as zero under FloatConvert.isZero or has
                // gone below zero, so tracking ends when the countdown runs out.
                if (object1.delay <= 0 || FloatConvert.isZero(object1.delay)) {
                    removeObjects = true;
                }
            }
            if (removeObjects) {
                // Entries are removed after the loop, because removing them from _sas inside the
                // foreach would break the enumeration.
                _sas.RemoveAll((x) => x.delay <= 0 || FloatConvert.isZero(x.delay));
            }
        }

        override protected void setAnimateStatus() {
            base.setAnimateStatus();

            // d1 is when a piece switches to its loop and d2 is when it breaks apart. Both are
            // counted from the start, and createSkeletonAnimation turns d2 into a gap from d1. For
            // example, 1.1666666 - 1.1 leaves about 0.067 s of looping.
            var list = new List<Dictionary<string, object>>();
            list.Add(new Dictionary<string, object>
            {
                { "d1", 1.1000000f },
                { "d2", 1.1666666f },
            });
            list.Add(new Dictionary<string, object>
            {
                { "d1", 1.1000000f },
                { "d2", 1.5666667f },
            });
            list.Add(new Dictionary<string, object>
            {
                { "d1", 1.1000000f },
                { "d2", 1.9000000f },
            });
            list.Add(new Dictionary<string, object>
            {
                { "d1", 1.1000000f },
                { "d2", 2.2000000f },
            });
            list.Add(new Dictionary<string, object>
            {
                { "d1", 1.1000000f },
                { "d2", 2.4000000f },
            });
            list.Add(new Dictionary<string, object>
            {
                { "d1", 1.1000000f },
                { "d2", 1.2666667f },
            });
            list.Add(new Dictionary<string, object>
            {
                { "d1", 1.1000000f },
                { "d2", 1.6666666f },
            });
            list.Add(new Dictionary<string, object>
            {
                { "d1", 1.1000000f },
                { "d2", 2.0000000f },
            });
            list.Add(new Dictionary<string, object>
            {
                { "d1", 1.1000000f },
                { "d2", 2.3000000f },
            });
            list.Add(new Dictionary<string, object>
            {
                { "d1", 1.1000000f },
                { "d2", 2.5000000f },
            });
            for (var i = 0; i < list.Count; i++) {
                // Indices start at 1, so entry i drives bone "food{i+1}" and the animations
                // "food_in_", "food" and "piece" with the same number. The skeleton needs matching
                // names for 1 to 10.
                createSkeletonAnimation(list[i], i + 1);
            }
            var boss = (Boss)unit;
            var t1 = cacheMgr.getSkeletonAnimationForKey(boss.spineKey);
            boss.parent.addChild(t1, boss.zOrder + 1);
            t1.position = boss.position;
            t1.scaleX = boss.scaleX;
            t1.runRemoveActionByAnimation("showdown_light", 1.2f, true);
        }

        /// <summary>
        /// Plays food_in, then loops food from d1, then plays the piece animation after a further
        /// d2, then removes the effect once that animation's duration has passed.
        /// </summary>
        void createSkeletonAnimation(Dictionary<string, object> obj, int index) {
            var boneName = "food" + index;
            var foodString = "food_in_" + index;
            var foodString1 = "food" + index;
            var pieceString = "piece" + index;
            var pieceBoneName = "food_y_ctrl";
            var d1 = DictionaryConvert.floatValue(obj, "d1");
            // d2 is turned from an absolute time into the interval after d1, because the sequence
            // appends its intervals one after another.
            var d2 = DictionaryConvert.floatValue(obj, "d2") - d1;
            var boss = (Boss)unit;
            var bone1 = boss.sa.Skeleton.FindBone(boneName);
            var t1 = cacheMgr.getSkeletonAnimationForKey("eft_boss_7");
            boss.parent.addChild(t1, boss.zOrder + 1);
            t1.position = unit.baseNode.convertToNodeSpace(boss.sa.convertToWorldSpace(bone1.WorldX, bone1.WorldY));
            t1.scaleX = boss.scaleX;
            t1.setAnimationForTrack(0, foodString, false, 0);
            // Only the "shake.shake.add" event is handled. Every piece subscribes, so each one
            // that fires the event shakes the screen.
            t1.state.Event += (TrackEntry trackEntry, Spine.Event e) => {
                var key = e.Data.Name;
                switch (key) {
                    case "shake.shake.add":
                        unit.baseNode.shake("ChefActivate");
                        break;
                }
            };
            var t2 = t1.skeleton.Data.FindAnimation(pieceString);
            var duration = t2.Duration;
            var t3 = DG.Tweening.DOTween.Sequence();
            // Setting the target ties the tween sequence to this node, so the two share a
            // lifetime.
            t3.target = t1;
            t3.AppendInterval(d1);
            t3.AppendCallback(delegate {
                t1.setAnimationForTrack(0, foodString1, true, 0);
            });
            t3.AppendInterval(d2);
            t3.AppendCallback(delegate {
                var bone2 = t1.Skeleton.FindBone(pieceBoneName);
                // Just before it breaks apart, the effect is moved onto its own food_y_ctrl bone
                // so the pieces start where the food is shown.
                t1.position = unit.baseNode.convertToNodeSpace(t1.convertToWorldSpace(bone2.WorldX, bone2.WorldY));
                t1.setAnimationForTrack(0, pieceString, false, 0);
            });
            t3.AppendInterval(duration);
            t3.OnComplete(INodeAction.removeCallBack(t1));
            var object1 = new ChefActivateObject();
            object1.delay = d1;
            object1.sa = t1;
            object1.bone = bone1;
            _sas.Add(object1);
        }
    }
}
