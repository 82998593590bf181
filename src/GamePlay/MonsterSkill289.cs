/*
 * Runs an octopus skill in two parts: the round object drives the bullets, then a closing
 * animation ends the skill. playPrepareAction sets the skill length from the PetSkill1 track,
 * playAnimateAction plays PetSkill2 with a 0.1 s effect delay, and playEffectAction starts
 * _roundObject, which updateEffect advances every frame. When roundStop is called, status becomes
 * Animate and PetSkill3 plays for its length, after which Over ends the base skill. Bullets come
 * from createOtherBullet with the key "line".
 */
using System.Collections.Generic;
using UnityEngine;

namespace GamePlay {
    public class MonsterSkill289 :  MonsterToHeroSkill {

        public MonsterSkill289() : base() {
        }

        private float _currentDelay;
        private float _delay;

	    private MonsterSkill289Status _status;
	    private MonsterSkill289Status status {
	        get {
	            return _status;
	        }
	        set {
	            if(_status == value) {
	                return;
	            }
	            _status = value;
	            _currentDelay = 0;
	            if(_status == MonsterSkill289Status.Animate) {
	                Monster monster = (Monster) unit;
	                // _delay is the value setTrack returns for PetSkill3, and updateEffect times
	                // it from 0.
	                _delay = monster.setTrack(MonsterTrack.PetSkill3);
	            }else if(_status == MonsterSkill289Status.Over){
	                // Reaching Over ends the base skill flow directly.
	                skillStatus = MonsterToHeroSkillStatus.Over;
	            }
	        }
	    }

        public override void startWithUnit(Unit unit) {
            base.startWithUnit(unit);
            // Disables the monster skill box for the whole skill and enables it again on stop.
            skillBox.updateSkillBoxOption(SkillBoxOption.DisableItem);
        }

        public override void stop() {
            // Matches the DisableItem sent in startWithUnit.
            skillBox.updateSkillBoxOption(SkillBoxOption.EnableItem);
            base.stop();
        }

	    protected override void playPrepareAction() {
	        base.playPrepareAction();
		    Monster monster = (Monster) unit;
	        _skillDelay = monster.setTrack(MonsterTrack.PetSkill1);
	    }

	    protected override void playAnimateAction() {
	        Monster monster = (Monster) unit;
	        monster.track = MonsterTrack.PetSkill2;
		    _effectDelay = 0.1f;
		    base.playAnimateAction();
	    }

        protected override void playEffectAction() {
            _roundObject.start();
        }

        protected override void updateEffect(float dt) {
            _roundObject.update(dt);
            // Only Animate is timed; before roundStop, the round object runs alone.
            if(status == MonsterSkill289Status.Animate) {
                _currentDelay += dt;
                if(_currentDelay >= _delay) {
                    status = MonsterSkill289Status.Over;
                }
            }
        }

	    Vector3 bulletFollowPoint() {
	        Monster monster = (Monster) unit;
	        return monster.sa.getBonePosition(monster.baseNode, "shoot");
	    }

	    private void createBullet(Dictionary<string, object> bulletObj) {
		    Dictionary<string, object> dic = DictionaryConvert.copy(bulletObj);
            // The bullet starts at the shoot bone, moved by the room vector of the settings'
            // "offset".
            Vector3 offset = unit.getRoomLocationVec(DictionaryConvert.dictionaryValue(dic, "offset"));
	        Vector3 point = bulletFollowPoint() + offset;
            dic["point"] = point;
            dic["sourceUnit"] = unit;
            dic["skillId"] = skillId;
            dic["spineKey"] = "eft_ammo_121";
            dic["track"] = "ammo1";
            dic["loop"] = true;
            // The config's number, when present, replaces any number in the given settings.
            if(_config.ContainsKey("number")) {
                dic["number"] = _config["number"];
            }
            dic["deleteAnimate"] = "eft_impact_53.impact1";
            // The settings' angle in degrees becomes the bullet's direction in radians.
            dic["targetRadian"] = FloatConvert.toRadian(DictionaryConvert.floatValue(bulletObj, "angle"));
            dic["needUpdateFixture"] = true;
            unitMgr.createUnit(UnitGroup.Bullet, "MonsterSLineBullet", dic);
            soundManager.addSound("MonsterCounterOctopusShoot");
        }

	    public override void createOtherBullet(Dictionary<string, object> bulletObj, string key) {
	        if(key == "line") {
	            createBullet(bulletObj);
	        }
	    }

	    public override void roundStop(RoundObject roundObject) {
	        status = MonsterSkill289Status.Animate;
	    }
    }
}
