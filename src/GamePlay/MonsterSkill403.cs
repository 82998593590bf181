/*
 * Runs a three-phase skill: the prepare phase plays PetSkill1, the effect phase loops PetSkill2
 * while firing a volley of straight-line bullets (one per configured angle) every cooldown, and
 * the over phase plays PetSkill3. The effect phase ends once a set number of volleys has fired,
 * not when a timer runs out. createBullets fires one volley and counts it, and createBullet builds
 * a single bullet from a copy of the skill config.
 */
using System.Collections.Generic;
using Spine;
using UnityEngine;

namespace GamePlay
{
    /// <summary>
    /// Fires a ring of straight bullets at every configured angle each cooldown, a fixed number of
    /// times.
    /// </summary>
    public class MonsterSkill403 : MonsterToHeroSkill
    {
        private float _currentDelay;
        private float _delay;
        private int _count;
        private int _currentCount;

        public override void initialize(Dictionary<string, object> parameters)
        {
            base.initialize(parameters);
            // Kept false so the Over phase, with its PetSkill3 animation, runs before the skill
            // stops.
            _stopSkillByOver = false;
        }
        
        protected override void playPrepareAction()
        {
            Monster monster = (Monster)unit;
            // The prepare phase lasts exactly the length of the PetSkill1 animation.
            _skillDelay = monster.setTrack(MonsterTrack.PetSkill1);
        }

        protected override void playAnimateAction()
        {
            _effectDelay = 0f;
            // Skips any animate wait and moves straight to the effect phase.
            skillStatus = MonsterToHeroSkillStatus.Effect;
        }

        protected override void playEffectAction()
        {
            Monster monster = (Monster)unit;
            monster.setTrack(MonsterTrack.PetSkill2);
            _delay = _config.floatValue("cooldown");
            // The first volley waits one full cooldown, e.g. 0.5 seconds after the effect starts.
            _currentDelay = 0f;
            float stopTime = _config.dictionaryValue("stop").floatValue("effectTime");
            // Volley count from stop time, e.g. effectTime 2 with cooldown 0.5 gives 4 volleys.
            _count = Mathf.CeilToInt(stopTime / _delay);
            _currentCount = 0;
            // The skill ends by count, not by time, so the time limit is disabled.
            _skillDelay = float.MaxValue;
        }

        protected override void playOverAction()
        {
            Monster monster = (Monster)unit;
            _skillDelay = monster.setTrack(MonsterTrack.PetSkill3);
        }

        protected override void updateEffect(float dt)
        {
            base.updateEffect(dt);
            
            _currentDelay += dt;
            if(_currentDelay >= _delay)
            {
                createBullets();
                // The timer resets to zero rather than subtracting the cooldown, so any overshoot
                // from a long frame is dropped.
                _currentDelay = 0f;
            }

            // Checked after firing so the last volley goes out before switching to Over.
            if(_currentCount >= _count)
            {
                skillStatus = MonsterToHeroSkillStatus.Over;
            }
        }

        private void createBullets()
        {
            // Angles are in degrees. An empty list fires no bullets but still counts as a volley.
            List<object> angles = _config.listValue("angle");
            for(int aI = 0; aI < angles.Count; aI++)
            {
                createBullet(angles[aI].toFloat().toRadian());
            }
            soundManager.addSound("MonsterCounterSonicShoot");
            _currentCount++;
        }
        
        private void createBullet(float angle)
        {
            Monster monster = (Monster)unit;
            Vector3 point = monster.sa.getBonePosition(monster.baseNode, "shoot");
            // Each bullet gets its own copy, so the per-bullet fields never write into the shared
            // config.
            Dictionary<string, object> bulletObj = _config.copy();
            bulletObj["point"] = point;
            bulletObj["sourceUnit"] = unit;
            bulletObj["skillId"] = skillId;
            bulletObj["spineKey"] = "eft_ammo_11";
            bulletObj["track"] = "ammo1";
            bulletObj["loop"] = true;
            bulletObj["targetRadian"] = angle;
            bulletObj["needUpdateFixture"] = true;
            unitMgr.createUnit(UnitGroup.Bullet, "MonsterSLineBullet", bulletObj);
        }
    }
}
