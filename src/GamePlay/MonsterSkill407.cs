/*
 * Fires one MonsterHamsterBullet per loop of the PetSkill1 animation from the shoot bone, at the
 * angle given in the skill config. The animate phase moves on at once. The effect phase sets the
 * track, rounds the stop time up to whole loops and adds a single timed entry. Each update ticks
 * that entry and fires a bullet when it reports isDone.
 */
using System.Collections.Generic;
using Spine;
using UnityEngine;

namespace GamePlay
{
    /// <summary>
    /// Fires one bullet per animation loop at a configured angle while the effect lasts.
    /// </summary>
    public class MonsterSkill407 : MonsterToHeroSkill
    {
        private ExtendList<MonsterSkillBulletData> _bulletDatas;

        public override void initialize(Dictionary<string, object> parameters)
        {
            base.initialize(parameters);
            _bulletDatas = new ExtendList<MonsterSkillBulletData>();
        }

        protected override void playAnimateAction()
        {
            // Only zeroes the wait here and leaves the switch to the effect phase to the base
            // class.
            _effectDelay = 0f;
        }
        
        protected override void playEffectAction()
        {
            Monster monster = (Monster)unit;
            float durationTime = monster.setTrack(MonsterTrack.PetSkill1);
            float stopTime = _config.dictionaryValue("stop").floatValue("effectTime");
            // Rounds the stop time up to whole animation loops.
            _skillDelay = Mathf.Ceil(stopTime / durationTime)*durationTime;
            // Period equals the loop length, so one bullet fires per loop at a fixed offset into
            // it.
            _bulletDatas.Add(new MonsterSkillBulletData(0.26666668f, durationTime));
        }

        protected override void updateEffect(float dt)
        {
            base.updateEffect(dt);
            foreach(MonsterSkillBulletData data in _bulletDatas.ToArray)
            {
                data.update(dt);
                if(data.isDone)
                {
                    createBullet(_config);
                    // Clearing the flag lets the same entry fire again on its next period.
                    data.isDone = false;
                }
            }
        }

        private Vector3 bulletFollowPoint()
        {
            Monster monster = (Monster)unit;
            return monster.sa.getBonePosition(monster.baseNode, "shoot");
        }

        private void createBullet(Dictionary<string, object> bulletObj)
        {
            // Copied so that the added fields stay out of the shared config.
            Dictionary<string, object> bObj = bulletObj.copy();
            Vector3 point = bulletFollowPoint();
            bObj["point"] = point;
            bObj["sourceUnit"] = unit;
            bObj["skillId"] = skillId;
            // The angle is read in degrees from the config and is not mirrored by the monster's
            // facing.
            bObj["targetRadian"] = bulletObj.floatValue("angle").toRadian();
            unitMgr.createUnit(UnitGroup.Bullet, "MonsterHamsterBullet", bObj);
            soundManager.addSound("MonsterCounterMudMasterShoot");
        }
    }
}
