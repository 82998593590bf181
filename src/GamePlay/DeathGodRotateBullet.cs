/*
 * Invisible circular damage area locked to a bone of its source monster's skeleton. It deals
 * repeated damage at a configured interval. Each update moves its body to the bone's current
 * position, so the area tracks the animated bone.
 */
using Spine;
using UnityEngine;
using Spine.Unity;

namespace GamePlay
{
	public class DeathGodRotateBullet : MonsterBullet
	{
		public DeathGodRotateBullet()
		{
		}

		protected override void createNode()
		{
			base.createNode();
			float radius = _config.floatValue("radius");
			node.scale = radius / 2.2f;
			// The node is hidden, so the bullet works only through its collider, though an
			// animation track can still be set on it.
			node.visible = false;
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
			// This is the interval between repeated hits; 1 is used when the config has no
			// "damageDelay".
			_damageObject.damageFrequency = _config.floatValue("damageDelay", 1);
			_deleteAnimeType = BulletDeleteAnimeType.Valid;
			_checkContactSpaceStrings = null;

			if(_config.ContainsKey("track"))
			{
				sa.setAnimationForTrack(0, _config["track"].toString() , _config.boolValue("loop"), 0);
			}
		}

		public override void update (float dt)
		{
			base.update (dt);

			if(deleteLater)
			{
				return;
			}

			Monster monster = (Monster)sourceUnit;
			// If the monster has no skeleton, the area stays where it last was.
			if(monster.sa != null)
			{
				string bone = _config["bone"].toString();
				// The bone position is taken relative to baseNode and then used directly as the
				// body position.
				Vector3 pos = monster.sa.getBonePosition(baseNode, bone);
				Vector3 nodePos = pos;
				setBodyPosition(nodePos);
			}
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
	}
}
