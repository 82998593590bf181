/*
 * Runs a boss missile barrage aimed at the current enemy. Entering Prepare stops movement, plays
 * the prepare track, records the enemy's position, turns the boss toward it and starts
 * _roundObject. update advances the round object on every frame, and it fires through
 * createOtherBullet. After the prepare track, the boss holds the ShotMissile track in Stay until
 * roundStop sets _needStayOver. StayOver then waits for the end of the current animation loop and
 * marks the skill over. stop queues the over track and unwinds the rotation after a normal finish,
 * and resets the rotation otherwise.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Spine;
using Spine.Unity;

namespace GamePlay
{
    public class ShotMissile : StageCounter
    {
        private static String BossTrackShotMissilePrepare = "ShotMissilePrepare";
        private static String BossTrackShotMissile = "ShotMissile";
        private static String BossTrackShotMissileOver = "ShotMissileOver";

        private float _currentDelay;
        private float _delay;

        private Vector3 _targetVec;
        /// <summary>
        /// Set by roundStop and checked in Prepare and Stay. If the round ends during Prepare, the
        /// skill ends when the prepare track finishes and never enters Stay.
        /// </summary>
        private bool _needStayOver;

        private ShotMissileStatus _status;
        private ShotMissileStatus status
        {
            get
            {
                return _status;
            }
            set
            {
                _status = value;
                Boss boss = (Boss)unit;
                if (_status == ShotMissileStatus.Prepare)
                {
                    boss.removeLinearVelocity();
                    _delay = boss.setTrack(BossTrackShotMissilePrepare);
                    _targetVec = boss.getCurrentEnemy().damageCenter;
                    boss.updateFaceToTargetVec(_targetVec);
                    startRotate(_delay, _targetVec);
                    _roundObject.start();
                }
                else if(_status == ShotMissileStatus.Stay)
                {
                    boss.track = BossTrackShotMissile;
                }
                else if(_status == ShotMissileStatus.StayOver)
                {
                    float animateDelay = boss.getTrackAnimateDelay(boss.track);
                    // Aligns the end to a loop boundary. A 0.5 s loop with 1.2 s elapsed gives
                    // ceil(2.4) = 3, so 1.5 minus 1.2 gives 0.3 s.
                    _delay = Mathf.Ceil(_currentDelay / animateDelay) * animateDelay - _currentDelay;
                }
                // Reset after StayOver has used the elapsed time, and on every other entry too.
                _currentDelay = 0;
            }
        }

        public override void startWithUnit(Unit unit)
        {
            base.startWithUnit(unit);
            //由于拖影测试需要 所以设置
            updateSpliceAnimation();
            status = ShotMissileStatus.Prepare;
        }

        public override void update(float dt)
        {
            base.update(dt);
            // The round object advances in every phase, including Prepare, so missiles can fire
            // before Stay.
            _roundObject.update(dt);
            if (_status == ShotMissileStatus.Prepare)
            {
                _currentDelay += dt;
                if (_currentDelay >= _delay)
                {
                    if (_needStayOver)
                        _normalOver = true;
                    else
                        status = ShotMissileStatus.Stay;
                }
            }
            else if(_status == ShotMissileStatus.Stay)
            {
                _currentDelay += dt;
                // Stay moves to StayOver on the first update after roundStop.
                if (_needStayOver)
                    status = ShotMissileStatus.StayOver;
            }
            else if (_status == ShotMissileStatus.StayOver)
            {
                _currentDelay += dt;
                if (_currentDelay >= _delay)
                    _normalOver = true;
            }
        }

        public override void stop()
        {
            Boss boss = (Boss)unit;
            if (_normalOver)
            {
                boss.otherData.BossDullTracks = new string[] { BossTrackShotMissileOver };
                float delay = boss.getAnimateDelay(BossTrackShotMissileOver);
                // An over track of zero length falls back to 0.1 s, so the rotation still unwinds
                // over a nonzero time.
                if (delay.isZero())
                    delay = 0.1f;
                stopRotate(delay);
            }
            else
                boss.rotation = 0;
            base.stop();
        }

        public override void roundStop(RoundObject roundObject)
        {
            _needStayOver = true;
        }

        public override void createOtherBullet(Dictionary<string, object> bulletObj, String key)
        {
            Boss boss = (Boss)unit;
            int count = DictionaryConvert.intValue(bulletObj, "count");
            float add = DictionaryConvert.floatValue(bulletObj, "angle").toRadian();
            float radian = 0;
            if (bulletObj.ContainsKey("startAngle"))
            {
                float f = DictionaryConvert.floatValue(bulletObj, "startAngle");
                radian = boss.getRadianByStraightUp(f);
            }
            else
            {
                radian = Vector3Convert.radian(unit.bodyCenter, _targetVec);
            }
            // Centers the fan on the aim direction. With count 3 and angle 10, the first bullet is
            // shifted by minus 10°, giving minus 10°, 0° and plus 10°.
            radian -= add * (count - 1) * 0.5f;

            // One copy serves all the bullets, and only targetRadian changes between calls.
            Dictionary<string, object> dict = DictionaryConvert.copy(bulletObj);
            dict["nodeFixAngle"] = 90;
            dict["bodyFixRadian"] = -1 * FC.PI_2;

            dict["point"] = getBonePointByOtherConfig();
            dict["sourceUnit"] = unit;
            dict["skillId"] = skillId;
            for (int i = 0; i < count; i++)
            {
                dict["targetRadian"] = (radian + i * add);
                createMissileBullet(dict);
            }

            if(boss.index == 3001)
            {
                SkeletonAnimation sa = cacheMgr.getSkeletonAnimationForKey("eft_gunfire_1");
                boss.sa.addChild(sa);
                sa.runRemoveActionByAnimation("gunfire1");
            }
        }

        private void updateSpliceAnimation()
        {
            Boss boss = (Boss)unit;
            // Only for boss index 2110. Once the trigger counter reaches a positive count from the
            // chase config, the splice info is "2" and appendDelay is 1 s. Otherwise the splice
            // info is "1" and appendDelay is 0.7 s.
            if (boss.index == 2110)
            {
                Dictionary<string, object> coachDic = boss.chaseMgr.getChaseConfig(boss.stageString);
                int counterCount = DictionaryConvert.intValue(coachDic, "count");
                int count = unit.otherData.BossTriggerCounterCount;
                
                String key = boss.data.getSpliceKey(_otherConfigName);
                boss.setOtherInfo(key, count >= counterCount && counterCount > 0 ? "2" : "1");
                _roundObject.appendDelay = count >= counterCount && counterCount > 0 ? 1 : 0.7f;
            }
        }
    }
}
