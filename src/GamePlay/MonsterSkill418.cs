/*
 * Fires MonsterHiddenDragonBullet bullets from the "shoot" bone during the effect phase, timed by
 * a MonsterSkillBulletData built from the configured cooldown. updateEffect feeds it frame time,
 * fires a bullet when it reports done, and clears the flag. playEffectAction plays PetSkill1 and
 * keeps the phase for stop.effectTime.
 */
using UnityEngine;
using System.Collections.Generic;
namespace GamePlay
{
    public class MonsterSkill418 : MonsterToHeroSkill
    {
        MonsterSkillBulletData _bulletData;
        public MonsterSkill418()
        {
        }

        public override void initialize(Dictionary<string, object> parameters)
        {
            base.initialize(parameters);
            float cooldown = _config.floatValue("cooldown", 0.0f);
            _bulletData = new MonsterSkillBulletData(13.0f / 30.0f, cooldown);
        }

        protected override void playEffectAction()
        {
            Monster monster = (Monster)unit;
            // The track's returned duration is ignored, so the phase length comes only from the
            // config.
            monster.setTrack(MonsterTrack.PetSkill1);
            _skillDelay = _config.dictionaryValue("stop").floatValue("effectTime", 0.0f);
        }

        protected override void playOverAction()
        {
            base.playOverAction();
        }

        protected override void updateEffect(float dt)
        {
            base.updateEffect(dt);
            _bulletData.update(dt);
            if (_bulletData.isDone)
            {
                createBullet();
                _bulletData.isDone = false;
            }
        }

        void createBullet()
        {
            Monster monster = (Monster)unit;
            Vector3 p = monster.sa.getBonePosition(monster.baseNode, "shoot");

            // Each bullet starts from a copy of the skill config, with the spawn point, source
            // unit, skill id and impact animation added.
            Dictionary<string, object> parameters = _config.copy();
            parameters["point"] = p;
            parameters["sourceUnit"] = unit;
            parameters["skillId"] = skillId;
            parameters["deleteAnimate"] = "eft_impact_110.impact1";
            unitMgr.createUnit(UnitGroup.Bullet, "MonsterHiddenDragonBullet", parameters);
        }
    }
}
