/*
 * Fires a sweeping stream of bullets. During the effect phase one MonsterSLineBullet leaves the
 * "shoot1" bone every cooldown, aimed at an angle in degrees that swings between the configured
 * min and max at angleSpeed per second. playEffectAction resets the timer and angle and attaches a
 * looping effect animation to the monster, and both playOverAction and stop remove it.
 * updateEffect drives both the firing timer and the sweep.
 */
using UnityEngine;
using System.Collections.Generic;

namespace GamePlay
{
    public class MonsterSkill413 : MonsterToHeroSkill
    {
        float _currentDelay;
        float _delay;
        float _cooldown;
        float _maxAngle;
        float _minAngle;
        /// <summary>
        /// Its sign flips at each bound and is never reset, so a later cast starts sweeping in
        /// whichever direction the last one ended.
        /// </summary>
        float _angleSpeed;

        float _currentAngle;
        
        Spine.Unity.SkeletonAnimation _effectSa;

        public MonsterSkill413()
        {
        }

        public override void initialize(Dictionary<string, object> parameters)
        {
            base.initialize(parameters);
            _cooldown = parameters.floatValue("cooldown", 0.0f);
            _angleSpeed = parameters.floatValue("angleSpeed", 0.0f);
            Dictionary<string, object> angleDic = parameters.dictionaryValue("angle");
            _maxAngle = angleDic.floatValue("max", 0.0f);
            _minAngle = angleDic.floatValue("min", 0.0f);
            _stopSkillByOver = false;
        }

        public override void stop()
        {
            INodeChild.removeFromParent(ref _effectSa);
            base.stop();
        }

        protected override void playAnimateAction()
        {
            Monster monster = (Monster)unit;
            _effectDelay = monster.setTrack(MonsterTrack.PetSkill1);
        }

        protected override void playEffectAction()
        {
            
            Monster monster = (Monster)unit;
            monster.track = MonsterTrack.PetSkill2;
            _delay = _cooldown;
            // Starting the timer full makes the first bullet fire on the first effect update.
            _currentDelay = _cooldown;
            // The sweep starts at the max bound. With a positive angleSpeed the first step passes
            // max, is clamped and reverses, so the sweep first heads toward min.
            _currentAngle = _maxAngle;
            float effectTime = _config.dictionaryValue("stop").floatValue("effectTime", 0.0f);
            // The effect phase is rounded up to whole cooldowns: effectTime 2.5 with cooldown 1
            // gives 3 seconds.
            _skillDelay = Mathf.Ceil(effectTime / _delay) * _delay;

            _effectSa = cacheMgr.getSkeletonAnimationForKey("eft_petskills_22");
            monster.node.addChild(_effectSa, monster.sa.zOrder);
            _effectSa.setAnimationForTrack(0, "petskills1", true, 0.0f);
        }

        protected override void playOverAction()
        {
            // The effect animation is removed here and again in stop, which also covers a skill
            // that ends before its over phase.
            INodeChild.removeFromParent(ref _effectSa);
            Monster monster = (Monster)unit;
            _skillDelay = monster.setTrack(MonsterTrack.PetSkill3);
            _damageObject.damageType = DamageType.None;
            monster.removeFixNextFuncLocus();
        }

        protected override void updateEffect(float dt)
        {
            base.updateEffect(dt);

            _currentDelay += dt;
            if (_currentDelay >= _delay)
            {
                createBullet();
                _currentDelay = 0.0f;
            }

            _currentAngle += _angleSpeed * dt;
            // Example: max 30, min -30 and speed 60 swing the aim from 30 to -30 in one second and
            // back in the next.
            if (_currentAngle > _maxAngle)
            {
                _currentAngle = _maxAngle;
                _angleSpeed = -_angleSpeed;
            }
            else if (_currentAngle < _minAngle)
            {
                _currentAngle = _minAngle;
                _angleSpeed = -_angleSpeed;
            }
        }

        void createBullet()
        {
            Monster monster = (Monster)unit;
            Vector3 p = monster.sa.getBonePosition(monster.baseNode, "shoot1");

            Dictionary<string, object> parameters = _config.copy();
            parameters["point"] = p;
            parameters["sourceUnit"] = unit;
            parameters["skillId"] = skillId;
            parameters["spineKey"] = "eft_ammo_127";
            parameters["track"] = "ammo1";
            parameters["loop"] = true;
            parameters["deleteAnimate"] = "eft_impact_60.impact1";
            parameters["needUpdateFixture"] = true;
            parameters["targetRadian"] = _currentAngle.toRadian();
            unitMgr.createUnit(UnitGroup.Bullet, "MonsterSLineBullet", parameters);
        }
    }
}
