/*
 * Monster lightning attack that draws beams from its source's shoot bone to nearby enemies. It
 * takes enemies inside a configured angle range, up to a configured count, and gives each one a
 * beam node. The bullet's status setter moves all beams together through prepare, attack and
 * finish, and times each stage by the animation length the nodes report. Damage is dealt once, on
 * finishing, rather than through a collision shape. Each update pins the bullet to the shoot bone,
 * re-aims every beam and drops beams whose target is gone; once no beams remain the bullet deletes
 * itself.
 */
using System.Linq;
using System.Collections.Generic;
using Spine;
using UnityEngine;
using Spine.Unity;

namespace GamePlay
{
	/// <summary>
	/// Beam node that stretches and turns its skeleton from its own position to a target point. Its
	/// Prepare and AttackOver stages advance on its own timer; the owning bullet sets Attack and
	/// Over.
	/// </summary>
	class ElectricBallStrikeNode : SkeletonAnimation
	{
		float _currentDelay;
		float _delay;
		Vector3 _targetVec;

		public Unit target;

		ElectricBallStrikeNodeStatus _status;

		public ElectricBallStrikeNode()
		{
		}

		public Vector3 targetVec
		{
			get
			{
				// The last known body center is kept, so a beam whose target was cleared still
				// points at the spot it last aimed at.
				Vector3 vec = _targetVec;
				if(target != null)
				{
					vec = target.getAnimateBodyCenter();
				}
				_targetVec = vec;
				return _targetVec;
			}
		}

