/*
 * Walks the monster to the right, then fires repeated rings of bullets from its "shoot" bone.
 * initialize builds one timer entry per volley from the cooldown, count and speed lists.
 * playPrepareAction starts the walk and times it, and the animate, effect and over actions switch
 * animation tracks and set the phase delays. During the effect phase updateEffect advances every
 * timer and calls createBullet when one expires. The monster stops following while the skill runs
 * and follows again in stop.
 */
using UnityEngine;
using System.Collections.Generic;


namespace GamePlay
{
    public class MonsterSkill409 : MonsterToHeroSkill
    {
        /// <summary>
        /// One entry per volley. Each entry keeps its own elapsed time, so volleys with different
        /// cooldowns fire independently.
        /// </summary>
        ExtendList<MonsterSkill409BulletData> _cooldownDatas;
        public MonsterSkill409()
        {
        }

        public override void initialize(Dictionary<string, object> parameters)
        {
            base.initialize(parameters);
            _cooldownDatas = new ExtendList<MonsterSkill409BulletData>();

            List<object> cooldownList = parameters.objectValue("cooldown").toObjectList();
            List<object> countList = parameters.objectValue("count").toObjectList();
            List<object> speedList = parameters.objectValue("speed").toObjectList();
            // Shorter lists are padded with their last value, so each list must hold at least one
            // item whenever any list does. Example: cooldown [1, 2], count [6] and speed [3, 4, 5]
            // give three entries, and the third uses cooldown 2, count 6 and speed 5.
            int maxI = Mathf.Max(Mathf.Max(cooldownList.Count, countList.Count), speedList.Count);
            for (int i = 0; i < maxI; i++)
            {
                MonsterSkill409BulletData data = new MonsterSkill409BulletData();
                data.cooldown = cooldownList[Mathf.Min(i, cooldownList.Count - 1)].toFloat(0.0f);
                data.count = countList[Mathf.Min(i, countList.Count - 1)].toInt(0);
                data.speed = speedList[Mathf.Min(i, speedList.Count - 1)].toFloat(0.0f);
                // Starting elapsed at cooldown minus 11/15 makes the first volley fire after 11/15
                // s of updateEffect time instead of a full cooldown. With cooldown 2 the first
                // volley comes at about 0.733 s, then one every 2 s.
                data.elapsed = data.cooldown - 11.0f / 15.0f;
                _cooldownDatas.Add(data);
            }
            _stopSkillByOver = false;
        }

        public override void startWithUnit(Unit unit)
        {
            base.startWithUnit(unit);
            Monster monster = (Monster)this.unit;
            monster.isFollow = false;
            monster.node.rotation = 0;
        }

        public override void stop()
        {
            Monster monster = (Monster)unit;
            monster.isFollow = true;
            base.stop();
        }

        protected override void playPrepareAction()
        {
            base.playPrepareAction();
            Monster monster = (Monster)unit;
            monster.setTrack(MonsterTrack.PetMove);

            Vector3 p = monster.position;
            Vector2 size = monster.getBodyCollisionSize();
            Rect box = battleData.spaceBox;
            float r = box.x + box.width;

            float distance = _config.floatValue("distance", 0.0f).toMP();
            // The walk is clamped between zero and the room left before the space box's right
            // edge, less the body width.
            distance = Mathf.Clamp(distance, 0, r - p.x - size.x);
            float speed = _config.floatValue("moveSpeed", 0.0f);
            monster.updateLinearVelocity(speed, 0.0f);
            // The prepare phase lasts as long as the walk takes. A distance of 300 (after toDP) at
            // speed 150 gives 2 seconds.
            _skillDelay = distance.toDP() / speed;
        }

        protected override void playAnimateAction()
        {
            Monster monster = (Monster)unit;
            _effectDelay = monster.setTrack(MonsterTrack.PetSkill1);
            // The velocity set in the prepare phase is cleared here, so the monster stands still
            // while animating and firing.
            monster.removeLinearVelocity();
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
            foreach (MonsterSkill409BulletData data in _cooldownDatas.ToArray)
            {
                data.elapsed += dt;
                if (data.elapsed >= data.cooldown)
                {
                    createBullet(data);
                    // Elapsed is reset to zero rather than reduced by the cooldown. Any overshoot
                    // within a frame is dropped, so the real period rounds up to whole frames.
                    data.elapsed = 0;
                }
            }
        }

        Vector3 bulletFollowPoint()
        {
            Monster monster = (Monster)unit;
            return monster.sa.getBonePosition(monster.baseNode, "shoot");
        }

        void createBullet(MonsterSkill409BulletData data)
        {
            Vector3 p = bulletFollowPoint();
            int count = data.count;
            float firstRandom = FloatConvert.toWDRandom01(FC.PIX2);
            // Bullets are spaced by FC.PIX2 divided by count, starting from one random offset.
            // With count 0 the loop makes nothing, but the sound still plays.
            float angle = FC.PIX2 / count;
            for (int i = 0; i < count; i++)
            {
                Dictionary<string, object> parameters = _config.copy();
                parameters["speed"] = data.speed;
                parameters["point"] = p;
                parameters["sourceUnit"] = unit;
                parameters["skillId"] = skillId;
                parameters["spineKey"] = "eft_ammo_22";
                parameters["track"] = string.Format("ammo{0}", IntConvert.toWDRandomIndex(3) + 1);
                parameters["loop"] = true;
                parameters["collisionBox"] = DataUtils.bulletNormalCollisionBox1;
                parameters["deleteAnimate"] = deleteAnimationName();
                parameters["deleteAnimeType"] = BulletDeleteAnimeType.Valid;
                // Bullet i gets firstRandom plus i steps, so count 4 gives the start angle and
                // three further equal steps.
                parameters["targetRadian"] = firstRandom + angle * i;
                unitMgr.createUnit(UnitGroup.Bullet, "MonkeyLineBullet", parameters);
            }
            soundManager.addSound("MonsterCounterFish");
        }

        string deleteAnimationName()
        {
            string name = "eft_impact_102.impact" + (IntConvert.toWDRandomIndex(2) + 1);
            return name;
        }
    }
}
