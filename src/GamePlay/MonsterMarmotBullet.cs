/*
 * Homing marmot projectile with a smoke trail that can turn into an explosion. createExtraParts
 * starts homing-follow motion, plays an optional configured track and attaches a smoke particle at
 * the root bone just behind the node. triggerBomb is called from outside and swaps this bullet for
 * a MonsterMarmotBombBullet at its position.
 */
using UnityEngine;
using System.Collections.Generic;

namespace GamePlay
{
    public class MonsterMarmotBullet : MonsterBullet
    {
		public MonsterMarmotBullet()
		{
		}
		
		protected override void Awake()
		{
			base.Awake();

            _needUpdateFixture = true;
		}
		
		protected override void createExtraParts()
		{
			base.createExtraParts();

            _damageObject.damageType = DamageType.Single;
			
			// Uses the whole config for the homing settings.
			triggerLocus(_config, LocusType.HomingFollow);
			
			if(_config.ContainsKey("track"))
			{
				sa.setAnimationForTrack(0, ObjectConvert.toString(_config["track"]), DictionaryConvert.boolValue(_config, "loop"));
			}
			
			Dictionary<string, object> fParticleData = new Dictionary<string, object>();
			fParticleData["skeletonAnimation"] = sa;
			fParticleData["type"] = "particle";
			fParticleData["boneName"] = "root";
			fParticleData["name"] = "eft_smoke_23.plist";
			fParticleData["stopParticleWhenDealloc"] = true;
			fParticleData["parent"] = this.node.parent.title;
			// One z step below the bullet, so the smoke draws behind it.
			fParticleData["zOrder"] = node.zOrder - 1;
			triggerSkillInterval("SmokeDisplay", CommonDefine.Smoke, false, fParticleData);
		}
		
		public void triggerBomb()
		{
            // The bomb's settings come from the config's "bomb" dictionary, plus this bullet's
            // position, source unit, skill id and spine key.
            Dictionary<string, object> fBombData = DictionaryConvert.copy(DictionaryConvert.dictionaryValue(_config, "bomb"));
            fBombData["point"] = position;
			
			if(sourceUnit != null)
			{
				fBombData["sourceUnit"] = sourceUnit;
			}
			
			fBombData["skillId"] = skillId;
			fBombData["spineKey"] = "eft_boom_21";
			unitMgr.createUnit(UnitGroup.Bullet, "MonsterMarmotBombBullet", fBombData);
			
			soundManager.addSound("MonsterCounterMarmotBomb");
			
			// The bomb replaces this bullet, so the bullet deletes itself right after creating it.
			deleteLater = true;
		}
	}
}
