/*
 * Plays one shield attack: starting the skill passes through Prepare straight into Attack, which
 * sets the monster's skill track, spawns a single shield bullet and then waits out the track
 * length less a fixed lead time. Over marks the normal finish, and stop forces Over so the flag is
 * set even when the skill is cut short.
 */
using System.Collections.Generic;
using UnityEngine;

namespace GamePlay
{
    public class MonsterSkill303 : MonsterQualitySkill
    {
        private float _currentDelay;
        private float _delay;
        /// <summary>
        /// Fixed lead of 10/60 s, about 0.167 s, subtracted from the track length.
        /// </summary>
        private float _attackDelay;

        public MonsterSkill303()
        {
        }

        private MonsterSkill303Status _status;
        private MonsterSkill303Status status
        {
            set
            {
                if (_status == value)
                {
                    return;
                }

                _status = value;

                Monster monster = unit as Monster;
                if (_status == MonsterSkill303Status.Prepare)
                {
                    // Prepare forwards to Attack at once, so _status is Attack when this setter
                    // returns.
                    status = MonsterSkill303Status.Attack;
                }
                else if (_status == MonsterSkill303Status.Attack)
                {
                    // setTrack returns the track length; a 1.0 s track gives _delay ≈ 0.833 s of
                    // Attack.
                    _delay = monster.setTrack(MonsterTrack.PetSkill2) - _attackDelay;

                    createBullet();
                }
                else if (_status == MonsterSkill303Status.Over)
                {
                    _normalOver = true;
                }
            }

            get { return _status; }
        }

        public override void initialize(Dictionary<string, object> parameters)
        {
            base.initialize(parameters);

            _attackDelay = 10.0f / 60.0f;
        }

        public override void startWithUnit(Unit unit)
        {
            base.startWithUnit(unit);

            status = MonsterSkill303Status.Prepare;
        }

        public override void stop()
        {
            // The guard skips this when already Over, so Over's flag is set only once.
            status = MonsterSkill303Status.Over;

            base.stop();
        }

        public override void update(float dt)
        {
            base.update(dt);

            if (_status == MonsterSkill303Status.Prepare)
            {
                _currentDelay += dt;
                if (_currentDelay >= _attackDelay)
                {
                    status = MonsterSkill303Status.Attack;
                }
            }
            else if (_status == MonsterSkill303Status.Attack)
            {
                // The setter does not zero _currentDelay, so Attack counts on from its earlier
                // value, zero on a fresh instance.
                _currentDelay += dt;
                if (_currentDelay >= _delay)
                {
                    status = MonsterSkill303Status.Over;
                }
            }
        }

        private void createBullet()
        {
            Monster monster = unit as Monster;

            Vector3 p = monster.sa.getBonePosition(monster.baseNode, "shoot");

            Dictionary<string, object> temp = DictionaryConvert.copy(_config);
            // Offset by toMP(4) along x from the shoot bone; z is zero.
            temp["point"] = new Vector3(p.x + FloatConvert.toMP(4.0f), p.y);
            temp["sourceUnit"] = unit;
            temp["skillId"] = skillId;

            temp["spineKey"] = "eft_petskills_29";
            unitMgr.createUnit(UnitGroup.Bullet, "MonsterMudShieldBullet", temp);
        }

    }
}
