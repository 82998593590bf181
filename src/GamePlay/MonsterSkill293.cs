/*
 * Drives a combined monster's book attack. A separate book skeleton is shown beside the monster
 * during Attack and fires one bullet per attack from its own "shoot" bone. Prepare creates the
 * book, hidden, in the monster's parent node. triggerBossSkill goes through AttackPrepare, timed
 * by the prepare track, when the monster is floating, and straight to Attack otherwise. Attack
 * fires on its first update and lasts _attackCooldown. AttackOver then chains another attack while
 * the attack box is enabled, or plays the attack-over track, hides the book and reaches Over.
 */
using System.Collections.Generic;

using Spine.Unity;
using UnityEngine;

namespace GamePlay
{
    /// <summary>
    /// 魔法书
    /// </summary>
    public class MonsterSkill293 : Combiner
    {
        private MonsterSkill293Status _status;
        private float _currentDelay;
        /// <summary>
        /// Length of the current state, taken either from a track's duration or from
        /// _attackCooldown.
        /// </summary>
        private float _delay;
        /// <summary>
        /// Limits each Attack to one bullet.
        /// </summary>
        private bool _hasAttack;
        /// <summary>
        /// Book skeleton. It is created in Prepare, so states before Prepare must not touch it.
        /// </summary>
        private SkeletonAnimation _bookSa;
        /// <summary>
        /// Time into Attack before the shot. It is 0, so the shot fires on the first update.
        /// </summary>
        private float _attackDelay;
        /// <summary>
        /// Index into the "hOffset" list. It is kept across attacks, so offsets cycle shot by shot
        /// rather than restarting.
        /// </summary>
        private int bulletIndex = 0;

        private MonsterSkill293Status status
        {
            get { return _status; }
            set
            {
                if (_status == value)
                    return;

                _currentDelay = 0;
                _status = value;

                var monster = (Monster)unit;

                if (_status == MonsterSkill293Status.Prepare)
                {
                    monster.track = MonsterTrack.PetCombineFloat;
                    // Uses the monster's own spine key and adds the book to the parent at the
                    // monster's zOrder, so it sits in the same layer beside the monster.
                    _bookSa = cacheMgr.getSkeletonAnimationForKey(monster.spineKey, false);
                    unit.node.parent.addChild(_bookSa, unit.node.zOrder);
                    _bookSa.setAnimationForTrack(0, "heromode_book_atk", true);
                    _bookSa.visible = false;
                }
                else if (_status == MonsterSkill293Status.AttackPrepare)
                {
                    // The track length returned by setTrack becomes the windup duration.
                    _delay = monster.setTrack(MonsterTrack.PetAttackPrepare);
                    _bookSa.visible = false;
                }
                else if (_status == MonsterSkill293Status.Attack)
                {
                    _hasAttack = false;
                    monster.setTrack(MonsterTrack.PetAttack);
                    _delay = _attackCooldown;
                    // Restarting the loop only when the book is hidden keeps an already visible
                    // book from jumping back to its first frame on chained attacks.
                    if (!_bookSa.visible)
                    {
                        _bookSa.setAnimationForTrack(0, "heromode_book_atk", true);
                    }
                    _bookSa.visible = true;
                    // The book is placed immediately so it does not appear at a stale spot before
                    // update starts moving it.
                    _bookSa.position = monster.sa.getBonePosition(unit.baseNode, "eft_3");
                }
                else if (_status == MonsterSkill293Status.AttackOver)
                {
                    if (monster.status == MonsterStatus.Combiner)
                    {
                        if (attackBox.enable)
                        {
                            // Status is already AttackOver, so the guard passes. Unless the
                            // monster's track is the floating one, this goes straight to Attack
                            // and skips the windup.
                            triggerBossSkill();
                        }
                        else
                        {
                            // AttackOver lasts the attack-over track. If the monster is not
                            // Combiner, _delay stays at the cooldown and the book stays visible.
                            _delay = monster.setTrack(MonsterTrack.PetAttackOver);
                            _bookSa.visible = false;
                        }
                    }
                }
            }
        }

