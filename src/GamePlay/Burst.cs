/*
 * Runs a boss burst attack in which each volley spawns one bullet for each entry of the next
 * "destination" group. startWithUnit enters Prepare. update then moves to Animate when the prepare
 * track ends, to Cooldown after the configured delay, and from Cooldown back to Animate until
 * _count volleys have fired, when it sets _normalOver. The status setter resets the timer and does
 * each phase's entry work, firing the volley on entering Cooldown. _delay holds the prepare track
 * length during Prepare and the rest of the animation after that. stop queues the over track only
 * after a normal finish.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Spine;

namespace GamePlay
{
    public class Burst : StageCounter
    {
        private static String BossTrackBurstPrepare = "BurstPrepare";
        private static String BossTrackBurst = "Burst";
        private static String BossTrackBurstOver = "BurstOver";

        /// <summary>
        /// Destination entry types. "position" takes the target from a room location and gives the
        /// bullet the current enemies. "distance" offsets the target from the bone point by an
        /// angle and a distance.
        /// </summary>
        private static String BurstTypePosition = "position";
        private static String BurstTypeDistance = "distance";

        private int _currentCount;
        private int _count;

        private float _currentDelay;
        private float _delay;
        private float _animateTime;

        private BurstStatus _status;
        private BurstStatus status
        {
            get
            {
                return _status;
            }
            set
            {
                // Every assignment, even of the same status, resets the timer and reruns that
                // phase's entry work.
                _status = value;
                _currentDelay = 0;
                Boss boss = (Boss)unit;
                if (_status == BurstStatus.Prepare)
                {
                    _delay = boss.setTrack(BossTrackBurstPrepare);
                }
                else if (_status == BurstStatus.Animate)
                {
                    float animateDelay = boss.setTrack(BossTrackBurst, true);
                    _animateTime = DictionaryConvert.floatValue(_otherConfig, "delay");
                    // Cooldown lasts for the rest of the Burst track after the shot delay. For
                    // example, a 1.0 s track with delay 0.3 gives 0.3 s in Animate and 0.7 s in
                    // Cooldown.
                    _delay = animateDelay - _animateTime;
                }
                else if (_status == BurstStatus.Cooldown)
                {
                    List<object> coordinate = DictionaryConvert.listValue(_config, "destination");
                    // Volley N uses destination group N modulo the group count, and each group is
                    // a list of coordinate dictionaries. With 2 groups and count 3, the volleys
                    // use groups 0, 1, 0.
                    List<object> targetObj = ObjectConvert.toList(coordinate[_currentCount % coordinate.Count]);
                    //设置子弹位置
                    Vector3 point = getBonePointByOtherConfig();
                    Vector3 basePoint = point;
                    // The bullet template is a copy of the "parent" dictionary, so per-volley keys
                    // never reach config.
                    Dictionary<string, object> bulletObj = DictionaryConvert.copy<string, object>((Dictionary<string, object>)DictionaryConvert.dictionaryValue(_config, "parent"));
                    bulletObj["point"] = point;
                    bulletObj["sourceUnit"] = unit;
                    bulletObj["skillId"] = skillId;
                    if (_config.ContainsKey("number"))
                        bulletObj["number"] = _config["number"];
                    if (_config.ContainsKey("child"))
                        bulletObj["child"] = _config["child"];

                    BulletCollisionBoxObject boxObj = boss.data.getBulletCollisionBox(_otherConfigName);
                    if (boxObj != null)
                        bulletObj["collisionBox"] = boxObj;

                    // bulletObj is one shared template that is copied again for each createUnit,
                    // so each bullet keeps its own targetVec. An "enemy" set by a position entry
                    // stays in the template for later entries of the same volley.
                    foreach (Dictionary<string, object> coordDic in targetObj)
                    {
                        String type = DictionaryConvert.stringValue(coordDic, "type");
                        // An entry of any other type leaves the target at the zero vector.
                        Vector3 targetVec = Vector3.zero;
                        if (type == BurstTypePosition)
                        {
                            targetVec = ((Boss)unit).getRoomLocationVec(coordDic);
                            bulletObj["enemy"] = boss.getCurrentEnemys();
                        }
                        else if (type == BurstTypeDistance)
                        {
                            float targetRadian = DictionaryConvert.floatValue(coordDic, "angle").toRadian();
                            float distance = DictionaryConvert.floatValue(coordDic, "distance");
                            // Example: angle 90 and distance 2 from base point (1, 1) give about
                            // (1, 3), since cos is near 0 and sin is 1.
                            targetVec = new Vector3(basePoint.x + Mathf.Cos(targetRadian) * distance, basePoint.y + Mathf.Sin(targetRadian) * distance); ;
                        }
                        bulletObj["targetVec"] = targetVec;

                        unitMgr.createUnit(UnitGroup.Bullet, "BossBurstPBullet", DictionaryConvert.copy<string, object>(bulletObj));
                    }

                    soundManager.addSound("BossBurstShoot");
                    _currentCount++;
                }
            }
        }

        public override void initialize(Dictionary<string, object> parameters)
        {
            base.initialize(parameters);
            _count = DictionaryConvert.intValue(parameters, "count");
        }

        public override void startWithUnit(Unit unit)
        {
            base.startWithUnit(unit);

            //阻止移动归位
            this.unit.removeLinearVelocity();

            status = BurstStatus.Prepare;
        }

        public override void update(float dt)
        {
            base.update(dt);
            if (_status == BurstStatus.Prepare)
            {
                _currentDelay += dt;
                if (_currentDelay >= _delay)
                    status = BurstStatus.Animate;
            }
            else if (_status == BurstStatus.Animate)
            {
                _currentDelay += dt;
                if (_currentDelay >= _animateTime)
                    status = BurstStatus.Cooldown;
            }
            else if (_status == BurstStatus.Cooldown)
            {
                _currentDelay += dt;
                if (_currentDelay >= _delay)
                {
                    // The count went up when the volley fired, so count 2 gives two volleys and
                    // then the end.
                    if (_currentCount < _count)
                        status = BurstStatus.Animate;
                    else
                    {
                        _normalOver = true;
                    }
                }
            }
        }

        public override void stop()
        {
            if (_normalOver)
                unit.otherData.BossDullTracks = new string[] { BossTrackBurstOver };
            base.stop();
        }

        private enum BurstStatus
        {
            None,
            Prepare,
            Animate,
            Cooldown
        }
    }
}
