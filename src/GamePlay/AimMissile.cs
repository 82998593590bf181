/*
 * Drives a boss's aimed missile attack as a timed state machine that fires one missile per cycle.
 * startWithUnit enters Prepare, and update then moves Prepare to Animate to Cooldown as
 * _currentDelay reaches each phase's time. The status setter resets the timer and does each
 * phase's entry work: it captures the enemy on the first Prepare, starts tracks and rotation, and
 * fires a missile on entering Cooldown. After _count shots the skill sets _normalOver, and stop
 * queues the over animations and unwinds the rotation. With prepareLoop set, later shots go back
 * through Prepare; otherwise they cycle between Animate and Cooldown.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Spine;
using Spine.Unity;

namespace GamePlay
{
    public class AimMissile : StageCounter
    {
        private static String BossTrackAimMissilePrepare = "AimMissilePrepare";
        private static String BossTrackAimMissile = "AimMissile";
        private static String BossTrackAimMissileOver = "AimMissileOver";
        private static String BossTrackAimMissileShow = "AimMissileShow";

        /// <summary>
        /// Used when config "showAnime" is true, so the show track follows the over track;
        /// OverAnimes2 plays only the over track.
        /// </summary>
        private static readonly string[] OverAnimes1 = new string[] { BossTrackAimMissileOver, BossTrackAimMissileShow };
        private static readonly string[] OverAnimes2 = new string[] { BossTrackAimMissileOver };

        /// <summary>
        /// Captured only on the first Prepare, while _currentCount is 0, and reused for every later
        /// shot, so the missiles keep aiming where the enemy stood at the start.
        /// </summary>
        private Vector3 _targetVec;
        private Unit _enemyUnit;

        private float _prepareTime;
        private float _animateTime;
        /// <summary>
        /// Cooldown time is the Animate track length minus _animateTime, the rest of the firing
        /// animation after the shot. Example: a 1.2 s track with delay 0.4 gives 0.4 s in Animate
        /// and 0.8 s in Cooldown.
        /// </summary>
        private float _cooldown;

        private int _count;
        private int _currentCount;
        private float _currentDelay;

        /// <summary>
        /// From other config "prepareLoop": when true, each later shot repeats Prepare and its
        /// rotation toward the same target; when false, it goes straight back to Animate.
        /// </summary>
        private bool _prepareLoop;

        private AimMissileStatus _status;
        private AimMissileStatus status
        {
            get
            {
                return _status;
            }
            set
            {
                // Assigning the current status again does nothing, so the timer is not reset and
                // entry work such as firing does not repeat.
                if (_status == value)
                    return;
                _status = value;
                _currentDelay = 0;
                Boss boss = (Boss)unit;
                if (_status == AimMissileStatus.Prepare)
                {
                    if (_currentCount == 0)
                    {
                        Unit u = boss.getCurrentEnemy();
                        boss.updateFaceToTarget(u);
                        _targetVec = u.damageCenter;
                        _enemyUnit = u;
                    }
                    // Prepare lasts as long as the prepare track returned by setTrack, and the
                    // boss rotates toward the target over that same time.
                    _prepareTime = updatePrepareTrack();
                    startRotate(_prepareTime, _targetVec);
                }
                else if (_status == AimMissileStatus.Animate)
                {
                    _cooldown = updateAnimateTrack();
                    _animateTime = DictionaryConvert.floatValue(_otherConfig, "delay");
                    // If the configured delay is longer than the track, _cooldown goes negative
                    // and Cooldown ends on the next update.
                    _cooldown -= _animateTime;
                }
                else if (_status == AimMissileStatus.Cooldown)
                {
                    // The bullet is created before the count goes up, so the first shot reads
                    // index 0 of the angle list.
                    createBullet();
                    _currentCount++;
                }
            }
        }

        public AimMissile()
        {
        }

        public override void initialize(Dictionary<string, object> parameters)
        {
            base.initialize(parameters);
            _count = DictionaryConvert.intValue(parameters, "count");
            // Sets the field directly rather than through the setter, so no track starts before
            // startWithUnit assigns Prepare.
            _status = AimMissileStatus.None;
            _currentCount = 0;
            _animateTime = 0;
            _targetVec = Vector3.zero;
        }

        public override void startWithUnit(Unit unit)
        {
            base.startWithUnit(unit);

            //阻止移动归位
            this.unit.removeLinearVelocity();
            _prepareLoop = DictionaryConvert.boolValue(_otherConfig, "prepareLoop");

            status = AimMissileStatus.Prepare;
        }

        public override void update(float dt)
        {
            base.update(dt);
            // Each branch adds dt and compares it with the phase time. The setter then resets
            // _currentDelay to 0, so time past the threshold is not carried into the next phase.
            if (_status == AimMissileStatus.Prepare)
            {
                _currentDelay += dt;
                if (_currentDelay >= _prepareTime)
                    status = AimMissileStatus.Animate;
            }
            else if (_status == AimMissileStatus.Animate)
            {
                _currentDelay += dt;
                if (_currentDelay >= _animateTime)
                    status = AimMissileStatus.Cooldown;
            }
            else if (_status == AimMissileStatus.Cooldown)
            {
                _currentDelay += dt;
                if (_currentDelay >= _cooldown)
                {
                    // _currentCount went up on entering Cooldown, so with count 3 the skill ends
                    // after the third shot's cooldown. After _normalOver is set, status stays
                    // Cooldown.
                    if (_currentCount >= _count)
                    {
                        _normalOver = true;
                    }
                    else if (_prepareLoop)
                    {
                        status = AimMissileStatus.Prepare;
                    }
                    else
                    {
                        status = AimMissileStatus.Animate;
                    }
                }
            }
        }

        public override void stop()
        {
            Boss boss = (Boss)unit;
            // A normal finish queues the over animations and unwinds the rotation over the over
            // track's duration. Any other stop snaps the rotation back to 0.
            if (_normalOver)
            {
                updateOverTrack();
                stopRotate(boss.getAnimateDelay(BossTrackAimMissileOver));
            }
            else
                boss.rotation = 0;
            base.stop();
        }
        
        private void createBullet()
        {
            Boss boss = (Boss)unit;
            // Each shot works on a copy of config, so the per-shot keys never reach _config.
            Dictionary<string, object> bulletObj = DictionaryConvert.copy(_config);
            bulletObj["nodeFixAngle"] = 90;
            bulletObj["bodyFixRadian"] = -1 * FC.PI_2;
            // With an "angle" list, shots take the angles in turn and wrap with modulo. A list of
            // 2 angles gives entries 0, 1, 0 for shots 0, 1, 2. Without the list, every shot aims
            // at the point captured on the first Prepare.
            if (_config.ContainsKey("angle"))
            {
                List<float> angler = _config["angle"] as List<float>;
                float targetAngle = angler[_currentCount % angler.Count];
                targetAngle = boss.getRadianByStraightUp(targetAngle);
                bulletObj["targetRadian"] = targetAngle;
            }
            else
                bulletObj["targetVec"] = _targetVec;
            // The captured enemy is attached only when the bullet config sets changeLocusByLoop
            // and an enemy was captured.
            if(DictionaryConvert.boolValue(bulletObj, "changeLocusByLoop") && _enemyUnit != null)
                bulletObj["enemy"] = _enemyUnit;
            bulletObj["point"] = getBonePointByOtherConfig();
            bulletObj["sourceUnit"] = unit;
            bulletObj["skillId"] = skillId;
            createMissileBullet(bulletObj);

            String sound = DictionaryConvert.stringValue(_otherConfig, "sound");
            if (sound != null)
                soundManager.addSound(sound);
            // The gunfire effect is added to the boss skeleton only for the boss whose index is
            // 3001.
            if (boss.index == 3001)
            {
                SkeletonAnimation sa = cacheMgr.getSkeletonAnimationForKey("eft_gunfire_1");
                boss.sa.addChild(sa);
                sa.runRemoveActionByAnimation("gunfire1");
            }
        }

        private float updatePrepareTrack()
        {
            Boss boss = (Boss)unit;
            updateSpliceAnimate();
            return boss.setTrack(BossTrackAimMissilePrepare, true);
        }

        private float updateAnimateTrack()
        {
            Boss boss = (Boss)unit;
            updateSpliceAnimate();
            return boss.setTrack(BossTrackAimMissile, true);
        }

        private void updateOverTrack()
        {
            Boss boss = (Boss)unit;
            updateSpliceAnimate();
            // The over tracks are stored on otherData instead of being played here.
            boss.otherData.BossDullTracks = DictionaryConvert.boolValue(_config, "showAnime") ? OverAnimes1 : OverAnimes2;
        }

        private void updateSpliceAnimate()
        {

        }
    }
}
