/*
 * Makes a homing child bullet spawned by the rebound bullet. It uses the same rage-dependent
 * skeleton, is drawn one z-order above the value set by its base, and loops "ammo3".
 * createExtraParts attaches a smoke particle display as an interval skill. Its config binds the
 * particles to the root bone of this bullet's skeleton and parents them under the battle back
 * animate node.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using _Spine = Spine;
using Spine.Unity;


namespace GamePlay
{
	public class VikingReboundChildBullet : BossHomingFollowBullet
    {
		public VikingReboundChildBullet() : base()
        {
		}
		
		override protected void prepareCreate()
		{
			base.prepareCreate();
			
			_animeType = UnitAnimeType.Skeleton;
			_animeSkeletonName = ((Boss)sourceUnit).isRage? "eft_ammo_167" : "eft_ammo_74";
			
			_fixAngleType = FixAngleType.Sprite;
		}
		
		override protected void createNode()
		{
			base.createNode();
			
			//动画持续
			node.zOrder = node.zOrder + 1;
			sa.setAnimationForTrack(0, "ammo3", true);
		}
		
		override protected void createExtraParts()
		{
			base.createExtraParts();
			
			INode colorNode = baseNode.getChild(ShowTag.BattleBackAnimateNode, false);
			
			Dictionary<string, object> config = new Dictionary<string, object>();
			config["bone"] = "root";
			config["hasParticle"] = true;
			config["name"] = "eft_smoke_12.plist";
			config["fixRotation"] = false;
			config["positionType"] = 0;
			config["parentNode"] = colorNode;
			config["sa"] = sa;
			config["fixScale"] = true;
			config["fixPosition"] = true;
			
			triggerSkillInterval("HeroParticleDisplay", CommonDefine.Display, false, config);
		}
    }
}
