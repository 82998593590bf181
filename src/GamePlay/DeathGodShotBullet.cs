/*
 * Straight-flying monster shot that plays a looping skeleton animation, moves on a line locus and
 * deals continuous damage. It marks itself for deletion once its damage center leaves leaveBox.
 * Each hit picks between two impact effects at random.
 */
using System;
using System.Linq;
using Spine;
using UnityEngine;
using Spine.Unity;

namespace GamePlay
{
	public class DeathGodShotBullet : MonsterBullet
	{
		public DeathGodShotBullet()
		{
		}

		protected override void prepareCreate()
		{
			base.prepareCreate();
			_needUpdateFixture = true;
			_animeType = UnitAnimeType.Skeleton;
			_animeSkeletonName = "eft_ammo_140";
			_deleteAnimeType = BulletDeleteAnimeType.Valid;
			_damageObject.damageType = DamageType.Continue;
			_checkContactSpaceStrings = null;
		}

		protected override void createNode ()
		{
			base.createNode ();
			sa.setAnimationForTrack(0, "ammo1", true);
		}

		protected override void createExtraParts ()
		{
			base.createExtraParts ();
			triggerLocus(_config, LocusType.Line);
		}

		public override void update (float dt)
		{
			base.update (dt);

			// The bounds test uses the damage center, not the node position.
			Vector3 p = damageCenter;
			if(!leaveBox.Contains(p))
			{
				deleteLater = true;
			}
		}

		public override Vector2 getBodyCollisionSize()
		{
			// The collision size is square, with both sides equal to toMP of the configured
			// radius.
			float width = FloatConvert.toMP(_config.floatValue("radius"));
			float height = width;
			return new Vector2(width, height);
		}

		protected override SkeletonAnimation playTriggerTargetDamageAnimate(Contact contact)
		{
			// A random value above zero chooses impact1; otherwise impact2 is used.
			_triggerDamageAnimeString = FloatConvert.toCCRandomMINUS11(1) > 0 ? "eft_impact_82.impact1" : "eft_impact_82.impact2";
			return base.playTriggerTargetDamageAnimate (contact);
		}
	}
}
