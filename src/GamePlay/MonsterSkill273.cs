/*
 * Runs a combined monster's area-throw attack as a state machine that the per-frame update and
 * triggerBossSkill move forward. After the transform the monster floats in Prepare.
 * triggerBossSkill then switches to Attack, update counts up to _throwDelay, and AttackThrow
 * spawns one area bullet from the "shoot" bone. update waits for that bullet to be flagged for
 * deletion. AttackOver then either chains straight into another Attack while the attack box stays
 * enabled, or returns to the floating track. AttackOver, Over and stop each flag any live bullet
 * for deletion and clear _bullet.
 */
using System.Collections.Generic;
using Spine.Unity;
using UnityEngine;

namespace GamePlay
{
    public class MonsterSkill273 : Combiner
    {
        private MonsterSkill273Status _status;
        /// <summary>
        /// Seconds spent in Attack. It is reset only when Attack is entered.
        /// </summary>
        private float _currentDelay;
        /// <summary>
        /// Windup from the start of Attack to the throw; initialize sets it to 0.4 s.
        /// </summary>
        private float _throwDelay;
        /// <summary>
        /// The thrown bullet. Its deleteLater flag is what ends AttackThrow.
        /// </summary>
        private Unit _bullet;
        private MonsterSkill273Status status
        {
            get { return _status; }
            set
            {
                // A repeated assignment is ignored, so setting Attack again mid-attack does not
                // restart the windup.
                if (_status == value)
                    return;

                _status = value;
                Monster monster = (Monster)unit;
                if (_status == MonsterSkill273Status.Prepare)
                {
                    monster.track = MonsterTrack.PetCombineFloat;
                }
                else if (_status == MonsterSkill273Status.Attack)
                {
                    _currentDelay = 0;
                    monster.setTrack(MonsterTrack.PetSkill1, true);
                }
                else if (_status == MonsterSkill273Status.AttackThrow)
                {
                    createAreaBullet();
                }
                else if (_status == MonsterSkill273Status.AttackOver)
                {
                    if (_bullet != null)
                    {
                        _bullet.deleteLater = true;
                        _bullet = null;
                    }

                    if (monster.status == MonsterStatus.Combiner)
                    {
                        if (attackBox.enable)
                        {
                            // _status is already AttackOver here, so triggerBossSkill's guard
                            // passes and it sets Attack again from inside this setter.
                            triggerBossSkill();
                        }
                        else
                        {
                            monster.setTrack(MonsterTrack.PetCombineFloat, true, false);
                        }
                    }
                }
                else if (_status == MonsterSkill273Status.Over)
                {
                    if (_bullet != null)
                    {
                        _bullet.deleteLater = true;
                        _bullet = null;
                    }

                    // Over ends the combiner by setting combinerStatus.
                    combinerStatus = MonsterCombinerStatus.Over;
                }
            }
        }

        public override void initialize(Dictionary<string, object> parameters)
        {
            base.initialize(parameters);
            _currentDelay = 0;
            _throwDelay = .4f;
        }

        protected override void playTransformOverAction()
        {
            base.playTransformOverAction();
            status = MonsterSkill273Status.Prepare;
        }

        public override void update(float dt)
        {
            base.update(dt);
            if (_status == MonsterSkill273Status.Attack)
            {
                _currentDelay += dt;
                // With dt of 0.1 the throw happens after about four frames, once the sum reaches
                // 0.4.
                if (_currentDelay >= _throwDelay)
                {
                    status = MonsterSkill273Status.AttackThrow;
                }
            }
            else if (_status == MonsterSkill273Status.AttackThrow)
            {
                // The bullet's own lifetime decides when the attack ends; nothing in this class
                // flags it during AttackThrow.
                if (_bullet.deleteLater)
                {
                    status = MonsterSkill273Status.AttackOver;
                }
            }
        }

        public override void stop()
        {
            if (_bullet != null)
            {
                _bullet.deleteLater = true;
                _bullet = null;
            }
            base.stop();
        }
        
        private void createAreaBullet()
        {
            Monster monster = (Monster)unit;
            string bone = "shoot";
            var point = monster.sa.getBonePosition(monster.baseNode, bone);
            // The config is copied so the per-throw keys below never change the shared _config.
            var param = DictionaryConvert.copy<string, object>(_config);
            param["point"] = point;
            param["sourceUnit"] = unit;
            param["skillId"] = skillId;
            param["targetRadian"] = 0;
            param["spineKey"] = "eft_ammo_141";
            param["track"] = "ammo1";
            param["loop"] = true;
            // The bone name travels with the bullet as "bone" as well as fixing its start point.
            param["bone"] = bone;
            _bullet = monster.unitMgr.createUnit(UnitGroup.Bullet, "DeathGodAreaBullet", param);
            soundManager.addSound(new SoundInfo("MonsterCounterThanatos", 0.9f));
        }

        protected override void triggerBossSkill()
        {
            // Only a floating or a finished attack can start a new one; calls made during Attack
            // or AttackThrow are dropped.
            if (status != MonsterSkill273Status.Prepare && status != MonsterSkill273Status.AttackOver)
                return;

            if (!attackBox.enable)
                return;

            status = MonsterSkill273Status.Attack;
        }
    }
}
