/*
 * Repeats a roar attack for a combined monster until it is stopped. It alternates Prepare and
 * Attack so that each pair takes one cooldown. Prepare waits 0.2 s on a skill track chosen by how
 * many cooldowns fit into _combinerEffectTime. Attack spawns one bullet at the body center and
 * waits out the rest of the cooldown.
 */
using System.Collections.Generic;

namespace GamePlay
{
    public class MonsterSkill404 : Combiner
    {
        private MonsterSkill404Status _status;
        private float _currentDelay;
        private float _delay;
        /// <summary>
        /// Cooldown read from _config "cooldown", defaulting to 1 s.
        /// </summary>
        private float _attackDelay;

        private MonsterSkill404Status status
        {
            get { return _status; }
            set
            {
                _status = value;

                var monster = (Monster)unit;

                if (_status == MonsterSkill404Status.Prepare)
                {
                    _delay = .2f;
                    // Example: 3 s of effect time with a 1 s cooldown gives 3, so PetSkill3 plays;
                    // a ratio of 1 gives PetSkill2.
                    if (ObjectConvert.toInt(_combinerEffectTime / _attackDelay) > 1)
                    {
                        monster.setTrack(MonsterTrack.PetSkill3, true);
                    }
                    else
                    {
                        monster.setTrack(MonsterTrack.PetSkill2, true);
                    }
                }
                else if (_status == MonsterSkill404Status.Attack)
                {
                    // _delay still holds Prepare's 0.2, so Attack waits the cooldown minus 0.2; a
                    // 1 s cooldown gives 0.8 s. A cooldown under 0.2 makes this negative, and
                    // Attack ends on the next update.
                    _delay = _attackDelay - _delay;
                    createBullet();
                }
                else if (_status == MonsterSkill404Status.Over)
                {
                    monster.setTrack(MonsterTrack.PetCombineFloat, true, false);
                    _normalOver = true;
                }

                _currentDelay = 0;
            }
        }

        public override void initialize(Dictionary<string, object> parameters)
        {
            base.initialize(parameters);
            _attackDelay = DictionaryConvert.floatValue(_config, "cooldown",1f);
        }

        protected override void playTransformOverAction()
        {
            base.playTransformOverAction();
            status = MonsterSkill404Status.Prepare;
        }

        public override void stop()
        {
            // Over is reached only here. It plays the floating track and sets _normalOver before
            // base.stop runs. With no repeat guard, the branch always reruns.
            status = MonsterSkill404Status.Over;
            base.stop();
        }

        public override void update(float dt)
        {
            base.update(dt);

            if (_status == MonsterSkill404Status.Prepare)
            {
                _currentDelay += dt;
                if (_currentDelay >= _delay)
                {
                    status = MonsterSkill404Status.Attack;
                }
            }
            else if (_status == MonsterSkill404Status.Attack)
            {
                _currentDelay += dt;
                if (_currentDelay >= _delay)
                {
                    // Going back to Prepare keeps the attacks repeating until stop.
                    status = MonsterSkill404Status.Prepare;
                }                
            }
        }

        private void createBullet()
        {
            var param = DictionaryConvert.copy<string, object>(_config);
            param["point"] = unit.bodyCenter;
            param["sourceUnit"] = unit;
            param["skillId"] = skillId;
            unitMgr.createUnit(UnitGroup.Bullet, "BearWhiteRoarBullet", param);
        }
    }
}
