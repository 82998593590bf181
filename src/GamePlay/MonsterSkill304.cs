/*
 * Casts a blue defense skill a configured number of times, each cast a short cycle timed by
 * update. Each cycle tints the monster blue, plays a shine overlay and goes straight on to
 * AttackPrepare, which sets the skill track and splits its length into a 0.3 s wind-up and the
 * remainder. After the wind-up one defense bullet spawns at the monster's body centre; after the
 * remainder the cast counter decides between another cycle from Prepare and a chain through
 * AttackOver into Over. Over restores the follow track and marks the normal finish.
 */
using System.Collections.Generic;
using FairyGUI;
using Spine.Unity;
using UnityEngine;

namespace GamePlay
{
    public class MonsterSkill304 : MonsterQualitySkill
    {
        /// <summary>
        /// Wind-up before the bullet, fixed at 0.3 s in AttackPrepare.
        /// </summary>
        private float _effectDelay;

        private float _currentDelay;
        private float _delay;

        /// <summary>
        /// Casts finished so far; compared with _count after each Attack.
        /// </summary>
        private int _currentCount;
        private int _count;

        public MonsterSkill304()
        {
        }



        private MonsterSkill304Status _status;
        private MonsterSkill304Status status
        {
            set
            {
                if (_status == value)
                {
                    return;
                }

                _status = value;
                // Every change restarts the timer, including the nested changes made from
                // playPrepareAction and playAttackOverAction.
                _currentDelay = 0.0f;

                if (_status == MonsterSkill304Status.Prepare)
                {
                    playPrepareAction();
                }
                else if (_status == MonsterSkill304Status.AttackPrepare)
                {
                    playAttackPrepareAction();
                }
                else if (_status == MonsterSkill304Status.Attack)
                {
                    playAttackAction();
                }
                else if (_status == MonsterSkill304Status.AttackOver)
                {
                    playAttackOverAction();
                }
                else if (_status == MonsterSkill304Status.Over)
                {
                    playOverAction();
                    _normalOver = true;
                }
            }

            get { return _status; }
        }

        public override void initialize(Dictionary<string, object> parameters)
        {
            base.initialize(parameters);

            _currentCount = 0;
            _count = DictionaryConvert.intValue(_config, "count");
            // A zero count is raised to one so the skill casts at least once.
            if (_count == 0)
            {
                _count = 1;
            }
        }

        public override void startWithUnit(Unit unit)
        {
            base.startWithUnit(unit);

            status = MonsterSkill304Status.Prepare;
        }

        public override void update(float dt)
        {
            base.update(dt);

            // Prepare and AttackOver hand off inside the setter, so only the two timed statuses
            // are handled here.
            if (_status == MonsterSkill304Status.AttackPrepare)
            {
                _currentDelay += dt;
                if (_currentDelay >= _effectDelay)
                {
                    status = MonsterSkill304Status.Attack;
                }
            }
            else if (_status == MonsterSkill304Status.Attack)
            {
                _currentDelay += dt;
                if (_currentDelay >= _delay)
                {
                    _currentCount++;
                    // With count 3 the third finished Attack moves to AttackOver; earlier ones
                    // restart at Prepare, replaying the tint, shine and track.
                    if (_currentCount >= _count)
                    {
                        status = MonsterSkill304Status.AttackOver;
                    }
                    else
                    {
                        status = MonsterSkill304Status.Prepare;
                    }
                }
            }
        }

        private void playPrepareAction()
        {
            // The unit must be a VaryMonster for the tint to apply.
            VaryMonster monster = unit as VaryMonster;
            monster.colorIndex = VaryColorIndex.Blue;

            // Overlay skeleton from the cache, drawn at z order 10 on the monster's root bone and
            // given the shine3 animation.
            SkeletonAnimation node4 = cacheMgr.getSkeletonAnimationForKey(monster.spineKey);
            monster.node.addChild(node4, 10);
            node4.position = monster.sa.getBonePosition(monster.node, "root");
            node4.runRemoveActionByAnimation("shine3");

            // Nested change: AttackPrepare runs before this returns, so update never sees Prepare.
            status = MonsterSkill304Status.AttackPrepare;
        }

        private void playAttackPrepareAction()
        {
            Monster monster = unit as Monster;

            // setTrack returns the track length: 1.2 s gives _delay 0.9 s, and a track under 0.3 s
            // makes _delay negative so Attack ends on its first update.
            float time = monster.setTrack(MonsterTrack.PetSkill6, true);
            _effectDelay = 0.3f;
            _delay = time - _effectDelay;
        }

        private void playAttackAction()
        {
            createBlueBullet();
        }

        private void playAttackOverAction()
        {
            // Goes straight on to Over within the same setter call.
            status = MonsterSkill304Status.Over;
        }

        private void playOverAction()
        {
            Monster monster = unit as Monster;
            monster.track = MonsterTrack.PetFollow;
        }

        private void createBlueBullet()
        {
            Vector3 p = unit.bodyCenter;

            // Bullet settings start from a copy of _config, then the position, source and look are
            // overridden.
            Dictionary<string, object> temp = DictionaryConvert.copy(_config);
            temp["point"] = p;
            temp["sourceUnit"] = unit;
            temp["skillId"] = skillId;

            temp["spineKey"] = "eft_petskills_17";
            temp["track"] = "petskills1";
            temp["loop"] = true;

            unitMgr.createUnit(UnitGroup.Bullet, "PomponDefenseBullet", temp);

            soundManager.addSound("MonsterCounterPomponBlueDefense");
        }
    }
}
