/*
 * Shoots snail bullets at a fixed spot for the skill's effectTime. playEffectAction sets the
 * track, the duration and the cooldown. updateEffect then fires one bullet each time the cooldown
 * elapses, aimed at the shoot bone plus a room offset taken from the first config location.
 */
using System.Collections.Generic;
using UnityEngine;

namespace GamePlay {
    public class MonsterSkill287 :  MonsterToHeroSkill {

        public MonsterSkill287() : base() {
        }

        private float _cooldown;
	    private float _currentCooldown;

	    protected override void playAnimateAction() {
	        _effectDelay = 0;
	    }

        protected override void playEffectAction() {
            Monster monster = (Monster) unit;
            monster.track = MonsterTrack.PetSkill1;
            _skillDelay = DictionaryConvert.floatValue(DictionaryConvert.dictionaryValue(_config, "stop"), "effectTime");
            _cooldown = DictionaryConvert.floatValue(_config, "cooldown");
            _currentCooldown = 0;
        }

	    protected override void updateEffect(float dt) {
	        base.updateEffect(dt);
	        _currentCooldown += dt;
	        // The timer starts at 0 and restarts at 0 on each shot, so the first shot comes one
	        // full cooldown after the effect begins and leftover time is dropped.
	        if(_currentCooldown >= _cooldown) {
	            _currentCooldown = 0;
	            createBullet();
	        }
	    }

	    Vector3 bulletFollowPoint() {
	        Monster monster = (Monster) unit;
	        return monster.sa.getBonePosition(monster.baseNode, "shoot");
	    }

	    private void createBullet() {
	        Vector3 point = bulletFollowPoint();
		    Dictionary<string, object> bulletObj = DictionaryConvert.copy(_config);
            bulletObj["point"] = point;
            bulletObj["sourceUnit"] = unit;
            bulletObj["skillId"] = skillId;
            bulletObj["spineKey"] = "eft_ammo_3";
            bulletObj["track"] = "ammo1";
            bulletObj["loop"] = true;
            Dictionary<string, object> location = ListConvert.dictionaryValue(DictionaryConvert.listValue(_config, "locations"), 0);
	        // The target is the shoot point shifted by the room vector of the first entry in
	        // "locations".
	        Vector3 offset = unit.getRoomLocationVec(location);
            bulletObj["targetVec"] = offset + point;
            unitMgr.createUnit(UnitGroup.Bullet, "MonsterSnailBullet", bulletObj);
            soundManager.addSound("MonsterCounterSnailShoot");
        }
    }
}
