/*
 * Fires single straight bullets at fixed angles on independent timers, mirrored to the side the
 * monster faces. initialize builds one timer per entry of the cooldown, angle and speed lists. The
 * animate, effect and over actions only switch animation tracks and set phase delays. During the
 * effect phase updateEffect advances each timer, and createBullet fires when one expires.
 */
using UnityEngine;
using System.Collections.Generic;


namespace GamePlay
{
    /// <summary>
    /// Per-entry settings. Elapsed starts at zero, so each entry first fires only after its full
    /// cooldown.
    /// </summary>
    class MonsterSkill410BulletData
    {
        internal float cooldown = 0;
        internal float elapsed = 0;
        internal float angle = 0;
        internal float speed = 0;
    }

    public class MonsterSkill410 : MonsterToHeroSkill
    {
        ExtendList<MonsterSkill410BulletData> _cooldownDatas;
        int currentCount = 0;
        public MonsterSkill410()
        {
        }

        public override void initialize(Dictionary<string, object> parameters)
        {
            base.initialize(parameters);
            _cooldownDatas = new ExtendList<MonsterSkill410BulletData>();

            List<object> cooldownList = parameters.objectValue("cooldown").toObjectList();
            List<object> angleList = parameters.objectValue("angle").toObjectList();
            List<object> speedList = parameters.objectValue("speed").toObjectList();
            // Shorter lists repeat their last value, so none of the three may be empty while
            // another has items.
            int maxI = Mathf.Max(Mathf.Max(cooldownList.Count, angleList.Count), speedList.Count);
            for (int i = 0; i < maxI; i++)
            {
                MonsterSkill410BulletData data = new MonsterSkill410BulletData();
                data.cooldown = cooldownList[Mathf.Min(i, cooldownList.Count - 1)].toFloat(0.0f);
                data.angle = angleList[Mathf.Min(i, angleList.Count - 1)].toFloat(0.0f);
                data.speed = speedList[Mathf.Min(i, speedList.Count - 1)].toFloat(0.0f);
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
            // The effect phase starts after the duration that setTrack returns for PetSkill1.
            _effectDelay = monster.setTrack(MonsterTrack.PetSkill1);
        }

        protected override void playEffectAction()
        {
            Monster monster = (Monster)unit;
            monster.track = MonsterTrack.PetSkill2;
            // The effect phase lasts the configured stop.effectTime, or 0 when it is missing.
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
            foreach (MonsterSkill410BulletData data in _cooldownDatas.ToArray)
            {
                data.elapsed += dt;
                if (data.elapsed >= data.cooldown)
                {
                    createBullet(data);
                    // Resetting to zero drops the frame's overshoot, so a cooldown of 1 with 0.4 s
                    // frames fires every 1.2 s.
                    data.elapsed = 0;
                }
            }
        }

        Vector3 bulletFollowPoint()
        {
            Monster monster = (Monster)unit;
            return monster.sa.getBonePosition(monster.baseNode, "shoot");
        }

        void createBullet(MonsterSkill410BulletData data)
        {
            Vector3 p = bulletFollowPoint();
            float angle = data.angle;
            Monster monster = (Monster)unit;
            // The configured angle is in degrees and mirrored by facing. 30 becomes -30 when
            // scaleX is positive and 210 otherwise, and toRadian then converts it for the bullet.
            if (monster.node.scaleX > 0)
            {
                angle = -angle;
            }
            else
            {
                angle = 180 + angle;
            }
            Dictionary<string, object> parameters = _config.copy();
            parameters["speed"] = data.speed;
            parameters["point"] = p;
            parameters["sourceUnit"] = unit;
            parameters["skillId"] = skillId;
            parameters["spineKey"] = "eft_ammo_23";
            parameters["track"] = "ammo1";
            parameters["loop"] = true;
            parameters["collisionBox"] = DataUtils.bulletNormalCollisionBox1;
            parameters["deleteAnimate"] = deleteAnimationName();
            parameters["deleteAnimeType"] = BulletDeleteAnimeType.Valid;
            parameters["targetRadian"] = angle.toRadian();
            unitMgr.createUnit(UnitGroup.Bullet, "MonsterSLineBullet", parameters);
            soundManager.addSound("MonsterCounterFish");
        }

        string deleteAnimationName()
        {
            string name = "eft_impact_103.impact1";
            currentCount++;
            return name;
        }
    }
}
