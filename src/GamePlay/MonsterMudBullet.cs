/*
 * Adds a smoke trail to the homing bullet it extends, attached to the root bone and drawn one z
 * step behind it. A "particleName" entry in the config replaces the default smoke file.
 */
using UnityEngine;
using System.Collections.Generic;

namespace GamePlay
{
    public class MonsterMudBullet : MonsterHomingBullet
    {
		public MonsterMudBullet()
		{
		}
		
		protected override void createExtraParts()
		{
			base.createExtraParts();

            Dictionary<string, object> fParticleData = new Dictionary<string, object>();
            fParticleData["skeletonAnimation"] = sa;
            fParticleData["type"] = "particle";
            fParticleData["boneName"] = "root";

            if(_config.ContainsKey("particleName"))
            {
                // Stores the config value unchanged, so its type is whatever the config holds.
                fParticleData["name"] = _config["particleName"];
            }
            else
            {
                fParticleData["name"] = "eft_smoke_26.plist";
            }

            fParticleData["stopParticleWhenDealloc"] = true;
            fParticleData["parent"] = this.node.parent.title;
            fParticleData["zOrder"] = node.zOrder - 1;
            triggerSkillInterval("SmokeDisplay", CommonDefine.Smoke, false, fParticleData);
		}
	}
}
