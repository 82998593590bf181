/*
 * Flies the owning unit toward a point beside a target unit, which defaults to the monster's hero.
 * It uses two states: Float holds position, and Move flies with acceleration and braking.
 * getTargetVec derives that point from the target's damage center, body size and scale, and
 * freezes the point once the target can't be followed. Update does nothing once no target remains.
 */
using System.Collections.Generic;
using UnityEngine;
namespace GamePlay
{
	public class FlyFollowLocus : FlyLocus
	{
		private bool _faceTarget;
		private UnityEngine.Vector3 _followPoint;
		private UnityEngine.Vector3 _followOffset;
		private float _followDelay;
		private float _followSpeed;
		private float _acceleration;
		private float _maxDistance;
		private float _minDistance;
		private float _currentDelay;
		private float _delay;
		private FlyFollowLocusStatus _status;
		public FlyFollowLocus()
		{
		}
		
		/// <summary>
		/// Changing state restarts _currentDelay, so the Float wait counts from the moment Float is
		/// entered; assigning the same state again does nothing.
		/// </summary>
		private FlyFollowLocusStatus status
		{
			get
			{
				return _status;
			}
			set
			{
				if (_status == value)
				{
					return;
				}
				_status = value;
				_currentDelay = 0f;
			}
		}
		
		public override void initialize(Dictionary<string, object> parameters)
		{
			base.initialize(parameters);
			targetUnit = (DictionaryConvert.objectValue<string, object>(parameters, "targetUnit", null) as Unit);
			// followPoint scales the target's body size: the default (0.5, 0.5) puts the point
			// half a body width and half a body height from the target's damage center.
			_followPoint = DictionaryConvert.vector3Value<string, object>(parameters, "followPoint", new UnityEngine.Vector3(0.5f, 0.5f));
			_followOffset = DictionaryConvert.vector3Value<string, object>(parameters, "followOffset", default(UnityEngine.Vector3));
			_faceTarget = DictionaryConvert.boolValue<string, object>(parameters, "faceTarget", false);
			_updateTargetVec = true;
			_followDelay = 0.2f;
			_acceleration = 25f;
			// _maxDistance is the largest float, so the too-far branch that snaps back to Float
			// never fires with these settings.
			_maxDistance = 3.40282347E+38f;
			_minDistance = FloatConvert.toMP(0.1f);
		}
		
		public override void startWithUnit(Unit unit)
		{
			base.startWithUnit(unit);
			Monster monster = (Monster)(object)this.unit;
			if (!targetExist)
			{
				targetUnit = monster.hero;
			}
			_beginVec = getTargetVec();
			status = FlyFollowLocusStatus.Float;
		}
		
		public override void stop()
		{
			base.stop();
		}
		
		public override void update(float dt)
		{
			base.update(dt);
			if (!targetExist)
			{
				return;
			}
			updateFaceTarget();
			updateMove(dt);
		}
		
		private void updateFloat()
		{
			UnityEngine.Vector3 targetVec = getTargetVec();
			unit.setBodyPosition(targetVec);
			unit.removeLinearVelocity();
			status = FlyFollowLocusStatus.Float;
		}
		
		private void updateMove(float dt)
		{
			UnityEngine.Vector3 targetVec = getTargetVec();
			UnityEngine.Vector3 damageCenter = unit.damageCenter;
			float distance = UnityEngine.Vector3.Distance(damageCenter, targetVec);
			// At or beyond _minDistance, a floating unit waits _followDelay (0.2 s) before it
			// moves; nearer than that, a moving unit is halted and returned to Float.
			if (distance >= _minDistance)
			{
				if (status == FlyFollowLocusStatus.Float)
				{
					_currentDelay += dt;
					if (_currentDelay >= _followDelay)
					{
						status = FlyFollowLocusStatus.Move;
					}
				}
				else if (status == FlyFollowLocusStatus.Move)
				{
					if (distance > _maxDistance)
					{
						if (status == FlyFollowLocusStatus.Move)
						{
							updateFloat();
						}
					}
					else
					{
						// Braking distance is v squared over 2a: at _followSpeed 5 and
						// acceleration 25 it is 25 / 25 / 2 = 0.5, so inside 0.5 the unit slows
						// down, and otherwise it speeds up to at most _speed.
						float brakingDistance = _followSpeed * _followSpeed / _acceleration / 2f;
						if (brakingDistance >= distance)
						{
							_followSpeed -= _acceleration * dt;
						}
						else if (_followSpeed < _speed)
						{
							_followSpeed += _acceleration * dt;
							_followSpeed = UnityEngine.Mathf.Min(_speed, _followSpeed);
						}
						UnityEngine.Vector3 direction = targetVec - damageCenter;
						direction.Normalize();
						unit.updateLinearVelocity(_followSpeed * direction);
					}
				}
			}
			else if (status == FlyFollowLocusStatus.Move)
			{
				unit.removeLinearVelocity();
				status = FlyFollowLocusStatus.Float;
			}
		}
		
		/// <summary>
		/// With faceTarget set, the unit turns toward the target, and toward a boss only while that
		/// boss is assailable; without it, the unit copies a hero target's left or right facing.
		/// </summary>
		private void updateFaceTarget()
		{
			if (_faceTarget)
			{
				if (targetExist)
				{
					if (targetUnit.group == UnitGroup.Boss)
					{
						Boss boss = (Boss)(object)targetUnit;
						if (boss.getAssailable())
						{
							updateSourceUnitFace(targetUnit.damageCenter);
						}
					}
					else
					{
						updateSourceUnitFace(targetUnit.damageCenter);
					}
				}
			}
			else if (targetUnit.group == UnitGroup.Hero)
			{
				Hero hero = (Hero)(object)targetUnit;
				if (hero.direct == HeroDirect.Left)
				{
					unit.updateScaleX(-1f);
				}
				else
				{
					unit.updateScaleX(1f);
				}
			}
		}
		
		protected override UnityEngine.Vector3 getTargetVec()
		{
			Unit target = targetUnit;
			float followX = 0f;
			float followY = 0f;
			if (_updateTargetVec)
			{
				bool canFollow = true;
				if (target == null || target.group == UnitGroup.Boss)
				{
					Boss boss = (Boss)(object)target;
					// With no target (no hero either), the point is kept like that of an
					// unassailable boss.
					canFollow = ((target != null) && boss.getAssailable());
				}
				if (canFollow)
				{
					UnityEngine.Vector3 damageCenter = target.damageCenter;
					UnityEngine.Vector2 bodyCollisionSize = target.getBodyCollisionSize();
					// Example: damage center (10, 5), body size (2, 4), scale (1, 1) and the
					// default followPoint give (11, 7) before _followOffset is added; a scaleX of
					// -1 mirrors x to 9.
					followX = damageCenter.x + target.scaleX * bodyCollisionSize.x * _followPoint.x;
					followY = damageCenter.y + target.scaleY * bodyCollisionSize.y * _followPoint.y;
					_beginVec = new UnityEngine.Vector3(followX, followY) + _followOffset;
				}
				else
				{
					// Tracking then stays off for the rest of this locus, and the last _beginVec
					// is reused.
					_updateTargetVec = false;
				}
			}
			return this.unit.getRoomAvailableVec(_beginVec);
		}
	}
}
