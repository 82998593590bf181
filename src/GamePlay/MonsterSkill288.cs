/*
 * Plays PetSkill1 and runs _roundObject on a loop for the effectTime, advancing it each update.
 * Bullets are made only when createOtherBullet receives the key "homing". Each one is a mud bullet
 * built from the given settings, fired from the "shoot" bone and aimed at the current enemy when
 * there is one.
 */
using System.Collections.Generic;
using UnityEngine;

namespace GamePlay {
    public class MonsterSkill288 :  MonsterToHeroSkill {

        public MonsterSkill288() : base() {
        }

	    protected override void playAnimateAction() {
	        _effectDelay = 0;
	    }

        protected override void playEffectAction() {
            Monster monster = (Monster) unit;
            monster.track = MonsterTrack.PetSkill1;
            _skillDelay = DictionaryConvert.floatValue(DictionaryConvert.dictionaryValue(_config, "stop"), "effectTime");
            _roundObject.loop = true;
            _roundObject.start();
        }

	    protected override void updateEffect(float dt) {
	        base.updateEffect(dt);
            _roundObject.update(dt);
	    }

	    Vector3 bulletFollowPoint() {
	        Monster monster = (Monster) unit;
	        return monster.sa.getBonePosition(monster.baseNode, "shoot");
	    }

	    private void createBullet(Dictionary<string, object> bulletObj) {
	        Monster monster = (Monster) unit;
		    Dictionary<string, object> dic = DictionaryConvert.copy(bulletObj);
	        Vector3 point = bulletFollowPoint();
            dic["point"] = point;
            dic["sourceUnit"] = unit;
            dic["skillId"] = skillId;
            dic["spineKey"] = "eft_ammo_123";
            dic["track"] = "ammo1";
            dic["loop"] = true;
            dic["needUpdateFixture"] = true;
            dic["deleteAnimate"] = "eft_impact_54.impact1";
            // The config's number, when present, replaces any number in the given settings.
            if(_config.ContainsKey("number")) {
                dic["number"] = _config["number"];
            }
            Unit currentEnemy = monster.getCurrentEnemy();
            if(currentEnemy != null) {
                dic["targetUnit"] = currentEnemy;
            }
            unitMgr.createUnit(UnitGroup.Bullet, "MonsterMudBullet", dic);
            soundManager.addSound("MonsterCounterMudMasterShoot");
        }

	    public override void createOtherBullet(Dictionary<string, object> bulletObj, string key) {
	        // Any other key is ignored.
	        if(key == "homing") {
	            createBullet(bulletObj);
	        }
	    }
    }
}
