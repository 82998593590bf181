/*
 * Runs a skill through Prepare, Animate, Effect and Over on time summed from update, with one
 * timer shared by every status and zeroed on each change. Animate makes the monster's hero the
 * target, which update keeps the monster facing each frame, and Effect sets the skill track, reads
 * the effect duration from the config stop entry and starts the round object looping. The round
 * object is updated only during Effect, and bullets it requests under the homing key spawn at the
 * shoot bone aimed at the current enemy. Over, or stop before Over, returns the monster to its
 * follow track.
 */
using UnityEngine;
using System.Collections.Generic;

namespace GamePlay
{
    public class MonsterSkill302 : MonsterQualitySkill
    {
        /// <summary>
        /// Animate's duration; playAnimateAction sets it to zero, so Animate ends on its first
        /// update.
        /// </summary>
        private float _effectDelay;

        /// <summary>
        /// _skillDelay bounds both Prepare and Effect against this shared timer.
        /// </summary>
        private float _currentSkillDelay;
        private float _skillDelay;

        public MonsterSkill302()
        {
        }

        private MonsterSkill302Status _status;
        private MonsterSkill302Status status
        {
            set
            {
                // Assigning the current status again does nothing, so no action replays.
                if (_status == value)
                {
                    return;
                }

                _status = value;

                _currentSkillDelay = 0.0f;

                Monster monster = unit as Monster;
                if (_status == MonsterSkill302Status.Prepare)
                {
                    playPrepareAction();
                }
                else if (_status == MonsterSkill302Status.Animate)
                {
                    // Sets the target that updateSourceUnitFaceToTarget turns the monster toward.
                    targetUnit = monster.hero;
                    playAnimateAction();
                }
                else if (_status == MonsterSkill302Status.Effect)
                {
                    playEffectAction();
                }
                else if (_status == MonsterSkill302Status.Over)
                {
                    playOverAction();
                    _normalOver = true;
                }
            }

            get { return _status; }
        }

        public override void startWithUnit(Unit unit)
        {
            base.startWithUnit(unit);

            status = MonsterSkill302Status.Prepare;
        }

        public override void update(float dt)
        {
            base.update(dt);

            if (_status == MonsterSkill302Status.Prepare)
            {
                _currentSkillDelay += dt;

                // _skillDelay is set only on entering Effect, so here it holds its earlier value,
                // zero on a fresh instance, which ends Prepare on the first update.
                if (_currentSkillDelay >= _skillDelay)
                {
                    status = MonsterSkill302Status.Animate;
                }
            }
            else if (_status == MonsterSkill302Status.Animate)
            {
                _currentSkillDelay += dt;
                if (_currentSkillDelay >= _effectDelay)
                {
                    status = MonsterSkill302Status.Effect;
                }
            }
            else if (_status == MonsterSkill302Status.Effect)
            {
                // Only Effect updates the round object, so it stops advancing once the status
                // leaves Effect.
                updateEffect(dt);
            }

            // Runs in every status, after any transition made above.
            updateSourceUnitFaceToTarget();
        }

        private void updateEffect(float dt)
        {
            _currentSkillDelay += dt;

            if (_currentSkillDelay >= _skillDelay)
            {
                // E.g. an effectTime of 3.0 ends Effect on the first update where the summed dt
                // reaches 3.0.
                status = MonsterSkill302Status.Over;
            }

            // Still runs on the update that switches to Over, so the round object gets that last
            // dt.
            _roundObject.update(dt);
        }

        public override void stop()
        {
            // Skips the follow track when Over has already set it.
            if (status != MonsterSkill302Status.Over)
            {
                playOverAction();
            }

            base.stop();
        }

        private void playPrepareAction()
        {

        }

        private void playAnimateAction()
        {
            _effectDelay = 0;
        }

        private void playEffectAction()
        {
            Monster monster = unit as Monster;

            monster.track = MonsterTrack.PetSkill2;

            // Effect length is the effectTime entry of the config's stop dictionary.
            _skillDelay = DictionaryConvert.floatValue(DictionaryConvert.dictionaryValue(_config, "stop", null), "effectTime");
            // Set to loop before starting; the end of Effect is decided by _skillDelay, not by the
            // round object.
            _roundObject.loop = true;
            _roundObject.start();
        }

        private void playOverAction()
        {
            Monster monster = unit as Monster;

            monster.track = MonsterTrack.PetFollow;
        }

        // 子弹创建
        private Vector3 bulletFollowPoint()
        {
            Monster monster = unit as Monster;

            // Bullets spawn at the shoot bone, given in baseNode space.
            return monster.sa.getBonePosition(monster.baseNode, "shoot");
        }

        private void createBullet(Dictionary<string, object> bulletObj)
        {
            Monster monster = unit as Monster;

            Dictionary<string, object> dic = DictionaryConvert.copy(bulletObj);
            Vector3 p = bulletFollowPoint();
            dic["point"] = p;

            dic["sourceUnit"] = unit;
            dic["skillId"] = skillId;

            dic["spineKey"] = "eft_ammo_144";
            dic["track"] = "ammo1";
            dic["loop"] = true;
            dic["needUpdateFixture"] = true;
            dic["deleteAnimate"] = "eft_impact_69.impact1";
            dic["particleName"] = "eft_smoke_33.plist";
            // number is optional here; without it the copy keeps whatever bulletObj held.
            if (_config.ContainsKey("number"))
            {
                dic["number"] = _config["number"];
            }

            // With no current enemy the targetUnit key stays as copied from bulletObj.
            Unit enemy = monster.getCurrentEnemy();
            if (enemy != null)
            {
                dic["targetUnit"] = enemy;
            }

            unitMgr.createUnit(UnitGroup.Bullet, "MonsterShakeMudBullet", dic);

            soundManager.addSound("MonsterCounterMudMasterShoot");
        }

        public override void createOtherBullet(Dictionary<string, object> bulletObj, string key)
        {
            // Only the homing key creates a bullet; other keys are ignored.
            if (key == "homing")
            {
                createBullet(bulletObj);
            }
        }
    }
}