		public ElectricBallStrikeNodeStatus status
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
				_currentDelay = 0;
				if(_status == ElectricBallStrikeNodeStatus.Prepare)
				{
					visible = true;
					// Each animated stage stores its animation's length as _delay, which
					// updateNode and the owning bullet read as the stage time.
					_delay = playAttackPrepareAction();
				}
				else if(_status == ElectricBallStrikeNodeStatus.Attack)
				{
					_delay = playAttackAction();
				}
				else if(_status == ElectricBallStrikeNodeStatus.AttackOver)
				{
					_delay = playAttackOverAction();
					target = null;
				}
				else if(_status == ElectricBallStrikeNodeStatus.Over)
				{
					// Over hides the node and clears its target, and the bullet removes nodes with
					// no target on its next update.
					visible = false;
					target = null;
				}
			}
		}

		public float delay
		{
			get
			{
				return _delay;
			}
			set
			{
				_delay = value;
			}
		}

		float playAttackPrepareAction()
		{
			return setAnimation("ammo1", false);
		}

		float playAttackAction()
		{
			return setAnimation("ammo2", true);
		}

		float playAttackOverAction()
		{
			return setAnimation("ammo3", false);
		}

		public void updateNode(float dt)
		{
			if(target != null)
			{
				// A target pending deletion is dropped, so the bullet removes this beam in the
				// same update.
				if(target.waitingDelete)
				{
					target = null;
				}
			}

			if(_status == ElectricBallStrikeNodeStatus.Prepare)
			{
				_currentDelay += dt;
				if(_currentDelay >= _delay)
				{
					status = ElectricBallStrikeNodeStatus.Attack;
				}
			}
			else if(_status == ElectricBallStrikeNodeStatus.AttackOver)
			{
				_currentDelay += dt;
				if(_currentDelay >= _delay)
				{
					status = ElectricBallStrikeNodeStatus.Over;
				}
			}
		}

		public void updateToTargetPos(Vector3 targetPosition)
		{
			// ScaleX is reset to 1 before the bones are measured, and the root-to-light1 distance
			// serves as the unscaled beam length. Example: bones 2 apart and a target 6 away give
			// scaleX 3.
			ScaleX = 1;
			Vector3 p1 = getBonePosition(this.parent, "root");
			Vector3 p2 = getBonePosition(this.parent, "light1");
			float dis = Vector3.Distance(p1, p2);
			float dis2 = Vector3.Distance(position, targetPosition);
			scaleX = dis2 / dis;
			rotation = position.angle(targetPosition);
		}

		public override void onDisable ()
		{
			base.onDisable();
			// A disabled node keeps no reference to its last target.
			target = null;
		}
	}

	public class ElectricBallStrikeBullet : MonsterBullet
	{
		int _strikeCount;
		float _minAngle;
		float _maxAngle;
		float _currentDelay;
		float _delay;
		ElectricBallStrikeBulletStatus _status;
		/// <summary>
		/// Holds the live beam nodes; a beam leaves this list as soon as its target is null.
		/// </summary>
		ExtendList<ElectricBallStrikeNode> _strikes = new ExtendList<ElectricBallStrikeNode>();

		public ElectricBallStrikeBullet()
		{
		}

		ElectricBallStrikeBulletStatus status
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
				_currentDelay = 0;
				_status = value;
				if(_status == ElectricBallStrikeBulletStatus.Prepare)
				{
					Vector3 shootPoint = getShootPoint();
					// Enemies are taken in list order, so with strikeCount 2 the first two inside
					// the angle range get beams and the rest are skipped.
					List<Unit> enemyList = getCurrentNearestEnemyToHero();
					if(enemyList != null)
					{
						for(int i = 0 ; i < enemyList.Count ; i++)
						{
							if(_strikes.Count >= _strikeCount)
							{
								break;
							}
							Unit enemy = enemyList[i];
							// This is the angle from the shoot point to the enemy, compared
							// against the bounds prepareCreate converted to radians.
							float radian = shootPoint.radian(enemy.position, 0);
							if(radian <= _maxAngle && radian >= _minAngle)
							{
								createStrike(enemy);
							}
						}
					}
					foreach (var item in _strikes.ToArray)
					{
						item.status = ElectricBallStrikeNodeStatus.Prepare;
						updateStrikeNode(item);
						// All beams play the same prepare animation, so the last beam's length
						// serves as the stage time. With no beams _delay stays as it was, and the
						// empty list deletes the bullet on the next update.
						_delay = item.delay;
					}
					if(_strikes.Count > 0)
					{
						// The sound plays only when at least one beam was created.
						soundManager.addSound("HeroAttackStrike");
					}
					_damageObject.damageType = DamageType.Continue;
				}
				else if(_status == ElectricBallStrikeBulletStatus.Attack)
				{
					foreach (var item in _strikes.ToArray)
					{
						item.status = ElectricBallStrikeNodeStatus.Attack;
						_delay = item.delay;
					}
				}
				else if(_status == ElectricBallStrikeBulletStatus.AttackOver)
				{
					foreach (var item in _strikes.ToArray)
					{
						Unit unit = item.target;
						// Only targets still present and accepted by checkContactUnit take damage
						// and show the electric display.
						if(unit != null && checkContactUnit(unit))
						{
							triggerTargetDamage(unit);
							unit.triggerElectricDisplay(new Dictionary<string, object>(){{"spineKey", "eft_impact_104"}});
						}						
						item.status = ElectricBallStrikeNodeStatus.Over;
						// A zero delay lets the next update go straight to Over.
						_delay = 0;
					}
				}
			}
		}

		protected override void prepareCreate()
		{
			base.prepareCreate();
			_animeType = UnitAnimeType.Skeleton;
			_deleteAnimeType = BulletDeleteAnimeType.Valid;
			_strikeCount = _config.intValue("strikeCount");
			// The angles are configured in degrees and stored as radians.
			_minAngle = _config.floatValue("minAngle").toRadian();
			_maxAngle = _config.floatValue("maxAngle").toRadian();
		}

		/// <summary>
		/// There is no fixture: hits come from the AttackOver step, not from contacts.
		/// </summary>
		protected override void createFixture()
		{
		}

		protected override void createExtraParts()
		{
			base.createExtraParts();
			status = ElectricBallStrikeBulletStatus.Prepare;
		}

		protected override void deleteExtraParts()
		{
			base.deleteExtraParts();
		}

		void createStrike(Unit target)
		{
			var node = cacheMgr.getSkeletonAnimationForKey<ElectricBallStrikeNode>("eft_ammo_24", "ElectricBallStrikeNode", false);
			node.target = target;
			this.node.addChild(node);
			_strikes.Add(node);
		}

		Vector3 getShootPoint()
		{
			// The shoot point is the source skeleton's "shoot" bone, measured against baseNode.
			Vector3 shootPoint = sourceUnit.sa.getBonePosition(baseNode, "shoot");
			return shootPoint;
		}

		public override void update (float dt)
		{
			base.update (dt);

			if(_status == ElectricBallStrikeBulletStatus.Prepare)
			{
				_currentDelay += dt;
				if(_currentDelay >= _delay)
				{
					status = ElectricBallStrikeBulletStatus.Attack;
				}
			}
			else if(_status == ElectricBallStrikeBulletStatus.Attack)
			{
				_currentDelay += dt;
				if(_currentDelay >= _delay)
				{
					status = ElectricBallStrikeBulletStatus.AttackOver;
				}
			}
			else if(_status == ElectricBallStrikeBulletStatus.AttackOver)
			{
				_currentDelay += dt;
				if(_currentDelay >= _delay)
				{
					status = ElectricBallStrikeBulletStatus.Over;
				}
			}

			Vector3 shootPoint = getShootPoint();
			// The bullet follows the shoot bone every frame, whatever its stage.
			setBodyPosition(shootPoint);

			bool needRemove = false;

			// Nodes are unparented inside the loop, and they are removed from the list after it.
			foreach (var item in _strikes.ToArray)
			{
				item.updateNode(dt);
				if(item.target == null)
				{
					item.removeFromParent();
					needRemove = true;
				}
				else
				{
					updateStrikeNode(item);
				}
			}
			if(needRemove)
			{
				_strikes.RemoveAll(x=>x.target == null);
			}
			// This also ends a bullet that found no targets in Prepare.
			if(_strikes.Count == 0)
			{
				deleteLater = true;
			}
		}

		void updateStrikeNode(ElectricBallStrikeNode node)
		{
			Vector3 p = node.targetVec;
			Vector3 nodePos = p;
			// The target point goes from baseNode space to world space and then into this bullet's
			// node space, because the beams are children of this.node.
			nodePos = baseNode.convertToWorldSpace(nodePos);
			nodePos = this.node.convertToNodeSpace(nodePos);
			node.updateToTargetPos(nodePos);
		}

		public override bool checkContactUnit (Unit unit)
		{
			// The damage object's animate point is set to the unit's position before the base
			// check runs.
			_damageObject.animatePoint = unit.position;
			return base.checkContactUnit (unit);
		}
	}
}
