/*
 * Runs a monster area bullet through four stages, all driven by its status setter. It travels
 * along a straight locus and halts when it touches the right-hand space collider. It then fans out
 * child bullets at configured angles, and after a configured wait flies back to a bone on its
 * source monster, deleting itself on arrival. Each stage's entry action lives only in the setter,
 * while update only decides when to move to the next stage. The spawned children are kept in a
 * list so that returning or deletion can mark them all for removal.
 */
using System;
using System.Collections.Generic;
using Spine;
using UnityEngine;
using Spine.Unity;

namespace GamePlay
{
	public class DeathGodAreaBullet : MonsterBullet
	{
		float _currentDelay;
		float _delay;
		/// <summary>
		/// Children are created in Split and marked for deletion on Back or in deleteNow; the list
		/// is created in Awake.
		/// </summary>
		List<Bullet> _bullets;
		DeathGodAreaBulletStatus _status;

		public DeathGodAreaBullet()
		{

		}

		public DeathGodAreaBulletStatus status
		{
			get
			{
				return _status;
			}
			set
			{
				// Assigning the current status again does nothing, so each stage's entry action
				// runs once per change.
				if(_status == value)
				{
					return;
				}
				_status = value;
				if(_status == DeathGodAreaBulletStatus.Move)
				{
					triggerLocus(_config, LocusType.Line);
				}
				else if(_status == DeathGodAreaBulletStatus.Stay)
				{
					removeSkillByTag(CommonDefine.Locus);
					// The stay time becomes the wait for the Split stage, which update counts from
					// the first Split frame.
					_delay = _config.floatValue("stayTime");
				}
				else if(_status == DeathGodAreaBulletStatus.Split)
				{
					List<object> angles = _config.listValue("angle");
					// With no angle list, or an empty one, no children are spawned and the bullet
					// still goes on to Back after the wait.
					if(angles != null && angles.Count > 0)
					{
						createSplitBullet(angles);
					}
				}
				else if(_status == DeathGodAreaBulletStatus.Back)
				{
					foreach(Bullet bullet in _bullets)
					{
						bullet.deleteLater = true;
					}
				}
			}
		}

		protected override void Awake()
		{
			base.Awake();
			_bullets = new List<Bullet>();
		}

		protected override void createNode()
		{
			base.createNode();
			float radius = _config.floatValue("radius");
			// Example: a configured radius of 4.4 gives a node scale of 2.
			node.scale = radius / 2.2f;
		}

		protected override void createFixture()
		{
			// Dividing by node.scale expresses the radius in the scaled node's local units, so
			// with scale 2 the circle gets half of toMP(radius).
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

			if(_config.ContainsKey("track"))
			{
				sa.setAnimationForTrack(0, _config["track"].toString() , _config.boolValue("loop"), 0);
			}

			// Entering Move here starts the line locus once the bullet's parts exist.
			status = DeathGodAreaBulletStatus.Move;
		}

		public override void update (float dt)
		{
			base.update (dt);

			// A bullet already marked for deletion makes no further stage changes.
			if(deleteLater)
			{
				return;
			}

			if(status == DeathGodAreaBulletStatus.Stay)
			{
				// Stay lasts a single frame; the next update switches to Split.
				status = DeathGodAreaBulletStatus.Split;
			}
			else if(status == DeathGodAreaBulletStatus.Split)
			{
				// _currentDelay starts at zero and is only added to here, so the wait is measured
				// from the Split frame.
				_currentDelay += dt;
				if(_currentDelay >= _delay)
				{
					status = DeathGodAreaBulletStatus.Back;
				}
			}
			else if(status == DeathGodAreaBulletStatus.Back)
			{
				Monster monster = (Monster)sourceUnit;
				// Without the monster's skeleton there is no bone to return to, so the bullet
				// waits until one exists.
				if(monster.sa == null)
				{
					return;
				}

				string bone = _config["bone"].toString();
				Vector3 pos = monster.sa.getBonePosition(baseNode, bone);
				Vector3 nodePos = pos;

				// Arrival is when the body center is similar to the bone position; the velocity is
				// cleared so the bullet stops moving while it waits for deletion.
				if(bodyCenter.similar(nodePos))
				{
					removeLinearVelocity();
					deleteLater = true;
				}
				else
				{
					updateLinearVelocity(_config.floatValue("speed"), nodePos);
				}
			}
		}

		void createSplitBullet(List<object> angles)
		{
			foreach(object obj in angles)
			{
				float angle = obj.toFloat().toRadian();
				// Each child starts from a copy of this bullet's config, with its own speed, start
				// point, owner, skill, direction and animation written over it.
				Dictionary<string, object> config = _config.copy();
				config["speed"] = _config["moveSpeed"];
				config["point"] = position;
				config["sourceUnit"] = sourceUnit;
				config["skillId"] = skillId;
				config["targetRadian"] = angle;
				config["spineKey"] = "eft_ammo_141";
				config["track"] = "ammo1";
				config["loop"] = true;
				Bullet bullet = unitMgr.createUnit(UnitGroup.Bullet, "DeathGodAreaChildBullet", config) as Bullet;
				_bullets.Add(bullet);
			}
		}

		public override void deleteNow ()
		{
			foreach(Bullet bullet in _bullets)
			{
				bullet.deleteLater = true;
			}
			// The list is cleared after marking, so a later call finds nothing left to mark.
			_bullets.Clear();
			base.deleteNow ();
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

			// The key ends in 1 plus the random index from IntConvert.toWDRandomIndex(2).
			string key = "underAttacking" + (1 + IntConvert.toWDRandomIndex(2));
			unit.triggerSkillEffectDisplay(key);
		}

		public override void triggerTargetDamageByContact (Unit unit, Contact contact)
		{
			// The hit display is triggered before the base damage is applied.
			triggerOnAttackEffect(unit);
			base.triggerTargetDamageByContact (unit, contact);
		}

		public override bool checkContactSpace (Contact contact)
		{
			string contactColliderName = contact.otherColliderName;
			// Touching the right collider while in Move switches to Stay, which drops the locus,
			// and reports no contact; in any other stage the base check decides.
			if(contactColliderName.equals(Lowercase.Right))
			{
				if(status == DeathGodAreaBulletStatus.Move)
				{
					status = DeathGodAreaBulletStatus.Stay;
					return false;
				}
				else
				{
					return base.checkContactSpace (contact);
				}
			}
			return base.checkContactSpace (contact);
		}
	}
}
