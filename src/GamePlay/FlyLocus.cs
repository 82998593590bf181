/*
 * Base behaviour for flying loci: holds an optional target unit, a fallback point _beginVec, and
 * helpers that snap, steer or flip the owning unit toward the point returned by getTargetVec.
 * Subclasses override getTargetVec, and every helper goes through it, so one override changes
 * snapping, steering and facing together.
 */
using UnityEngine;
namespace GamePlay
{
	public class FlyLocus : Locus
	{
		protected UnityEngine.Vector3 _beginVec;
		private Unit _targetUnit;
		protected bool targetExist;
		protected bool _updateTargetVec;
		public FlyLocus()
		{
		}
		
		/// <summary>
		/// The setter keeps targetExist equal to whether a target is set; assign through this
		/// property rather than the field so the flag stays in step.
		/// </summary>
		protected Unit targetUnit
		{
			get
			{
				return _targetUnit;
			}
			set
			{
				_targetUnit = value;
				targetExist = (_targetUnit != null);
			}
		}
		
		public override void startWithUnit(Unit unit)
		{
			base.startWithUnit(unit);
		}
		
		public override void update(float dt)
		{
			base.update(dt);
			// A target marked waitingDelete is dropped here, so subclasses that call base.update
			// first already see targetExist as false.
			if (targetExist && _targetUnit.waitingDelete)
			{
				targetUnit = null;
			}
		}
		
		public override void stop()
		{
			targetUnit = null;
			base.stop();
		}
		
		protected virtual UnityEngine.Vector3 getTargetVec()
		{
			return _beginVec;
		}
		
		protected virtual void updateSourceUnitPos(UnityEngine.Vector3 targetVec)
		{
			Unit unit = this.unit;
			if (unit == null)
			{
				return;
			}
			unit.setBodyPosition(targetVec);
			unit.removeLinearVelocity();
		}
		
		protected virtual void updateSourceUnitToTargetVec()
		{
			Unit unit = this.unit;
			if (unit == null)
			{
				return;
			}
			UnityEngine.Vector3 targetVec = getTargetVec();
			updateSourceUnitPos(targetVec);
		}
		
		protected virtual void updateSourceUnitFace(UnityEngine.Vector3 targetVec)
		{
			updateSourceUnitFace(targetVec, 0.5f);
		}
		
		protected virtual void updateSourceUnitFace(UnityEngine.Vector3 targetVec, float turnLength)
		{
			Unit unit = this.unit;
			if (unit == null)
			{
				return;
			}
			UnityEngine.Vector3 damageCenter = unit.damageCenter;
			// The turnLength dead zone stops flipping while the unit is nearly level with the
			// point: with the default 0.5, a gap of 0.3 leaves scaleX unchanged.
			if (UnityEngine.Mathf.Abs(targetVec.x - damageCenter.x) >= turnLength)
			{
				if (targetVec.x > damageCenter.x)
				{
					unit.updateScaleX(1f);
				}
				else if (targetVec.x < damageCenter.x)
				{
					unit.updateScaleX(-1f);
				}
			}
		}
		
		private void updateSourceUnitFaceToTarget()
		{
			if (!targetExist)
			{
				return;
			}
			UnityEngine.Vector3 damageCenter = _targetUnit.damageCenter;
			updateSourceUnitFace(damageCenter, 0f);
		}
		
		protected virtual void updateFaceFollowTarget(float offset)
		{
			UnityEngine.Vector3 targetVec = getTargetVec();
			UnityEngine.Vector3 damageCenter = unit.damageCenter;
			if (targetExist)
			{
				updateSourceUnitFace(_targetUnit.damageCenter);
			}
			if (Vector3Convert.similar(damageCenter, targetVec, offset))
			{
				unit.removeLinearVelocity();
			}
			else
			{
				UnityEngine.Vector3 direction = targetVec - damageCenter;
				direction.Normalize();
				unit.updateLinearVelocity(_speed * direction);
			}
		}
		
		protected virtual void updateMoveToTargetVec(float offset)
		{
			Unit u = unit;
			UnityEngine.Vector3 targetVec = getTargetVec();
			UnityEngine.Vector3 damageCenter = u.damageCenter;
			// When Vector3Convert.similar accepts the two points with this offset, the unit stops
			// and arriveTarget is called; otherwise it flies straight at the point at _speed.
			// Facing is updated in both cases.
			if (Vector3Convert.similar(damageCenter, targetVec, offset))
			{
				u.removeLinearVelocity();
				arriveTarget();
			}
			else
			{
				UnityEngine.Vector3 direction = targetVec - damageCenter;
				direction.Normalize();
				u.updateLinearVelocity(_speed * direction);
			}
			updateSourceUnitFace(targetVec);
		}
	}
}
