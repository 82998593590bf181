/*
 * Drives timed shots from the monster's shoot1 bone. playEffectAction registers a bullet timer and
 * attaches a looping effect animation to the skeleton. updateEffect fires a bullet whenever a
 * timer reports done and keeps the effect on the bone. createBullet launches the bullet toward a
 * configured room location, with a muzzle flash and a sound. startWithUnit must run before the
 * effect phase, because the bone it looks up is used for every effect position.
 */
using System.Collections.Generic;
using Spine;
using Spine.Unity;
using UnityEngine;

namespace GamePlay
{
    public class MonsterSkill400 : MonsterToHeroSkill
    {
        private ExtendList<MonsterSkillBulletData> _bulletDatas;
        private SkeletonAnimation _effectSa;
        private Bone _shootBone;

        public override void initialize(Dictionary<string, object> parameters)
        {
            base.initialize(parameters);
            _bulletDatas = new ExtendList<MonsterSkillBulletData>();
        }
        
        public override void startWithUnit(Unit unit)
        {
            base.startWithUnit(unit);
            // The cached bone's WorldX/WorldY are read as positions for animations placed on the
            // monster.
            _shootBone = this.unit.sa.Skeleton.FindBone("shoot1");
        }

        public override void stop()
        {
            _shootBone = null;
            base.stop();
        }

        protected override void playAnimateAction()
        {
            _effectDelay = 0f;
        }

        protected override void playEffectAction()
        {
            Monster monster = (Monster)unit;
            monster.track = MonsterTrack.PetSkill1;
            float stopTime = _config.dictionaryValue("stop").floatValue("effectTime");
            // Effect time is used directly here, with no rounding to a firing cycle.
            _skillDelay = stopTime;
            // Each call appends a new timer entry to _bulletDatas.
            _bulletDatas.Add(new MonsterSkillBulletData(0.4f, 0.5f));

            _effectSa = cacheMgr.getSkeletonAnimationForKey("eft_petskills_3");
            monster.sa.addChild(_effectSa);
            _effectSa.setAnimationForTrack(0, "petskills1", true, 0f);
            _effectSa.position = new Vector3(_shootBone.WorldX, _shootBone.WorldY);
        }

        protected override void playOverAction()
        {
            INodeChild.removeFromParent(ref _effectSa);
            base.playOverAction();
        }

        protected override void updateEffect(float dt)
        {
            base.updateEffect(dt);
            // Iterates a snapshot from ToArray. A done timer fires one bullet and has its flag
            // cleared, so it can fire again when it next reports done.
            foreach(MonsterSkillBulletData data in _bulletDatas.ToArray)
            {
                data.update(dt);
                if(data.isDone)
                {
                    createBullet();
                    data.isDone = false;
                }
            }
            
            // Repositions the effect only while the field still holds one.
            if(_effectSa != null)
            {
                _effectSa.position = new Vector3(_shootBone.WorldX, _shootBone.WorldY);
            }
        }

        private Vector3 bulletFollowPoint()
        {
            Monster monster = (Monster)unit;
            return monster.sa.getBonePosition(monster.baseNode, "shoot1");
        }

        private void createBullet()
        {
            Vector3 point = bulletFollowPoint();
            Dictionary<string, object> bulletObj = _config.copy();
            bulletObj["point"] = point;
            bulletObj["sourceUnit"] = unit;
            bulletObj["skillId"] = skillId;

            bulletObj["spineKey"] = "eft_ammo_3";
            bulletObj["track"] = "ammo1";
            bulletObj["loop"] = true;
            
            // Only the first entry of the config's locations list is used.
            Dictionary<string, object> locationObj = _config.listValue("locations").dictionaryValue(0);
            Vector3 locationVec = unit.getRoomLocationVec(locationObj);
            // The configured location is treated as an offset from the muzzle point, so the target
            // shifts with wherever the monster is when it fires.
            bulletObj["targetVec"] = locationVec + point;
            
            unitMgr.createUnit(UnitGroup.Bullet, "MonsterChookBullet", bulletObj);
            soundManager.addSound("MonsterCounterSnailShoot");
            
            Monster monster = (Monster)unit;
            SkeletonAnimation gunfireSa = cacheMgr.getSkeletonAnimationForKey("eft_gunfire_5");
            monster.addChild(gunfireSa);
            gunfireSa.position = new Vector3(_shootBone.WorldX, _shootBone.WorldY);
            gunfireSa.runRemoveActionByAnimation("gunfire1");
        }
    }
}
