/*
 * Fires a configurable number of bullet waves from a combined monster. Each wave is a fan of
 * bullets at the angles listed in _config. triggerBossSkill puts the skill in Attack whenever the
 * attack box is enabled. During Attack, update calls updateAttack, which after a 0.1 s windup
 * fires a wave every "interval" seconds until "wave" waves are out. The Attack state itself lasts
 * _attackCooldown. AttackOver then waits that cooldown again. The exception is when the box is off
 * while the monster is Combiner: the skill switches to the floating track and reaches Over on the
 * next update.
 */
using System.Collections.Generic;

using UnityEngine;

namespace GamePlay
{
    public class MonsterSkill291 : Combiner
    {
        private MonsterSkill291Status _status;
        private float _currentDelay;
        private float _delay;
        /// <summary>
        /// Windup before the first wave: 0.1 s.
        /// </summary>
        private float _attackDelay;
        /// <summary>
        /// The wave count and the seconds between waves come from the initialize parameters. Both
        /// default to 0, so no bullets fire unless "wave" is set.
        /// </summary>
        private int _wave;
        private int _currentWave;
        /// <summary>
        /// Time since the last wave.
        /// </summary>
        private float _currentInterval;
        private float _interval;

        private MonsterSkill291Status status
        {
            get { return _status; }
            set
            {
                if (_status == value)
                    return;

                _currentDelay = 0;
                _status = value;

                var monster = (Monster)unit;

                if (_status == MonsterSkill291Status.Prepare)
                {
                    monster.track = MonsterTrack.PetCombineFloat;
                }
                else if (_status == MonsterSkill291Status.Attack)
                {
                    monster.setTrack(MonsterTrack.PetAttack);
                    _delay = _attackCooldown;
                    // Starting at the full interval makes the first wave fire as soon as the
                    // windup ends, instead of one interval later.
                    _currentInterval = _interval;
                    _currentWave = 0;
                }
                else if (_status == MonsterSkill291Status.AttackOver)
                {
                    if (monster.status == MonsterStatus.Combiner)
                    {
                        if (!attackBox.enable)
                        {
                            monster.setTrack(MonsterTrack.PetCombineFloat, true, false);
                            _delay = 0f;
                        }
                    }
                }
            }
        }

        public override void initialize(Dictionary<string, object> parameters)
        {
            base.initialize(parameters);
            _attackDelay = .1f;
            _interval = DictionaryConvert.floatValue(parameters, "interval",0);
            _wave = DictionaryConvert.intValue(parameters, "wave",0);
        }

        protected override void playTransformOverAction()
        {
            base.playTransformOverAction();
            status = MonsterSkill291Status.Prepare;
        }

        public override void update(float dt)
        {
            base.update(dt);
            if (_status == MonsterSkill291Status.Attack)
            {
                // Runs before _currentDelay grows, so it sees the elapsed time up to the previous
                // frame.
                updateAttack(dt);
                _currentDelay += dt;
                if (_currentDelay >= _delay)
                {
                    status = MonsterSkill291Status.AttackOver;
                }
            }
            else if (_status == MonsterSkill291Status.AttackOver)
            {
                _currentDelay += dt;
                if (_currentDelay >= _delay)
                {
                    status = MonsterSkill291Status.Over;
                }
            }
        }

        private void updateAttack(float dt)
        {
            if (_currentDelay < _attackDelay)
                return;
            if (_currentWave >= _wave)
                return;
            _currentInterval += dt;
            // Example: interval 0.2, wave 3, dt 0.1 gives waves at about 0.1, 0.3 and 0.5 s into
            // Attack, after which updateAttack stops. With an interval of 0, a wave fires every
            // frame until the count is reached.
            if(_currentInterval >= _interval)
                createBullets(DictionaryConvert.listValue(_config, "angle"));
        }

        public override void stop()
        {
            base.stop();
        }

        protected override void triggerBossSkill()
        {
            // Only the attack box is checked. Because the setter ignores repeats, triggering
            // during Attack does not restart it.
            if (!attackBox.enable)
                return;
            
            status = MonsterSkill291Status.Attack;
        }

        private void createBullets(List<object> angles)
        {
            // One bullet per listed angle; an empty list still counts as a wave.
            foreach (var a in angles)
            {
                createBullet(ObjectConvert.toFloat(a));
            }
            _currentWave++;
            _currentInterval = 0f;
        }

        private void createBullet(float angle)
        {
            var monster = (Monster)unit;
            var param = DictionaryConvert.copy<string, object>(_config);
            param["point"] = monster.getBulletPoint("followAttack");
            param["sourceUnit"] = unit;
            param["skillId"] = skillId;
            param["spineKey"] = "eft_ammo_126";
            param["track"] = "ammo1";
            param["loop"] = true;
            param["targetRadian"] = FloatConvert.toRadian(angle);
            // The impact animation key ends in IntConvert.toWDRandomIndex(3)+1, picked separately
            // for each bullet.
            param["deleteAnimate"] = "eft_impact_59.impact" + (IntConvert.toWDRandomIndex(3)+1);
            unitMgr.createUnit(UnitGroup.Bullet, "MonsterCockWarriorBullet", param);
        }
    }
}
