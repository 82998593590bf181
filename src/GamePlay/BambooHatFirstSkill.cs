/*
 * Runs a boss's protective-bullet skill as a state machine. Prepare plays the skill track and
 * spawns one protect bullet. Stay holds the base pose until that bullet is marked waitingDelete,
 * StayOver waits out the rest of the current animation cycle, and Over signals a normal finish.
 * The status setter does each phase's entry work and clears _currentDelay, and stop deletes the
 * bullet if it is still alive.
 */
using UnityEngine;
using Spine;
using Spine.Unity;

namespace GamePlay
{
    public class BambooHatFirstSkill : BambooHatSkill
    {
        private float _currentDelay;
        private float _delay;
        /// <summary>
        /// Set in Prepare and cleared in StayOver or stop; Stay reads it every frame, so it must be
        /// non-null there.
        /// </summary>
        private Unit _bullet;
        private BambooHatFirstSkillStatus _status;

        private string BossTrackBambooHatFirstSkill = "BambooHatFirstSkill";

        public BambooHatFirstSkill()
        {
        }

        private BambooHatFirstSkillStatus status
        {
            get
            {
                return _status;
            }
            set
            {
                _status = value;

                Boss boss = (Boss)unit;

                if (_status == BambooHatFirstSkillStatus.Prepare)
                {
                    _delay = boss.setTrack(BossTrackBambooHatFirstSkill);
                    createBullet();
                }
                else if (_status == BambooHatFirstSkillStatus.Stay)
                {
                    boss.setTrackByStatus(BossTrack.BasePose);
                }
                else if (_status == BambooHatFirstSkillStatus.StayOver)
                {
                    float delay = boss.getTrackAnimateDelay(boss.track);
                    // Rounds _currentDelay up to a whole number of track cycles and keeps the
                    // difference as the remaining wait.
                    _delay = Mathf.Ceil(_currentDelay / delay) * delay - _currentDelay;
                    _bullet = null;
                }
                else if (_status == BambooHatFirstSkillStatus.Over)
                {
                    _normalOver = true;
                }

                _currentDelay = 0f;
            }
        }

        public override void startWithUnit(Unit unit)
        {
            base.startWithUnit(unit);

            status = BambooHatFirstSkillStatus.Prepare;
        }

        public override void update(float dt)
        {
            base.update(dt);

            if (_status == BambooHatFirstSkillStatus.Prepare)
            {
                _currentDelay += dt;
                if (_currentDelay >= _delay)
                {
                    status = BambooHatFirstSkillStatus.Stay;
                }
            }
            else if (_status == BambooHatFirstSkillStatus.Stay)
            {
                // This phase ends when the bullet itself is marked for deletion, not on a timer.
                if (_bullet.waitingDelete)
                {
                    status = BambooHatFirstSkillStatus.StayOver;
                }
            }
            else if (_status == BambooHatFirstSkillStatus.StayOver)
            {
                _currentDelay += dt;
                if (_currentDelay >= _delay)
                {
                    status = BambooHatFirstSkillStatus.Over;
                }
            }
        }

        public override void stop()
        {
            if (_bullet != null)
            {
                // On an early stop, the bullet is marked for later deletion and the reference is
                // dropped.
                _bullet.deleteLater = true;
                _bullet = null;
            }
            base.stop();
        }

        private void createBullet()
        {
            var param = _config.dictionaryValue("bullet").copy();

            // The bullet spawns at the configured bone point, with the shared bullet settings
            // applied under 'protect'.
            param["point"] = getBonePointByOtherConfig();
            updateBulletProperty(param, "protect");

            _bullet = unitMgr.createUnit(UnitGroup.Bullet, "BambooHatProtectBullet", param);
        }
    }
}
