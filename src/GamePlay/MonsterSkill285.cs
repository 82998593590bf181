/*
 * Plays the monster's PetSkill1 track and fixes the effect delay at 0.2 s before the base animate
 * action. When the effect fires, it spawns one crayfish bullet from the "shoot" bone and plays its
 * shoot sound.
 */
using System.Collections.Generic;
using UnityEngine;

namespace GamePlay {
    public class MonsterSkill285 :  MonsterToHeroSkill {

        public MonsterSkill285() : base() {
        }

	    protected override void playAnimateAction() {
	        Monster monster = (Monster) unit;
	        monster.track = MonsterTrack.PetSkill1;
		    _effectDelay = 0.2f;
		    base.playAnimateAction();
	    }
        protected override void playEffectAction() {
            createBullet();
        }

	    private void createBullet() {
	        Monster monster = (Monster) unit;
	        Vector3 point = monster.sa.getBonePosition(monster.baseNode, "shoot");
		    // Bullet settings start from a copy of the skill config, with source, position and
		    // visuals added.
		    Dictionary<string, object> bulletObj = DictionaryConvert.copy(_config);
            bulletObj["point"] = point;
            bulletObj["sourceUnit"] = unit;
            bulletObj["skillId"] = skillId;
            bulletObj["spineKey"] = "eft_ammo_119";
            bulletObj["track"] = "ammo1";
            bulletObj["loop"] = true;
            bulletObj["deleteAnimate"] = "eft_boom_23.boom1";
            unitMgr.createUnit(UnitGroup.Bullet, "MonsterCrayfishBullet", bulletObj);
            soundManager.addSound("MonsterCounterCrayfishShoot");
	    }
    }
}
