/*
 * Fires a volley of mud bullets during each effect phase. playEffectAction sets the monster's
 * skill track and registers three bullet timers, and updateEffect launches one bullet from the
 * shoot bone each time a timer reports done. Every shot is built from the bullet/1 entry of the
 * config, aims at the current enemy when there is one, and plays a shoot sound.
 */
using System.Collections.Generic;
using Spine;
using UnityEngine;

namespace GamePlay
{
    public class MonsterSkill401 : MonsterToHeroSkill
    {
        private ExtendList<MonsterSkillBulletData> _bulletDatas;

        public override void initialize(Dictionary<string, object> parameters)
        {
            base.initialize(parameters);
            _bulletDatas = new ExtendList<MonsterSkillBulletData>();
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
            _skillDelay = stopTime;
            // Three entries, one per shot in the volley, differing only in their first argument.
            _bulletDatas.Add(new MonsterSkillBulletData(0.5f, 1f));
            _bulletDatas.Add(new MonsterSkillBulletData(0.6666667f, 1f));
            _bulletDatas.Add(new MonsterSkillBulletData(0.8333333f, 1f));
        }

        protected override void updateEffect(float dt)
        {
            base.updateEffect(dt);
            foreach(MonsterSkillBulletData data in _bulletDatas.ToArray)
            {
                // A done timer fires once and has its flag cleared, so it can fire again when it
                // next reports done.
                data.update(dt);
                if(data.isDone)
                {
                    createBullet(_config.dictionaryValue("bullet").dictionaryValue("1"));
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
            Monster monster = (Monster)unit;
            // All keys below are written to the result of copy(), not to the dictionary taken from
            // _config.
            Dictionary<string, object> bObj = bulletObj.copy();
            Vector3 point = bulletFollowPoint();
            bObj["point"] = point;
            bObj["sourceUnit"] = unit;
            bObj["skillId"] = skillId;
            bObj["spineKey"] = "eft_ammo_10";
            bObj["track"] = "ammo1";
            bObj["loop"] = true;
            bObj["needUpdateFixture"] = true;
            // Appends a random index plus one to choose the impact track.
            bObj["deleteAnimate"] = "eft_impact_8.impact" + (IntConvert.toCCRandomIndex(2) + 1);
            if(_config.ContainsKey("number"))
            {
                // number is forwarded only when the skill config defines it.
                bObj["number"] = _config["number"];
            }
            Unit targetUnit = monster.getCurrentEnemy();
            if(targetUnit != null)
            {
                bObj["targetUnit"] = targetUnit;
            }
            unitMgr.createUnit(UnitGroup.Bullet, "MonsterMudBullet", bObj);
            soundManager.addSound("MonsterCounterMudMasterShoot");
        }
    }
}
