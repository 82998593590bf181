/*
 * Runs a combined monster's one-shot shotgun attack as a timed state machine. triggerBossSkill
 * starts Attack from Prepare, AttackOver or Over whenever the attack box is enabled. update fires
 * one bullet 0.4 s into Attack and moves to AttackOver once _attackCooldown has passed. AttackOver
 * then lasts another cooldown. The exception is when the box is disabled while the monster is
 * Combiner: the skill switches to the floating track and reaches Over on the next update.
 */
using System.Collections.Generic;

using Spine.Unity;
using UnityEngine;

namespace GamePlay
{
    /// <summary>
    /// 白熊
    /// </summary>
    public class MonsterSkill274 : Combiner
    {
        private MonsterSkill274Status _status;
        /// <summary>
        /// Time in the current state; every state change resets it.
        /// </summary>
        private float _currentDelay;
        /// <summary>
        /// Length of the current state: the cooldown for Attack, and either that cooldown or 0 for
        /// AttackOver.
        /// </summary>
        private float _delay;
        private Dictionary<string, object> _numberConfig1;
        /// <summary>
        /// Limits each Attack to one bullet.
        /// </summary>
        private bool _hasAttack;
        private bool _nowAttack;
        private float _shotgunAttackDelay;

        private MonsterSkill274Status status
        {
            get { return _status; }
            set
            {
                if (_status == value)
                    return;

                _currentDelay = 0;
                _status = value;

                var monster = (Monster)unit;

                if (_status == MonsterSkill274Status.Prepare)
                {
                    monster.track = MonsterTrack.PetCombineFloat;
                }
                else if (_status == MonsterSkill274Status.Attack)
                {
                    _hasAttack = false;
                    monster.setTrack(MonsterTrack.PetSkill1);
                    _delay = _attackCooldown;

                    if (_nowAttack)
                    {
                        _nowAttack = false;
                        _delay = 0;
                    }
                }
                else if (_status == MonsterSkill274Status.AttackOver)
                {
                    if (monster.status == MonsterStatus.Combiner)
                    {
                        if (attackBox.enable)
                        {
                            // Leaves _delay at the Attack cooldown and the attack track playing,
                            // so AttackOver waits a full cooldown, during which triggerBossSkill
                            // can restart.
                            return;
                        }
                        else
                        {
                            monster.setTrack(MonsterTrack.PetCombineFloat, true, false);
                            // A zero delay moves the skill to Over on the next update.
                            _delay = 0f;
                        }
                    }
                }
            }
        }

        public override void initialize(Dictionary<string, object> parameters)
        {
            base.initialize(parameters);
            _shotgunAttackDelay = 0.4f;
        }

        protected override void playTransformOverAction()
        {
            base.playTransformOverAction();
            status = MonsterSkill274Status.Prepare;
        }

        public override void update(float dt)
        {
            base.update(dt);
            if (_status == MonsterSkill274Status.Attack)
            {
                _currentDelay += dt;
                // The shot fires only if the state lasts at least 0.4 s. With _attackCooldown
                // below 0.4, AttackOver comes first and that round fires nothing.
                if (_currentDelay >= _shotgunAttackDelay)
                {
                    // Called on every frame after 0.4 s; _hasAttack lets only the first call
                    // shoot.
                    createShotgunBullet();
                }

                if (_currentDelay >= _delay)
                {
                    status = MonsterSkill274Status.AttackOver;
                }
            }
            else if (_status == MonsterSkill274Status.AttackOver)
            {
                _currentDelay += dt;
                if (_currentDelay >= _delay)
                {
                    status = MonsterSkill274Status.Over;
                }
            }
        }

        public override void stop ()
        {
            base.stop();
        }

        protected override void triggerBossSkill()
        {
            if (!attackBox.enable)
                return;
            // Over is accepted, so a finished attack can start again.
            if (status != MonsterSkill274Status.Prepare && status != MonsterSkill274Status.AttackOver && status != MonsterSkill274Status.Over)
                return;

            status = MonsterSkill274Status.Attack;
        }
        
        private void createShotgunBullet()
        {
            if (_hasAttack)
                return;

            _hasAttack = true;
            var monster = (Monster)unit;
            var param = DictionaryConvert.copy<string, object>(_config);
            param["point"] = monster.getBulletPoint("followAttack");
            param["sourceUnit"] = unit;
            param["skillId"] = skillId;
            // Without numberConfig, the copied _config keeps whatever "number" value it already
            // has.
            if(numberConfig != null)
                param["number"] = numberConfig;
            // Aims by facing: a positive scaleX shoots at 0 radians, otherwise at PI.
            param["targetRadian"] = unit.node.scaleX > 0 ? 0 : FC.PI;
            unitMgr.createUnit(UnitGroup.Bullet, "BearWhiteBullet", param);
        }
    }
}
