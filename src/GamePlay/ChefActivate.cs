/*
 * Spawns ten food effects beside the boss when the animate phase starts, plus a one-off
 * showdown_light effect. Each food is tied to a bone named food1 to food10 on the boss skeleton.
 * Each food runs a DOTween sequence: it plays food_in_N, switches to the looping foodN after d1
 * seconds, then after d2 − d1 more seconds moves to its own food_y_ctrl bone and plays pieceN,
 * after which the sequence hands it to INodeAction.removeCallBack. Until d1 runs out,
 * updateAnimate keeps each food pinned to its boss bone. _sas holds these entries and drops each
 * one when its countdown ends.
 */
using System.Collections.Generic;
using Spine;
using Spine.Unity;
using DG.Tweening;
using UnityEngine;

namespace GamePlay {
    public class ChefActivate : AnimationActivate {
        /// <summary>
        /// One entry per food still following its boss bone. createSkeletonAnimation adds entries
        /// and updateAnimate prunes them.
        /// </summary>
        private List <ChefActivateObject>_sas;

        public ChefActivate() {}

        override public void initialize(Dictionary<string, object> parameters) {
            base.initialize(parameters);
            // setAnimateStatus and updateAnimate both use this list, so initialize must run before
            // either of them.
            _sas = new List<ChefActivateObject>();
        }

        override protected void updateAnimate(float dt) {
            base.updateAnimate(dt);
            bool removeObjects = false;
            foreach (var food in _sas) {
                // Bone coordinates are local to the boss skeleton. They go to world space through
                // unit.sa and then into baseNode space, the same conversion used for the first
                // placement in createSkeletonAnimation.
                food.sa.position = unit.baseNode.convertToNodeSpace(unit.sa.convertToWorldSpace(food.bone.WorldX, food.bone.WorldY));
                // delay starts at d1, which is 1.1 for every entry, so at 60 fps a food tracks its
                // bone for roughly 66 frames.
                food.delay = food.delay - dt;
                // Removal happens when the delay reads as zero under FloatConvert.isZero or has
                // gone below zero, so tracking ends when the countdown runs out.
                if (food.delay <= 0 || FloatConvert.isZero(food.delay)) {
                    removeObjects = true;
                }
            }
            // Removal waits until after the foreach because changing a List while enumerating it
            // throws.
            if (removeObjects) {
                _sas.RemoveAll((x) => x.delay <= 0 || FloatConvert.isZero(x.delay));
            }
        }

        override protected void setAnimateStatus() {
            base.setAnimateStatus();

            // d1 is when a food switches to its loop animation. d2 is the absolute time its piece
            // animation starts, which createSkeletonAnimation turns into an interval after d1.
            var foodTimings = new List<Dictionary<string, object>>();
            foodTimings.Add(new Dictionary<string, object>
            {
                { "d1", 1.1000000f },
                { "d2", 1.1666666f },
            });
            foodTimings.Add(new Dictionary<string, object>
            {
                { "d1", 1.1000000f },
                { "d2", 1.5666667f },
            });
            foodTimings.Add(new Dictionary<string, object>
            {
                { "d1", 1.1000000f },
                { "d2", 1.9000000f },
            });
            foodTimings.Add(new Dictionary<string, object>
            {
                { "d1", 1.1000000f },
                { "d2", 2.2000000f },
            });
            foodTimings.Add(new Dictionary<string, object>
            {
                { "d1", 1.1000000f },
                { "d2", 2.4000000f },
            });
            foodTimings.Add(new Dictionary<string, object>
            {
                { "d1", 1.1000000f },
                { "d2", 1.2666667f },
            });
            foodTimings.Add(new Dictionary<string, object>
            {
                { "d1", 1.1000000f },
                { "d2", 1.6666666f },
            });
            foodTimings.Add(new Dictionary<string, object>
            {
                { "d1", 1.1000000f },
                { "d2", 2.0000000f },
            });
            foodTimings.Add(new Dictionary<string, object>
            {
                { "d1", 1.1000000f },
                { "d2", 2.3000000f },
            });
            foodTimings.Add(new Dictionary<string, object>
            {
                { "d1", 1.1000000f },
                { "d2", 2.5000000f },
            });
            // i + 1 makes the names 1-based: entry 0 uses bone food1 and animations food_in_1,
            // food1 and piece1.
            for (var i = 0; i < foodTimings.Count; i++) {
                createSkeletonAnimation(foodTimings[i], i + 1);
            }
            var boss = (Boss)unit;
            var lightSa = cacheMgr.getSkeletonAnimationForKey(boss.spineKey);
            // Added one zOrder above the boss, the same layer as the foods.
            boss.parent.addChild(lightSa, boss.zOrder + 1);
            lightSa.position = boss.position;
            lightSa.scaleX = boss.scaleX;
            lightSa.runRemoveActionByAnimation("showdown_light", 1.2f, true);
        }