        public override void initialize(Dictionary<string, object> parameters)
        {
            base.initialize(parameters);
            _attackDelay = 0f;
        }

        protected override void playTransformOverAction()
        {
            base.playTransformOverAction();
            status = MonsterSkill293Status.Prepare;
        }

        public override void update(float dt)
        {
            base.update(dt);
            if (_status == MonsterSkill293Status.AttackPrepare)
            {
                _currentDelay += dt;
                if (_currentDelay >= _delay)
                {
                    status = MonsterSkill293Status.Attack;
                }
            }
            else if (_status == MonsterSkill293Status.Attack)
            {
                _currentDelay += dt;
                // True on the first update because _attackDelay is 0; createBullet's flag stops
                // the later calls.
                if (_currentDelay >= _attackDelay)
                {
                    createBullet();
                }
                if (_currentDelay >= _delay)
                {
                    status = MonsterSkill293Status.AttackOver;
                }
            }
            else if (_status == MonsterSkill293Status.AttackOver)
            {
                _currentDelay += dt;
                if (_currentDelay >= _delay)
                {
                    status = MonsterSkill293Status.Over;
                }
            }

            // Runs every frame; _bookSa exists only once Prepare has been set.
            if (_bookSa != null && _bookSa.visible)
            {
                var monster = (Monster)unit;
                _bookSa.position = monster.sa.getBonePosition(unit.baseNode, "eft_3");
            }
        }

        public override void stop()
        {
            // Detaches the book from the scene before the base stop runs.
            INodeChild.removeFromParent(ref _bookSa);
            base.stop();
        }

        protected override void triggerBossSkill()
        {
            if (status != MonsterSkill293Status.Prepare && status != MonsterSkill293Status.AttackOver && status != MonsterSkill293Status.Over)
                return;
            if (!attackBox.enable)
                return;
            var monster = (Monster)unit;
            // Windup happens only from the floating pose; from any other track the attack starts
            // at once.
            if (StringConvert.equals(monster.track, MonsterTrack.PetCombineFloat))
            {
                status = MonsterSkill293Status.AttackPrepare;
            }
            else
            {
                status = MonsterSkill293Status.Attack;
            }
        }

        private void createBullet()
        {
            if (_hasAttack)
                return;

            _hasAttack = true;

            // Shots come from the book's bone, not the monster's.
            Vector3 point = _bookSa.getBonePosition(unit.baseNode, "shoot");

            List<object> posOffset = DictionaryConvert.listValue(_config, "hOffset");
            if(posOffset.Count > 0)
            {
                // The index is clamped into the list, then the offset is added on the y axis after
                // FloatConvert.toMP. Example: hOffset [10, 0, -10] uses 10, 0 and -10, then 10
                // again on the fourth shot.
                point = point + new Vector3(0, FloatConvert.toMP(ObjectConvert.toFloat(posOffset[Mathf.Max(0, Mathf.Min(posOffset.Count - 1, bulletIndex))])));

                bulletIndex++;
                if (bulletIndex >= posOffset.Count)
                    bulletIndex = 0;
            }
            var param = DictionaryConvert.copy<string, object>(_config);
            param["spineKey"] = "eft_ammo_129";
            param["track"] = "ammo1";
            param["loop"] = true;
            param["point"] = point;
            param["sourceUnit"] = unit;
            param["skillId"] = skillId;           
            param["targetRadian"] = unit.node.scaleX > 0 ? 0 : FC.PI;
            // Picks one of two impact animations by the sign of FloatConvert.toCCRandomMINUS11(1).
            param["deleteAnimate"] = FloatConvert.toCCRandomMINUS11(1) > 0 ? "eft_impact_62.impact1" : "eft_impact_62.impact2";
            param["needUpdateFixture"] = true;
            unitMgr.createUnit(UnitGroup.Bullet, "MonsterSLineBullet", param);
        }
    }
}
