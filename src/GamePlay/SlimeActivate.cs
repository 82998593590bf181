/*
 * During the prepare phase, spawns six effect animations one third of a second apart, each with a
 * word animation that follows a bone of the effect, then moves on to Animate. The animateStatus
 * setter creates each pair, updatePrepare times them, and update keeps the words on their bones
 * and removes a word once its effect has gone. A sound plays once 0.433 s after updates begin.
 */
using UnityEngine;
using Spine.Unity;
using Spine;
using System.Collections.Generic;
using System;

namespace GamePlay
{
    public class SlimeActivate : AnimationActivate
    {
        private float _currentDelay;
        private float _delay;

        private bool _soundPlayed;
        private float _currentSoundDelay;
        private float _soundDelay;

        private int _currentCount;
        private int _count;
        private List<SlimeActivateObject> _sas;
        private SlimeActivateAnimateStatus _animateStatus;
        private SlimeActivateAnimateStatus animateStatus
        {
            get
            {
                return _animateStatus;
            }
            set
            {
                _animateStatus = value;
                _currentDelay = 0.0f;
                // Each Stay spawns one pair and restarts the 0.333 s timer; the suffix cycles 1,
                // 2, 3, so the fourth pair (count 3) uses showdown1, bone1 and zi1.
                if (_animateStatus == SlimeActivateAnimateStatus.Stay)
                {
                    _delay = 0.33333333f;
                    int index = _currentCount % 3 + 1;
                    string animationName = "showdown" + index;
                    string boneName = "bone" + index;
                    string word = "zi" + index;
                    createSkeletonAnimation(boneName, animationName, word);
                    _currentCount++;
                }
            }
        }
        public override void initialize(Dictionary<string, object> parameters)
        {
            base.initialize(parameters);
            _sas = new List<SlimeActivateObject>();
            _count = 6;
            _currentCount = 0;
            _soundDelay = 0.43333333f;
        }
        public override void update(float dt)
        {
            base.update(dt);
            if (!_soundPlayed)
            {
                _currentSoundDelay += dt;
                // The sound fires once, on the first update where the summed time reaches
                // _soundDelay.
                if (_currentSoundDelay >= _soundDelay)
                {
                    soundManager.addSound("BossActivateSlime");
                    _soundPlayed = true;
                }
            }
            bool hasRemove = false;
            foreach (SlimeActivateObject activateObject in _sas)
            {
                SkeletonAnimation sa = activateObject.sa;
                SkeletonAnimation wordSa = activateObject.wordSa;
                // When the effect animation has left its parent, its word is removed too.
                if (!sa.parentExist)
                {
                    wordSa.removeFromParent();
                    hasRemove = true;
                    continue;
                }
                Bone bone = activateObject.bone;
                // The bone's point is taken from the effect's space to world space and then into
                // baseNode space, so the word tracks the bone as it animates.
                wordSa.position = unit.baseNode.convertToNodeSpace(sa.convertToWorldSpace(new Vector3(bone.WorldX, bone.WorldY)));
            }
            // Entries are dropped after the loop because removing from _sas inside the foreach
            // would throw.
            if (hasRemove)
            {
                _sas.RemoveAll(x => !x.sa.parentExist);
            }
        }
        protected override void updatePrepare(float dt)
        {
            if (_animateStatus == SlimeActivateAnimateStatus.Stay)
            {
                // After the sixth pair, Over is set once no more than six pairs are still tracked;
                // Over then switches the activate status to Animate on the next prepare update.
                if (_currentCount >= _count)
                {
                    if (_sas.Count <= 6)
                    {
                        animateStatus = SlimeActivateAnimateStatus.Over;
                    }
                }
                else
                {
                    _currentDelay += dt;
                    if (_currentDelay >= _delay)
                    {
                        animateStatus = SlimeActivateAnimateStatus.Stay;
                    }
                }
            }
            else if (_animateStatus == SlimeActivateAnimateStatus.Over)
            {
                status = ActivateStatus.Animate;
            }
        }
        protected override void setPrepareStatus()
        {
            base.setPrepareStatus();
            animateStatus = SlimeActivateAnimateStatus.Stay;
        }
        private float createSkeletonAnimation(string boneName, string animationName, string word)
        {
            Boss boss = (Boss)unit;
            var sa = cacheMgr.getSkeletonAnimationForKey("Boss50_zi");
            boss.parent.addChild(sa, boss.zOrder + 1);
            BattleData data = (BattleData)boss.baseNode.baseData;
            // The effect starts at Space.OriginSize.x and the space center's y, mirrored by a
            // negative x scale, and is removed when its animation ends.
            sa.position = new Vector3(Space.OriginSize.x, data.spaceCenter.y);
            sa.scaleX = -1;
            var duration = sa.runRemoveActionByAnimation(animationName);
            Bone bone = sa.Skeleton.FindBone(boneName);
            var wordSa = cacheMgr.getSkeletonAnimationForKey("Boss50_zi");
            boss.parent.addChild(wordSa, boss.zOrder + 1);
            wordSa.position = unit.baseNode.convertToNodeSpace(sa.convertToWorldSpace(bone.WorldX, bone.WorldY));
            // The word animation loops on track 0 until it is removed in update.
            wordSa.setAnimationForTrack(0, word, true, 0);
            SlimeActivateObject activateObject = new SlimeActivateObject();
            activateObject.sa = sa;
            activateObject.bone = bone;
            activateObject.wordSa = wordSa;
            _sas.Add(activateObject);
            return duration;
        }
    }
}