        void createSkeletonAnimation(Dictionary<string, object> timing, int index) {
            var boneName = "food" + index;
            var foodString = "food_in_" + index;
            var foodLoopString = "food" + index;
            var pieceString = "piece" + index;
            var pieceBoneName = "food_y_ctrl";
            var d1 = DictionaryConvert.floatValue(timing, "d1");
            // d2 becomes relative because its interval is appended after d1. For the first entry,
            // 1.1666666 − 1.1 ≈ 0.067 seconds of looping pass before the piece animation.
            var d2 = DictionaryConvert.floatValue(timing, "d2") - d1;
            var boss = (Boss)unit;
            var foodBone = boss.sa.Skeleton.FindBone(boneName);
            // All ten foods share the eft_boss_7 skeleton, and only the animation names differ by
            // index.
            var foodSa = cacheMgr.getSkeletonAnimationForKey("eft_boss_7");
            boss.parent.addChild(foodSa, boss.zOrder + 1);
            foodSa.position = unit.baseNode.convertToNodeSpace(boss.sa.convertToWorldSpace(foodBone.WorldX, foodBone.WorldY));
            foodSa.scaleX = boss.scaleX;
            foodSa.setAnimationForTrack(0, foodString, false, 0);
            // Only the shake.shake.add event is acted on, by shaking baseNode. Other event names
            // fall through the switch.
            foodSa.state.Event += (TrackEntry trackEntry, Spine.Event e) => {
                var key = e.Data.Name;
                switch (key) {
                    case "shake.shake.add":
                        unit.baseNode.shake("ChefActivate");
                        break;
                }
            };
            // The piece animation's duration becomes the last interval, so OnComplete fires only
            // after that span has passed.
            var pieceAnimation = foodSa.skeleton.Data.FindAnimation(pieceString);
            var duration = pieceAnimation.Duration;
            var sequence = DG.Tweening.DOTween.Sequence();
            // Setting target ties the sequence to foodSa, so DOTween operations keyed by target
            // can reach it.
            sequence.target = foodSa;
            sequence.AppendInterval(d1);
            sequence.AppendCallback(delegate {
                foodSa.setAnimationForTrack(0, foodLoopString, true, 0);
            });
            sequence.AppendInterval(d2);
            sequence.AppendCallback(delegate {
                // The bone is looked up on the food's own skeleton when the callback runs, so the
                // jump uses that skeleton's pose at that moment.
                var pieceBone = foodSa.Skeleton.FindBone(pieceBoneName);
                foodSa.position = unit.baseNode.convertToNodeSpace(foodSa.convertToWorldSpace(pieceBone.WorldX, pieceBone.WorldY));
                foodSa.setAnimationForTrack(0, pieceString, false, 0);
            });
            sequence.AppendInterval(duration);
            sequence.OnComplete(INodeAction.removeCallBack(foodSa));
            var food = new ChefActivateObject();
            // delay mirrors d1, so updateAnimate stops moving the food with the boss around the
            // time the sequence switches to the loop.
            food.delay = d1;
            food.sa = foodSa;
            food.bone = foodBone;
            _sas.Add(food);
        }
    }
}
