/*
 * Fires an ElectricBallStrikeBullet from the monster's "shoot" bone on each configured cooldown
 * during the effect phase. initialize makes one timer per cooldown entry and updateEffect advances
 * them all. Each expiry spawns one bullet, configured from a copy of the skill config plus the
 * spawn point, source unit and skill id.
 */
using UnityEngine;
using System.Collections.Generic;

namespace GamePlay
{
    class MonsterSkill411BulletData
    {
        internal float cooldown = 0;
        internal float elapsed = 0;
    }

    public class MonsterSkill411 : MonsterToHeroSkill
    {
        ExtendList<MonsterSkill411BulletData> _cooldownDatas;
        public MonsterSkill411()
        {
        }

        public override void initialize(Dictionary<string, object> parameters)
        {
            base.initialize(parameters);
            _cooldownDatas = new ExtendList<MonsterSkill411BulletData>();

            List<object> cooldownList = parameters.objectValue("cooldown").toObjectList();
            // An empty cooldown list yields no timers, and the skill then fires nothing.
            int maxI = cooldownList.Count;
            for (int i = 0; i < maxI; i++)
            {
                MonsterSkill411BulletData data = new MonsterSkill411BulletData();
                // Only one list is read here, so the Mathf.Min guard always picks index i.
                data.cooldown = cooldownList[Mathf.Min(i, cooldownList.Count - 1)].toFloat(0.0f);
                _cooldownDatas.Add(data);
            }
            _stopSkillByOver = false;
        }

        public override void startWithUnit(Unit unit)
        {
            base.startWithUnit(unit);
        }

        public override void stop()
        {
            base.stop();
        }

        protected override void playAnimateAction()
        {
            Monster monster = (Monster)unit;
            // The effect phase begins after the PetSkill1 track's returned duration.
            _effectDelay = monster.setTrack(MonsterTrack.PetSkill1);
        }

        protected override void playEffectAction()
        {
            Monster monster = (Monster)unit;
            monster.track = MonsterTrack.PetSkill2;
            _skillDelay = _config.dictionaryValue("stop").floatValue("effectTime", 0.0f);
        }

        protected override void playOverAction()
        {
            Monster monster = (Monster)unit;
            _skillDelay = monster.setTrack(MonsterTrack.PetSkill3);
        }

        protected override void updateEffect(float dt)
        {
            base.updateEffect(dt);
            foreach (MonsterSkill411BulletData data in _cooldownDatas.ToArray)
            {
                data.elapsed += dt;
                if (data.elapsed >= data.cooldown)
                {
                    createBullet(data);
                    // Timers run independently. Two entries with cooldowns 1 and 0.5 fire one and
                    // two bullets per second, each rounded up to whole frames.
                    data.elapsed = 0;
                }
            }
        }

        Vector3 bulletFollowPoint()
        {
            Monster monster = (Monster)unit;
            return monster.sa.getBonePosition(monster.baseNode, "shoot");
        }

        void createBullet(MonsterSkill411BulletData data)
        {
            Vector3 p = bulletFollowPoint();
            // Angle, speed and visuals are not set here, so the bullet takes them from the skill
            // config as given.
            Dictionary<string, object> parameters = _config.copy();
            parameters["point"] = p;
            parameters["sourceUnit"] = unit;
            parameters["skillId"] = skillId;
            unitMgr.createUnit(UnitGroup.Bullet, "ElectricBallStrikeBullet", parameters);
            soundManager.addSound("MonsterCounterFish");
        }
    }
}
