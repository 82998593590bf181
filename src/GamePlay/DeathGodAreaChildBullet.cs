/*
 * Child bullet spawned by the area bullet's Split stage. It moves along a straight locus built
 * from the config its parent prepared and deals repeated damage to the units it touches. On
 * reaching the top or bottom space collider it drops its locus and velocity and stays put. This
 * class never deletes itself.
 */
using Spine;
using UnityEngine;
using Spine.Unity;

namespace GamePlay
{
	public class DeathGodAreaChildBullet : MonsterBullet
	{
		float _currentDelay;
		float _delay;

		public DeathGodAreaChildBullet()
		{
		}

		protected override void createNode()
		{
			base.createNode();
			float radius = _config.floatValue("radius");
			node.scale = radius / 2.2f;
		}

		protected override void createFixture()
		{
			float radius = FloatConvert.toMP(_config.floatValue("radius")) / node.scale;
			CircleCollider2DShape circle = new CircleCollider2DShape(radius);
			createFixture(circle);
		}

		protected override void createExtraParts()
		{
			base.createExtraParts();
			_damageObject.damageType = DamageType.multiple;
			_checkContactSpaceStrings = null;
			_deleteAnimeType = BulletDeleteAnimeType.Valid;
			_checkContactSpaceStrings = null;

			if(_config.ContainsKey("track"))
			{
				sa.setAnimationForTrack(0, _config["track"].toString() , _config.boolValue("loop"), 0);
			}

			// The locus starts from the config the parent built for this child.
			triggerLocus(_config, LocusType.Line);
		}

		void triggerOnAttackEffect(Unit unit)
		{
			//已经死亡的待删除 不参会、不能作为目标的无敌对象不参加
			if(unit.currentLives.isZero())
			{
				return;
			}
			if(!unit.assailable)
			{
				return;
			}

			string key = "underAttacking" + (1 + IntConvert.toWDRandomIndex(2));
			unit.triggerSkillEffectDisplay(key);
		}

		public override void triggerTargetDamageByContact (Unit unit, Contact contact)
		{
			triggerOnAttackEffect(unit);
			base.triggerTargetDamageByContact (unit, contact);
		}

		public override bool checkContactSpace (Contact contact)
		{
			string contactColliderName = contact.otherColliderName;
			if(contactColliderName.equals(Lowercase.Bottom) || contactColliderName.equals(Lowercase.Top))
			{
				// Removing both the locus skill and the velocity halts the bullet; returning false
				// skips the base space check for these two edges.
				removeSkillByTag(CommonDefine.Locus);
				removeLinearVelocity();
				return false;
			}
			return base.checkContactSpace (contact);
		}
	}
}
