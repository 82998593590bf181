/*
 * Moves a Boss along a configured list of points by vanishing and reappearing rather than walking.
 * startMove picks the path entry, the status property starts the Disappear, Stay and Appear phases
 * with their timers, and update advances them until stopMove either ends the chase with a
 * Transform or Counter result or loops back to startMove. The path position is kept per boss stage
 * in the unit's "PathIndexes" info, written by stop and read back by updateChaseParamsEveryTime,
 * so a later chase on the same stage resumes at the next entry.
 */
using UnityEngine;
using Spine.Unity;
using System;
using System.Collections.Generic;

namespace GamePlay
{
    public class BlinkChase : StageChase
    {
        private int _pathIndex;
        private Dictionary<string, object> _pathObj;
        private float _delay;
        private float _currentDelay;
        protected bool _needIgnoreBullet;
        private BlinkChaseStatus _status;
        /// <summary>
        /// Setting the status resets the phase timer and loads its duration: Disappear and Appear
        /// take their track lengths, and Stay takes the config stayTime (default 0).
        /// </summary>
        private BlinkChaseStatus status
        {
            get
            {
                return _status;
            }
            set
            {
                BlinkChaseStatus oldValue = _status;
                _status = value;
                _currentDelay = 0.0f;
                Boss boss = (Boss)unit;
                if(_status == BlinkChaseStatus.Disappear)
                {
                    _delay = boss.setTrackByStatus(BossTrack.Disappear);
                    // Only the boss whose index is 2107 also gets a smoke effect, added one z
                    // level above the boss at its position.
                    if(boss.index == 2107)
                    {
                        SkeletonAnimation sa = cacheMgr.getSkeletonAnimationForKey("eft_smoke_22");
                        boss.parent.addChild(sa, boss.zOrder + 1);
                        sa.position = boss.position;
                        sa.runRemoveActionByAnimation("smoke1", 1.26666667f, true);
                    }
                }else if (_status == BlinkChaseStatus.Stay)
                {
                    boss.updateOption(BossOption.IgAf);
                    _delay = _config.floatValue("stayTime", 0.0f);
                }else if (_status == BlinkChaseStatus.Appear)
                {
                    // IgDi is applied only when arriving from Stay, which set IgAf; an Appear
                    // entered straight from startMove skips it.
                    if (oldValue == BlinkChaseStatus.Stay)
                    {
                        boss.updateOption(BossOption.IgDi);
                    }
                    _delay = boss.setTrackByStatus(BossTrack.Appear);
                    // The body jumps to the entry's location as the Appear track starts.
                    object locationObj = _pathObj.objectValue("location");
                    Vector3 vec = boss.getRoomLocationVec(getLocationObject(locationObj), false);
                    boss.setBodyPosition(vec);
                    if (boss.index == 2107)
                    {
                        SkeletonAnimation sa = cacheMgr.getSkeletonAnimationForKey("eft_smoke_22");
                        boss.parent.addChild(sa, boss.zOrder + 1);
                        sa.position = boss.position;
                        sa.runRemoveActionByAnimation("smoke1");
                    }
                }
            }
        }
        public override void initialize(Dictionary<string, object> parameters)
        {
            base.initialize(parameters);
            _needUpdateWalkInfo = false;
            _needCheckTransform = false;
            _needIgnoreBullet = false;
        }
        public override void startWithUnit(Unit unit)
        {
            base.startWithUnit(unit);
            startMove();
        }
        /// <summary>
        /// Each phase counts dt up to _delay; Disappear hands over to Stay, Stay to Appear, and a
        /// finished Appear calls stopMove. With a _delay of 0 the switch happens on the first
        /// update.
        /// </summary>
        public override void update(float dt)
        {
            base.update(dt);
            if (_status == BlinkChaseStatus.Disappear)
            {
                _currentDelay += dt;
                if (_currentDelay >= _delay)
                {
                    status = BlinkChaseStatus.Stay;
                }
            }
            else if (_status == BlinkChaseStatus.Stay)
            {
                _currentDelay += dt;
                if (_currentDelay >= _delay)
                {
                    status = BlinkChaseStatus.Appear;
                }
            }
            else if (_status == BlinkChaseStatus.Appear)
            {
                _currentDelay += dt;
                if (_currentDelay >= _delay)
                {
                    stopMove();
                }
            }
        }
        /// <summary>
        /// Saves the current path index under the boss's stageString before the base stop runs, for
        /// updateChaseParamsEveryTime to read back.
        /// </summary>
        public override void stop()
        {
            Dictionary<string, object> data = unit.getOtherInfo("PathIndexes").toDictionary();
            Boss boss = (Boss)unit;
            String stageString = boss.stageString;
            data[stageString] = _pathIndex;
            base.stop();
        }
        protected override void updateChaseParamsFirstTime()
        {
            base.updateChaseParamsFirstTime();
            Dictionary<string, object> data = unit.getOtherInfo("PathIndexes").toDictionary();
            // The shared dictionary is created only once; later chases keep the indexes already
            // stored in it.
            if(data != null)
            {
                return;
            }
            unit.setOtherInfo("PathIndexes", new Dictionary<string, object>());
        }
        protected override void updateChaseParamsEveryTime()
        {
            base.updateChaseParamsEveryTime();
            Dictionary<string, object> data = unit.getOtherInfo("PathIndexes").toDictionary();
            Boss boss = (Boss)unit;
            String stageString = boss.stageString;
            _pathIndex = data.intValue(stageString);
        }
        protected virtual void startMove()
        {
            if (_normalOver)
            {
                return;
            }
            Boss boss = (Boss)unit;
            if (_needIgnoreBullet)
            {
                boss.updateOption(BossOption.IgAf);
            }
            // The modulo keeps a saved index in range even if the path list is now shorter, e.g.
            // index 5 with 3 entries picks entry 2.
            List<object> template_0 = _config.listValue("path");
            _pathObj = template_0.dictionaryValue(_pathIndex % template_0.Count);
            // The ignoreDisappear flag is one-shot: it is cleared and the boss goes straight to
            // Appear at the new location.
            bool ignoreDisappear = boss.getBoolFromOtherInfo("ignoreDisappear");
            if (ignoreDisappear)
            {
                boss.setOtherInfo("ignoreDisappear", false);
                status = BlinkChaseStatus.Appear;
                return;
            }
            object locationObj = _pathObj.objectValue("location");
            Vector3 vec = unit.getRoomLocationVec(getLocationObject(locationObj), false);
            float distance = Vector3.Distance(vec, unit.bodyCenter);
            // When the boss is already within 0.1 of the target, the animations are skipped and
            // the step ends on the next update.
            if(distance < 0.1)
            {
                // The field is set directly so the setter's track change and repositioning are not
                // run.
                _status = BlinkChaseStatus.Appear;
                _delay = 0.0f;
                _currentDelay = 0.0f;
                return;
            }
            status = BlinkChaseStatus.Disappear;
        }
        protected virtual void stopMove()
        {
            Boss boss = (Boss)unit;
            if (_needIgnoreBullet)
            {
                boss.updateOption(BossOption.IgDi);
            }
            // The index advances before the outcome is chosen, so the next start uses the
            // following entry; it wraps to 0 after the last one.
            updatePathIndex();
            // A pending transform takes priority over the entry's skill; with neither, the boss
            // blinks on to the next point at once.
            if (boss.otherData.BossNeedTransform)
            {
                overType = BossChaseOverType.Transform;
                return;
            }
            String skillName = _pathObj.stringValue("skill");
            if(skillName != null)
            {
                boss.counterMgr.setNextSkill(skillName, boss.stageString);
                overType = BossChaseOverType.Counter;
                return;
            }
            startMove();
        }
        protected virtual void updatePathIndex()
        {
            _pathIndex++;
            List<object> template_0 = _config.listValue("path");
            if (_pathIndex >= template_0.Count)
            {
                _pathIndex = 0;
            }
        }
    }
}
