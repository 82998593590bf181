/*
 * Fires straight HuskySLineWindBullet bullets at fixed angles on independent timers, mirrored to
 * the side the monster faces. initialize builds one timer per entry of the cooldown, angle and
 * speed lists, padding shorter lists with their last value. playAnimateAction skips the animate
 * wait, and the effect phase plays PetSkill1 for stop.effectTime. updateEffect advances each
 * timer, and createBullet spawns a bullet from the "shoot" bone when one expires.
 */
using UnityEngine;
using System.Collections.Generic;

namespace GamePlay
{
    class MonsterSkill414BulletData
    {
        internal float cooldown = 0;
        internal float elapsed = 0;
        internal float angle = 0;
        internal float speed = 0;
    }

    public class MonsterSkill414 : MonsterToHeroSkill
    {
        ExtendList<MonsterSkill414BulletData> _cooldownDatas;
        int currentCount = 0;
        public MonsterSkill414()
        {
        }

        public override void initialize(Dictionary<string, object> parameters)
        {
            base.initialize(parameters);
            _cooldownDatas = new ExtendList<MonsterSkill414BulletData>();

            List<object> cooldownList = parameters.objectValue("cooldown").toObjectList();
            List<object> angleList = parameters.objectValue("angle").toObjectList();
            List<object> speedList = parameters.objectValue("speed").toObjectList();
            // Each list must hold at least one item whenever any list does, since its last index
            // is used as padding.
            int maxI = Mathf.Max(Mathf.Max(cooldownList.Count, angleList.Count), speedList.Count);
            for (int i = 0; i < maxI; i++)
            {
                MonsterSkill414BulletData data = new MonsterSkill414BulletData();
                data.cooldown = cooldownList[Mathf.Min(i, cooldownList.Count - 1)].toFloat(0.0f);
                data.angle = angleList[Mathf.Min(i, angleList.Count - 1)].toFloat(0.0f);
                data.speed = speedList[Mathf.Min(i, speedList.Count - 1)].toFloat(0.0f);
                _cooldownDatas.Add(data);
            }
        }

        protected override void playAnimateAction()
        {
            // A zero delay moves straight on to the effect phase with no wind-up animation.
            _effectDelay = 0.0f;
        }

        protected override void playEffectAction()
        {
            Monster monster = (Monster)unit;
            // The track is set without reading its duration, so the effect length comes only from
            // the config.
            monster.track = MonsterTrack.PetSkill1;
            _skillDelay = _config.dictionaryValue("stop").floatValue("effectTime", 0.0f);
        }

        protected override void updateEffect(float dt)
        {
            base.updateEffect(dt);
          
            foreach (MonsterSkill414BulletData data in _cooldownDatas.ToArray)
            {
                data.elapsed += dt;
                // With cooldown 0.5 and 60 updates per second, elapsed reaches 0.5 after about 30
                // updates. Resetting to zero then drops any overshoot.
                if (data.elapsed >= data.cooldown)
                {
                    createBullet(data);
                    data.elapsed = 0;
                }
            }
        }

        Vector3 bulletFollowPoint()
        {
            Monster monster = (Monster)unit;
            return monster.sa.getBonePosition(monster.baseNode, "shoot");
        }

        void createBullet(MonsterSkill414BulletData data)
        {
            Vector3 p = bulletFollowPoint();
            float angle = data.angle;
            Monster monster = (Monster)unit;
            // The configured angle is in degrees and mirrored by facing: 45 becomes -45 when
            // scaleX is positive and 225 otherwise, before toRadian.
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
            parameters["spineKey"] = "eft_ammo_154";
            parameters["track"] = "ammo1";
            parameters["loop"] = true;
            parameters["collisionBox"] = DataUtils.bulletNormalCollisionBox1;
            parameters["deleteAnimate"] = deleteAnimationName();
            parameters["deleteAnimeType"] = BulletDeleteAnimeType.Valid;
            parameters["targetRadian"] = angle.toRadian();
            unitMgr.createUnit(UnitGroup.Bullet, "HuskySLineWindBullet", parameters);
            soundManager.addSound("MonsterCounterFish");
        }

        string deleteAnimationName()
        {
            // The impact animation is picked by the sign of toCCRandomMINUS11: impact1 when the
            // value is positive, impact2 otherwise.
            string name = FloatConvert.toCCRandomMINUS11(1.0f) > 0 ? "eft_impact_79.impact1" : "eft_impact_79.impact2";
            currentCount++;
            return name;
        }
    }
}
