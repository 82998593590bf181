/*
 * Fires a fan of straight-line bullets while the monster stands still: startWithUnit turns off
 * following and clears velocity, and stop turns following back on. initialize builds one emitter
 * per configured entry from the cooldown, angle and speed lists. During the effect phase,
 * updateEffect runs each emitter's own timer, and createBullet launches a bullet at that emitter's
 * angle, mirrored by the monster's facing. The three phases use the three skill tracks: the first
 * track's length delays the effect, the effect lasts the configured effect time, and the third
 * track's length is the closing delay.
 */
using System.Collections.Generic;
using Spine;
using UnityEngine;

namespace GamePlay
{
    /// <summary>
    /// Per-emitter settings, plus elapsed, the running time since that emitter last fired.
    /// </summary>
    internal class MonsterSkill408BulletData
    {
        internal float cooldown;
        internal float elapsed;
        internal float angle;
        internal float speed;
    }
    
    public class MonsterSkill408 : MonsterToHeroSkill
    {
        private ExtendList<MonsterSkill408BulletData> _cooldownDatas;
        private int currentCount;

        public override void initialize(Dictionary<string, object> parameters)
        {
            base.initialize(parameters);
            _cooldownDatas = new ExtendList<MonsterSkill408BulletData>();
            List<object> cooldownList = parameters.objectValue("cooldown").toObjectList();
            List<object> angleList = parameters.objectValue("angle").toObjectList();
            List<object> speedList = parameters.objectValue("speed").toObjectList();
            // Lists of different lengths are padded with their last value. For example, cooldown
            // [1], angle [10, 20, 30] and speed [5, 6] give three emitters: (1, 10, 5), (1, 20, 6)
            // and (1, 30, 6).
            int maxNum = Mathf.Max(Mathf.Max(cooldownList.Count, angleList.Count), speedList.Count);
            for(int i = 0; i < maxNum; i++)
            {
                MonsterSkill408BulletData data = new MonsterSkill408BulletData();
                data.cooldown = cooldownList[Mathf.Min(i, cooldownList.Count - 1)].toFloat();
                data.angle = angleList[Mathf.Min(i, angleList.Count - 1)].toFloat();
                data.speed = speedList[Mathf.Min(i, speedList.Count - 1)].toFloat();
                _cooldownDatas.Add(data);
            }
            _stopSkillByOver = false;
        }

        public override void startWithUnit(Unit unit)
        {
            base.startWithUnit(unit);
            Monster monster = (Monster)this.unit;
            monster.isFollow = false;
            monster.removeLinearVelocity();
        }

        public override void stop()
        {
            Monster monster = (Monster)unit;
            monster.isFollow = true;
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
            float stopTime = _config.dictionaryValue("stop").floatValue("effectTime");
            _skillDelay = stopTime;
        }

        protected override void playOverAction()
        {
            Monster monster = (Monster)unit;
            _skillDelay = monster.setTrack(MonsterTrack.PetSkill3);
        }

        protected override void updateEffect(float dt)
        {
            base.updateEffect(dt);
            foreach(MonsterSkill408BulletData data in _cooldownDatas.ToArray)
            {
                // Each emitter keeps its own timer, so emitters with different cooldowns fire out
                // of step with each other.
                data.elapsed += dt;
                if(data.elapsed >= data.cooldown)
                {
                    createBullet(data);
                    data.elapsed = 0f;
                }
            }
        }
        
        private Vector3 bulletFollowPoint()
        {
            Monster monster = (Monster)unit;
            return monster.sa.getBonePosition(monster.baseNode, "shoot1");
        }

        private void createBullet(MonsterSkill408BulletData data)
        {
            Vector3 point = bulletFollowPoint();

            float angle = data.angle;
            Monster monster = (Monster)unit;
            // Mirrors the configured angle for facing. With angle 30, positive scaleX gives -30
            // degrees and otherwise 210 degrees, which is -30 reflected across the vertical.
            if(monster.node.scaleX > 0)
            {
                angle = -angle;
            }
            else
            {
                angle = 180 + angle;
            }
            Dictionary<string, object> bObj = _config.copy();
            // The emitter's speed overrides any speed key copied from the config.
            bObj["speed"] = data.speed;
            bObj["point"] = point;
            bObj["sourceUnit"] = unit;
            bObj["skillId"] = skillId;
            bObj["spineKey"] = "eft_ammo_21";
            bObj["track"] = "ammo1";
            bObj["loop"] = true;
            bObj["collisionBox"] = DataUtils.bulletNormalCollisionBox1;
            
            bObj["deleteAnimate"] = deleteAnimationName();
            bObj["deleteAnimeType"] = BulletDeleteAnimeType.Valid;
            bObj["targetRadian"] = angle.toRadian();
            
            unitMgr.createUnit(UnitGroup.Bullet, "MonsterSLineBullet", bObj);
            soundManager.addSound("MonsterCounterFish");
        }
        
        private string deleteAnimationName()
        {
            string deleteName = "eft_impact_101.impact1";
            
            // Counts calls in currentCount; the returned name is the same for every shot.
            currentCount++;
            return deleteName;
        }
    }
}
