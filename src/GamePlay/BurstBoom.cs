/*
 * Plays a boss self-destruct burst. startWithUnit enters Prepare, which starts the BurstBoom
 * track. After the configured delay, the setter enters Stay, which fires an even ring of bullets
 * and switches the boss option to DiAf. When the rest of the track has passed, update switches the
 * option to AfDi, hides the boss, calls suicide and marks the skill over. interrupt returns false
 * whatever it is asked.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Spine;

namespace GamePlay
{
    public class BurstBoom : StageCounter
    {
        private static String BossTrackBurstBoom = "BurstBoom";

        private float _prepareTime;
        /// <summary>
        /// _prepareTime is the configured delay before the ring fires, and _delay is the track time
        /// left after it. A 1.5 s track with delay 0.5 waits 0.5 s in Prepare and 1.0 s in Stay.
        /// </summary>
        private float _delay;
        private float _currentDelay;

        private BurstBoomStatus _status;
        private BurstBoomStatus status
        {
            get
            {
                return _status;
            }
            set
            {
                // Assigning the current status again is ignored, so the ring cannot fire twice.
                if (_status == value)
                    return;
                _status = value;
                _currentDelay = 0;
                Boss boss = (Boss)unit;
                if (_status == BurstBoomStatus.Prepare)
                {
                    float animateDelay = boss.setTrack(BossTrackBurstBoom);
                    _prepareTime = DictionaryConvert.floatValue(_otherConfig, "delay");
                    _delay = animateDelay - _prepareTime;
                }
                else if(_status == BurstBoomStatus.Stay)
                {
                    createBullet();
                    boss.updateOption(BossOption.DiAf);
                }
            }
        }

        public override void startWithUnit(Unit unit)
        {
            base.startWithUnit(unit);
            status = BurstBoomStatus.Prepare;
        }

        public override void update(float dt)
        {
            base.update(dt);
            if (_status == BurstBoomStatus.Prepare)
            {
                _currentDelay += dt;
                if (_currentDelay >= _prepareTime)
                    status = BurstBoomStatus.Stay;
            }
            else if(_status == BurstBoomStatus.Stay)
            {
                _currentDelay += dt;
                if (_currentDelay >= _delay)
                {
                    Boss boss = (Boss)unit;
                    boss.updateOption(BossOption.AfDi);
                    boss.visible = false;
                    boss.suicide();
                    _normalOver = true;
                }
            }
        }

        /// <summary>
        /// Returns false for any skill name.
        /// </summary>
        public override bool interrupt(String skillName)
        {
            return false;
        }

        private void createBullet()
        {
            Boss boss = (Boss)unit;
            int count = DictionaryConvert.intValue(_config, "count");
            // The ring starts at "startAngle" in degrees. Type "position" replaces that with the
            // direction from the boss to the current enemy.
            float radian = DictionaryConvert.floatValue(_config, "startAngle").toRadian();
            String type = DictionaryConvert.stringValue(_config, "type");
            if(type != null && type == "position")
            {
                Unit u = boss.getCurrentEnemy();
                radian = Vector3Convert.radian(boss.damageCenter, u.damageCenter);
            }
            // Bullets are spread evenly over a full circle. Count 4 gives steps of a quarter turn:
            // start, start plus π/2, start plus π and start plus 3π/2.
            float add = FC.PIX2 / count;
            
            Vector3 point = getBonePointByOtherConfig();
            for (int i = 0; i < count; i++)
            {
                // Each bullet gets its own copy of config. The spine key, track and loop set below
                // always override whatever config holds.
                Dictionary<string, object> bulletObj = DictionaryConvert.copy(_config);
                bulletObj["point"] = point;
                bulletObj["targetRadian"] = radian + add * i;
                bulletObj["sourceUnit"] = unit;
                bulletObj["skillId"] = skillId;
                if (_config.ContainsKey("number"))
                    bulletObj["number"] = _config["number"];

                BulletCollisionBoxObject boxObj = boss.data.getBulletCollisionBox(_otherConfigName);
                if (boxObj != null)
                    bulletObj["collisionBox"] = boxObj;
                bulletObj["spineKey"] = "eft_ammo_13";
                bulletObj["track"] = "ammo2";
                bulletObj["loop"] = true;

                unitMgr.createUnit(UnitGroup.Bullet, "BossBurstCBullet", bulletObj);
            }
        }
    }
}
