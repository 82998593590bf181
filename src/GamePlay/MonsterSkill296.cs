/*
 * Fires bursts of bullets in step with the monster's skill animation. Each time the private status
 * enters Attack, the animation track restarts, and after a fixed wind-up updateEffect fires up to
 * _count bullets spaced _interval apart. Once the track length _delay has passed, the status is
 * set to Over, whose setter immediately switches back to Attack. Bursts therefore repeat until the
 * base skill's _skillDelay ends. createBullet advances both the shot counter and the interval
 * timer.
 */
using System.Collections.Generic;
using Spine;
using UnityEngine;

namespace GamePlay
{
    public class MonsterSkill296 : MonsterToHeroSkill
    {
        private MonsterSkill296Status _status;
        private float _currentDelay;
        private float _delay;
        private float _attackDelay;
        private float _currentInterval;
        private float _interval;
        private int _currentCount;
        private int _count;

        private MonsterSkill296Status status
        {
            get
            {
                return _status;
            }
            set
            {
                if(_status == value) return;
                _status = value;
                // Every status change restarts the cycle clock that both the wind-up and the
                // track-length checks read.
                _currentDelay = 0f;
                Monster monster = (Monster)unit;
                if(_status == MonsterSkill296Status.Attack)
                {
                    _currentCount = 0;
                    // Presetting the interval timer to full lets the first shot go out on the
                    // first frame past _attackDelay instead of one interval later. For example,
                    // interval 0.2 with count 3 fires at about 0.43, 0.63 and 0.83 seconds into
                    // each cycle.
                    _currentInterval = _interval;
                    _delay = monster.setTrack(MonsterTrack.PetSkill1);
                }
                else if(_status == MonsterSkill296Status.Over)
                {
                    // Over is only a transit state: this recursive set restarts the Attack cycle
                    // within the same call.
                    status = MonsterSkill296Status.Attack;
                }
            }
        }

        public override void initialize(Dictionary<string, object> parameters)
        {
            base.initialize(parameters);
            _interval = parameters.floatValue("interval");
            // A fixed wind-up before the first shot of each cycle; it is not read from parameters.
            _attackDelay = 0.43333334f;
            _count = parameters.intValue("count");
            // A missing or zero count is treated as one shot per cycle.
            if(_count == 0)
            {
                _count = 1;
            }
        }
        
        protected override void updateEffect(float dt)
        {
            base.updateEffect(dt);
            if(_status == MonsterSkill296Status.Attack)
            {
                _currentDelay += dt;
                if(_currentDelay >= _attackDelay && _currentCount < _count)
                {
                    _currentInterval += dt;
                    if(_currentInterval >= _interval)
                    {
                        createBullet();
                    }
                }
                if(_currentDelay >= _delay)
                {
                    status = MonsterSkill296Status.Over;
                }
            }
        }
        
        protected override void playAnimateAction()
        {
            _effectDelay = 0f;
            skillStatus = MonsterToHeroSkillStatus.Effect;
        }

        protected override void playEffectAction()
        {
            // Forces the backing field away from Attack, so the setter's equality check cannot
            // skip the reset when a previous cast left the status in Attack.
            _status = MonsterSkill296Status.Over;
            status = (MonsterSkill296Status.Attack);
            float stopTime = _config.dictionaryValue("stop").floatValue("effectTime");
            // Uses the track length that the setter just stored in _delay, rounding effect time up
            // to whole animation cycles, e.g. 2 s with a 0.9 s track gives ceil(2.22) = 3 cycles,
            // 2.7 s.
            _skillDelay = Mathf.Ceil(stopTime / _delay) * _delay;
        }

        private void createBullet()
        {
            _currentInterval = 0f;
            Monster monster = (Monster)unit;
            Vector3 point = monster.sa.getBonePosition(monster.baseNode, "shoot");
            Dictionary<string, object> bulletObj = _config.copy();
            bulletObj["point"] = point;
            bulletObj["sourceUnit"] = unit;
            bulletObj["skillId"] = skillId;
            // targetUnit
            Unit targetUnit = monster.getCurrentEnemy();
            // The target is added only when there is a current enemy; otherwise the bullet gets no
            // targetUnit key.
            if(targetUnit != null)
            {
                bulletObj["targetUnit"] = targetUnit;
            }
            bulletObj["spineKey"] = "eft_ammo_128";
            bulletObj["track"] = "ammo1";
            bulletObj["loop"] = true;
            bulletObj["deleteAnimate"] = "eft_impact_61.impact1";
            
            unitMgr.createUnit(UnitGroup.Bullet, "MonsterMilkCowBullet", bulletObj);
            
            _currentCount++;
        }
    }
}
