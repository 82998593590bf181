/*
 * Spawns slime effects around a boss on staggered repeating timers. initialize builds one
 * SlimeDisplayTimer per entry in the indexes parameter, each playing the animation boss plus that
 * index at the shared bone. update counts down each timer's start delay, then calls createSlime
 * each time its interval passes. The display never reports done.
 */
using System.Collections.Generic;
using UnityEngine;

namespace GamePlay
{
    public class SlimeDisplayTimer
    {
        /// <summary>
        /// True once currentDelay reaches interval.
        /// </summary>
        public bool trigger {
            get { return currentDelay >= interval; }
        }
        public float currentDelay;
        public float interval;
        public float delay;
        public string animation;
        public string bone;
    }
    
    public class SlimeDisplay : SkillInterval
    {
        public override void initialize(Dictionary<string, object> parameters)
        {
            base.initialize(parameters);
            animateIndexes = DictionaryConvert.listValue(parameters, "indexes");
            bone = DictionaryConvert.stringValue(parameters, "bone");
            _timers = new List<SlimeDisplayTimer>();
            for (var i = 0; i < animateIndexes.Count; i++) {
                var v1 = ObjectConvert.toInt(animateIndexes[i]);
                var t = new SlimeDisplayTimer();
                t.interval = 0.33333334f;
                // currentDelay starts at interval, so each timer fires on its first update after
                // its start delay runs out.
                t.currentDelay = t.interval;
                // Start delays are staggered by 5/30 per index: index 0 starts at once and index 2
                // after about 0.333.
                t.delay = i * 5 / 30f;
                t.animation = "boss" + v1;
                t.bone = bone;
                _timers.Add(t);
            }
        }

        public override void update(float dt)
        {
            base.update(dt);
            for (var i = 0; i < _timers.Count; i++) {
                var v1 = _timers[i];
                // The update that brings delay to zero or below does not fire; firing starts on
                // the next update.
                if (v1.delay > 0) {
                    v1.delay -= dt;
                } else {
                    v1.currentDelay += dt;
                    if (v1.trigger) {
                        createSlime(v1.animation, v1.bone);
                        // Resetting to zero drops any time past the interval.
                        v1.currentDelay = 0f;
                    }
                }
            }
        }

        public override void stop()
        {
            base.stop();
        }

        public override bool isDone()
        {
            return false;
        }

        void createSlime(string animation, string bone)
        {
            var boss = (Boss)unit;
            var sa = cacheMgr.getSkeletonAnimationForKey("eft_boss_5");
            boss.node.parent.addChild(sa, Floor.TenthFloor);
            sa.position = boss.sa.getBonePosition(boss.node.parent, bone);
            var delay = sa.runRemoveActionByAnimation(animation);
            // A zero returned delay means the node is removed directly here.
            if (FloatConvert.isZero(delay)) {
                sa.removeFromParent();
            }
        }
        
        List<SlimeDisplayTimer> _timers;
        List<object> animateIndexes;
        string bone;
    }
}
