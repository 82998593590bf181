/*
 * Holds a boss in its parabola missile animation while the round object runs, then finishes on a
 * loop boundary. Entering Stay sets the track and starts _roundObject, and update feeds it dt and
 * counts elapsed time. When the round object calls roundStop, StayOver works out how long remains
 * until the current animation loop completes, and the skill ends after that. createOtherBullet
 * builds a parabola bullet for the "parabola" key.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Spine;

namespace GamePlay
{
    public class ParabolaMissile : StageCounter
    {
        private static String BossTrackParabolaMissile = "ParabolaMissile";

        private float _currentDelay;
        private float _delay;

        private ParabolaMissileStatus _status;
        private ParabolaMissileStatus status
        {
            get
            {
                return _status;
            }
            set
            {
                _status = value;
                Boss boss = (Boss)unit;
                if (_status == ParabolaMissileStatus.Stay)
                {
                    boss.track = BossTrackParabolaMissile;
                    _roundObject.start();
                }
                else if (_status == ParabolaMissileStatus.StayOver)
                {
                    float animateDelay = boss.getTrackAnimateDelay(boss.track);
                    // Time left to the next loop end. With a 0.8 s loop and 2.0 s elapsed,
                    // ceil(2.5) is 3, so 2.4 minus 2.0 gives 0.4 s. An exact multiple gives 0, and
                    // the skill ends on the next update.
                    _delay = Mathf.Ceil(_currentDelay / animateDelay) * animateDelay - _currentDelay;
                }
                // Reset after StayOver has used the elapsed time; resetting first would always
                // give a delay of 0.
                _currentDelay = 0;
            }
        }

        public override void startWithUnit(Unit unit)
        {
            base.startWithUnit(unit);
            status = ParabolaMissileStatus.Stay;
        }

        public override void update(float dt)
        {
            base.update(dt);
            if (_status == ParabolaMissileStatus.Stay)
            {
                _currentDelay += dt;
                _roundObject.update(dt);
            }
            else if (_status == ParabolaMissileStatus.StayOver)
            {
                _currentDelay += dt;
                if (_currentDelay >= _delay)
                    _normalOver = true;
            }
        }

        public override void stop()
        {
            base.stop();
        }

        public override void roundStop(RoundObject roundObject)
        {
            status = ParabolaMissileStatus.StayOver;
        }

        public override void createOtherBullet(Dictionary<string, object> bulletObj, String key)
        {
            // Any other key creates nothing.
            if(key == "parabola")
            {
                Boss boss = (Boss)unit;
                Dictionary<string, object> dict = DictionaryConvert.copy(_config);
                dict["nodeFixAngle"] = 0;
                dict["bodyFixRadian"] = 0;
                Vector3 point = boss.getBulletPoint("parabolaMissile");
                dict["point"] = point;
                dict["sourceUnit"] = unit;
                dict["skillId"] = skillId;
                // Speed comes from the round's bullet data, and everything else comes from the
                // skill config.
                dict["speed"] = bulletObj["speed"];

                BulletCollisionBoxObject boxObj = boss.data.getBulletCollisionBox(_otherConfigName);
                if (boxObj != null)
                    dict["collisionBox"] = boxObj;

                BattleData data = (BattleData)boss.baseNode.baseData;
                Rect rect = data.spaceBox;
                Vector3 sourceVec = point;
                // "length" and "distance" are fractions of the battle space box. For example,
                // length 0.5 on width 10 gives 5, so the vertex is 2.5 left of the start and
                // raised, and the bullet lands 5 to the left at the start height.
                float wi = DictionaryConvert.floatValue(bulletObj, "length") * rect.width;
                float sx = sourceVec.x - wi * 0.5f;
                float sy = sourceVec.y + DictionaryConvert.floatValue(bulletObj, "distance") * rect.height;
                dict["radian"] = FC.PI_2;
                dict["startVec"] = sourceVec;
                dict["vertex"] = new Vector3(sx, sy);
                dict["targetVec"] = new Vector3(sourceVec.x - wi, sourceVec.y);

                unitMgr.createUnit(UnitGroup.Bullet, "ParabolaMissileBullet", dict);
            }
        }
    }
}
