/*
 * Roar effect of a monster that sits on its source's body center, plays a looped skeleton
 * animation and deals continuous damage while it lasts. Building the parts switches status to
 * Bomb, whose setter starts the animation and takes one cycle's length as the lifetime. Update
 * counts time in Bomb and then switches to Over, which marks the bullet for deletion.
 * prepareCreate also lets it resist enemy bullets.
 */
using Spine;
using UnityEngine;
using Spine.Unity;

namespace GamePlay
{
	public class DeathGodRoarBullet : MonsterBullet
	{
		float _delay;
		float _currentDelay;
		DeathGodRoarBulletStatus _status;

		public DeathGodRoarBullet()
		{
		}

		DeathGodRoarBulletStatus status
		{
			get
			{
				return _status;
			}
			set
			{
				if(_status == value)
				{
					return;
				}
				_status = value;
				// Every status change restarts the timer from zero.
				_currentDelay = 0;
				if(_status == DeathGodRoarBulletStatus.Bomb)
				{
					var c = sa.setAnimationForTrack(0, "petskills3", true);
					// The animation loops, so the length of one cycle is what sets the Bomb time.
					_delay = c.Animation.Duration;
				}
				else if(_status == DeathGodRoarBulletStatus.Over)
				{
					deleteLater = true;
				}
			}
		}

		protected override void prepareCreate()
		{
			base.prepareCreate();
			_needUpdateFixture = true;
			_animeType = UnitAnimeType.Skeleton;
			_animeSkeletonName = "eft_petskills_26";
			_deleteAnimeType = BulletDeleteAnimeType.Valid;
			_damageObject.damageType = DamageType.Continue;
			_checkContactSpaceStrings = null;
			canResistEnemyBullet = true;
		}

		protected override void createExtraParts ()
		{
			base.createExtraParts ();
			status = DeathGodRoarBulletStatus.Bomb;
		}

		public override void update (float dt)
		{
			base.update (dt);
			// Only Bomb is timed; after Over nothing further happens here.
			if(_status == DeathGodRoarBulletStatus.Bomb)
			{
				_currentDelay += dt;
				if(_currentDelay >= _delay)
				{
					status = DeathGodRoarBulletStatus.Over;
				}
			}
		}

		protected override void updateNodePosition ()
		{
			Monster monster = (Monster)sourceUnit;
			// While the monster is attacking or pending deletion, the bullet stays where it last
			// was instead of following it.
			if(monster.status == MonsterStatus.Attack)
			{
				return;
			}
			if(monster.waitingDelete)
			{
				return;
			}
			setBodyPosition(sourceUnit.bodyCenter);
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
