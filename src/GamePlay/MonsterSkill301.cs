/*
 * Runs a skill as a status machine advanced by update. Starting the skill passes through Prepare
 * straight to Stay, which sets the monster's track, starts the round object and begins timing the
 * effect. The round object's roundStop callback switches to Wait, which holds until every shot
 * bullet made through createOtherBullet is flagged deleteLater. WaitOver then lets the effect time
 * reach the next whole animation interval, and Over sets _normalOver on the following update.
 */
using UnityEngine;
using System.Collections.Generic;

namespace GamePlay
{
    public class MonsterSkill301 : MonsterQualitySkill
    {
        /// <summary>
        /// Track set on the monster when Stay begins; its animation interval also sizes the
        /// WaitOver delay.
        /// </summary>
        public static string MonsterTrackMonsterSkill301 = "PetSkill2";

        /// <summary>
        /// _currentDelay counts time in the current status against _delay; the setter zeroes it on
        /// every change.
        /// </summary>
        private float _currentDelay;
        private float _delay;

        /// <summary>
        /// Counted through Stay and Wait so WaitOver can line the finish up with the track's
        /// animation loop.
        /// </summary>
        private float _currentEffectTime;

        private ExtendList<Bullet> _bullets;

        public MonsterSkill301()
        {
        }

        private MonsterSkill301Status _status;
        private MonsterSkill301Status status
        {
            set
            {
                _status = value;

                Monster monster = unit as Monster;
                // Prepare hands over to Stay inside this setter, so _status is Stay when the outer
                // call returns.
                if (_status == MonsterSkill301Status.Prepare)
                {
                    status = MonsterSkill301Status.Stay;
                }
                else if (_status == MonsterSkill301Status.Stay)
                {
                    monster.track = MonsterTrackMonsterSkill301;
                    _roundObject.start();

                    _currentEffectTime = 0.0f;
                }
                else if (_status == MonsterSkill301Status.WaitOver)
                {
                    float interval = monster.getTrackAnimateDelay(monster.track);
                    // Rounds the effect time up to the next whole interval: interval 0.5 and 1.2 s
                    // elapsed give ceil(2.4) × 0.5 − 1.2 = 0.3 s, while exactly 1.0 s gives zero.
                    _delay = Mathf.Ceil(_currentEffectTime / interval) * interval - _currentEffectTime;
                }
                else if (_status == MonsterSkill301Status.Over)
                {
                    // A zero delay lets the next update set _normalOver as soon as dt is added.
                    _delay = 0.0f;
                }

                _currentDelay = 0.0f;
            }

            get { return _status; }
        }

        public override void initialize(Dictionary<string, object> parameters)
        {
            base.initialize(parameters);

            _bullets = new ExtendList<Bullet>();
        }

        public override void startWithUnit(Unit unit)
        {
            base.startWithUnit(unit);

            status = MonsterSkill301Status.Prepare;
        }

        public override void update(float dt)
        {
            base.update(dt);

            if (_status == MonsterSkill301Status.Prepare)
            {
                _currentDelay += dt;
                if (_currentDelay >= _delay)
                {
                    status = MonsterSkill301Status.Stay;
                }
            }
            else if (_status == MonsterSkill301Status.Stay)
            {
                // Stay has no timeout here; only the round object's roundStop ends it.
                _currentEffectTime += dt;

                _roundObject.update(dt);
            }
            else if (_status == MonsterSkill301Status.Wait)
            {
                _currentEffectTime += dt;

                if (_bullets.Count > 0)
                {
                    _bullets.RemoveAll(x => x.deleteLater);
                }

                // An empty list, including when no shot bullet was created, moves on at once.
                if (_bullets.Count == 0)
                {
                    status = MonsterSkill301Status.WaitOver;
                }
            }
            else if (_status == MonsterSkill301Status.WaitOver)
            {
                _currentDelay += dt;
                if (_currentDelay >= _delay)
                {
                    status = MonsterSkill301Status.Over;
                }
            }
            else if (_status == MonsterSkill301Status.Over)
            {
                _currentDelay += dt;
                if (_currentDelay >= _delay)
                {
                    _normalOver = true;
                }
            }
        }

        public override void stop()
        {
            foreach (Bullet bullet in _bullets.ToArray)
            {
                bullet.deleteLater = true;
            }
            _bullets.Clear();

            base.stop();
        }

        /// <summary>
        /// Round object callback; switches to Wait whatever the current status.
        /// </summary>
        public override void roundStop(RoundObject roundObject)
        {
            status = MonsterSkill301Status.Wait;
        }

        public override void createOtherBullet(Dictionary<string, object> bulletObj, string key)
        {
            // Only the shot key creates a bullet; any other key is ignored.
            if (key == "shot")
            {
                createShotBullet(bulletObj);
            }
        }

        private void createShotBullet(Dictionary<string, object> bulletObj)
        {
            Dictionary<string, object> temp = DictionaryConvert.copy(bulletObj);

            // The bullet origin is the bulletObj location entry converted to room coordinates.
            Vector3 p = unit.getRoomLocationVec(DictionaryConvert.dictionaryValue(bulletObj, "location", null), false);
            temp["point"] = p;

            temp["sourceUnit"] = unit;
            temp["skillId"] = skillId;

            // _config must hold a number entry.
            temp["number"] = _config["number"];
            Bullet bullet = unitMgr.createUnit(UnitGroup.Bullet, "MudMaskBullet", temp) as Bullet;
            _bullets.Add(bullet);
        }
    }
}
