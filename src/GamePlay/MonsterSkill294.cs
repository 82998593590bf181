/*
 * Runs a sweeping barrage. Once the effect phase starts, the monster plays its skill track and a
 * looping effect animation is attached. Each frame, updateEffect fires a straight-line bullet
 * every cooldown seconds while an aim angle swings back and forth between min and max. initialize
 * reads the tuning values, playEffectAction resets the timers and angle for each cast, and
 * createBullet reads _currentAngle at the moment it fires. The effect animation is removed both in
 * stop and in playOverAction.
 */
using System.Collections.Generic;
using Spine;
using Spine.Unity;
using UnityEngine;

namespace GamePlay
{
    public class MonsterSkill294 : MonsterToHeroSkill
    {
        /// <summary>
        /// Set equal to _delay in playEffectAction, so the first updateEffect already reaches the
        /// threshold and fires at once.
        /// </summary>
        private float _currentDelay;
        private float _delay;
        private float _cooldown;
        private float _maxAngle;
        private float _minAngle;
        private float _angleSpeed;
        private float _currentAngle;
        
        private SkeletonAnimation _effectSa;

        public override void initialize(Dictionary<string, object> parameters)
        {
            base.initialize(parameters);
            _cooldown = parameters.floatValue("cooldown");
            _angleSpeed = parameters.floatValue("angleSpeed");
            Dictionary<string, object> angleDic = parameters.dictionaryValue("angle");
            _maxAngle = angleDic.floatValue("max");
            _minAngle = angleDic.floatValue("min");
        }

        public override void stop()
        {
            INodeChild.removeFromParent(ref _effectSa);
            base.stop();
        }

        protected override void playAnimateAction()
        {
            // With no effect delay and the status moved straight to Effect, the effect phase
            // begins without a separate animate wait.
            _effectDelay = 0f;
            skillStatus = MonsterToHeroSkillStatus.Effect;
        }

        protected override void playEffectAction()
        {
            Monster monster = (Monster)unit;
            monster.track = MonsterTrack.PetSkill1;

            _delay = _cooldown;
            _currentDelay = _cooldown;
            _currentAngle = _maxAngle;
            
            float stopTime = _config.dictionaryValue("stop").floatValue("effectTime");
            // Rounds the configured effect time up to a whole number of cooldowns so the skill
            // ends on a firing beat, e.g. effectTime 2.5 with cooldown 1 gives ceil(2.5) * 1 = 3.
            _skillDelay = Mathf.Ceil(stopTime / _delay) * _delay;
            
            _effectSa = cacheMgr.getSkeletonAnimationForKey("eft_petskills_22");
            // The effect is added under the monster's node at the skeleton's zOrder, not under the
            // skeleton itself.
            monster.node.addChild(_effectSa, monster.sa.zOrder);
            _effectSa.setAnimationForTrack(0, "petskills1", true, 0f);
        }

        protected override void playOverAction()
        {
            INodeChild.removeFromParent(ref _effectSa);
            base.playOverAction();
        }

        protected override void updateEffect(float dt)
        {
            base.updateEffect(dt);
            _currentDelay += dt;
            if (_currentDelay >= _delay)
            {
                createBullet();
                _currentDelay = 0f;
            }

            // Bounces the angle between the limits by clamping it and flipping the sign of
            // _angleSpeed. With max 45 and angleSpeed 30, the angle starts at 45, overshoots on
            // the first frame, is clamped back to 45 and the speed becomes -30, so the first sweep
            // moves downward. playEffectAction does not reset the sign, so a later cast keeps the
            // direction the previous one ended with.
            _currentAngle += _angleSpeed * dt;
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

        private void createBullet()
        {
            Monster monster = (Monster)unit;
            Vector3 point = monster.sa.getBonePosition(monster.baseNode, "shoot");
            Dictionary<string, object> bulletObj = _config.copy();
            bulletObj["point"] = point;
            bulletObj["sourceUnit"] = unit;
            bulletObj["skillId"] = skillId;
            bulletObj["spineKey"] = "eft_ammo_127";
            bulletObj["track"] = "ammo1";
            bulletObj["loop"] = true;
            
            bulletObj["deleteAnimate"] = "eft_impact_60.impact1";
            
            bulletObj["needUpdateFixture"] = true;
            // The angle is kept in degrees and converted to radians only here.
            bulletObj["targetRadian"] = _currentAngle.toRadian();
            
            unitMgr.createUnit(UnitGroup.Bullet, "MonsterSLineBullet", bulletObj);
        }
    }
}
