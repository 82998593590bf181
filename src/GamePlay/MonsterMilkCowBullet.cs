/*
 * Homing cow projectile: single-hit damage, homing-follow motion from the config, an optional
 * looping or one-shot track when "track" is present, and a smoke trail on the root bone drawn one
 * z step behind the bullet. It has no state machine and no custom deletion.
 */
using UnityEngine;
using System.Collections.Generic;

namespace GamePlay
{
    public class MonsterMilkCowBullet : MonsterBullet
    {
		public MonsterMilkCowBullet()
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
			
			triggerLocus(_config, LocusType.HomingFollow);
			
			// Plays the animation only if a track name is configured; "loop" chooses repeat or one
			// shot.
			if(_config.ContainsKey("track"))
			{
				sa.setAnimationForTrack(0, ObjectConvert.toString(_config["track"]), DictionaryConvert.boolValue(_config, "loop"));
			}
			
			Dictionary<string, object> fParticleData = new Dictionary<string, object>();
			fParticleData["skeletonAnimation"] = sa;
			fParticleData["type"] = "particle";
			fParticleData["boneName"] = "root";
			fParticleData["name"] = "eft_smoke_27.plist";
			fParticleData["stopParticleWhenDealloc"] = true;
			fParticleData["parent"] = this.node.parent.title;
			fParticleData["zOrder"] = node.zOrder - 1;
			triggerSkillInterval("SmokeDisplay", CommonDefine.Smoke, false, fParticleData);
		}
	}
}
