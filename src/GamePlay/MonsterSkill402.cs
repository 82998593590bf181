/*
 * Runs a three-part animation skill. playPrepareAction plays the first skill track and waits its
 * length. The effect phase loops the second track while _roundObject is started in loop mode and
 * ticked from updateEffect. playOverAction then plays the third track as the closing delay.
 * Bullets are made only through createOtherBullet, which forwards to createBullet.
 */
using System.Collections.Generic;
using Spine;
using UnityEngine;

namespace GamePlay
{
    public class MonsterSkill402 : MonsterToHeroSkill
    {
        public override void initialize(Dictionary<string, object> parameters)
        {
            base.initialize(parameters);
            _stopSkillByOver = false;
        }

        protected override void playPrepareAction()
        {
            Monster monster = (Monster)unit;
            _skillDelay = monster.setTrack(MonsterTrack.PetSkill1);
        }

        protected override void playAnimateAction()
        {
            _effectDelay = 0f;
            skillStatus = MonsterToHeroSkillStatus.Effect;
        }

        protected override void playEffectAction()
        {
            Monster monster = (Monster)unit;
            float durationTime = monster.setTrack(MonsterTrack.PetSkill2);
            float stopTime = _config.dictionaryValue("stop").floatValue("effectTime");
            // Rounds effect time up to whole loops of the second track, e.g. 2 s with a 0.75 s
            // track gives ceil(2.67) = 3 loops, 2.25 s.
            _skillDelay = Mathf.Ceil(stopTime / durationTime) * durationTime;
            
            _roundObject.loop = true;
            _roundObject.start();
        }

        protected override void playOverAction()
        {
            Monster monster = (Monster)unit;
            _skillDelay = monster.setTrack(MonsterTrack.PetSkill3);
        }

        protected override void updateEffect(float dt)
        {
            base.updateEffect(dt);
            _roundObject.update(dt);
        }

        private void createBullet(Dictionary<string, object> bulletObj)
        {
            Monster monster = (Monster)unit;
            Vector3 point = monster.sa.getBonePosition(monster.baseNode, "shoot");
            Dictionary<string, object> bObj = bulletObj.copy();
            bObj["point"] = point;
            bObj["sourceUnit"] = unit;
            bObj["skillId"] = skillId;
            
            bObj["spineKey"] = "eft_ammo_14";
            bObj["track"] = "ammo1";
            bObj["loop"] = true;
            bObj["deleteAnimate"] = "eft_impact_12.impact2";
            // The incoming crack value is a key; it is replaced by the matching entry of the
            // config's crack dictionary, so that key must exist there.
            string crack = bObj["crack"].toString();
            bObj["crack"] = _config["crack"].toDictionary()[crack];
            
            unitMgr.createUnit(UnitGroup.Bullet, "MonsterRabbitBullet", bObj);
            soundManager.addSound("MonsterCounterRabbitShoot");
        }

        public override void createOtherBullet(Dictionary<string, object> bulletObj, string key)
        {
            // The key argument is ignored; every request builds the same bullet type.
            createBullet(bulletObj);
        }
    }
}
